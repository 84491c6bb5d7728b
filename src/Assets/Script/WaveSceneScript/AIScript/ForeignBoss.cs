/*
 * Builds a boss AI with move, shoot, idle-stand, sweep-attack and summon states, each given the
 * shared function object and the ForeignBoss type number, and starts it in idle stand.
 */
using UnityEngine;

public class ForeignBoss : AI
{
    public ForeignBoss(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.ForeignBoss);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.ForeignBoss);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.ForeignBoss);
        StateSweepAttack = new AIStateSweepAttack(function, this, (int)AIControl.AIType.ForeignBoss);
        StateSummon = new AIStateSummon(function, this, (int)AIControl.AIType.ForeignBoss);
        State = StateIdleStand;
        GetFunction = function;
    }
}
