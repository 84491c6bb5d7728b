/*
 * Builds a sniper AI with six states, move, shoot, crouched and standing idle, reload and crouched
 * shooting, each given the shared function object and the Sniper type number, starting in idle
 * stand.
 */
using UnityEngine;

public class Sniper : AI
{
    public Sniper(AIGetFunction function)
    {


        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Sniper);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.Sniper);
        StateIdleDown = new AIStateIdleDown(function, this, (int)AIControl.AIType.Sniper);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Sniper);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.Sniper);
        StateDownShoot = new AIStateDownShoot(function, this, (int)AIControl.AIType.Sniper);

        State = StateIdleStand;
        GetFunction = function;
    }
}
