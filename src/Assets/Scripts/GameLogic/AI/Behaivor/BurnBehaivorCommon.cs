/*
 * Runs a grenade throw as a state machine stepped by Burn. The first call shows the grenade
 * warning and the next plays the throw animation facing the target. The behavior finishes once at
 * least two seconds have passed and AI_Attack reports IsBurnOver. StateStart rewinds to
 * WaitBehavior, so every run shows the warning again.
 */
using UnityEngine;
public class BurnBehaivorCommon : BurnBehaivor
{
    private BurnState state;
    private AIGetFunction getFunction;
    private float time;

    public BurnBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = BurnState.WaitBehavior;
    }

    public void Burn()
    {
        switch (state)
        {
            case BurnState.WaitBehavior:
                state = BurnState.InitBehavior;
                UIWarmming.Instance.SetUIWarmingShow(true, PropType.Grenade);
                time = 0;
                break;
            case BurnState.InitBehavior:
                getFunction.AI_Animator.Play("Grenade");
                getFunction.gameObject.transform.LookAt(getFunction.AI_Data.GetTarget().transform.position);
                // Cleared here so that a true value left over from an earlier throw cannot end
                // this one early.
                getFunction.AI_Attack.IsBurnOver = false;
                state = BurnState.UpdateBehavior;
                break;
            case BurnState.UpdateBehavior:
                time += Time.deltaTime;
                if (time < 2)
                {
                    break;
                }
                // Runs on every call after the two seconds until IsBurnOver turns true.
                UIWarmming.Instance.SetUIWarmingShow(false, PropType.Grenade);
                if (getFunction.AI_Attack.IsBurnOver)
                {
                    state = BurnState.OverBehavior;
                }

                break;
            case BurnState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum BurnState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void StateStart()
    {
        state = BurnState.WaitBehavior;
    }
}
