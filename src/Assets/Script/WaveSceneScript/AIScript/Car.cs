/*
 * Builds a car AI from move, idle-stand and suicide states tagged with the Car type number,
 * starting in idle stand.
 */
using UnityEngine;

public class Car : AI
{
    public Car(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Car);
		StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Car);
        StateSuicide = new AIStateSuicide(function, this, (int)AIControl.AIType.Car);
        
        State = StateIdleStand;
        GetFunction = function;
    }
}
