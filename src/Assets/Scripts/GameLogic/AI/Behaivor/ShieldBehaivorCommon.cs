/*
 * Runs a timed hold with no action of its own. After StateStart one call moves to UpdateBehavior,
 * then dtime gathers frame time until it exceeds 2 seconds and the behavior flags IsBehaviorOver.
 */
using UnityEngine;
public class ShieldBehaivorCommon : ShieldBehaivor
{
    private ShieldState state;
    private AIGetFunction getFunction;
    private float dtime;

    public ShieldBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = ShieldState.WaitBehavior;
    }

    public void Shield()
    {
        switch (state)
        {
            case ShieldState.WaitBehavior:

                break;
            case ShieldState.InitBehavior:
                state = ShieldState.UpdateBehavior;
                break;
            case ShieldState.UpdateBehavior:
                dtime += Time.deltaTime;
                if (dtime > 2)
                {
                    // Neither StateStart nor InitBehavior clears dtime, so without this reset the
                    // next run would end almost at once.
                    dtime = 0;
                    state = ShieldState.OverBehavior;
                }
                break;
            case ShieldState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum ShieldState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void StateStart()
    {
        state = ShieldState.InitBehavior;
    }
}
