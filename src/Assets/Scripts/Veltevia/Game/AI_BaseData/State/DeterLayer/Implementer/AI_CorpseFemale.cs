/*
 * Builds an AI with move, shoot and standing idle states, all given the number 12, starting in
 * standing idle.
 */
using UnityEngine;
public class CorpseFemale : AI
{
    public CorpseFemale( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 12 );
        StateShoot = new AIStateShoot( function , this , 12 );
        StateIdleStand = new AIStateIdleStand( function , this , 12 );

        State = StateIdleStand;
        GetFunction = function;
    }
}
