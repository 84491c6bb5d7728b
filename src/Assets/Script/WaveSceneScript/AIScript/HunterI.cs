/*
 * Builds an AI with move, shoot and idle-stand states tagged with the HunterI type number,
 * starting in idle stand.
 */
using UnityEngine;

public class HunterI : AI
{
    public HunterI(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.HunterI);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.HunterI);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.HunterI);
        State = StateIdleStand;
        GetFunction = function;
    }
}
