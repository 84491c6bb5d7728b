/*
 * Builds an AI with move, shoot and idle-stand states whose type number is AIType.DoctorLaw,
 * starting in idle stand.
 */
using UnityEngine;

public class HUcast : AI
{
    public HUcast(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.DoctorLaw);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.DoctorLaw);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.DoctorLaw);
        State = StateIdleStand;
        GetFunction = function;
    }
}
