/*
 * Builds an AI with move, shoot, standing idle and reload states using the number 1, as
 * AssaultTrooper does, starting in standing idle.
 */
using UnityEngine;

public class ShieldSoldier : AI
{
    public ShieldSoldier( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 1 );
        StateShoot = new AIStateShoot( function , this , 1 );
        StateIdleStand = new AIStateIdleStand( function , this , 1 );
        StateReload = new AIStateReload( function , this , 1 );

        State = StateIdleStand;
        GetFunction = function;
    }
}
