/*
 * Builds an AI with seven states, adding crouched idling, crouched shooting, reload and rocket to
 * move, shoot and stand, all tagged with the BlackGuner type number.
 */
using UnityEngine;

public class BlackGuner : AI
{
    public BlackGuner(AIGetFunction function)
    {


        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.BlackGuner);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.BlackGuner);
        StateIdleDown = new AIStateIdleDown(function, this, (int)AIControl.AIType.BlackGuner);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.BlackGuner);
        StateDownShoot = new AIStateDownShoot(function, this, (int)AIControl.AIType.BlackGuner);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.BlackGuner);
        StateRocket = new AIStateRocket(function, this, (int)AIControl.AIType.BlackGuner);
        GetFunction = function;
        // Starts in idle stand; the stored function object is the same one passed to every state
        // above.
        State = StateIdleStand;
    }
}
