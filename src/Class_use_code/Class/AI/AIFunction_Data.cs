/*
 * Holds one AI's runtime stats, health and path-following state, and applies damage and death to
 * it. InitData copies the wave data's Property into getData, fills health and resets the behaviour
 * machine to GETDATA. After that, UpdateBehavior steps through GETDATA, CHIOSEACTION, UPDATEACTION
 * and UPDATEMOVE, and it moves on from an action only when another component sets IsBehaviorOver.
 * SendSynchronizeBehavior and SynchronizeBehavior copy that state out to and back in from a
 * SynchronizeInfo, locking on this instance as UpdateBehavior does. AIDecreaseHealth, Suicide and
 * SuicideRemove raise the static hurt and dead events, mark the controller dead and schedule
 * DestorySelf.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using UnityEngine;
using MelvaLio.Base.Utils;

//存储AI运行时需要的数据
public class AIFunction_Data : MonoBehaviour
{
    /// <summary>
    /// The dead handlers receive the dying AI's wave IC as aiid.
    /// </summary>
    public delegate void AIBeDeadHander (DamageData data, int aiid);

    public delegate void AIBeHurtHander (DamageData data);

    public delegate void AIBeHurtShowHander (DamageData data);


    /// <summary>
    /// These events are static, so one subscriber hears every AI instance. Each death path raises
    /// AIDead and then AIDead2 with the same arguments.
    /// </summary>
    public static event AIBeHurtHander AIHurt = null;

    public static event AIBeDeadHander AIDead = null;

    public static event AIBeDeadHander AIDead2 = null;

    public static event AIBeHurtShowHander AIHurtShow = null;

    /// <summary>
    /// AI的数据
    /// </summary>
    public struct AIData
    {
        /// <summary>
        /// Type is compared with numeric codes in InitData and IsHasHostageFemale, and
        /// AIDecreaseHealth casts it to AIControl.AIType.
        /// </summary>
        public int Type;         //AI的类型
        public string Name;      //AI的名字
        public int Level;        //AI的等级
        public int Health;       //AI的生命值
        public int Attack;       //AI的攻击力
        public int Defend;       //AI的防御力
        public int Critical;     //AI的暴击几率
        public float HitRate;        //AI的准确度(打中的几率)
        public float Deadliness;     //AI的杀伤率
        public float Runspeed;   //AI的奔跑速度
        public int BulletNum;    //AI的弹夹大小
        public float ReloadTimer;    //AI换弹的时间
        public float BunkerDamageRate;  //AI对碉堡的伤害率
    };   

    /// <summary>
    /// getData is a struct held in a field, so AISlowSpeed and AddBuff change its members in place.
    /// AIFunction_Move reads Runspeed from it each frame.
    /// </summary>
    public AIData getData;                       //ai数据获取类
    private AIControl aicontrol;                 //ai控制类
    public AIGetFunction getFunction;            //ai功能类
    private int maxHP;                           //ai的最大血量
    /// <summary>
    /// nowHP is reduced only in the non-GVE branch of AIDecreaseHealth. MedicalAISelf caps it at
    /// maxHP.
    /// </summary>
    private int nowHP;                           //ai当前血量
    /// <summary>
    /// SynchronizeBehavior overwrites this only with a nonzero incoming value.
    /// </summary>
    public float dtime;                          //AI播放动画的播放时间

    /// <summary>
    /// Cached target for GVE mode, filled by SetTarget or by the fallback lookup in GetTarget.
    /// </summary>
    private GameObject GVETarget = null;

    /// <summary>
    /// Set by InitData and cleared on the first UpdateBehavior call.
    /// </summary>
    public bool IsInitData = false;              //是否初始化完成的bool
    public bool IsCanNomalAIUpdate = false;      //是否能够开始ai流程行为的bool
    private bool isDead = false;                        //ai是否死亡

    private bool iscoma = false;                 //ai是否昏迷

    /// <summary>
    /// Set for Type 15 only. At the last path point such an AI ends its path instead of stepping
    /// back to the one before.
    /// </summary>
    private bool isHitBoy = false;
   

    public AIWaveData waveData;                    //ai波次相关数据

    //AI的行为状态
    public enum UpdateBehaviorState
    {
        GETDATA = 0,                           //获取当前路点的数据
        CHIOSEACTION = 1,                      //进入行为表现
        UPDATEACTION = 2,                      //行为执行
        UPDATEMOVE = 3                         //寻路移动
    }
    public UpdateBehaviorState state;             //AI的状态行为
    /// <summary>
    /// Index into waveData.PathActionList. It is advanced when a move is chosen or forced.
    /// </summary>
    private int nowPoint;                         //AI当前的路点
    /// <summary>
    /// The weighted choices for the current action point. CHIOSEACTION picks one of them by Rate.
    /// </summary>
    private List<AIPathAction> action;            //AI当前路点的行为
    private AIActionType actionindex;             //AI当前的行为类型
    private AIActionType lastActionindex;         //AI上一次动作的类型
    /// <summary>
    /// How many times the chosen action repeats (its LoopTimers); actionNowNum counts the completed
    /// repeats.
    /// </summary>
    private int actionNum;                        //AI当前行为的执行次数
    private int actionNowNum;                     //当前已经执行的行为次数
    private bool isBehaviorOver = false;        //行为是否执行完成
    /// <summary>
    /// Once set, UpdateBehavior returns at once on every later call, so the AI stops following its
    /// path.
    /// </summary>
    private bool isHitBoyEndPath = false;
    /// <summary>
    /// The last valid index of PathPositionList. For example, 5 positions give 4.
    /// </summary>
    private int maxPointNum;                      //AI路点最大值
    public AIGetFunction GetFunction
    {
        get
        {
            return this.getFunction;
        }

    }
    
    /// <summary>
    /// -1 until SetTarget or GetTarget resolves a target id.
    /// </summary>
    public int TargetId
    {
        get { return this.targetId; }
    } 

    public bool IsDead
    {
        get
        {
            return this.isDead;
        }
    }

    public bool Iscoma
    {
        get
        {
            return this.iscoma;
        }
    }

    public int NowHP
    {
        get
        {
            return nowHP;
        }
        set
        {
            nowHP = value;
        }
    }

    public int MaxHP
    {
        get
        {
            return this.maxHP;
        }
    }

    public int NowPoint
    {
        get
        {
            return this.nowPoint;
        }
    }

    /// <summary>
    /// Invoked by name through Invoke, so renaming it breaks the delayed destruction.
    /// </summary>
    void DestorySelf()
    {
        if (gameObject)
        {
            Destroy(this.gameObject);
        }
    }

    private void SetlastActionindex(AIActionType action)
    {
        lastActionindex = action;
    }

    public AIActionType GetLastActionindex
    {
        get
        {
            return lastActionindex;
        }
    }


    /// <summary>
    /// 初始化
    /// </summary>
    /// <param name="aicon"></param>
    /// <param name="data"></param>
    public void InitData(AIControl aicon,AIWaveData data)
    {
        // Must run before UpdateBehavior, GetTarget or AIDecreaseHealth, since they read waveData,
        // aicontrol and getFunction set here.
        this.waveData = data;
        this.aicontrol = aicon;

        //获取AI的数据
        getData.Type = waveData.Property.Type; //获取类型
        getData.Name = waveData.Property.Name; //获取名字
        getData.Level = waveData.Property.Level; //获取等级
        getData.Health = waveData.Property.Health; //获取生命值
        getData.Attack = waveData.Property.Attack;//获取攻击力
        getData.Defend = waveData.Property.Defend;//获取防御力
        getData.Critical = waveData.Property.Critical;//获取暴击几率
        getData.HitRate = waveData.Property.HitRate;//获取准确度
        getData.Deadliness = waveData.Property.Deadliness;//获取致命几率
        getData.Runspeed = waveData.Property.MoveSpeed;//获取移动速度
        getData.BulletNum = waveData.Property.ClipNumber;//获取弹夹数量
        getData.ReloadTimer = waveData.Property.ReloadTimer;//获取重装弹夹时间
        getData.BunkerDamageRate = waveData.Property.BunkerDamageRate;//获取对碉堡的伤害值



        // Health fills both maximum and current HP. For example, Health 200 gives maxHP 200 and
        // nowHP 200.
        this.maxHP = getData.Health;
        //设置当前血量为最大血量
        this.nowHP = this.maxHP;

        this.getFunction = base.GetComponent<AIGetFunction>();

        //初始化完成
        this.IsInitData = true;

        this.IsCanNomalAIUpdate = true;

        maxPointNum = waveData.PathPositionList.Count-1;

        state = UpdateBehaviorState.GETDATA;
        if (getData.Type == 15) {
            isHitBoy = true;
        }
        // The type codes listed here set isnotHurt, so AIDecreaseHealth skips the hurt animations
        // for them.
        if (getData.Type == 43 || getData.Type == 47 || getData.Type==8 || getData.Type == 10 || getData.Type == 12 || getData.Type == 13 || getData.Type == 14 || getData.Type == 15 || getData.Type == 37 || getData.Type == 36 || getData.Type == 38 || getData.Type == 39) {
            isnotHurt = true;
        }
      
    }

    /// <summary>
    /// 更行AI的行为状态信息模型
    /// </summary>
    public void UpdateBehavior()
    {
        // Locks on this instance, the same object the two sync methods lock, so a state copy never
        // lands in the middle of a step.
        lock (this) {
            if (isHitBoyEndPath) {
                return;
            }
            if (this.IsInitData)
            {
                this.IsInitData = false;
            }
            //如果AI死亡则不执行行为处理
            if (this.isDead)
            {
                return;
            }
            switch (state)
            {
                //获取数据的状态
                case UpdateBehaviorState.GETDATA:
                    // A nowPoint past the action list leaves the state at GETDATA and returns
                    // without acting.
                    if (nowPoint >= waveData.PathActionList.Count)
                    {
                        return;
                    }
                    //获取当前路点的行为点数量
                    maxPointActionNum = waveData.PathActionList[nowPoint].Count;
                    // A point with no action points also keeps the AI in GETDATA, and the check
                    // repeats on every call.
                    if (maxPointActionNum == 0)
                    {
                        return;
                    }
                    //调用检测第二路点的事件
                    AIAppearControl.Instance.CheckRunSecondPonit(getFunction.AI_Data);
                    // Each new point starts at its first action point.
                    nowPointActionNum = 0;
                    action = waveData.PathActionList[nowPoint][nowPointActionNum];
                    state = UpdateBehaviorState.CHIOSEACTION;
                    break;

                //行为抉择状态
                case UpdateBehaviorState.CHIOSEACTION:

                    //随机出一个数字
                    float roleNum = UnityEngine.Random.Range(0f, 1f);
                    // Cumulative-weight choice. With rates 0.3, 0.5 and 0.2, a roll of 0.65 passes
                    // 0.3, then falls under 0.8, so the second entry is picked. If the rates add
                    // up to less than the roll, nothing is picked, the state stays CHIOSEACTION
                    // and the next call rolls again.
                    float nowRate = 0.0f;
                    for (int i = 0; i < action.Count; i++)
                    {
                        nowRate = nowRate + action[i].Rate;

                        if (roleNum < nowRate)
                        {
                            // The outgoing action is saved before it is overwritten;
                            // LastStateIsCrouch reads it.
                            SetlastActionindex(actionindex);

                            actionindex = action[i].Type;

                            // LoopTimers gives the number of times UPDATEACTION re-issues this
                            // action before moving on.
                            actionNum = action[i].LoopTimers;
                            //如果行为是移动
                            if (actionindex == AIActionType.MOVE)
                            {
                                state = UpdateBehaviorState.UPDATEMOVE;
                                //设置当前路点为下一个
                                //判断是否到了最大路点
                                if (nowPoint < maxPointNum)
                                {
                                    nowPoint++;
                                }
                                else
                                {
                                    // At the last point a normal AI steps back to maxPointNum - 1.
                                    // For example, with maxPointNum 4 it goes to 3, so it moves
                                    // between the last two points. An isHitBoy AI instead sets
                                    // isHitBoyEndPath, which stops all later updates.
                                    if (!isHitBoy) {
                                        nowPoint = maxPointNum - 1;
                                    } else {
                                        isHitBoyEndPath = true;
                                    }
                                }
                            }
                            else
                            {
                                //不然的话则进入更新行为
                                state = UpdateBehaviorState.UPDATEACTION;
                            }
                            // The controller receives the new action, and isBehaviorOver is
                            // cleared so this action must report its own completion.
                            aicontrol.GetAI.SetAIState(actionindex);
                            isBehaviorOver = false;
                            break;
                        }

                    }

                    break;
                //行为执行
                case UpdateBehaviorState.UPDATEACTION:
                    //ai的行为完成了，切换到下一个
                    if (isBehaviorOver)
                    {
                        // Each reported completion counts as one repeat. With actionNum 3, the
                        // action is re-issued after the first and second completions, and the
                        // third moves on.
                        actionNowNum++;
                        //判断行为次数是否执行完成
                        if (actionNowNum >= actionNum)
                        {
                            //如果是这个路点的最后一个事件那么就切换到移动
                            if (nowPointActionNum == (maxPointActionNum - 1))
                            {
                                // After the last action point at this waypoint, a move is forced.
                                // It advances nowPoint the same way as a chosen move, but an
                                // isHitBoy AI keeps its nowPoint here.
                                aicontrol.GetAI.SetAIState(AIActionType.MOVE);
                                state = UpdateBehaviorState.UPDATEMOVE;
                                //判断是否到了最大路点
                                if (nowPoint < maxPointNum)
                                {
                                    nowPoint++;
                                }
                                else
                                {
                                    if (!isHitBoy) {
                                        nowPoint = maxPointNum - 1;
                                    }
                                }
                                actionNowNum = 0;

                            }
                            else if (nowPointActionNum < (maxPointActionNum - 1))
                            {
                                // The next action point at the same waypoint is loaded and rolled
                                // again.
                                nowPointActionNum++;
                                action = waveData.PathActionList[nowPoint][nowPointActionNum];
                                state = UpdateBehaviorState.CHIOSEACTION;
                                actionNowNum = 0;
                            }
                        }
                        else
                        {
                            // A repeat re-issues the same action to the controller.
                            SetlastActionindex(actionindex);
                            aicontrol.GetAI.SetAIState(actionindex);
                        }
                        isBehaviorOver = false;
                    }
                    break;
                //如果行为是移动
                case UpdateBehaviorState.UPDATEMOVE:
                    if (isBehaviorOver)
                    {
                        // When a move finishes, the AI goes back to GETDATA to read the action
                        // points of the new nowPoint.
                        action = null;
                        isBehaviorOver = false;
                        state = UpdateBehaviorState.GETDATA;
                    }
                    break;
            }
        }



    }

    /// <summary>
    /// AI的同步信息类
    /// </summary>
    public class SynchronizeInfo
    {
        public int AIIC;            //ai的ID
        public int nowPoint;        //当前路点
        public int nowPointActionNum;  //当前路点的行为次数
        public int actionNum;       //当前行为的数量
        public int state;           //当前AI状态
        public float positionX;     //AI位置的x轴
        public float positionY;     //AI位置的y轴
        public float positionZ;     //AI位置得z轴
        public int bulletNowNum;	//AI当前已经打出的子弹数		
        public Vector3 aiPositionNow;               //ai当前的位置
        public int aiActionTypeNow;               //ai当前的行为类型
        public int maxPointActionNum;                 //最大路点行为数
        public string AIanimationNow = string.Empty;      //ai的不通过接口直接播放的动画名
        public float dtime;

        /// <summary>
        /// The position is stored both as a Vector3 and as separate x, y and z floats. state and
        /// aiActionTypeNow travel as ints and are cast back to their enums in SynchronizeBehavior.
        /// </summary>
        public SynchronizeInfo(int AIIC, int nowPoint, int nowPointActionNum, int actionNum, int state,Vector3 position, int bulletNowNum, int aiActionTypeNow,int maxPointActionNum,float dtime)
        {
            this.AIIC = AIIC;
            this.nowPoint = nowPoint;
            this.nowPointActionNum = nowPointActionNum;
            this.actionNum = actionNum;
            this.state = state;
            this.aiPositionNow = position;

            this.positionX = position.x;
            this.positionY = position.y;
            this.positionZ = position.z;
            this.bulletNowNum = bulletNowNum;
            this.maxPointActionNum = maxPointActionNum;
            this.aiActionTypeNow = aiActionTypeNow;
            this.dtime = dtime;
        }
    }

    /// <summary>
    /// 设置AI的同步信息
    /// </summary>
    /// <param name="infomodel"></param>
    public void SynchronizeBehavior(SynchronizeInfo infomodel)
    {
        lock (this) {
            // Logs the local state before the incoming state overwrites it, then logs the incoming
            // values.
            Debug.Log("同步AI前AI的同步信息：" + waveData.IC + ",路点:" + nowPoint + ",事件点:" + nowPointActionNum
                + ",事件次数:" + actionNum + ",状态:" + state + ",位置:" + transform.position
                + ",行为:" + actionindex + actionindex);

            Debug.Log("同步AI：" + infomodel.AIIC + ",路点:" + infomodel.nowPoint + ",事件点:" + infomodel.nowPointActionNum
                + ",事件次数:" + infomodel.actionNum + ",状态:" + (UpdateBehaviorState)infomodel.state 
                + ",位置:" + infomodel.aiPositionNow + ",行为:" + (AIActionType)infomodel.aiActionTypeNow + infomodel.aiActionTypeNow);
            //解析信息
            this.nowPoint = infomodel.nowPoint;
            this.nowPointActionNum = infomodel.nowPointActionNum;
            this.actionNum = infomodel.actionNum;
            // The int state is cast back to UpdateBehaviorState. The value must be one of 0 to 3
            // to match a case in UpdateBehavior.
            this.state = (AIFunction_Data.UpdateBehaviorState)infomodel.state;
            this.maxPointActionNum = infomodel.maxPointActionNum;
            // The bullet count is written straight into the attack component.
            this.getFunction.AI_Attack.bulletNowNum = infomodel.bulletNowNum;

            // A dtime of 0 means the sender had none, so the local value is kept.
            if (infomodel.dtime != 0) {
                dtime = infomodel.dtime;
            }
            this.aicontrol.GetAI.SetAIState(((AIActionType)infomodel.aiActionTypeNow));

            // In GETDATA or UPDATEMOVE the action list is taken from the first action point.
            // Otherwise it comes from nowPointActionNum, so UPDATEACTION resumes at the synced
            // point. Both indices must exist in PathActionList.
            if (this.state == AIFunction_Data.UpdateBehaviorState.UPDATEMOVE || this.state == AIFunction_Data.UpdateBehaviorState.GETDATA)
            {
                if (waveData.PathActionList[this.nowPoint].Count == 0)
                {
                    Debug.LogError("吊打XQZ");
                }
                this.action = waveData.PathActionList[this.nowPoint][0];
            }
            else
            {
                this.action = waveData.PathActionList[this.nowPoint][this.nowPointActionNum];

            }

            // The position is applied after the state, so the AI continues from the sender's
            // location.
            base.transform.position = infomodel.aiPositionNow;
        }



    }

    /// <summary>
    /// 把AI的行为状态信息发送出去
    /// </summary>
    /// <returns></returns>
    public SynchronizeInfo SendSynchronizeBehavior()
    {
        lock (this) {
            // Takes a snapshot under the same lock. The current action comes from the controller's
            // aiActionType, not from actionindex.
            return new SynchronizeInfo(waveData.IC, nowPoint, nowPointActionNum, actionNum, (int)state, transform.position, getFunction.AI_Attack.bulletNowNum, (int)aicontrol.GetAI.aiActionType,maxPointActionNum,dtime);
        }
    }
        

    /// <summary>
    /// Once a box is set, AIDecreaseHealth pushes nowHP to it after each hit.
    /// </summary>
    public void SetBossUIScript(AiBossHpBox aiboss)
    {
        this.aiboss = aiboss;
    }


    public bool IsHitBoyEndPath {
        get {
            return isHitBoyEndPath;
        }
    }

    /// <summary>
    /// Set by whatever component finishes the current action. UpdateBehavior reads it and clears it
    /// when it advances.
    /// </summary>
    public bool IsBehaviorOver {
        get {
            return isBehaviorOver;
        }
        set {
            isBehaviorOver = value;
        }
    }

    GameObject target;
    int nowPointActionNum;
    int maxPointActionNum;


    public GameObject ObjHead;

    /// <summary>
    /// Kept out of Unity serialization; the nullable stays null until assigned.
    /// </summary>
    [NonSerialized]
    public Vector3? damDis = null;

    public AiBossHpBox aiboss;

    /// <summary>
    /// In GVE mode the cached GVETarget is used. Otherwise the target comes from GamePlayerManager:
    /// the shoot target, or the prop target when isPlayer is true. If that is null, the target is
    /// resolved by id. An unset id (-1) is first read from AIFactory.GveTargetDic by this AI's IC.
    /// The id must be a key of AllAITargetDataDic for the indexer to find it.
    /// </summary>
    public GameObject GetTarget(bool isPlayer = false)
    {
        if (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MainGameMode.GVE) {
            target = GVETarget;
        } 
        else {
            target = GamePlayerManager.Instance.GetAIShootTarget;
            if (isPlayer) {
                target = GamePlayerManager.Instance.GetAIPropTarget;
            }
        }
               
        if (target == null) {
            if (targetId == -1) {
                if (AIFactory.Instance.GveTargetDic.ContainsKey(waveData.IC)) {
                    targetId = AIFactory.Instance.GveTargetDic[waveData.IC];
                    if (!GamePlayerManager.Instance.AllAITargetDataDic.ContainsKey(targetId)) {
                        Debug.Log("???");
                    }
                    GVETarget = GamePlayerManager.Instance.AllAITargetDataDic[targetId].Object;
                }
            }
            else {              
                    GVETarget = GamePlayerManager.Instance.AllAITargetDataDic[targetId].Object;
            }
            target = GVETarget;
        }
        return target;
    }

    /// <summary>
    /// -1 means no target id has been resolved yet.
    /// </summary>
    int targetId = -1;

    /// <summary>
    /// An unknown id only logs an error and leaves the previous target and id in place.
    /// </summary>
    public void SetTarget(int id)
    {
        if (GamePlayerManager.Instance.AllAITargetDataDic.ContainsKey(id)) {
            GVETarget = GamePlayerManager.Instance.AllAITargetDataDic[id].Object;
            targetId = id;
        }
        else {
            Debug.LogError("没有这个id玩家");
        }
    }

    /// <summary>
    /// Set in InitData for the listed type codes, and used to skip hurt animations.
    /// </summary>
    private bool isnotHurt;

    /// <summary>
    /// AI扣血
    /// </summary>
    /// <param name="data"></param>
    public bool AIDecreaseHealth(DamageData data)
    {     

        // Returns true when the AI is dead after this hit or already had no health. Returns false
        // for invincibility, for hits forwarded in GVE and for hits it survives.
        if (getFunction.AI_Buff.IsInvincible) {
    
            return false;
        }

        // In GVE, a hit the local player deals that did not come from the server is sent as a
        // blood command and only shown through AIHurtShow. Health is not changed here.
        if (!data.IsServer && InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MainGameMode.GVE &&
                    data.DamageFrom == PlayerData.Instance.BaseData.PlayerId) {
            GVEMatchManager.Instance.SendAIBloodCommand(waveData.IC, (int)data.Type, data.Damage);
            AIHurtShow(data);
            return false;
        }

        //获取AI的类型判断能否受伤
        AIControl.AIType tempType = (AIControl.AIType)this.getData.Type;
        // An AI already at 0 or below takes no further processing and reports dead.
        if (this.nowHP > 0) {
            //判断是否是受伤无动作的AI
            
           
            if (isnotHurt) {

            } else {
                // The controller's state object type name is compared with the state class names
                // to choose a hurt animation.
                string anim = this.aicontrol.GetAI.GetState().ToString();
                getFunction.AI_Animator.ClearBool();
                //下面的是受伤类型的动画
                if (tempType != AIControl.AIType.BiochemicalHulk && tempType != AIControl.AIType.DoctorLaw &&
                tempType != AIControl.AIType.SnakeEye && tempType != AIControl.AIType.FrenzySnakeEye && tempType != AIControl.AIType.HUcast &&
                tempType != AIControl.AIType.ID50_HostageFemale && tempType != AIControl.AIType.ID49_HostageMale && tempType != AIControl.AIType.HostageMale && tempType != AIControl.AIType.HostageFemale) {          
                    //判断是不是站立射击动画
                    if (anim.Equals("AIStateShoot"))
                    {
                        getFunction.AI_Animator.Play("Hurt");
                        getFunction.AI_Animator.SetBool("isShoot", true);
                    }
                    //判断是不是看场景
                    else if(anim.Equals("AIStateIdleStand"))
                    {
                        getFunction.AI_Animator.Play("Hurt");
                        getFunction.AI_Animator.SetBool("isIdleStand", true);
                    }
                    //判断是不是蹲下休息
                    else if (anim.Equals("AIStateIdleDown"))
                    {
                        getFunction.AI_Animator.Play("DownHurt");
                        getFunction.AI_Animator.SetBool("isIdleDown", true);
                    }
                    //判断是不是蹲下射击
                    else if (anim.Equals("AIStateDownShoot"))
                    {
                        getFunction.AI_Animator.Play("DownHurt");
                        getFunction.AI_Animator.SetBool("isDownShoot", true);
                    }
                }
            }

            //安全处理，削减血量
            int tempAttck = data.Damage;
            // Negative damage is clamped to 0, so a hit never heals.
            tempAttck = Mathf.Max(tempAttck, 0);

            //判断是否发生了头部伤害
            if (data.Type == DamageType.HEAD_DAMAGE)
            {
                //发生了致命率伤害
                bool isDeadliness = (UnityEngine.Random.Range(0, 100) < this.waveData.Property.Deadliness * 100f ? true : false);
                // Deadliness is a fraction compared with an integer roll from 0 to 99. For
                // example, Deadliness 0.25 makes rolls 0 to 24 succeed, a 25% chance. On success
                // the damage becomes full Health and the type becomes HEAD_DEADLINESS.
                if (isDeadliness)
                {
                    //改变伤害枚举
                    data.Type = DamageType.HEAD_DEADLINESS;
                    //造成一击必杀伤害
                    tempAttck = this.waveData.Property.Health;
                }
            }

            //让AI显示收到伤害信息
            getFunction.AI_Message.SetBoold(tempAttck);

            //然后把该伤害数据返回出去让别人一起监听获取
            data.Damage = tempAttck;
            // The AI's IC is sent as DamageName so hurt listeners can tell which AI was hit.
            data.DamageName = this.waveData.IC.ToString();
            
            // AIHurt is raised with the final clamped or lethal damage.
            AIHurt(data);

            bool isDead = false;
            // In GVE only the kill check runs and nowHP is left unchanged. Elsewhere HP is also
            // reduced. For example, nowHP 30 and damage 40 give isDead true and nowHP -10.
            if (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MainGameMode.GVE)
            {
                isDead = (nowHP - tempAttck) <= 0 ? true : false;
            }
            else
            {
                isDead =  (nowHP - tempAttck) <= 0 ? true : false;
                nowHP -= tempAttck;
            }

            // Unity's bool conversion also treats a destroyed box as absent.
            if (aiboss) {
                aiboss.SetSliderHp(nowHP);
             }

            if (isDead)
            {
                //执行ai的死亡数据处理
                AIDead(data, this.waveData.IC);
                AIDead2(data, this.waveData.IC);

                // Clears the time-warning record kept for this AI's IC.
                EnemyTimeWarmmingControl.Instance.DesHappenTimeAtIC(this.waveData.IC);//删除距離記錄

                //如果ai死亡了就播放死亡动画并销毁
                if (this.waveData.Property.Type == 7) {
                    MusicManager.Instance.PlayAudio("54_6", false, 10, gameObject);
                } else {
                    MusicManager.Instance.PlayAudio("53_2", false, 10, gameObject);

                }

                // The listed types die by animation instead of ragdoll. DownDeath plays when the
                // state name contains Down, is AIStateBlowUp, or Telecontrol1 is playing;
                // otherwise Death plays.
                if (tempType == AIControl.AIType.Ornithopter || tempType == AIControl.AIType.ForeignBoss || tempType == AIControl.AIType.FrontierGuard
                    || tempType == AIControl.AIType.BigShield || tempType == AIControl.AIType.Ruinman || tempType == AIControl.AIType.CorpseDog || tempType == AIControl.AIType.ZBI
                    || tempType == AIControl.AIType.Car || tempType == AIControl.AIType.ArmouredCar || tempType == AIControl.AIType.CorpseFat
                    || tempType == AIControl.AIType.Target1 || tempType == AIControl.AIType.Target2 || tempType == AIControl.AIType.DoctorLaw
                    || tempType == AIControl.AIType.BiochemicalHulk || tempType == AIControl.AIType.SnakeEye || tempType == AIControl.AIType.FrenzySnakeEye
                    || tempType == AIControl.AIType.DancerKing || tempType == AIControl.AIType.Surname || tempType == AIControl.AIType.CrazySurname
                    || tempType == AIControl.AIType.BuLeike || tempType == AIControl.AIType.HunterI || tempType == AIControl.AIType.HUcast
                    || tempType == AIControl.AIType.Commander || tempType== AIControl.AIType.Helicopter)
                {
                    //判断下狱卒状态如果是这些状态则直接死亡
                    string state = this.aicontrol.GetAI.GetState().ToString();

                    if (state.Contains("Down") || state.Equals("AIStateBlowUp") || getFunction.AI_Animator.IsPlayState("Telecontrol1"))
                    {
                        //播放死亡动画
                        getFunction.AI_Animator.Play("DownDeath", 2);
                    }
                    else
                    {
                        //播放站起来的死亡动画
                        getFunction.AI_Animator.Play("Death", 2);
                    }
                }
                else
                {

                    //ragdoll方式

                    float force = 1;

                    // Damage over time adds no push to the ragdoll.
                    if (data.Type == DamageType.DOT)
                    {
                        force = 0;
                    }
                    else
                    {
                        // The weapon starts as the main player's. In GVE it is replaced by the
                        // damager's weapon when that id is known. Weapon types other than the four
                        // listed keep force 1.
                        WeaponBaseData weaponData = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleAttackControl>().CurrentWeaponBaseData;
                        if (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MainGameMode.GVE)
                        {
                            if (GamePlayerManager.Instance.AllAITargetDataDic.ContainsKey(data.DamageFrom))
                            {
                                weaponData = GamePlayerManager.Instance.AllAITargetDataDic[data.DamageFrom].Object.GetComponent<RoleAttackControl>().CurrentWeaponBaseData;
                            }
                            else
                            {
                                Debug.LogError("不存在主角ID" + data.DamageFrom);
                            }
                        }
                        switch (weaponData.Type)
                        {
                            case WeaponTypeEnum.MachineGun:
                                force = 1.3F;
                                break;

                            case WeaponTypeEnum.Rifle:
                                force = 1.1F;
                                break;

                            case WeaponTypeEnum.ShotGun:
                                force = 1.6F;
                                break;

                            case WeaponTypeEnum.SniperRifle:
                                force = 1.4F;
                                break;
                        }
                    }

                    // Disabling the Animator and making every child Rigidbody non-kinematic hands
                    // the body over to physics.
                    this.getFunction.GetComponentInChildren<Animator>().enabled = false;

                    Rigidbody[] rigidbodys = this.getFunction.GetComponentsInChildren<Rigidbody>();
                    foreach (var item in rigidbodys)
                    {
                        item.isKinematic = false;
                    }
                    if (data.DamageTransform != null)
                    {
                        Rigidbody r = data.DamageTransform.GetComponent<Rigidbody>();
                        if (r != null)
                        {
                            // An impulse of (DamageDistance + up) × 25 × force is applied to the
                            // body part that was hit. For a shotgun that is a scale of 25 × 1.6 =
                            // 40.
                            r.AddForce((data.DamageDistance + Vector3.up * 1) * 25 * force, ForceMode.Impulse);
                        }
                    }
                    else
                    {
                        // Without a hit part, the first Rigidbody tagged AI gets a velocity change
                        // of (DamageDistance + 0.6 up) × 50, and the loop stops.
                        foreach (var item in rigidbodys)
                        {
                            if (item.CompareTag("AI"))
                            {
                                item.AddForce((data.DamageDistance + Vector3.up * 0.6f) * 50, ForceMode.VelocityChange);
                                break;
                            }
                        }
                    }
                }
                //进入减速限制
                aicontrol.IsDead = true;
                // The object is destroyed two seconds later, which leaves time for the death
                // animation or ragdoll.
                this.Invoke("DestorySelf", 2);
                return true;
            }
            return false;
        }
        else
        {
            return true;
        }
    }

    public void Suicide()
    {
        // Raises both dead events with damage 99999, type SUICIDE and the AI's own IC as source.
        // nowHP is not changed.
        DamageData data = new DamageData();
        data.Damage = 99999;
        data.Type = DamageType.SUICIDE; 
        data.DamageFrom = waveData.IC;
        AIDead(data, this.waveData.IC);
        AIDead2(data, this.waveData.IC);

        string state = this.aicontrol.GetAI.GetState().ToString();

        if (state.Contains("Down") || state.Equals("AIStateBlowUp"))
        {
            //播放死亡动画
            getFunction.AI_Animator.Play("DownDeath", 2);
        }
        else
        {
            //播放站起来的死亡动画
            getFunction.AI_Animator.Play("Death", 2);
        }

        this.aicontrol.IsDead = true;
        this.Invoke("DestorySelf", 2);
    }

    public void SuicideRemove()
    {
        // The object is hidden before the events fire, and no death animation is played.
        gameObject.SetActive(false);
        DamageData data = new DamageData();
        data.Damage = 99999;
        data.Type = DamageType.SUICIDE;
        data.DamageFrom = waveData.IC;
        AIDead(data, this.waveData.IC);
        AIDead2(data, this.waveData.IC);

        string state = this.aicontrol.GetAI.GetState().ToString();

        this.aicontrol.IsDead = true;
        this.Invoke("DestorySelf", 2);
    }

    public void AISlowSpeed(float speed)
    {
        // Multiplies the current speed, so repeated calls compound. For example, 0.5 twice leaves
        // a quarter of the speed.
        getData.Runspeed = getData.Runspeed * speed;
    }

    public void AIComa(float time)
    {
        // Each call schedules its own SetAINomal by name, so the earliest pending call clears
        // iscoma.
        iscoma = true;
        Invoke("SetAINomal", time);     
    }

    void SetAINomal()
    {
        iscoma = false;
    }


    public void MedicalAI()
    {
        // Heals every AI in AIFactory's alive dictionary, including this one when it is listed.
        Dictionary<int, AIFunction_Data> dic = AIFactory.Instance.AllAliveAIDic;
        foreach (var item in dic.Values)
        {
            item.MedicalAISelf();
        }
    }

    public void MedicalAISelf()
    {

        // Adds 50 and caps at maxHP. For example, 180/200 becomes 200, while AddHealthy still
        // shows 50.
        int addHp = 50;
        nowHP += addHp;
        nowHP = Mathf.Min(nowHP, maxHP);

        this.getFunction.AI_Message.AddHealthy(addHp);

        // The medikit prefab is loaded from Resources and parented to the AI, so it follows the AI
        // and is destroyed with it.
        string path = "Prefabs/Props/Prop_Medikit";

        GameObject go = Resources.Load(path) as GameObject;
        GameObject g = Instantiate(go, transform.position, transform.rotation) as GameObject;
        g.transform.SetParent(transform);
    }

    public void AIZB()
    {
		//播放死亡动画
		this.getFunction.AI_Animator.Play("Death", 2);
		//进入减速限制
		aicontrol.IsDead = true;
		// Destroyed after 0.3 seconds, sooner than the other death paths.
		this.Invoke("DestorySelf", 0.3F);
    }

    /// <summary>
    /// 判断场景中是否还有女人质
    /// </summary>
    public List<GameObject> IsHasHostageFemale()
    {
        // Collects alive AIs whose Type is 10, 49 or 50. The list is empty when there are none.
        List<GameObject> list = new List<GameObject>();
        foreach (AIFunction_Data item in AIFactory.Instance.AllAliveAIDic.Values)
        {
            if (item.getData.Type == 10 || item.getData.Type == 49 || item.getData.Type == 50) {
                list.Add(item.gameObject);
            }
        }

        return list;
    }

    /// <summary>
    /// 判断AI是否是上一个状态是蹲防
    /// </summary>
    /// <returns></returns>
    public bool LastStateIsCrouch()
    {
        // True when the action before the current one is one of the listed cover, crouch, lean or
        // blow-up actions.
        if (lastActionindex == AIActionType.CoverIdelLeft || lastActionindex == AIActionType.CoverIdelRight
            || lastActionindex == AIActionType.DownShoot || lastActionindex == AIActionType.IdelLeftRead 
            || lastActionindex == AIActionType.IdelRightRead || lastActionindex == AIActionType.IDLE_CROUCH 
            || lastActionindex == AIActionType.LeftReadShoot || lastActionindex == AIActionType.NotReadShoot 
            || lastActionindex == AIActionType.RightReadShoot || lastActionindex == AIActionType.BLOWUP) {
            return true;
        }
        return false;
    }

    public void AddBuff(int type, float v)
    {
        // Type 1 raises Attack and type 2 raises Defend by the fraction v in both getData and
        // waveData.Property, truncated to int. For example, Attack 40 and v 0.25 add 10, giving
        // 50. Other types do nothing.
        switch (type) {
            case 1:
                this.getData.Attack += (int)(this.getData.Attack * v);
                this.waveData.Property.Attack += (int)(this.waveData.Property.Attack * v);
                break;
            case 2:
                this.getData.Defend += (int)(this.getData.Defend * v);
                this.waveData.Property.Defend += (int)(this.waveData.Property.Defend * v);
                break;
            default:
                break;
        }
    }
    
}
