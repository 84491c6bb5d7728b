/*
 * Plays RightLook, waits until accumulated frame time passes two seconds, then sets IsBehaviorOver
 * on each call. The constructor sets WaitBehavior, which has no steps, so IdelRightRead only
 * starts working after StateStart.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
/// 蹲在掩体右侧瞄准
///</summary>
public class IdelRightReadBehaivorCommon : IdelRightReadBehaivor
{
    private AIGetFunction getFunction;
    public enum IdelRightReadState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    private float dtime;

    private GameObject HostageFemale;

    private IdelRightReadState state;

    //构造函数
    public IdelRightReadBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = IdelRightReadState.WaitBehavior;
    }

    /// <summary>
    /// 攻击函数，每帧调用
    /// </summary>
    public void IdelRightRead()
    {
        switch (state)
        {
            case IdelRightReadState.WaitBehavior:

                break;

            case IdelRightReadState.InitBehavior:
                // Reset on entry so time from an earlier run does not cut this one short.
                dtime = 0f;
                getFunction.AI_Animator.Play("RightLook");
                state = IdelRightReadState.UpdateBehavior;
                break;

            case IdelRightReadState.UpdateBehavior:
                dtime += Time.deltaTime;
                // Strictly greater than two, so exactly 2.0 s of frames still waits one more call.
                if (dtime > 2f)
                {
                    state = IdelRightReadState.OverBehavior;
                }
                break;

            case IdelRightReadState.OverBehavior:

                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    /// <summary>
    /// 外部进这个行为，调用此函数，重置状态
    /// </summary>
    public void StateStart()
    {
        state = IdelRightReadState.InitBehavior;
    }
}
