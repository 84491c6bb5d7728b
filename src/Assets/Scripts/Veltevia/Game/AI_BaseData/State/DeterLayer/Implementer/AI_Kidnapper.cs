/*
 * Builds an AI with move, shoot, standing idle and hijack states, all given the number 11,
 * starting in standing idle.
 */
using UnityEngine;
public class Kidnapper : AI
{
    public Kidnapper( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 11 );
        StateShoot = new AIStateShoot( function , this , 11 );
        StateIdleStand = new AIStateIdleStand( function , this , 11 );
        StateHijack = new AIStateHijack( function , this , 11 );

        State = StateIdleStand;
        GetFunction = function;
    }
}
