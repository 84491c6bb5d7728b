/*
 * Builds an AI whose constructor fills eleven state slots covering moving, standing and crouched
 * idling, reloading, several shooting variants and the left and right IdelRead poses, then starts
 * it in idle stand and keeps the function object.
 */
using UnityEngine;

public class AssaultTrooperMan : AI
{
    public AssaultTrooperMan(AIGetFunction function)
    {
        // Every state here receives AIType.AssaultTrooper as its type number, not
        // AIType.AssaultTrooperMan.
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.AssaultTrooper);

        StateIdleDown = new AIStateIdleDown(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateDownShoot = new AIStateDownShoot(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateIdelLeftRead = new AIStateIdelLeftRead(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateIdelRightRead = new AIStateIdelRightRead(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateLeftReadShoot = new AIStateLeftReadShoot(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateRightReadShoot = new AIStateRightReadShoot(function, this, (int)AIControl.AIType.AssaultTrooper);
        StateNotReadShoot = new AIStateNotReadShoot(function, this, (int)AIControl.AIType.AssaultTrooper);
        State = StateIdleStand;
        GetFunction = function;
    }
}
