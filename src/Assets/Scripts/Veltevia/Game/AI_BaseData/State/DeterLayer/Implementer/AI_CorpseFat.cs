/*
 * Creates only move and shoot states numbered 15; State takes StateIdleStand as it already stands.
 */
using UnityEngine;

public class CorpseFat : AI
{ 
    public CorpseFat( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 15 );
        StateShoot = new AIStateShoot( function , this , 15 );

        GetFunction = function;
        State = StateIdleStand;
    }
}
