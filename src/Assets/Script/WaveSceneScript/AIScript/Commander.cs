/*
 * Builds a commander AI with move, shoot, idle-stand, summon and grenade states, all built from
 * the same function object and Commander type number, starting in idle stand.
 */
using UnityEngine;

public class Commander : AI
{
    public Commander(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Commander);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.Commander);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Commander);
        StateSummon = new AIStateSummon(function, this, (int)AIControl.AIType.Commander);
        StateGrenade = new AIStateGrenade(function, this, (int)AIControl.AIType.Commander);
        State = StateIdleStand;
        GetFunction = function;
    }
}
