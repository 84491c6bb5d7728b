/*
 * Plays the LeftLook animation and holds it until frame time passes two seconds, then raises
 * IsBehaviorOver on every later call. The constructor leaves it in WaitBehavior, which has no
 * steps, so IdelLeftRead does nothing until StateStart is called.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
/// 蹲在掩体左侧瞄准
///</summary>
public class IdelLeftReadBehaivorCommon : IdelLeftReadBehaivor
{
    private AIGetFunction getFunction;

    /// <summary>
    /// 行为状态列表
    /// </summary>
    public enum IdelLeftReadState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    private float dtime;

    private GameObject HostageFemale;

    private IdelLeftReadState state;

    //构造函数
    public IdelLeftReadBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = IdelLeftReadState.WaitBehavior;
    }

    /// <summary>
    /// 攻击函数，每帧调用
    /// </summary>
    public void IdelLeftRead()
    {
        switch (state)
        {
            case IdelLeftReadState.WaitBehavior:

                break;

            case IdelLeftReadState.InitBehavior:
                // Cleared on each entry so every StateStart gets the full two seconds, about 120
                // frames at 60 frames a second.
                dtime = 0f;
                getFunction.AI_Animator.Play("LeftLook");
                state = IdelLeftReadState.UpdateBehavior;
                break;

            case IdelLeftReadState.UpdateBehavior:
                dtime += Time.deltaTime;
                if(dtime > 2f)
                {
                    state = IdelLeftReadState.OverBehavior;
                }
                break;

            case IdelLeftReadState.OverBehavior:

                // Stays set on each call; only StateStart leaves this state.
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    /// <summary>
    /// 外部进这个行为，调用此函数，重置状态
    /// </summary>
    public void StateStart()
    {
        state = IdelLeftReadState.InitBehavior;
    }
}
