/*
 * Builds a shotgun soldier AI with ten states covering movement, standing and crouched idling and
 * shooting, reload, and the left and right IdelRead idle and shooting variants, all tagged
 * ShotgunSoldier.
 */
using UnityEngine;

public class ShotgunSoldier : AI
{
    public ShotgunSoldier(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, (int)AIControl.AIType.ShotgunSoldier);
        StateShoot = new AIStateShoot(function, this, (int)AIControl.AIType.ShotgunSoldier);

        StateIdleDown = new AIStateIdleDown(function, this, (int)AIControl.AIType.ShotgunSoldier);
        StateIdleStand = new AIStateIdleStand(function, this, (int)AIControl.AIType.ShotgunSoldier);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.ShotgunSoldier);

        StateDownShoot = new AIStateDownShoot(function, this, (int)AIControl.AIType.ShotgunSoldier);
        StateIdelLeftRead = new AIStateIdelLeftRead(function, this, (int)AIControl.AIType.ShotgunSoldier);
        StateIdelRightRead = new AIStateIdelRightRead(function, this, (int)AIControl.AIType.ShotgunSoldier);
	    StateLeftReadShoot=new AIStateLeftReadShoot(function,this,(int)AIControl.AIType.ShotgunSoldier);
		StateRightReadShoot=new AIStateRightReadShoot(function,this,(int)AIControl.AIType.ShotgunSoldier);
        GetFunction = function;
        // Starts in idle stand; set against AssaultTrooperMan's states, only NotReadShoot is
        // absent here, and no grenade state is added.
        State = StateIdleStand;
    }
}
