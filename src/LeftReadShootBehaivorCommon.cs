/*
 * Runs a crouched left-side aimed shot. StateStart enters InitBehavior, which starts the LeftShoot
 * animation. LeftReadShoot then polls the attack component until the shot is over, plays
 * LeftShoot0, and waits for the animator to reach IdleDown before setting IsBehaviorOver. Before
 * StateStart, WaitBehavior does nothing.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
/// 蹲在左侧瞄准射击
///<summary>
public class LeftReadShootBehaivorCommon : LeftReadShootBehaivor
{
    private AIGetFunction getFunction;
    public enum LeftReadShootState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    private LeftReadShootState state;

    //构造函数
    public LeftReadShootBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = LeftReadShootState.WaitBehavior;
    }

    /// <summary>
    /// 攻击函数，每帧调用
    /// </summary>
    public void LeftReadShoot()
    {
        switch (state)
        {
            case LeftReadShootState.WaitBehavior:

                break;

            case LeftReadShootState.InitBehavior:
                getFunction.AI_Animator.Play("LeftShoot");
                state = LeftReadShootState.UpdateBehavior;
                break;

            case LeftReadShootState.UpdateBehavior:
                // The attack component decides when shooting stops, not the length of the
                // animation.
                if (getFunction.AI_Attack.IsShootOver(true))
                {
                    state = LeftReadShootState.OverBehavior;
                    getFunction.AI_Animator.Play("LeftShoot0");
                }                
                break;

            case LeftReadShootState.OverBehavior:
                // LeftShoot0 must hand over to IdleDown first; until then the behavior is not
                // reported finished.
                if (getFunction.AI_Animator.IsPlayState("IdleDown"))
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
        state = LeftReadShootState.InitBehavior;
    }
}
