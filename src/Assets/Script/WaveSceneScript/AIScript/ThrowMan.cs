/*
 * Builds a thrower AI with move, shoot and idle-stand states tagged ThrowMan, starting in idle
 * stand; BurnFireTool ends ThrowMan flights through KnifeHurt.
 */
using UnityEngine;

public class ThrowMan : AI
{
    public ThrowMan(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.ThrowMan);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.ThrowMan);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.ThrowMan);
        State = StateIdleStand;
        GetFunction = function;
    }
}
