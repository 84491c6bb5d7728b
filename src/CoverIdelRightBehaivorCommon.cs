/*
 * Keeps an AI crouched in the IdleDown pose for just over five seconds, then reports the behavior
 * finished. The constructor leaves the state at its default WaitBehavior, which has no steps, so
 * StateStart must be called before CoverIdelRight calls take effect.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
/// 右蹲在掩体攻击 
///</summary>
public class CoverIdelRightBehaivorCommon : CoverIdelRightBehaivor
{

    private AIGetFunction getFunction;

    /// <summary>
    /// 行为状态列表
    /// </summary>
    public enum CoverIdelRightState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    private float dtime;

    private CoverIdelRightState state;

    //构造函数
    public CoverIdelRightBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
    }

    /// <summary>
    /// 攻击函数，每帧调用
    /// </summary>
    public void CoverIdelRight()
    {
        switch (state)
        {
            case CoverIdelRightState.WaitBehavior:

                break;

            case CoverIdelRightState.InitBehavior:
                // Resetting here gives each StateStart a full five-second hold.
                dtime = 0f;
                state = CoverIdelRightState.UpdateBehavior;
                getFunction.AI_Animator.Play("IdleDown");
                break;

            case CoverIdelRightState.UpdateBehavior:
                dtime += Time.deltaTime;
                if(dtime > 5f) 
                {
                    dtime = 0;
                    state = CoverIdelRightState.OverBehavior;
                }
                break;

            case CoverIdelRightState.OverBehavior:

                // Set on every call while in this state; nothing here leaves it until StateStart.
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    /// <summary>
    /// 外部进这个行为，调用此函数，重置状态
    /// </summary>
    public void StateStart()
    {
        state = CoverIdelRightState.InitBehavior;
    }
}
