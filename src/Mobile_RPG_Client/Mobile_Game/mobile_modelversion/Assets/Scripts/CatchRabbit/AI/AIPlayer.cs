/*
 * Drives a computer-controlled role by writing simulated button presses into its RoleInputManager
 * every frame. Update gathers components, props and enemy info lazily, then runs the current
 * action group. Attack aims at the locked enemy and presses fire. Evade dodges near a recorded
 * prop landing point or picks a timed random strafe. Wait idles briefly. Each group starts a timed
 * cycle that UpdateSystemData counts down: Attack and Evade expire into Wait, and Wait into
 * Attack. Random rolls against attackChance and evadeChance can also switch groups at once.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.InGame.Data;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;



public class AIPlayer : MonoBehaviour
{
    //使用物品真值概率
    private static readonly int RANDOM_WEIGHT = 10000;
    #region 玩家自身数据
    public RoleInputManager roleInputManager;
    public RoleMovementMode2 roleMovementMode2;
    public RoleHealthControl roleHealthControl;
    public RoleAttackControl roleAttackControl;
    #endregion

    //AIplayer行为模式
    private ActionGroup actionGroup;

    #region 自我属性
    private int AIStance;
    
    private Transform useItemTrans;
    private Transform muzzleTrans;
    private Transform selfRoot;
    #endregion

    #region 自我循环周期属性
    //攻击周期
    private bool attackCycleIsActive = false;
    /// <summary>
    /// Seconds left in the running attack cycle; refreshAttackCycle counts it down while
    /// attackCycleIsActive is set.
    /// </summary>
    private float attackRemainderTime = 0;//时间
    //躲避周期
    private bool evadeCycleIsActive = false;
    private float evadeRemainderTime = 0;//时间
    //等待周期
    private bool waitCycleIsActive = false;
    private float waitRemainderTime = 0;//时间
    #endregion

    #region 攻击枪口命中比
    private int[] ShootBaseAccRatio;
    #endregion

    #region 敌人属性
    /// <summary>
    /// Keyed by each enemy's RoleData.Stance; lockStance must be a key here for AttackGroup to aim.
    /// </summary>
    private Dictionary<int, EnemyInfo> enemyInfoDic = new Dictionary<int, EnemyInfo>();
    public List<GameObject> enemyList = new List<GameObject>();
    #endregion

    #region 躲避属性
    /// <summary>
    /// Landing points of props reported by other players, each with a countdown.
    /// OnPropCommandHandlerPvp fills the list, and entries are dropped once endTime goes negative.
    /// </summary>
    private List<DangerItem> dangerList = new List<DangerItem>();
    #endregion

    #region 瞄准误差属性
    /// <summary>
    /// Subtracted from the status-based ratio in Aim, widening the random band; 95 becomes 85,
    /// giving scale factors from 0.85 to 1.15.
    /// </summary>
    public int accFix =10;                                              //误差系数
    #endregion

    //仇恨机制只在pvp有效
    private int lockStance;                                             //面板上显示的AI锁定目标，攻击等级下最终目标
    /// <summary>
    /// Command names; InitMethod registers handlers with AIStateMachine under three of them.
    /// </summary>
    public string S_None = "None";
    public string S_Attack = "Attack";
    public string S_WaitEvade = "WaitEvade";
    public string S_ReloadingEvade = "ReloadingEvade";
    public string S_UseGrende = "UseGrende";
    public string S_UseRocket = "UseRocket";
    public string S_ExEvade = "ExEvade";
    public string S_UseMedic = "UseMedic";

    private ActionGroup aiActionGroup;   //AIplayer状态组
    /// <summary>
    /// Passed to AIChangeScope as the angle when turning toward the enemy body.
    /// </summary>
    public int FixAngle = 180;

    /// <summary>
    /// A roll above attackChance abandons a new attack for Evade, and a roll above evadeChance
    /// abandons a new dodge for Attack.
    /// </summary>
    public float attackChance = 2000;
    public float evadeChance = 2000;

    private float attackCycleBaseTime = 1;
    private float evadeCycleBaseTime = 1;
    private float waitCycleBaseTime = 0.3f;

    /// <summary>
    /// Remaining uses and cooldown per prop type, rebuilt by InitData for grenade, medikit and
    /// rocket.
    /// </summary>
    private Dictionary<PropBasicType, Prop> aiPropDic;


    /// <summary>
    /// 游戏进程控制类
    /// </summary>
    private RoleStatusManager roleStatusManager
    {
        get
        {
            // Reached through roleInputManager, so it only works once that component has been
            // assigned.
            return this.roleInputManager.roleStatusManager;
        }
    }
    public GameRoleData gameRoleData
    {
        get
        {
            // Reads the shared in-game data singleton on every access rather than caching it.
            return MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData;
        }
    }
    private RolePathData rolePathData
    {
        get
        {
            return gameRoleData.GetRolePathDataByStancd(AIStance);
        }
    }
    //玩家按键
    private InputButton inputButton
    {
        get
        {
            return roleInputManager.inputButton;
        }
        set
        {
            // Every AI action takes effect through this setter, which writes the chosen button
            // straight into the role's input manager.
            roleInputManager.inputButton = value;
        }
    }


    #region 内部类
    /// <summary>
    /// Values are grouped by tens: 11–14 for props, 21–22 for movement, 31–36 for weapon actions.
    /// </summary>
    public enum InputButton
    {
        None = 1,
        UseProp0 = 11,
        UseProp1 = 12,
        UseProp2 = 13,
        UseProp3 = 14,

        MoveLeft = 21,
        MoveRight = 22,

        ChangeWeapon = 31,
        FireButtonDown = 32,
        FireButton = 33,
        FireButtonUp = 34,
        Hidden = 35,

        Reload = 36,
    }
    /// <summary>
    /// Update has logic only for Attack, Evade and Wait; Reloading and Cure do nothing there.
    /// </summary>
    public enum ActionGroup
    {
        Attack,
        Evade,
        Reloading,
        Cure,
        Wait,
    }
    private class Prop
    {
        public int num;
        public float coldTime;
        public float residueColdTime;
        public Prop()
        {
        }
        /// <summary>
        /// Every prop starts with three uses and no cooldown, whatever its type.
        /// </summary>
        public Prop(PropBasicType type)
        {
            num = 3;
            coldTime = 0.0f;
            residueColdTime = 0.0f;
        }
    }

    #region 危险物内部类
    private class DangerItem
    {
        public Vector3 endPos;
        public float endTime;
        /// <summary>
        /// Distance from the previous DragonEvade check; 0 means not measured yet.
        /// </summary>
        public float lastDistance;

        public DangerItem()
        {
        }
    }
    #endregion

    #region 敌人信息内部类
    private class EnemyInfo
    {
        public Transform enemyHead;
        public Transform enemyBody;
        public RoleHealthControl roleHealthControl;
        public RoleStatusManager roleStatusConrtol;
        public EnemyInfo()
        {
        }
    }
    #endregion
    #endregion

    #region 系统Unity方法
    void Update()
    {

        // Runs before the group logic so enemyInfoDic is filled before AttackGroup or Aim index
        // it.
        Initializition();

        // In Reloading or Cure nothing here changes actionGroup, so only CheckTarget or another
        // writer can move the AI out of them.
        switch (actionGroup)
        {
            case ActionGroup.Attack:
                AttackGroup();//攻击状态
                break;
            case ActionGroup.Evade:
                EvadeGroup();
                break;
            case ActionGroup.Reloading:
                break;
            case ActionGroup.Cure:
                break;

            case ActionGroup.Wait:
                WaitGroup();
                break;
        }

        // Target and danger checks run after the group logic, and the timers run last. A cycle
        // that expires this frame therefore changes the group only for the next frame's switch.
        UpdateStatus();
        UpdateSystemData();
    }
    #endregion

    #region 动态刷新方法
    //主循环，初始化方法
    private void Initializition()
    {
        // Retried every frame while no enemy has been recorded, so an empty enemy list reruns all
        // of InitData, including rebuilding the prop table.
        if (enemyInfoDic.Count == 0)
        {
            InitData();
        }

    }

    //针对场景操作和敌人状态
    private void UpdateStatus()
    {
        CheckDangerItem();
        CheckTarget();
    }

    //频繁改动的数据
    private void UpdateSystemData()
    {
        // All countdowns subtract the frame's deltaTime, so cycle and danger times are in seconds.
        refreshDangerItem(Time.deltaTime);
        refreshPropColdTime(Time.deltaTime);
        refreshAttackCycle(Time.deltaTime);
        refreshEvadeCycle(Time.deltaTime);
        refreshWaitCycle(Time.deltaTime);
    }
    #endregion

    #region 初始化赋值方法
    //初始化数据，只在初始装入文件中调用一次
    public void InitData()
    {
        #region 读取外部对象中的组件
        this.roleAttackControl = this.transform.GetComponent<RoleAttackControl>();
        this.roleHealthControl = this.transform.GetComponent<RoleHealthControl>();
        this.roleMovementMode2 = this.transform.GetComponent<RoleMovementMode2>();
        this.roleInputManager = this.transform.GetComponent<RoleInputManager>();


        // selfRoot and useItemTrans both point at the same role target transform.
        this.muzzleTrans = roleAttackControl.AIMuzzle;
        this.selfRoot = roleAttackControl.Roletarget;
        this.useItemTrans = roleAttackControl.Roletarget;

        #endregion

        #region AI数据初始化
        // Goes through roleInputManager, so it must come after the GetComponent calls above.
        this.roleStatusManager.RoleData.IsAI = true;
        #endregion

        #region AI物品数据初始化
        PropBasicType[] pro = { PropBasicType.Grenade, PropBasicType.Medikit, PropBasicType.Rocket };
        aiPropDic = new Dictionary<PropBasicType, Prop>();
        Prop prop;
        for (int i = 0; i != pro.Length; i++)
        {
            prop = new Prop(pro[i]);
            aiPropDic.Add(pro[i], prop);
        }
        #endregion

        #region AI敌情信息初始化

        // A role tagged Player takes getTeamEnemyList as its targets; any other role takes
        // getTeamOwnList.
        if (this.transform.tag == "Player")//AI通过判断玩家还是电脑来锁定敌人
        {
            enemyList = GamePlayerManager.Instance.getTeamEnemyList();
        }
        else
        {
            enemyList = GamePlayerManager.Instance.getTeamOwnList();
        }

        for (int i = 0; i != enemyList.Count; i++)
        {
            Transform enemyRoot = enemyList[i].transform;
            if (enemyRoot == null) { continue; }
            EnemyInfo E = new EnemyInfo();
            E.roleHealthControl = enemyRoot.GetComponent<RoleHealthControl>();
            E.roleStatusConrtol = enemyRoot.GetComponent<RoleStatusManager>();
            E.enemyBody = E.roleHealthControl.PlayerCollider;
            E.enemyHead = E.roleHealthControl.PlayerHead;
            // Enemies are keyed by stance; two enemies sharing a stance would make Add throw.
            enemyInfoDic.Add(E.roleStatusConrtol.RoleData.Stance, E);
        }
        #endregion
    }

    //初始化状态机
    private void InitMethod()
    {
        // AIStateMachine is static, so these handlers stay registered across instances until they
        // are unregistered.
        AIStateMachine.RegisterHandler(S_Attack, AttackCycle);
        AIStateMachine.RegisterHandler(S_ReloadingEvade,ReloadingEvade);
        AIStateMachine.RegisterHandler(S_WaitEvade,ReloadingMove);
    }
    #endregion

    #region AI组方法

    #region 攻击组

    private void AttackGroup()
    {
        // Without a valid lock there is nothing to aim at, so control passes to Evade for the next
        // frame.
        if (!enemyInfoDic.ContainsKey(lockStance))
        {
            actionGroup = ActionGroup.Evade;
            return;
        }
        // Aim runs on every Attack frame, including frames inside an already running attack cycle.
        Aim();
        AttackCycle();
    }

    #endregion

    #region 躲避组

    private void EvadeGroup()
    {
        // An active dodge of a danger item takes priority over starting a random strafe.
        if (EvadingDangerItem())//正在躲避危险物
        {
            return;
        }

        ReloadingMove();
    }
    #endregion

    #region 等待组
    private void WaitGroup()
    {
        WaitCycle();
    }
    #endregion

    #region 医疗站方法
    private void CureGroup()
    {
        Debug.Log("使用医疗包");
    } 
    #endregion

    #endregion

    #region 周期性刷新方法

    #region 公共数据
    private void refreshDangerItem(float deltaTime)
    {
        for (int i = 0; i < dangerList.Count; i++)
        {
            if (dangerList[i].endTime > 0)
            {
                dangerList[i].endTime -= deltaTime;
            }
            if (dangerList[i].endTime < 0)
            {
                dangerList.Remove(dangerList[i]);
            }
        }
    }

    private void refreshPropColdTime(float deltaTime)
    {
        foreach (Prop value in aiPropDic.Values)
        {
            if (value.residueColdTime > 0)
            {
                value.residueColdTime -= deltaTime;
            }
            // Clamps overshoot back to exactly 0, the value UseMedicKit requires before it uses a
            // medikit.
            if (value.residueColdTime < 0)
            {
                value.residueColdTime = 0;
            }
        }
    }
    #endregion

    #region 攻击组方法
    private void refreshAttackCycle(float deltaTime)
    {
        if (!attackCycleIsActive)
        {
            return;
        }
        // For example, 1.2 s left at 60 fps drops below zero after about 72 frames, and the group
        // becomes Wait.
        attackRemainderTime -= deltaTime;
        if (attackRemainderTime < 0)
        {
            attackRemainderTime = 0;
            attackCycleIsActive = false;
            actionGroup = ActionGroup.Wait;
        }
    }
    #endregion

    #region 躲避组方法
    private void refreshEvadeCycle(float deltaTime)
    {
        if (!evadeCycleIsActive)
        {
            return;
        }
        evadeRemainderTime -= deltaTime;
        if (evadeRemainderTime < 0)
        {
            evadeRemainderTime = 0;
            evadeCycleIsActive = false;
            actionGroup = ActionGroup.Wait;
        }
    }
    #endregion

    #region 等待组方法
    private void refreshWaitCycle(float deltaTime)
    {
        if (!waitCycleIsActive)
        {
            return;
        }
        waitRemainderTime -= deltaTime;
        if (waitRemainderTime < 0)
        {
            waitRemainderTime = 0;
            waitCycleIsActive = false;
            // Waiting always ends in Attack, closing the Attack → Wait → Attack loop.
            actionGroup = ActionGroup.Attack;
        }
    }
    #endregion
    #endregion

    #region 功能方法

    #region 攻击组功能
    //攻击
    private void AttackCycle()
    {
        // While reloading, attacking stops: the group switches to Evade and rotation control is
        // handed back.
        if (roleAttackControl.IsLoading)
        {
            actionGroup = ActionGroup.Evade;
            roleInputManager.ResumeAIPlayerRotation();
            return;
        }
        // The chance roll happens only when a new cycle starts; during an active cycle the method
        // goes straight to the fire input.
        if (!attackCycleIsActive)
        {
            //打开攻击槽等待狙击
            UnityRandom random = new UnityRandom();
            float r = random.Range(0, RANDOM_WEIGHT);
            if (r > attackChance)
            {
                //攻击真值概率
                actionGroup = ActionGroup.Evade;
                roleInputManager.ResumeAIPlayerRotation();
                return;//没有命中，进入躲避阶段
            }
            // A range of 5000–20000 divided by 10000 gives a factor of 0.5–2, so with
            // attackCycleBaseTime 1 the cycle lasts about 0.5 to 2 seconds.
            float num = random.Range(5000, 20000) / 10000.0f; //攻击延时
            attackRemainderTime = num * attackCycleBaseTime;
            attackCycleIsActive = true;//攻击周期开始
        }

        // Alternates FireButtonDown and FireButton from frame to frame; any other current button
        // is replaced by FireButtonDown first.
        if (inputButton == InputButton.FireButtonDown)
        {
            inputButton = InputButton.FireButton;
        }
        else
        {
            inputButton = InputButton.FireButtonDown;
        }

    }

    //瞄准方法(增加视野)
    private void Aim()
    {
        Vector3 realPos = muzzleTrans.position;
        Vector3 realTargetPos = enemyInfoDic[lockStance].enemyHead.transform.position;
        int scopeRatio = 0;
        PlayerStatus enemyStatus = enemyInfoDic[lockStance].roleStatusConrtol.ThisPlayerStatus;//目标玩家状态
        UnityRandom random = new UnityRandom();
        #region 综合枪口命中比，副武器视野开启的概率
        // Each enemy status maps to a base ratio: 95 for the first group of states, 90 for the
        // second, 85 for the two side rolls, and 80 for ROLLING_OVER and any unlisted state.
        switch (enemyStatus)
        {
            case PlayerStatus.HIDDEN:
            case PlayerStatus.LOADING:
            case PlayerStatus.CHANGEWEAPON:
            case PlayerStatus.MODE1_ATTACK:
            case PlayerStatus.MODE2_ATTACK:
            case PlayerStatus.READYTOUSEPROP:
            case PlayerStatus.USEPROP:
                scopeRatio = 95;
                break;
            case PlayerStatus.READYLOADING:
            case PlayerStatus.MODE1_READYTOATTACK:
            case PlayerStatus.MODE2_HIDDENTOREADYTOATTACK:
            case PlayerStatus.MODE2_READYTOATTACK:
            case PlayerStatus.MODE2_ATTACKTOHIDDEN:
                scopeRatio = 90;
                break;
            case PlayerStatus.ROLLING_LEFT:
            case PlayerStatus.ROLLING_RIGHT:
                scopeRatio = 85;
                break;
            case PlayerStatus.ROLLING_OVER:
                scopeRatio = 80;
                break;
            default:
                scopeRatio = 80;
                break;
        }
        #endregion

        scopeRatio -= accFix;//参数控制随机浮动，枪手的命中比
        // Each axis of the head position is scaled by a random percentage between scopeRatio and
        // 200 − scopeRatio. A ratio of 85 gives 85–115%, so a head at x = 10 yields an aim x
        // between 8.5 and 11.5.
        realTargetPos = new Vector3(realTargetPos.x * random.Range(scopeRatio, (200 - scopeRatio)) / 100f,
                                          realTargetPos.y * random.Range(scopeRatio, (200 - scopeRatio)) / 100f,
                                          realTargetPos.z * random.Range(scopeRatio, (200 - scopeRatio)) / 100f);

        Vector3 realDirection = realTargetPos - realPos; //根据命中概率打开视野

        roleInputManager.AIProcessScope(realPos, realDirection, 1); //让AI追踪玩家(高度90)
        roleInputManager.AIChangeScope(enemyInfoDic[lockStance].enemyBody,FixAngle);//让AI追踪玩家（Y方向）
    }

    //锁定敌人，被杀掉后释放锁
    private void CheckTarget()
    {
        // With no valid lock, takes the first enemy the dictionary enumerates, alive or dead; the
        // death check below then moves off a dead one.
        if (!enemyInfoDic.ContainsKey(lockStance))//没有目标锁定开锁
        {
            foreach (EnemyInfo value in enemyInfoDic.Values)
            {
                lockStance = value.roleStatusConrtol.RoleData.Stance;
                break;
            }

        }
        if (enemyInfoDic.ContainsKey(lockStance) && enemyInfoDic[lockStance].roleStatusConrtol.ThisPlayerStatus == PlayerStatus.DEATH)//当前目标死亡
        {
            lockStance = -1;
            // Probes stances 0, 1, 2 and upward, counting only enemies found dead. With stance 0
            // dead and stance 2 alive, i = 0 counts one, i = 1 is skipped and stance 2 is locked.
            for (int i = 0, length = 0; length < enemyInfoDic.Count; i++)
            {
                if (!enemyInfoDic.ContainsKey(i))
                {
                    continue;
                }
                if (enemyInfoDic[i].roleStatusConrtol.ThisPlayerStatus != PlayerStatus.DEATH)//换下一个目标，没有则换躲避阶段
                {
                    lockStance = i;
                    break;
                }
                length++;
            }
            // With every enemy dead, lockStance stays -1, which AttackGroup also treats as having
            // no target.
            if (lockStance == -1)//跳到躲避状态组
            {
                actionGroup = ActionGroup.Evade;
            }
        }
    }
    #endregion

    #region 躲避组功能
    //躲避
    private void ReloadingEvade()
    {

        // A running evade cycle is left alone until refreshEvadeCycle ends it.
        if (evadeCycleIsActive)
        {
            return;
        }

        UnityRandom random = new UnityRandom();
        float r = random.Range(0, RANDOM_WEIGHT);
        if (r > evadeChance)
        {
            actionGroup = ActionGroup.Attack;//进入攻击阶段
            return;
        }
        //随机躲避时间
        float num = random.Range(1000, RANDOM_WEIGHT) / 10000.0f;
        // A range of 1000–10000 divided by 10000 gives 0.1–1, so with evadeCycleBaseTime 1 this
        // dodge lasts up to about one second.
        evadeRemainderTime = num * evadeCycleBaseTime;
        evadeCycleIsActive = true;//闪避周期开始
        //随机左右移动
        bool isMoveLeftEdge;
        bool isMoveRightEdge;
        roleMovementMode2.GetIsMoveEdge(out isMoveLeftEdge, out isMoveRightEdge);
        // At a movement edge the AI always moves away from it; otherwise it picks a side at
        // random.
        if (isMoveLeftEdge)
        {
            inputButton = InputButton.MoveRight;
        }
        else if (isMoveRightEdge)
        {
            inputButton = InputButton.MoveLeft;
        }
        else
        {
            UnityRandom random1 = new UnityRandom();
            // A roll above 50 moves left; anything else moves right.
            r = random1.Range(0, 100);
            if (r > 50)
            {
                inputButton = InputButton.MoveLeft;
            }
            else
            {
                inputButton = InputButton.MoveRight;
            }
        }
    }

    /// <summary>
    /// Same as ReloadingEvade except the dodge factor runs from 0.25 to 1. EvadeGroup calls this
    /// one directly.
    /// </summary>
    private void ReloadingMove()
    {

        if (evadeCycleIsActive)
        {
            return;
        }

        UnityRandom random = new UnityRandom();
        float r = random.Range(0, RANDOM_WEIGHT);
        if (r > evadeChance)
        {
            actionGroup = ActionGroup.Attack;//进入攻击阶段
            return;
        }
        //随机躲避时间
        float num = random.Range(2500, RANDOM_WEIGHT) / 10000.0f;
        evadeRemainderTime = num * evadeCycleBaseTime;
        evadeCycleIsActive = true;//闪避周期开始

        //随机左右移动
        bool isMoveLeftEdge;
        bool isMoveRightEdge;
        roleMovementMode2.GetIsMoveEdge(out isMoveLeftEdge, out isMoveRightEdge);
        if (isMoveLeftEdge)
        {
            inputButton = InputButton.MoveRight;
        }
        else if (isMoveRightEdge)
        {
            inputButton = InputButton.MoveLeft;
        }
        else
        {
            UnityRandom random1 = new UnityRandom();
            r = random1.Range(0, 100);
            if (r > 50)
            {
                inputButton = InputButton.MoveLeft;
            }
            else
            {
                inputButton = InputButton.MoveRight;
            }
        }
    }

    //躲避威胁物
    private bool EvadingDangerItem()
    {
        for (int i = 0; i < dangerList.Count; i++)
        {
            // Only items within half a second of their end are checked, and only if the AI stands
            // within 1 unit of the landing point.
            if (dangerList[i].endTime < 0.5)
            {
                float distance = Vector3.Distance(base.gameObject.transform.position, dangerList[i].endPos);
                // Short-circuiting means DragonEvade, which records lastDistance, runs only once
                // distance is under 1.
                if (distance < 1 && DragonEvade(i, distance))//已经开始躲避
                {
                    roleInputManager.ResumeAIPlayerRotation();
                    return true;
                }
            }
        }
        return false;
    }
    #endregion

    #region 等待组功能
    //等待
    private void WaitCycle()
    {
        if (!waitCycleIsActive)//没有开始等待，先开始等待时间
        {
            UnityRandom random = new UnityRandom();
            // A factor of 1–3, times 0.5, times waitCycleBaseTime 0.3 gives a wait of about 0.15
            // to 0.45 seconds.
            float num = random.Range(RANDOM_WEIGHT, 30000) / 10000.0f;
            waitRemainderTime = num * 0.5f * waitCycleBaseTime;
            waitCycleIsActive = true;//等待周期开始
        }
    }
    #endregion

    #region 医疗站功能
    //使用医疗包
    private void UseMedicKit()
    {
        // Requires a remaining use and a cooldown of exactly 0. A successful use also sends the AI
        // back to Attack.
        if (aiPropDic[PropBasicType.Medikit].num > 0 && aiPropDic[PropBasicType.Medikit].residueColdTime == 0)
        {
            roleInputManager.AIUseProp(1, Vector3.zero);
            aiPropDic[PropBasicType.Medikit].num--;
            actionGroup = ActionGroup.Attack;//进入攻击阶段
        }

    }

    //血量不够,进入医疗站
    private void CheckHealthStatus()
    {
        // Attempts a medikit when PlayerBloodRation falls below 0.5; UseMedicKit still checks uses
        // and cooldown.
        if (roleHealthControl.PlayerBloodRation < 0.5)
        {
            UseMedicKit();
        }
    }

    /// <summary>
    /// Uses the same 0.5 threshold as CheckHealthStatus but only reports the result and acts on
    /// nothing.
    /// </summary>
    public bool CheckUseMedic()
    {
        if (roleHealthControl.PlayerBloodRation < 0.5)
        {
            return true;
        }
        return false;
    }

    #endregion

    #region 躲避功能
    //管理时间，清除到期的躲避物
    private void CheckDangerItem()
    {
        if (dangerList == null)
        {
            aiActionGroup = ActionGroup.Attack;
            return;
        }
        for (int i = 0; i < dangerList.Count; i++)
        {
            if (dangerList[i].endTime < 0)
            {
                dangerList.Remove(dangerList[i]);
            }
        }
        if (dangerList == null)
        {
            aiActionGroup = ActionGroup.Attack;
            return;
        }
    }
    /// <summary>
    /// Drops items whose countdown is negative, then reports true.
    /// </summary>
    public bool CheckExEvade()
    {
        if (dangerList == null)
        {
            return false;
        }
        for (int i = 0; i < dangerList.Count; i++)
        {
            if (dangerList[i].endTime < 0)
            {
                dangerList.Remove(dangerList[i]);
            }
        }
        if (dangerList == null)
        {
            aiActionGroup = ActionGroup.Attack;
            return false;
        }
        return true;
    }

    //使用道具聆听命令(给AI使用)
    private void OnPropCommandHandlerPvp(ISFSObject parameter)
    {

        // Prop signals are ignored while the role is out of control.
        if (roleStatusManager.IsWithoutControl)
        {
            return;
        }
        int ownerId = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        int prop = parameter.GetInt(PVPConst.PROP_TYPE);
        // Props used by the local player's own id are not recorded as dangers.
        if (ownerId != MelvaLio.Base.Utils.Singleton<PlayerData>.Instance.BaseData.PlayerId)
        {
            //获得队友或者敌人信号
            Vector3 endPos = new Vector3();
            // Without a scope array, the danger is recorded at the world origin.
            if (parameter.ContainsKey(PVPConst.PROP_SCOPE))   //道具的终止点
            {
                float[] scope = parameter.GetFloatArray(PVPConst.PROP_SCOPE);
                endPos = new Vector3(scope[0], scope[1], scope[2]);
            }
            // Prop type 3 stays listed for 3 seconds of countdown and type 2 for 1 second, both
            // counted down by refreshDangerItem.
            if (prop == 3)//手雷
            {
                DangerItem danger = new DangerItem();
                danger.endPos = endPos;
                danger.endTime = 3;
                dangerList.Add(danger);
            }
            if (prop == 2)//地雷
            {
                DangerItem danger = new DangerItem();
                danger.endPos = endPos;
                danger.endTime = 1;
                dangerList.Add(danger);
            }
            
        }
    }

    //躲避道具，包括投射道具和放置道具
    private bool DragonEvade(int i, float distance)//躲避,中途距离递增，然后反向
    {
        // Reverses direction once the distance starts growing again while already inside 0.5. A
        // last distance of 0.3 followed by 0.4 flips MoveLeft to MoveRight.
        if (dangerList[i].lastDistance != 0 && dangerList[i].lastDistance < distance && distance < 0.5)
        {
            inputButton = GetContraryButton(inputButton);
            dangerList[i].lastDistance = distance;
            return true;
        }
        dangerList[i].lastDistance = distance;
        return false;
    }
    private InputButton GetContraryButton(InputButton inputButton)
    {
        if (inputButton == InputButton.MoveLeft)
        {
            return InputButton.MoveRight;
        }
        if (inputButton == InputButton.MoveRight)
        {
            return InputButton.MoveLeft;
        }
        // Any button other than the two moves maps to None.
        return InputButton.None;
    }
    #endregion

    #endregion
}
