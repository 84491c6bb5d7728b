/*
 * Builds a fire soldier AI with move, shoot, idle-stand and reload states plus a burn state, all
 * tagged with the FireSoldier type number, starting in idle stand.
 */
using UnityEngine;

public class FireSoldier : AI
{
    public FireSoldier(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.FireSoldier);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.FireSoldier);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.FireSoldier);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.FireSoldier);
		StateBurn=new AIStateBurn(function,this,(int)AIControl.AIType.FireSoldier);
        GetFunction = function;
        State = StateIdleStand;
    }
}
