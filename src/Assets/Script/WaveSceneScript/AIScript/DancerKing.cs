/*
 * Builds an AI with six states, move, shoot, crouched and standing idle, reload and summon, all
 * tagged DancerKing; GetFunction is stored before the idle-stand start state is set.
 */
using UnityEngine;

public class DancerKing : AI
{
    public DancerKing(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.DancerKing);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.DancerKing);
        StateIdleDown = new AIStateIdleDown(function, this, (int)AIControl.AIType.DancerKing);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.DancerKing);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.DancerKing);
        StateSummon = new AIStateSummon(function, this, (int)AIControl.AIType.DancerKing);

        GetFunction = function;
        State = StateIdleStand;
    }
}
