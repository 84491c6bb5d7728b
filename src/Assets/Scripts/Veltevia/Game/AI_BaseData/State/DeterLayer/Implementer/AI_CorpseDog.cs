/*
 * Builds an AI with move, shoot and standing idle states, all given the number 14, starting in
 * standing idle.
 */
using UnityEngine;

public class CorpseDog : AI
{
    public CorpseDog( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 14 );
        StateShoot = new AIStateShoot( function , this , 14 );
        StateIdleStand = new AIStateIdleStand( function , this , 14 );

        State = StateIdleStand;
        GetFunction = function;
    }
}
