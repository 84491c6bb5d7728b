/*
 * Walks the AI to its current path point and turns it to face its target on arrival. A Move call
 * in WaitBehavior zeroes the timer and enters InitBehavior, while SetStart enters it directly.
 * Init may hold a crouch-to-move animation before the walk, Update polls MoveToPoint until
 * arrival, and Over flags IsBehaviorOver on every call.
 */
using UnityEngine;

public class MoveBehaviorCommon : MoveBehavior
{
    private MoveState state;
    private AIGetFunction getFunction;
    private Vector3 posTarget;
    private float dtime;
    private AudioSource source;
    public MoveBehaviorCommon(AIGetFunction function, AI ai)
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
                state = MoveState.InitBehavior;
                break;
            case MoveState.InitBehavior:
                // A crouched AI plays Move 0 and waits until dtime passes 0.5, about 30 frames at
                // 60 fps when dtime starts at 0. Otherwise dtime is set to 1 so the walk begins on
                // this same call.
                if (getFunction.AI_Data.LastStateIsCrouch())
                {
                    getFunction.AI_Animator.Play("Move 0");
                }
                else
                {
                    dtime = 1;
                }

                // dtime is zeroed only in WaitBehavior, so after SetStart the wait counts from
                // whatever value dtime already holds.
                dtime += Time.deltaTime;
                if (dtime > 0.5f)
                {
                    posTarget = getFunction.AI_Data.waveData.PathPositionList[getFunction.AI_Data.NowPoint];
                    getFunction.AI_Animator.Play("Move", posTarget);
                    state = MoveState.UpdateBehavior;
                }
                break;
            case MoveState.UpdateBehavior:
                if (getFunction.AI_Move.MoveToPoint(posTarget))
                {
                    getFunction.AI_Animator.Play("IdleStand");
                    getFunction.transform.LookAt(getFunction.AI_Data.GetTarget().transform.position);
                    state = MoveState.OverBehavior;
                }
                break;
            case MoveState.OverBehavior:
                if (getFunction.AI_Data.waveData.Property.Type == (int)AIControl.AIType.HostageFemale)
                {
                    if (source)
                    {
                        MusicManager.Instance.PlayAudioOrStop("59", false,source);
                        source = null;
                    }
                }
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
