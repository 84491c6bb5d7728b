/*
 * Holds the four-state shape of a shoot behavior in which only OverBehavior acts: it sets
 * IsBehaviorOver and returns to WaitBehavior in the same call. StateStart moves to InitBehavior,
 * and neither InitBehavior nor UpdateBehavior has any steps or transitions.
 */
using UnityEngine;
using MelvaLio.InGame;
using MelvaLio.Commom;

/// <summary>
/// 飞行刀射击行为
/// </summary>
public class ShootBehaviorFlyCutter : ShootBehavior
{
    private AIGetFunction getFunction;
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

    private int aiType;

    private bool isMoving;
    ShootState state;

    public ShootBehaviorFlyCutter(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = ShootState.WaitBehavior;
    }

    public void Shoot()
    {
        switch (state)
        {
            case ShootState.WaitBehavior:

                break;

            case ShootState.InitBehavior:
                break;

            case ShootState.UpdateBehavior:
                break;

            case ShootState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                // Returning to WaitBehavior means the flag is set once per entry into
                // OverBehavior.
                state = ShootState.WaitBehavior;
                break;
        }
    }

    public void StateStart()
    {
        state = ShootState.InitBehavior;
    }

    private bool isMove = true;
    private int ranIndex = -1;
}
