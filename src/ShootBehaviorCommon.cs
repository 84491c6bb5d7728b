/*
 * Performs one generic shot per StateStart. InitBehavior calls ShootAttack once and advances.
 * UpdateBehavior polls the attack component until the shot is over and then plays IdleStand, and
 * OverBehavior sets IsBehaviorOver on each call. The constructor's WaitBehavior does nothing until
 * StateStart.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

/// <summary>
/// 射击行为
/// </summary>
public class ShootBehaviorCommon : ShootBehavior
{
    private AIGetFunction getFunction;

    private Transform position;
    /// <summary>
    /// 行为状态列表
    /// </summary>
    public enum ShootState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }

    ShootState state;

    //构造函数
    public ShootBehaviorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = ShootState.WaitBehavior;
    }

    /// <summary>
    /// 每帧调用
    /// </summary>
    public void Shoot()
    {
        switch (state)
        {
            case ShootState.WaitBehavior:

                break;

            case ShootState.InitBehavior:
                // Leaving InitBehavior in the same call means ShootAttack is issued only once per
                // run.
                state = ShootState.UpdateBehavior;
                getFunction.AI_Attack.ShootAttack();
                break;

            case ShootState.UpdateBehavior:
                if (getFunction.AI_Attack.IsShootOver(true))
                {
                    state = ShootState.OverBehavior;
                    getFunction.AI_Animator.Play("IdleStand");
                }                
                break;

            case ShootState.OverBehavior:
                // Stays set on each call until StateStart restarts the sequence.
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public void StateStart()
    {
        state = ShootState.InitBehavior;
    }
}
