/*
 * Holds the AI for just over two seconds with no animation or attack of its own. StateStart moves
 * to InitBehavior, which passes straight to UpdateBehavior, and the timer then gathers deltaTime
 * until it exceeds 2 before IsBehaviorOver is set.
 */
using UnityEngine;
public class DownShootBehaivorCommon : DownShootBehaivor
{
    private DownShootState state;
    private AIGetFunction getFunction;
    private float dtime;

    public DownShootBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = DownShootState.WaitBehavior;
    }

    public void DownShoot()
    {
        switch (state)
        {
            case DownShootState.WaitBehavior:
                
                break;
            case DownShootState.InitBehavior:
                state = DownShootState.UpdateBehavior;
                break;
            case DownShootState.UpdateBehavior:
                dtime += Time.deltaTime;
                if (dtime > 2)
                {
                    // Nothing else resets dtime, so zeroing it on exit is what lets the next run
                    // count from 0.
                    dtime = 0;
                    state = DownShootState.OverBehavior;
                }
                break;
            case DownShootState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum DownShootState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void StateStart()
    {
        state = DownShootState.InitBehavior;
    }
}
