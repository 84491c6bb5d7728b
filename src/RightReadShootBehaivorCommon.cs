/*
 * Carries out a crouched right-side aimed shot once per StateStart. RightShoot is played on entry,
 * and the attack component is polled until the shot is over. RightShoot0 is then played, and
 * IsBehaviorOver is raised only once the animator reports IdleDown. The constructor's WaitBehavior
 * has no steps, so RightReadShoot calls before StateStart have no effect.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
/// 蹲在右侧瞄准准备射击的行为
///</summary>
public class RightReadShootBehaivorCommon : RightReadShootBehaivor
{
    private AIGetFunction getFunction;

    public enum RightReadShootState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    private GameObject HostageFemale;

    private RightReadShootState state;

    //构造函数
    public RightReadShootBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = RightReadShootState.WaitBehavior;
    }

    /// <summary>
    /// 攻击函数，每帧调用
    /// </summary>
    public void RightReadShoot()
    {
        switch (state)
        {
            case RightReadShootState.WaitBehavior:

                break;

            case RightReadShootState.InitBehavior:
                getFunction.AI_Animator.Play("RightShoot");
                // Advancing at once means the RightShoot clip is requested only one time per run.
                state = RightReadShootState.UpdateBehavior;
                break;

            case RightReadShootState.UpdateBehavior:
                if (getFunction.AI_Attack.IsShootOver(true))
                {
                    state = RightReadShootState.OverBehavior;
                    getFunction.AI_Animator.Play("RightShoot0");
                }
                break;

            case RightReadShootState.OverBehavior:
                // Polled on every call; if IdleDown is never reached, the behavior never reports
                // completion.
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
        state = RightReadShootState.InitBehavior;
    }
}
