/*
 * Uses the same path walk as CarMoveDontLookMan: it idles until SetStart and reads
 * PathPositionList[NowPoint] once. It plays the move animation and polls MoveToPoint each call
 * until it returns true, then plays IdleStand and flags IsBehaviorOver without turning toward the
 * target.
 */
using UnityEngine;
public class CorpseFatMoveBehavior : MoveBehavior
{
    private MoveState state;
    private AIGetFunction getFunction;
    private Vector3 posTarget;

    public CorpseFatMoveBehavior(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = MoveState.WaitBehavior;
    }

    public void Move()
    {
        switch (state)
        {
            case MoveState.WaitBehavior:
                
                break;
            case MoveState.InitBehavior:
                posTarget = getFunction.AI_Data.waveData.PathPositionList[getFunction.AI_Data.NowPoint];
                getFunction.AI_Animator.Play("Move", posTarget);
                state = MoveState.UpdateBehavior;
                break;
            case MoveState.UpdateBehavior:
                // The idle animation and state change happen only on the call where MoveToPoint
                // reports arrival.
                if (getFunction.AI_Move.MoveToPoint(posTarget))
                {
                    getFunction.AI_Animator.Play("IdleStand");
                    state = MoveState.OverBehavior;
                }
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
        state = MoveState.InitBehavior;
    }
}
