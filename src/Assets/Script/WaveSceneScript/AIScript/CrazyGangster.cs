/*
 * Builds an AI with move, shoot, idle-stand, reload and grenade states; every state receives the
 * CrazySurname type number, and the AI starts in idle stand.
 */
using UnityEngine;

public class CrazyGangster : AI
{
    public CrazyGangster(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.CrazySurname);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.CrazySurname);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.CrazySurname);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.CrazySurname);
        StateGrenade = new AIStateGrenade(function, this, (int)AIControl.AIType.CrazySurname);
        State = StateIdleStand;
        GetFunction = function;
    }
}
