/*
 * Makes the AI hide in three calls after StateStart. The first hides it through a HideGhostTool
 * found in its children, the second moves on, and the third flags IsBehaviorOver.
 */
using UnityEngine;
public class CloakingBehaivorCommon : CloakingBehaivor
{
    private CloakingState state;
    private AIGetFunction getFunction;

    public CloakingBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = CloakingState.WaitBehavior;
    }

    public void Cloaking()
    {
        switch (state)
        {
            case CloakingState.WaitBehavior:

                break;
            case CloakingState.InitBehavior:
                state = CloakingState.UpdateBehavior;
                HideGhostTool hide = getFunction.GetComponentInChildren<HideGhostTool>();
                // An AI without a HideGhostTool still passes through every state, only without
                // hiding.
                if (hide != null)
                {
                    hide.Hide();
                }
                break;
            case CloakingState.UpdateBehavior:
                state = CloakingState.OverBehavior;

                break;
            case CloakingState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum CloakingState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void StateStart()
    {
        state = CloakingState.InitBehavior;
    }
}
