/*
 * Runs scripted wave actions on AIs. DoSpecial walks the result list of one ActionDataList entry
 * and, for each result type, spawns an AI, sends an AI to a point, plays an animation, switches an
 * AI into a numbered action state, or adds a buff. Targets are found by ID in
 * AIFactory.Instance.AllAliveAIDic, and their normal AI is paused by clearing IsCanNomalAIUpdate.
 * UpdateSpecial must then be called each frame: it polls the pending move, animation and action
 * state, and sets IsCanNomalAIUpdate back to true as each one ends. InitData must run first, since
 * every path reads getFunction.
 */
using System.Collections.Generic;
using UnityEngine;
public class AIFunction_SpecialMessage : MonoBehaviour {
    private AIGetFunction getFunction;
    /// <summary>
    /// Destination of a pending scripted move. DirectTargetPostionMove writes it on the target's
    /// component, and it is reset to zero on arrival.
    /// </summary>
    private Vector3 TargetPostion = Vector3.zero;
    private bool IsMove = false;
    /// <summary>
    /// Set on the component that issued a SpecialFun action. UpdateSpecialFun then drives every AI
    /// listed in that action until all of them report IsBehaviorOver.
    /// </summary>
    private bool IsDoFun = false;
    /// <summary>
    /// Index into ActionDataList of the last action run by DoSpecial. UpdateSpecialFun rereads that
    /// action's result IDs on later frames.
    /// </summary>
    private int m_Num;
    public bool IsDoSpecial = false;
    private bool IsPlayAnimation = false;
    /// <summary>
    /// The animation the target must leave before the special animation counts as done.
    /// </summary>
    private string AnimationName = string.Empty;

    public void InitData(AIGetFunction function) {
        getFunction = function;
    }
    //执行特殊指令
    public void DoSpecial(int num) {
        m_Num = num;
        // Results are handled in list order, and each one may target another AI through its ID.
        for (int i = 0; i < getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList.Count; i++) {
            switch (getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].Type) {
                case AIData.ActionContent.RoutineName:
                    // For wave property type 25, a false return from PlayBossAudio puts this AI
                    // into RELOAD and marks its behavior unfinished. The spawn below runs either
                    // way.
                    if (getFunction.AI_Data.waveData.Property.Type == 25) {
                        bool isPlay = MusicManager.Instance.PlayBossAudio("Boss_jd");//最终波装甲车
                        if (!isPlay) {//没有FightGuidePageControl脚本就不进入引导 所以此处做个操作 以免报错
                            getFunction.AI_Data.IsBehaviorOver = false;
                            getFunction.AI_Data.state = AIFunction_Data.UpdateBehaviorState.UPDATEMOVE;
                            getFunction.AIControl.GetAI.SetAIState(AIActionType.RELOAD);
                        }
                        
                    }
                    AICreateInGame(getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].ID); break;
                case AIData.ActionContent.TraceGoToPoint:
                    Vector3 v3 = Vector3.zero;
                    // Value is "x,y,z", so "1.5,0,-3" gives (1.5, 0, -3). Any other field count
                    // leaves the destination at Vector3.zero.
                    string[] Strs = getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].Value.Split(',');
                    if (Strs.Length == 3) {
                        v3 = new Vector3(float.Parse(Strs[0]), float.Parse(Strs[1]), float.Parse(Strs[2]));
                    }
                    DirectTargetPostionMove(getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].ID, v3);
                    break;
                case AIData.ActionContent.Override:
                    // Override is honoured only on waves with property type 45.
                    if(getFunction.AI_Data.waveData.Property.Type == 45)
                        PlayMoveAnimation(getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].ID, getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].Value);
                    break;
                case AIData.ActionContent.ChangeAnimatorPlay:
                    PlayMoveAnimation(getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].ID, getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].Value);
                    break;
                case AIData.ActionContent.SpecialFun:
                    // Value holds the AIActionType number to switch the target into.
                    int Fun = int.Parse(getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].Value);
                    SpecialFun(getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].ID, Fun);
                    break;
                case AIData.ActionContent.AddBuff:
                    int ID = getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].ID;
                    string[] Str = getFunction.AI_Data.waveData.ActionDataList[num].ActionResultList[i].Value.Split(',');
                    int type = 0; float v = 0;
                    // Value is "type,percent", so "3,50" gives type 3 and v 0.5. Any other field
                    // count logs an error and returns, and the results after this one are not run.
                    if (Str.Length == 2) {
                         type = int.Parse(Str[0]);
                         v = float.Parse(Str[1]) * 0.01f;
                    } else {
                        Debug.LogError("长度不是2!!!!!!!"); return;
                    }
                    AddAIBuff(ID, type,v);
                    break;
                // Unhandled result types hand this AI back to its normal update.
                default : getFunction.AI_Data.IsCanNomalAIUpdate = true; break;
            }

        }
    }
    /// <summary>
    /// Call once per frame after DoSpecial. Each of the three checks returns at once when its flag
    /// is off.
    /// </summary>
    public void UpdateSpecial() {
        UpdateSpecialMove();
        UpdateSpecialAnimation();
        UpdateSpecialFun();
    }
    private void UpdateSpecialMove() {
        if (!IsMove) {
            return;
        }
        // MoveToPoint is called every frame until it returns true; only then is normal AI resumed
        // and the destination cleared.
        if (getFunction.AI_Move.MoveToPoint(TargetPostion)) {
            getFunction.AI_Data.IsCanNomalAIUpdate = true;
            IsMove = false;
            TargetPostion = Vector3.zero;
        }
    }
    private void UpdateSpecialAnimation() {
        if (!IsPlayAnimation) {
            return;
        }
        // The animation counts as done as soon as the animator's current animation name differs
        // from the one that was started.
        if (getFunction.AI_Animator.animationStrNow != AnimationName) {
            getFunction.AI_Data.IsCanNomalAIUpdate = true;
            IsPlayAnimation = false;
            AnimationName = string.Empty;
        }
    }
    private void UpdateSpecialFun() {
        if (!IsDoFun) {
            return;
        }
        // Holds one done flag per listed AI that is still alive. Dead IDs add nothing, so an empty
        // list also ends the wait.
        List<bool> isOver = new List<bool>();
        for (int i = 0; i < getFunction.AI_Data.waveData.ActionDataList[m_Num].ActionResultList.Count; i++) {
            if (AIFactory.Instance.AllAliveAIDic.ContainsKey(getFunction.AI_Data.waveData.ActionDataList[m_Num].ActionResultList[i].ID)) {
                if (!AIFactory.Instance.AllAliveAIDic[getFunction.AI_Data.waveData.ActionDataList[m_Num].ActionResultList[i].ID].GetFunction.AI_Data.IsBehaviorOver) {
                    // Unfinished targets have their state updated from here, because their own
                    // normal update is paused.
                    AIFactory.Instance.AllAliveAIDic[getFunction.AI_Data.waveData.ActionDataList[m_Num].ActionResultList[i].ID].GetFunction.AIControl.GetAI.UpdateState();
                    isOver.Add(false);

                }
                else {
                    // A finished target resumes its normal update right away, even while others in
                    // the action are still running.
                    AIFactory.Instance.AllAliveAIDic[getFunction.AI_Data.waveData.ActionDataList[m_Num].ActionResultList[i].ID].GetFunction.AI_Data.IsCanNomalAIUpdate = true;
                    isOver.Add(true);
                }

            }
        }
        if (!isOver.Contains(false)) {
            IsDoFun = false;
        }
    }
    /// <summary>
    /// Expects ID to be alive. "Move" drives the target's animator toward this component's
    /// TargetPostion. Any other name plays that animation on the target and marks it pending on the
    /// target's component.
    /// </summary>
    private void PlayMoveAnimation(int ID,string Name) {
        AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_Data.IsCanNomalAIUpdate = false;
        IsDoSpecial = true;
        if (Name == "Move") {
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_Animator.Play("Move", TargetPostion);
        }
        else if (Name == "Transform") {
            // "Transform" gives this AI, not the target, an Invincible buff when it is a SnakeEye
            // (9999) or a FrenzySnakeEye (4). It then turns the target toward GetTarget(false).
            if (getFunction.AIControl.TypeAI == AIControl.AIType.SnakeEye) {
                getFunction.AI_Buff.CreateNewBuff(AIFunction_Buff.BuffType.Invincible, 9999, 0, 0);
            }
            if(getFunction.AIControl.TypeAI == AIControl.AIType.FrenzySnakeEye)
                getFunction.AI_Buff.CreateNewBuff(AIFunction_Buff.BuffType.Invincible, 4, 0, 0);
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_Animator.transform.LookAt(getFunction.AI_Data.GetTarget(false).transform);
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_Animator.Play(Name);
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.AnimationName = Name;
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.IsPlayAnimation = true;
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.IsDoSpecial = true;
        }
        else {
            // Other animations turn the target toward this AI's current path point, NowPoint.
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_Animator.transform.LookAt(getFunction.AI_Data.waveData.PathPositionList[getFunction.AI_Data.NowPoint]);
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_Animator.Play(Name);
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.AnimationName = Name;
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.IsPlayAnimation = true;
            AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.IsDoSpecial = true;
        }

    }
    /// <summary>
    /// The state is written to the target's component so that the target's own UpdateSpecial runs
    /// the move.
    /// </summary>
    private void DirectTargetPostionMove(int ID, Vector3 pt) {
        AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_Data.IsCanNomalAIUpdate = false;
        AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.TargetPostion = pt;
        AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.IsMove = true;
        AIFactory.Instance.AllAliveAIDic[ID].GetFunction.AI_SpecialMessage.IsDoSpecial = true;
    }
    private void AICreateInGame(int ID) {
        AIFactory.Instance.CreateAIByIC(ID);
        // The guide flag is set only when a guide page exists and this AI's data type is 22.
        if (FightGuidePageControl.Instance && getFunction.AI_Data.getData.Type == 22) {//新手引导运兵车出生

            FightGuidePageControl.Instance.yunbingche = true;
        }
    }
    private void Invincible() {

    }
    private void SpecialFun(int id,int type) {
        if (AIFactory.Instance.AllAliveAIDic.ContainsKey(id)) {
            // Skips a target that is paused and still busy with an earlier behavior, so a running
            // action state is not restarted.
            if (!AIFactory.Instance.AllAliveAIDic[id].GetFunction.AI_Data.IsCanNomalAIUpdate && !AIFactory.Instance.AllAliveAIDic[id].GetFunction.AI_Data.IsBehaviorOver) {
                return;
            }
            AIFactory.Instance.AllAliveAIDic[id].GetFunction.AI_Data.IsBehaviorOver = false;
            AIFactory.Instance.AllAliveAIDic[id].GetFunction.AI_Data.IsCanNomalAIUpdate = false;
            IsDoFun = true;
            IsDoSpecial = true;
            // The int is cast straight to AIActionType. IsDoFun makes this component poll the
            // target in UpdateSpecialFun.
            AIFactory.Instance.AllAliveAIDic[id].GetFunction.AIControl.GetAI.SetAIState((AIActionType)type);

        }

    }
    private void AddAIBuff(int id,int type,float v) {
        // v already arrives as a fraction, scaled by DoSpecial.
        AIFactory.Instance.AllAliveAIDic[id].GetFunction.AI_Data.AddBuff(type,v);
    }

}
