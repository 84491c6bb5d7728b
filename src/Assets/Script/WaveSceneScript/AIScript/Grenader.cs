/*
 * Builds a grenadier AI with eleven states: moving, shooting, standing and crouched idle, reload,
 * crouched shooting, grenade throwing and the left and right IdelRead idle and shooting variants,
 * starting in idle stand.
 */
using UnityEngine;

public class Grenader : AI
{
    public Grenader(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Grenader);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.Grenader);

        StateIdleDown = new AIStateIdleDown(function, this, (int)AIControl.AIType.Grenader);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Grenader);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.Grenader);
        StateDownShoot = new AIStateDownShoot(function, this, (int)AIControl.AIType.Grenader);
        // Compared with AssaultTrooperMan's set, this one has no NotReadShoot state but adds the
        // grenade state.
        StateGrenade = new AIStateGrenade(function, this, (int)AIControl.AIType.Grenader);
        StateIdelLeftRead = new AIStateIdelLeftRead(function, this, (int)AIControl.AIType.Grenader);
        StateIdelRightRead = new AIStateIdelRightRead(function, this, (int)AIControl.AIType.Grenader);
        StateLeftReadShoot = new AIStateLeftReadShoot(function, this, (int)AIControl.AIType.Grenader);
        StateRightReadShoot = new AIStateRightReadShoot(function, this, (int)AIControl.AIType.Grenader);
        State = StateIdleStand;
        GetFunction = function;
    }
}
