/*
 * Gives a shield AI only move, crouched idle and reload states, and unlike most AIs here it starts
 * in the crouched idle state.
 */
using UnityEngine;

public class BigShield : AI
{
    public BigShield(AIGetFunction function)
    {
		StateMove=new AIStateMove(function,this,(int)AIControl.AIType.BigShield);
        StateIdleDown = new AIStateIdleDown(function, this, (int)AIControl.AIType.BigShield);
        StateReload = new AIStateReload(function, this, (int)AIControl.AIType.BigShield);
        State = StateIdleDown;
        GetFunction = function;
    }
}
