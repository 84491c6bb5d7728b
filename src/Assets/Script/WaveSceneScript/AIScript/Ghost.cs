/*
 * Builds a ghost AI with move, shoot, idle-stand, reload and cloaking states tagged with the Ghost
 * type number, starting in idle stand.
 */
using UnityEngine;

public class Ghost : AI
{
    public Ghost(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.Ghost);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.Ghost);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.Ghost);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.Ghost);
		StateCloaking=new AIStateCloaking(function,this,(int)AIControl.AIType.Ghost);
        State = StateIdleStand;
        GetFunction = function;
    }
}
