/*
 * Builds the AITarget2 AI with only move and idle-stand states under the Target2 type number,
 * starting in idle stand.
 */
using UnityEngine;

public class AITarget2 : AI
{
    public AITarget2(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Target2);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Target2);
        State = StateIdleStand;
        GetFunction = function;
    }
}
