/*
 * Moves an AI to its current wave path point. InitBehavior may play a crouch-to-move clip, then
 * takes the point at AI_Data.NowPoint and starts the Run animation toward it. UpdateBehavior lets
 * the move component run there, and on arrival the AI stands and faces the target before reporting
 * done. Run is called repeatedly, and SetStart re-enters at InitBehavior.
 */
using MelvaLio.Commom;
using MelvaLio.InGame;
using UnityEngine;

///<summary>
/// 跑这个行为
///</summary>
public class RunBehaviorCommon : RunBehavior
{
    private AIGetFunction getFunction;

    // 行为状态列表
    public enum RunState
    {
        WaitBehavior,   //等待状态开始
        InitBehavior,   // 初始化行为
        UpdateBehavior, // 适配行为
        OverBehavior
    }
    private Vector3 posTarget;

    private float dtime;

    private AudioSource source;

    private RunState state;


    //构造函数
    public RunBehaviorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = RunState.WaitBehavior;
    }

    /// <summary>
    /// 每帧调用
    /// </summary>
    public void Run()
    {
        switch (state)
        {
            case RunState.WaitBehavior:
                // Only this first pass clears dtime; SetStart skips it and goes straight to
                // InitBehavior.
                dtime = 0;
                state = RunState.InitBehavior;
                break;

            case RunState.InitBehavior:
                if (getFunction.AI_Data.LastStateIsCrouch())
                {
                    // When rising from a crouch, Move 0 plays while dtime accumulates past 0.5 s
                    // before running begins.
                    getFunction.AI_Animator.Play("Move 0");
                }
                else
                {
                    // Setting 1 makes the check below pass on this same call, so a standing AI
                    // starts running at once.
                    dtime = 1;
                }

                dtime += Time.deltaTime;
                if (dtime > 0.5f)
                {
                    //记录本地化位置为移动位置
                    posTarget = getFunction.AI_Data.waveData.PathPositionList[getFunction.AI_Data.NowPoint];
                    getFunction.AI_Animator.Play("Run", posTarget);
                    state = RunState.UpdateBehavior;
                }
                break;

            case RunState.UpdateBehavior:
                if (getFunction.AI_Move.RunToPoint(posTarget))
                {
                    getFunction.AI_Animator.Play("IdleStand");
                    getFunction.transform.LookAt(getFunction.AI_Data.GetTarget(false).transform.position);
                    state = RunState.OverBehavior;
                }

                break;

            case RunState.OverBehavior:

                getFunction.AI_Data.IsBehaviorOver = true;

                break;
        }
    }

    /// <summary>
    /// 外部进这个行为，调用此函数，重置状态
    /// </summary>
    public void SetStart()
    {
        state = RunState.InitBehavior;
    }
}
