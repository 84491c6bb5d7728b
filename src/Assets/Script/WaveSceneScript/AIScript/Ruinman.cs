/*
 * Builds an AI with move, shoot, idle-stand and rocket states tagged with the Ruinman type number;
 * GetFunction is stored before the idle-stand start state is set.
 */
using UnityEngine;

public class Ruinman : AI
{
    public Ruinman(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Ruinman);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.Ruinman);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Ruinman);
        StateRocket = new AIStateRocket(function, this, (int)AIControl.AIType.Ruinman);
        
        GetFunction = function;
        State = StateIdleStand;
    }
}
