/*
 * Builds an AI with move, shoot, idle-stand, fly-attack and rocket states, each given the shared
 * function object and the FrontierGuard type number, and starts it in idle stand.
 */
using UnityEngine;

public class FrontierGuard : AI
{
    public FrontierGuard(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.FrontierGuard);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.FrontierGuard);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.FrontierGuard);
        StateFlyAttack = new AIStateFlyAttack(function, this, (int)AIControl.AIType.FrontierGuard);
        StateRocket = new AIStateRocket(function, this, (int)AIControl.AIType.FrontierGuard);
        State = StateIdleStand;
        GetFunction = function;
    }
}
