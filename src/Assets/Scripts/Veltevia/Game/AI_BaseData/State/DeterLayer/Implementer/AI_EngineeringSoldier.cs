/*
 * Builds an AI with move, IdleDown, IdleStand and summon states, all given the number 17 and no
 * shoot state, starting in StateIdleStand.
 */
using UnityEngine;

public class EngineeringSoldier : AI
{
    public EngineeringSoldier( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 17 );
        StateIdleDown = new AIStateIdleDown( function , this , 17 );
        StateIdleStand = new AIStateIdleStand( function , this , 17 );
        StateSummon = new AIStateSummon( function , this , 17 );

        State = StateIdleStand;
        GetFunction = function;
    }
}
