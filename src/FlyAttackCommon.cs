/*
 * Runs a flying laser attack as one pass per StateStart. InitBehavior plays the 76_3 sound and the
 * Laser animation once. Later FlyAttack calls wait for the attack component to report the shot
 * over, play Fall, and then wait for the animator to reach IdleStand before raising
 * IsBehaviorOver. Until StateStart, WaitBehavior leaves everything idle.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
/// 前方飞行攻击
///</summary>
public class FlyAttackCommon : FlyAttack
{
    private AIGetFunction getFunction;
    /// <summary>
    /// 行为状态列表
    /// </summary>
    public enum FlyAttackState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }


    FlyAttackState state;
    public FlyAttackCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = FlyAttackCommon.FlyAttackState.WaitBehavior;
    }

    public void FlyAttack()
    {
        switch (state)
        {
            case FlyAttackState.WaitBehavior:

                break;

            case FlyAttackState.InitBehavior:
                MusicManager.Instance.PlayAudio("76_3", false, 10, getFunction.gameObject, 0.5f);
                getFunction.AI_Animator.Play("Laser");
                state = FlyAttackCommon.FlyAttackState.UpdateBehavior;
                break;

            case FlyAttackState.UpdateBehavior:
                // Polled on each call, so the shot's end rather than a timer closes this phase.
                if (getFunction.AI_Attack.IsShootOver(true))
                {
                    state = FlyAttackCommon.FlyAttackState.OverBehavior;
                    getFunction.AI_Animator.Play("Fall");
                }
                break;

            case FlyAttackState.OverBehavior:
                // Completion waits for Fall to hand over to IdleStand, so the next behavior starts
                // from a standing pose.
                if (getFunction.AI_Animator.IsPlayState("IdleStand"))
                {
                    getFunction.AI_Data.IsBehaviorOver = true;
                }
                break;
        }
    }

    /// <summary>
    /// 外部进这个行为，调用此函数，重置状态
    /// </summary>
    public void StateStart()
    {
        state = FlyAttackState.InitBehavior;
    }
}
