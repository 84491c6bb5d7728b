/*
 * Plays the Call animation, then on the first call where the animator reports IdleStand it calls
 * AI_Attack.CallCorpse once and moves on to flag IsBehaviorOver. Nothing happens until StateStart
 * sets InitBehavior.
 */
using UnityEngine;
public class SummonBehaivorForeignBoss : SummonBehaivor
{
    private SummonState state;
    private AIGetFunction getFunction;
    private float dtime;
    public SummonBehaivorForeignBoss(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = SummonState.WaitBehavior;
    }

    public void Summon()
    {
        switch (state)
        {
            case SummonState.WaitBehavior:

                break;
            case SummonState.InitBehavior:
                getFunction.AI_Animator.Play("Call");
                state = SummonState.UpdateBehavior;
                break;
            case SummonState.UpdateBehavior:
                // This is polled every call, so the summon lasts until the animator reports
                // IdleStand.
                if (getFunction.AI_Animator.IsPlayState("IdleStand"))
                {
                    getFunction.AI_Attack.CallCorpse();
                    state = SummonState.OverBehavior;
                }
                break;
            case SummonState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum SummonState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void StateStart()
    {
        state = SummonState.InitBehavior;
    }
}
