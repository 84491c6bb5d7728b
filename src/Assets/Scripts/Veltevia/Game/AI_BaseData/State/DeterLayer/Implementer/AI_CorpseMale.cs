/*
 * Builds an AI with move, shoot, standing idle and reload states, all given the number 13,
 * starting in standing idle.
 */
using UnityEngine;

public class CorpseMale : AI
{
    public CorpseMale( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 13 );
        StateShoot = new AIStateShoot( function , this , 13 );
        StateIdleStand = new AIStateIdleStand( function , this , 13 );
        StateReload = new AIStateReload( function , this , 13 );

        State = StateIdleStand;
        GetFunction = function;
    }
}
