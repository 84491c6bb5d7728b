/*
 * Builds an AI with six states, move, shoot, grenade, standing and crouched idle, and reload, each
 * tagged Surname; GetFunction is stored first, then idle stand becomes the starting state.
 */
using UnityEngine;

public class Surname : AI
{
    public Surname(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Surname);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.Surname);
        StateGrenade = new AIStateGrenade(function, this, (int)AIControl.AIType.Surname);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Surname);
        StateIdleDown = new AIStateIdleDown(function, this, (int)AIControl.AIType.Surname);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.Surname);

        GetFunction = function;
        State = StateIdleStand;
    }
}
