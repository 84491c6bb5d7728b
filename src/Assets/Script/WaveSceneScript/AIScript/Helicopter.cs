/*
 * Builds a helicopter AI with only move and idle-stand states, starting in idle stand.
 */
using UnityEngine;

public class Helicopter : AI
{
    public Helicopter(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Helicopter);
		StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Helicopter);
        State = StateIdleStand;
        GetFunction = function;
    }
}
