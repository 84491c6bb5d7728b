/*
 * Builds an AI with move, standing idle and suicide states, all given the number 10, starting in
 * standing idle.
 */
using UnityEngine;

public class HostageFemale : AI
{
    public HostageFemale( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 10 );
        StateIdleStand = new AIStateIdleStand( function , this , 10 );
        StateSuicide = new AIStateSuicide( function , this , 10 );

        State = StateIdleStand;
        GetFunction = function;
    }
}
