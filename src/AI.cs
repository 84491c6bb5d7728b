/*
 * Holds one finite state machine for an enemy. Each behaviour has its own AIState field, which a
 * subclass constructor fills for the behaviours that enemy has, and State points at the one
 * currently running. SetAIState maps an AIActionType to its field, records the type, makes that
 * field the current State and calls its StateStart. UpdateState then drives that state each frame.
 * Fields a subclass never assigns stay null, so asking for such a behaviour leaves State null and
 * logs an error.
 */
using UnityEngine;

/// <summary>
/// FSM的AI
/// </summary>
public class AI
{
    /// <summary>
    /// 各类行为的State
    /// 移动行为
    /// </summary>
    public AIState StateMove;

    /// <summary>
    /// 射击行为
    /// </summary>
    public AIState StateShoot;

    /// <summary>
    /// 蹲下Idle
    /// </summary>
    public AIState StateIdleDown;

    /// <summary>
    /// 站立Idle
    /// </summary>
    public AIState StateIdleStand;

    /// <summary>
    /// 换弹行为State
    /// </summary>
    public AIState StateReload;

    /// <summary>
    /// 投掷手雷行为
    /// </summary>
    public AIState StateGrenade;

    /// <summary>
    /// 火箭攻击
    /// </summary>
    public AIState StateRocket;

    /// <summary>
    /// 使用医疗包
    /// </summary>
    public AIState StateMedical;

    /// <summary>
    /// 定点攻击
    /// </summary>
    public AIState StatePointFire;

    /// <summary>
    /// 自杀
    /// </summary>
    public AIState StateSuicide;

    /// <summary>
    /// 爆炸
    /// </summary>
    public AIState StateBlowUp;

    /// <summary>
    /// 召唤
    /// </summary>
    public AIState StateSummon;

    /// <summary>
    /// 自爆攻击
    /// </summary>
    public AIState StateSelfBlow;

    /// <summary>
    /// 火人状态
    /// </summary>
    public AIState StateBurn;

    /// <summary>
    /// 隐身状态
    /// </summary>
    public AIState StateCloaking;

    /// <summary>
    /// 护盾类
    /// </summary>
    public AIState StateShield;

    /// <summary>
    /// 蹲下射击
    /// </summary>
    public AIState StateDownShoot;

    /// <summary>
    /// 黑卡劫持
    /// </summary>
    public AIState StateHijack;

    /// <summary>
    /// 掩体左
    /// </summary>
    public AIState StateCoverIdelLeft;

    /// <summary>
    /// 掩体右
    /// </summary>
    public AIState StateCoverIdelRight;

    /// <summary>
    /// 掩体左玩家视角
    /// </summary>
    public AIState StateIdelLeftRead;

    /// <summary>
    /// 掩体右玩家视角
    /// </summary>
    public AIState StateIdelRightRead;

    /// <summary>
    /// 掩体左射击
    /// </summary>
    public AIState StateLeftReadShoot;

    /// <summary>
    /// 掩体右射击
    /// </summary>
    public AIState StateRightReadShoot;

    /// <summary>
    /// 掩体非射击
    /// </summary>
    public AIState StateNotReadShoot;

    /// <summary>
    /// Boss大刀横扫
    /// </summary>
    public AIState StateSweepAttack;

    /// <summary>
    /// Boss土制炸弹
    /// </summary>
    public AIState StateFlyAttack;

    /// <summary>
    /// 跑步
    /// </summary>
    public AIState StateRun;

    /// <summary>
    /// AI 所有用的的功能
    /// </summary>
    public AIGetFunction GetFunction;

    /// <summary>
    /// 当前状态
    /// </summary>
    public AIState State;

    /// <summary>
    /// Last action type requested through SetAIState. It is updated even when the lookup finds no
    /// state, so it can disagree with State.
    /// </summary>
    public AIActionType aiActionType;
    /// <summary>
    /// 更新AI状态
    /// </summary>
    public void UpdateState()
    {
        // State is null after SetAIState asks for a behaviour this subclass never built. The frame
        // is then skipped instead of throwing, until another SetAIState picks a built state.
        if (State != null)
        {
            State.UpdateState();
        }
    }

    /// <summary>
    /// 设置当前状态
    /// </summary>
    /// <param name="state"></param>
    public void SetAIState(AIActionType state)
    {
        aiActionType = state;
        // The new state replaces the old one with no exit call on the old state; only StateStart
        // of the new one runs.
        State = GetStateWithAIActionType(state);

        if (State!=null)
        {
            State.StateStart();
        }else
        {
            // Reached when the mapped field is null. For example, a Marine asked for PROP_ROCKET
            // never assigns StateRocket, so State is now null. The message names the enemy's data
            // object and the requested type.
            Debug.LogError(string.Format("AI:{0}   Form:{1} ", GetFunction.AI_Data.name, state));
        }
    }

    public AIState GetState()
    {
        return State;
    }

    public AIActionType GetAIActionType()
    {
        return aiActionType;
    }

    /// <summary>
    /// 根据状态获取实体
    /// </summary>
    /// <param name="state"></param>
    /// <returns></returns>
    private AIState GetStateWithAIActionType(AIActionType state)
    {
        // A linear if/else chain from action type to state field, with each type tested once.
        // StateDownShoot has no branch here, so SetAIState never selects it, even for subclasses
        // that build it.
        if (state == AIActionType.MOVE)
        {
            return StateMove;
        }else
        if (state == AIActionType.SHOOT)
        {
            return StateShoot;
        }else
        if ( state == AIActionType.IDLE_CROUCH)
        {
            return StateIdleDown;
        }else
        if (state == AIActionType.IDLE_STAND)
        {
            return StateIdleStand;
        }else
        if (state == AIActionType.RELOAD)
        {
            return StateReload;
        }else
        if ( state== AIActionType.PROP_GRENADE)
        {
            return StateGrenade;
        }else
        if (state == AIActionType.PROP_ROCKET)
        {
            return StateRocket;
        }else
        if (state == AIActionType.PROP_MEDIKIT)
        {
            return StateMedical;
        }else
        if ( state == AIActionType.PROP_AIMAT)
        {
            return StatePointFire;
        }else
        if (state == AIActionType.SUICUDE)
        {
            return StateSuicide;
        }else
        if (state == AIActionType.BLOWUP)
        {
            return StateBlowUp;
        }else
        if (state == AIActionType.Summon)
        {
            return StateSummon;
        }else
        if (state == AIActionType.SelfBlow)
        {
            return StateSelfBlow;
        }else
        if (state == AIActionType.Burn)
        {
            return StateBurn;
        }else
        if (state == AIActionType.Cloaking)
        {
            return StateCloaking;
        }else
        if (state == AIActionType.Shield)
        {
            return StateShield;
        }else
        if (state == AIActionType.Hijack)
        {
            return StateHijack;
        }else
        if (state == AIActionType.CoverIdelLeft)
        {
            return StateCoverIdelLeft;
        }else
        if(state == AIActionType.CoverIdelRight)
        {
            return StateCoverIdelRight;
        }else
        if(state == AIActionType.IdelLeftRead)
        {
            return StateIdelLeftRead;
        }else
        if(state == AIActionType.IdelRightRead)
        {
            return StateIdelRightRead;
        }else
        if(state == AIActionType.LeftReadShoot)
        {
            return StateLeftReadShoot;
        }else
        if(state == AIActionType.RightReadShoot)
        {
            return StateRightReadShoot;
        }else
        if(state == AIActionType.NotReadShoot)
        {
            return StateNotReadShoot;
        }else
        if(state == AIActionType.SweepAttack)
        {
            return StateSweepAttack;
        }else
        if(state == AIActionType.FlyAttack)
        {
            return StateFlyAttack;
        }else
        if(state == AIActionType.Run)
        {
            return StateRun;
        }
        else
        {
            // Any action type without a branch above falls back to standing idle. If
            // StateIdleStand is also null, SetAIState logs the error.
            return StateIdleStand;
        }
    }
}
