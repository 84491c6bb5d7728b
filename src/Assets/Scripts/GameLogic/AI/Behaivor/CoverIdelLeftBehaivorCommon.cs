/*
 * Holds the AI in the IdleDown pose for just over five seconds. Wait steps to Init on the next
 * call, and Init starts the pose and zeroes the timer. Update adds each frame's deltaTime until it
 * passes 5, and Over then flags IsBehaviorOver on every call.
 */
using UnityEngine;
public class CoverIdelLeftBehaivorCommon : CoverIdelLeftBehaivor
{
    /// <summary>
    /// The constructor does not set this, so it starts at WaitBehavior, the enum's first value.
    /// </summary>
    private CoverIdelLeftState state;
    private AIGetFunction getFunction;
    private float dtime;

    public CoverIdelLeftBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
    }

    public void CoverIdelLeft()
    {
        switch (state)
        {
            case CoverIdelLeftState.WaitBehavior:
                state = CoverIdelLeftState.InitBehavior;
                break;
            case CoverIdelLeftState.InitBehavior:
                state = CoverIdelLeftState.UpdateBehavior;
                dtime = 0;
                getFunction.AI_Animator.Play("IdleDown");
                break;
            case CoverIdelLeftState.UpdateBehavior:
                dtime += Time.deltaTime;
                if (dtime > 5)
                {
                    dtime = 0;
                    state = CoverIdelLeftState.OverBehavior;
                }
                break;
            case CoverIdelLeftState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum CoverIdelLeftState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void StateStart() 
    {
        state = CoverIdelLeftState.WaitBehavior;
    }
}
