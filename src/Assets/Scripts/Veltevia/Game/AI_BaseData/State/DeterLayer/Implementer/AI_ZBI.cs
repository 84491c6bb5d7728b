/*
 * Creates only a move state, numbered 18; State copies StateIdleStand as it stands.
 */
using UnityEngine;

public class ZBI : AI
{
    public ZBI( AIGetFunction function )
    {
        //States
        StateMove = new AIStateMove( function , this , 18 );

        State = StateIdleStand;
        GetFunction = function;
    }
}
