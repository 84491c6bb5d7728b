/*
 * Moves the AI to its current path point, passing a vector derived from the main camera.
 * WaitBehavior zeroes dtime, and after SetStart the AI stands in IdleStand for just over half a
 * second. MoveToPointForTarget is then polled each call until it reports arrival, after which
 * IsBehaviorOver is set.
 */
using UnityEngine;
public class TargetMoveBehavior : MoveBehavior
{
    private MoveState state;
    private AIGetFunction getFunction;
    private Vector3 posTarget;
    private float dtime;
    private AudioSource source;

    public TargetMoveBehavior(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = MoveState.WaitBehavior;
    }

    public void Move()
    {
        switch (state)
        {
            case MoveState.WaitBehavior:
                dtime = 0;
                break;
            case MoveState.InitBehavior:
                dtime += Time.deltaTime;
                if (dtime > 0.5f)
                {
                    posTarget = getFunction.AI_Data.waveData.PathPositionList[getFunction.AI_Data.NowPoint];
                    getFunction.AI_Animator.Play("IdleStand");
                    state = MoveState.UpdateBehavior;
                }
                break;
            case MoveState.UpdateBehavior:
                // The second argument is recomputed every call as ten units opposite the camera's
                // forward direction, so it follows the camera if the camera turns during the move.
                if (getFunction.AI_Move.MoveToPointForTarget(posTarget, Camera.main.transform.forward * -10f))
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
