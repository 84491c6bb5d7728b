/*
 * Sends the AI toward where its target stood when the run began. WaitBehavior snapshots that
 * position, and InitBehavior plays the move animation and polls MoveToPlayerNear_ZB with 1 until
 * it returns true. It then calls AI_Data.AIZB and ends. SetStart returns to WaitBehavior, so each
 * run takes a fresh position.
 */
using UnityEngine;
public class ZBIMoveBehavior : MoveBehavior
{
    private MoveState state;
    private AIGetFunction getFunction;
    private Vector3 posTarget;
    public ZBIMoveBehavior(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = MoveState.WaitBehavior;
    }

    public void Move()
    {
        switch (state)
        {
            case MoveState.WaitBehavior:
                // This is read once, so later movement of the target does not change the
                // destination.
                posTarget = getFunction.AI_Data.GetTarget().transform.position;
                state = MoveState.InitBehavior;
                break;
            case MoveState.InitBehavior:
                getFunction.AI_Animator.PlayZB("Move", posTarget);
                if (getFunction.AI_Move.MoveToPlayerNear_ZB(posTarget, 1f))
                {
                    getFunction.AI_Data.AIZB();
                    state = MoveState.OverBehavior;
                }
                break;
            case MoveState.UpdateBehavior:

                break;
            case MoveState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum MoveState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void SetStart()
    {
        state = MoveState.WaitBehavior;
    }
}
