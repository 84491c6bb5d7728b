/*
 * Holds the AI for just over two seconds. StateStart moves to InitBehavior, which passes to
 * UpdateBehavior on the next call, and there dtime gathers each frame's deltaTime until it exceeds
 * 2. IsBehaviorOver is then set on every call until the next start.
 */
using UnityEngine;
public class SelfBlowBehaivorCommon : SelfBlowBehaivor
{
    private SelfBlowState state;
    private AIGetFunction getFunction;
    private float dtime;

    public SelfBlowBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = SelfBlowState.WaitBehavior;
    }

    public void SelfBlow()
    {
        switch (state)
        {
            case SelfBlowState.WaitBehavior:

                break;
            case SelfBlowState.InitBehavior:
                state = SelfBlowState.UpdateBehavior;
                break;
            case SelfBlowState.UpdateBehavior:
                dtime += Time.deltaTime;
                if (dtime > 2)
                {
                    // This is the only reset of dtime, so each run counts from zero.
                    dtime = 0;
                    state = SelfBlowState.OverBehavior;
                }
                break;
            case SelfBlowState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum SelfBlowState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void StateStart()
    {
        state = SelfBlowState.InitBehavior;
    }
}
