/*
 * Builds the AITarget1 AI with only move and idle-stand states under the Target1 type number,
 * starting in idle stand.
 */
using UnityEngine;

public class AITarget1 : AI
{
    public AITarget1(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Target1);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Target1);
        State = StateIdleStand;
        GetFunction = function;
    }
}
