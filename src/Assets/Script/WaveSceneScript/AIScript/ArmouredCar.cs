/*
 * Sets up an armoured-car AI with move, idle-stand, shoot and rocket states, each built from the
 * shared function object, this AI and the ArmouredCar type number.
 */
using UnityEngine;

public class ArmouredCar : AI
{
    public ArmouredCar(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.ArmouredCar);
		StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.ArmouredCar);
		StateShoot=new AIStateShoot(function,this,(int)AIControl.AIType.ArmouredCar);
        StateRocket = new AIStateRocket(function, this, (int)AIControl.AIType.ArmouredCar);
        State = StateIdleStand;
        GetFunction = function;
    }
}
