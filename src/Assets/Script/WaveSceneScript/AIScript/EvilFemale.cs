/*
 * Builds an AI with move, shoot, idle-stand and reload states tagged with the EvilFemale type
 * number, starting in idle stand.
 */
using UnityEngine;

public class EvilFemale : AI
{
    public EvilFemale(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.EvilFemale);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.EvilFemale);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.EvilFemale);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.EvilFemale);
        State = StateIdleStand;
        GetFunction = function;
    }
}
