/*
 * Per-enemy MonoBehaviour that builds and runs one enemy from its wave data. Init must run first.
 * It reads the type number from the data, constructs the matching AI subclass, and creates one
 * SpecialState monitor per configured action. It then initialises the sibling components reached
 * through AIGetFunction and, for elite monster types, adds a coloured marker and a boss HP bar.
 * Update does nothing until Init has finished, and afterwards stops on pause, death or coma.
 * Otherwise it polls monitors and buffs and, while IsStopStaus is true, advances special actions
 * and the state machine.
 */
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// AIType values are the Property.Type numbers from wave data, cast directly in Init. Members
/// without an explicit value continue from the previous one: ForeignBoss is 39, Commander 40,
/// BiochemicalHulk 41 and HUcast 42. The numbers 30, 46 and 48 have no member.
/// </summary>
public class AIControl : MonoBehaviour
{
    /// <summary>
    /// 必须使用继承于SpecialStteate的类
    /// 数量无限制（Tips：闷头加Special不要找我麻烦）
    /// </summary>
    public enum AIType
    {
        /// <summary>
        /// 突击兵
        /// </summary>
        AssaultTrooper = 1,                 //突击兵

        /// <summary>
        /// 手雷兵
        /// </summary>
        Grenader = 2,                       //手雷兵

        /// <summary>
        /// 狙击兵
        /// </summary>
        Sniper = 3,                         //狙击兵

        /// <summary>
        /// 霰弹兵
        /// </summary>
        ShotgunSoldier = 4,                 //霰弹兵

        /// <summary>
        /// 海军兵
        /// </summary>
        Marine = 5,                         //海军兵

        /// <summary>
        /// 火箭兵
        /// </summary>
        RocketSoldier = 6,                  //火箭兵

        /// <summary>
        /// 医疗兵
        /// </summary>
        Medic = 7,                          //医疗兵

        /// <summary>
        /// 炸弹客
        /// </summary>
        Demoman = 8,                        //炸弹客

        /// <summary>
        /// 人质-男
        /// </summary>
        HostageMale = 9,                    //人质-男

        /// <summary>
        /// 人质-女
        /// </summary>
        HostageFemale = 10,                 //人质-女         

        /// <summary>
        /// 绑匪
        /// </summary>
        Kidnapper = 11,                     //绑匪                        

        /// <summary>
        /// 女丧尸
        /// </summary>
        CorpseFemale = 12,                   //女丧尸

        /// <summary>
        /// 男丧尸
        /// </summary>
        CorpseMale = 13,                     //男丧尸

        /// <summary>
        /// 狗丧尸
        /// </summary>
        CorpseDog = 14,                      //狗丧尸

        /// <summary>
        /// 胖丧尸
        /// </summary>
        CorpseFat = 15,                      //胖丧尸

        /// <summary>
        /// 盾牌兵
        /// </summary>
        ShieldSoldier = 16,                      //盾牌兵

        /// <summary>
        /// 工程兵
        /// </summary>
        EngineeringSoldier = 17,                 //工程兵

        /// <summary>
        /// 强化兵
        /// </summary>
        ZBI = 18,                                //强化兵

        /// <summary>
        /// 火焰兵
        /// </summary>
        FireSoldier = 19,                        //火焰兵

        /// <summary>
        /// 邪恶女人
        /// </summary>
        EvilFemale = 20,                         //邪恶女人

        /// <summary>
        /// 幽灵
        /// </summary>
        Ghost = 21,                              //幽灵                

        /// <summary>
        /// 汽车
        /// </summary>
        Car = 22,                                //汽车

        /// <summary>
        /// 直升机
        /// </summary>
        Helicopter = 23,                         //直升机

        /// <summary>
        /// 坦克车
        /// </summary>
        ArmouredCar = 24,                       //坦克车
        
        /// <summary>
        /// 自杀教徒
        /// </summary>
        Surname = 25,

        /// <summary>
        /// 炸弹熊
        /// </summary>
        DancerKing = 26,

        /// <summary>
        /// 黑卡兵
        /// </summary>
        BlackGuner = 27,

        /// <summary>
        /// 狂战士
        /// </summary>
        CrazySurname = 28,        

        /// <summary>
        /// HunterI
        /// </summary>
        HunterI = 29,

        /// <summary>
        /// 仿生人
        /// </summary>
        Ruinman = 31,

        /// <summary>
        /// 死士
        /// </summary>
        AssaultTrooperMan = 32,

        /// <summary>
        /// 靶子1
        /// </summary>
        Target1 = 33,

        /// <summary>
        /// 靶子2
        /// </summary>
        Target2 = 34,

        /// <summary>
        /// 不泪伊
        /// 暂时没用
        /// </summary>
        BuLeike = 35,

        /// <summary>
        /// 砸弹兵
        /// </summary>
        ThrowMan = 36,

        /// <summary>
        /// 大盾兵
        /// </summary>
        BigShield = 37,

        /// <summary>
        /// 巡防兵
        /// </summary>
        FrontierGuard = 38,

        /// <summary>
        /// 外星boss
        /// </summary>
        ForeignBoss,

        /// <summary>
        /// 指挥官
        /// </summary>
        Commander,

        /// <summary>
        /// 生化聚合体
        /// </summary>
        BiochemicalHulk,

        /// <summary>
        /// HUcast
        /// </summary>
        HUcast,

        /// <summary>
        /// 朽命鸟
        /// </summary>
        Ornithopter = 47,

        
        /// <summary>
        /// 哈利-男
        /// </summary>
        ID49_HostageMale = 49,//哈利-男

        /// <summary>
        /// 哈利-女
        /// </summary>
        ID50_HostageFemale = 50,//哈利-女

        /// <summary>
        /// 法尔摩博士
        /// </summary>
        DoctorLaw = 43,

        /// <summary>
        /// 战术蛇眼
        /// </summary>
        SnakeEye = 44,

        /// <summary>
        /// 狂暴战术蛇眼
        /// </summary>
        FrenzySnakeEye = 45,
    }

	//控制器
    private SpecialState GetPos;
    /// <summary>
    /// Holds the AIBirthInGame monitor built for action reason type 14; it is also added to
    /// Specials.
    /// </summary>
    private SpecialState BirthInGame;
    /// <summary>
    /// The most recently created monitor for reason types 1 to 13. Each new monitor receives the
    /// previous one as a constructor argument, so creation follows ActionDataList order.
    /// </summary>
    private SpecialState Special;
    /// <summary>
    /// One entry per ActionDataList item, at the same index. It stays null when the list is empty,
    /// and then isUpdateSpecial stays false, so UpdateMonitorSpecial never runs.
    /// </summary>
    public List<SpecialState> Specials;

    [SerializeField]
    private AIType typeAI;
    private AI ai;
    private AIGetFunction getFunction;
    /// <summary>
    /// Set only at the end of Init. Until then Update returns immediately, so getFunction and ai
    /// are never used before they exist.
    /// </summary>
    private bool isInitOver = false;
    private bool isDead = false;
    /// <summary>
    /// Invoked by the IsDead setter on every assignment, for true and for false alike.
    /// </summary>
    public DeadCallBack deadCallBack;
    public delegate void DeadCallBack();
    private AIWaveData waveData;
    private bool isUpdateSpecial = false;
    /// <summary>
    /// The elite HP bar created in Init for MonsterType 3; it stays null for other monster types.
    /// </summary>
    public GameObject AiBossHp;

    public AIControl.AIType TypeAI
    {
        get { return typeAI; }
    }

    public AI GetAI
    {
        get
        {
            return ai;
        }
    }


    public bool IsDead
    {
        get { return isDead; }

        set
        {
            isDead = value;
            // Only these four types clean up on death. A child named LineObject is destroyed if
            // present, and the rocket and grenade warning UI is turned off.
            if(typeAI == AIType.FireSoldier || typeAI == AIType.RocketSoldier || typeAI == AIType.BlackGuner || typeAI == AIType.Sniper)
            {
                if(isDead)
                {
                    Transform tran = this.transform.Find("LineObject");
                    if(tran)
                    {
                        Destroy(tran.gameObject);
                    }
                    UIWarmming.Instance.SetUIWarmingShow(false, PropType.Rocket);
                    UIWarmming.Instance.SetUIWarmingShow(false, PropType.Grenade);
                }
            }
            
            // Runs on every assignment, so a subscriber sees revivals as well as deaths and has to
            // read IsDead to tell them apart.
            if (deadCallBack != null)
            {
                deadCallBack();
            }
        }
    }

    /// <summary>
    /// 不做AI状态刷新的控制（如果是Boss，不会刷新被打的爆炸效果，但是受击做速度处理）
    /// </summary>
    public bool IsStopStaus = true;

    void Update()
    {
        // Checks run in this order: pause, unfinished Init, death, coma. Any of them skips the
        // whole frame, including monitors and buffs.
        if (InGameDataSingleton.Instance && InGameDataSingleton.Instance.IsGamePause)
        {
            return;
        }

        if (!isInitOver)
        {
            return;
        }
        if (isDead)
        {
            return;
        }
        if(getFunction.AI_Data.Iscoma)
        {
            return;
        }

        //特殊刷新
        if (isUpdateSpecial)
        {
            // Monitors are polled even while IsStopStaus is false.
            UpdateMonitorSpecial();
        }

        //Buff检测刷新
        if (getFunction.AI_Buff && getFunction.AI_Buff.IsUpdate)
        {
            // AI_Buff can be absent. The buff update runs only when the component exists and its
            // IsUpdate flag is set.
            getFunction.AI_Buff.UpdateBuff();
        }

        // While this is false, monitors and buffs still update, but special actions, the state
        // machine and UpdateBehavior are frozen.
        if (IsStopStaus)
        {
            //特殊动作刷新
            if (getFunction.AI_SpecialMessage.IsDoSpecial)
            {
                getFunction.AI_SpecialMessage.UpdateSpecial();
            }
            //普通刷新
            if (getFunction.AI_Data.IsCanNomalAIUpdate)
            {
                // The current state is updated before AI_Data.UpdateBehavior in the same frame;
                // both require IsCanNomalAIUpdate.
                ai.UpdateState();
                getFunction.AI_Data.UpdateBehavior();
            }
        }
    }

    /// <summary>
    /// Caches AIGetFunction from this GameObject and creates the AI subclass for typeAI. Init calls
    /// it after typeAI has been set from the data.
    /// </summary>
    private void InitData()
    {
        getFunction = GetComponent<AIGetFunction>();
        switch (typeAI)
        {
            case AIType.AssaultTrooper:
                ai = new AssaultTrooper(getFunction);               //突击兵
                break;
            case AIType.Grenader:
                ai = new Grenader(getFunction);                     //手雷兵
                break;
            case AIType.Sniper:
                ai = new Sniper(getFunction);                       //狙击兵
                break;
            case AIType.ShotgunSoldier:
                ai = new ShotgunSoldier(getFunction);               //霰弹兵
                break;
            case AIType.Marine:
                ai = new Marine(getFunction);                       //海军兵
                break;
            case AIType.RocketSoldier:
                ai = new RocketSoldier(getFunction);                //火箭兵
                break;
            case AIType.Medic:
                ai = new Medic(getFunction);                        //医疗兵
                break;
            case AIType.Demoman:
                ai = new Demoman(getFunction);                      //炸弹客
                break;
            case AIType.Surname:
                ai = new Surname(getFunction);                      //自杀教徒
                break;
            case AIType.DancerKing:
                ai = new DancerKing(getFunction);                   //炸弹熊
                break;
            case AIType.Ruinman:
                ai = new Ruinman(getFunction);                      //仿生人
                break;
            case AIType.CorpseFat:
                ai = new CorpseFat(getFunction);                    //胖丧尸
                break;
            case AIType.CorpseMale:
                ai = new CorpseMale(getFunction);                    //男丧尸
                break;
            case AIType.CorpseFemale:
                ai = new CorpseFemale(getFunction);                   //女丧尸
                break;
            case AIType.CorpseDog:
                ai = new CorpseDog(getFunction);                    //狗丧尸
                break;
            case AIType.FireSoldier:
                ai = new FireSoldier(getFunction);                  //火焰兵
                break;
            case AIType.EvilFemale:
                ai = new EvilFemale(getFunction);                  //邪恶女人
                break;
            case AIType.Ghost:
                ai = new Ghost(getFunction);                  //幽灵
                break;
            case AIType.ZBI:
                ai = new ZBI(getFunction);                  //强化兵
                break;
            case AIType.Kidnapper:
                ai = new Kidnapper(getFunction);                    //绑匪
                break;
            case AIType.HostageFemale:
                ai = new HostageFemale(getFunction);                 //人质-女
                break;

            case AIType.BlackGuner:
                ai = new BlackGuner(getFunction);                   //黑卡兵
                break;
            case AIType.Helicopter:
                ai = new Helicopter(getFunction);                   //直升机
                break;
            case AIType.ArmouredCar:
                ai = new ArmouredCar(getFunction);                  //坦克车
                break;
            case AIType.Car:
                ai = new Car(getFunction);                          //汽车
                break;
            case AIType.CrazySurname:
                ai = new CrazyGangster(getFunction);                //狂战士
                break;
            case AIType.HunterI:
                ai = new HunterI(getFunction);                      //HunterI
                break;

            case AIType.AssaultTrooperMan:
                ai = new AssaultTrooperMan(getFunction);            //死士
                break;
            case AIType.Target1:
                ai = new AITarget1(getFunction);                    //靶子1
                break;
            case AIType.Target2:
                ai = new AITarget2(getFunction);                    //靶子2
                break;

            case AIType.EngineeringSoldier:
                ai = new EngineeringSoldier(getFunction);           //工兵
                break;
            case AIType.ShieldSoldier:
                ai = new ShieldSoldier(getFunction);                //盾牌兵
                break;

            case AIType.ForeignBoss:
                ai = new ForeignBoss(getFunction);                  //外星boss
                break;
            case AIType.ThrowMan:
                ai = new ThrowMan(getFunction);                     //砸弹人
                break;
            case AIType.BigShield:
                ai = new BigShield(getFunction);                    //大盾兵
                break;
            case AIType.FrontierGuard:
                ai = new FrontierGuard(getFunction);                //巡防兵
                break;
            case AIType.Commander:
                ai = new Commander(getFunction);                    //指挥者
                break;
             case AIType.ID49_HostageMale:
                ai = new NewHostageMale(getFunction);                 //哈利-男
                break;
            case AIType.ID50_HostageFemale:
                ai = new NewHostageFemale(getFunction);                 //哈利-女
                break;
            case AIType.HostageMale:
                ai = new HostageMale(getFunction);                 //人质-男
                break;

            case AIType.BiochemicalHulk:
                ai = new BiochemicalHulk(getFunction);                //生化聚合体
                break;
            case AIType.HUcast:
                ai = new HUcast(getFunction);         //HUcast
                break;
            case AIType.Ornithopter:
                ai = new Ornithopter(getFunction);                  //朽命鸟
                break;
            case AIType.DoctorLaw:
                ai = new DoctorLaw(getFunction);                 //法尔摩博士
                break;
            case AIType.SnakeEye:
                ai = new SnakeEye(getFunction);                 //战术蛇眼
                break;
            case AIType.FrenzySnakeEye:
                ai = new FrenzySnakeEye(getFunction);                 //狂暴战术蛇眼
                break;

            // Types without a case, such as BuLeike (35) or an unmatched number like 30, leave ai
            // unchanged, which on a fresh component means null.
            default:
                break;
        }
    }

    /// <summary>
    /// Stores the wave data and builds the monitor list. With an empty ActionDataList it returns
    /// early and leaves isUpdateSpecial false.
    /// </summary>
    private void InitSpecialData(AIGetFunction function, AIWaveData data)
    {
        waveData = data;
        if (waveData.ActionDataList.Count == 0)
        {
            return;
            }
        isUpdateSpecial = true;
        Specials = new List<SpecialState>();
        for (int i = 0; i < waveData.ActionDataList.Count; i++)
        {
            // Passes the entry index and the whole wave data to the monitor; the entry's reason
            // type selects the monitor class.
            Specials.Add(InitGetPosMonitor(i, waveData.ActionDataList[i].ActionReason.Type, function, data));
        }
    }

    /// <summary>
    /// Maps reason types 1 to 13 to a monitor class, each built with the previously created monitor
    /// in Special. Type 14 maps to AIBirthInGame, built with GetPos. Any other number returns null,
    /// which the caller still adds to the list.
    /// </summary>
    private SpecialState InitGetPosMonitor(int num, int type, AIGetFunction function, AIWaveData data)
    {
        switch (type)
        {
            case 1:
                Special = new GetPosMonitor(num, Special, function, data);
                return Special;

            case 2:
                Special = new BloodChangeMonitor(num, Special, function, data);
                return Special;

            case 3:
                Special = new ByHitMonitor(num, Special, function, data);
                return Special;

            case 4:
                Special = new SpaceTimeMonitor(num, Special, function, data);
                return Special;

            case 5:
                Special = new DeferInitTimeMonitor(num, Special, function, data);
                return Special;

            case 6:
                Special = new DieMonitor(num, Special, function, data);
                return Special;

            case 7:
                Special = new ChangeBloodAtSceneMonitor(num, Special, function, data);
                return Special;

            case 8:
                Special = new ByHitMoreMonitor(num, Special, function, data);
                return Special;

            case 9:
                Special = new LinkageMonitor(num, Special, function, data);
                return Special;

            case 10:
                Special = new RemoveBuffMonitor(num, Special, function, data);
                return Special;

            case 11:
                Special = new GetBuffMonitor(num, Special, function, data);
                return Special;

            case 12:
                Special = new LiveNumMonitor(num, Special, function, data);
                return Special;

            case 13:
                Special = new LiveThisNumMonitor(num, Special, function, data);
                return Special;

            case 14:
                // Type 14 does not go through Special, so the next monitor of types 1 to 13 is
                // chained to the monitor before this one.
                BirthInGame = new AIBirthInGame(num, GetPos, function, data);
                return BirthInGame;

            default:
                return null;
        }
    }

    private void UpdateMonitorSpecial()
    {
        // Polls every monitor in list order, once per frame.
        for (int i = 0; i < Specials.Count; i++)
        {
            Specials[i].UpdateListening();
            }
    }

    /// <summary>
    /// Entry point for spawning; it must be called before Update does anything. InitData has to run
    /// first because it sets getFunction, which the monitor setup and all component initialisation
    /// below rely on.
    /// </summary>
    public void Init(AIWaveData data)
    {
        // For example, a Property.Type of 41 becomes BiochemicalHulk.
        typeAI = (AIType)data.Property.Type;
        // Assigns the field directly instead of the IsDead property, so deadCallBack is not fired
        // during setup.
        isDead = false;
        InitData();
        InitSpecialData(getFunction, data);

        // Components initialise in this order: the function hub, animator, data (which receives
        // this control and the wave data), movement, attack, then special messages.
        getFunction.InitData();
        getFunction.AI_Animator.InitData();
        getFunction.AI_Data.InitData(this, data);
        getFunction.AI_Move.InitData();
        getFunction.AI_Attack.InitData(data);
        getFunction.AI_SpecialMessage.InitData(getFunction);
        // MonsterType 2 gets a blue marker child. MonsterType 3 gets a red marker, an audio cue
        // and a boss HP bar. Other values add nothing.
        switch ((int)data.Property.MonsterType)
        {
            case 2:
                GameObject tempobj1 =
                    Instantiate(UnityEngine.Resources.Load("BuleAI")) as GameObject;
                // Parenting the marker to this enemy at zero local position and unit scale makes
                // it follow the enemy.
                tempobj1.transform.SetParent(transform);
                tempobj1.transform.localPosition = Vector3.zero;
                tempobj1.transform.localScale = Vector3.one;
                break;
            case 3:
                GameObject tempobj2 =
                    Instantiate(UnityEngine.Resources.Load("RedAI")) as GameObject;
                tempobj2.transform.SetParent(transform);
                tempobj2.transform.localPosition = Vector3.zero;
                tempobj2.transform.localScale = Vector3.one;
                //精英声效
                MusicManager.Instance.PlayAudio("47", false, 10, null, 1f);
                //创建 精英血量ui
                GameObject InGameMainUI = Instantiate(Resources.Load("Prefabs/Enemy/AIBossHPBox")) as GameObject;
                // The HP bar is parented and configured only if this UI path exists. Otherwise it
                // stays unparented and unconfigured, yet is still stored in AiBossHp.
                GameObject InGameUI = UnityEngine.GameObject.Find("2_InGame/Page_InGame");
                if (InGameUI != null)
                {
                    InGameMainUI.transform.SetParent(InGameUI.transform);
                    InGameMainUI.transform.localScale = new Vector3(1, 1, 1);
                    InGameMainUI.transform.localPosition = Vector3.zero;
                    // Sibling index 2 fixes its draw order among the page's children, and the
                    // anchored position places it at (-400, 250) from its anchor.
                    InGameMainUI.transform.SetSiblingIndex(2);
                    InGameMainUI.GetComponent<RectTransform>().anchoredPosition = new Vector2(-400, 250);
                    AiBossHpBox aiBossHpBox = InGameMainUI.GetComponent<AiBossHpBox>();

                    // Shows the enemy's name with its maximum HP, then hands the bar to the data
                    // component through SetBossUIScript.
                    aiBossHpBox.SetTotalHp(getFunction.AI_Data.getData.Name, getFunction.AI_Data.MaxHP);
                    getFunction.AI_Data.SetBossUIScript(aiBossHpBox);
                    // Tips come from the current little section's info. When there is no info, the
                    // bar's tip part is switched off through SetActiveFalse.
                    int id = PVCManager.Instance.GetLittleSectionId();
                    List<int> ids= PVCManager.Instance.GetSectionInfoById(id);
                    if(ids!=null)
                    {
                        aiBossHpBox.SetTip(ids);
                    }else
                    {
                        aiBossHpBox.SetActiveFalse();
                    }
                }

                AiBossHp = InGameMainUI;
                // The bar is hidden in PVE and shown in PVC. In any other mode it keeps the active
                // state of the loaded prefab.
                switch (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode)
                {
                    case MainGameMode.PVE:
                        InGameMainUI.gameObject.SetActive(false);
                        break;
                    case MainGameMode.PVC:
                        InGameMainUI.gameObject.SetActive(true);
                        break;
                }

                break;
        }

        // AI_Message is optional. These five types pass an extra Vector3.up * 3.4 to InitData; all
        // other types use the one-argument call.
        if (getFunction.AI_Message)
        {
            switch (typeAI)
            {
                case AIType.Ruinman:
                case AIType.ForeignBoss:
				case AIType.FrontierGuard:
				case AIType.Commander:
				case AIType.DoctorLaw:
                    getFunction.AI_Message.InitData(data, Vector3.up * 3.4f);
                    break;
                default:
                    getFunction.AI_Message.InitData(data);
                    break;
            }
        }
        // Female hostages start a repeating audio call, first after 2 seconds and then every 5
        // seconds, through PlayMusicByHostageFemale.
        if(getFunction.AI_Data.waveData.Property.Type == (int)AIType.HostageFemale)
        {
            if (gameObject)
            {
                InvokeRepeating("PlayMusicByHostageFemale", 2, 5);
            }
            else
            {
                CancelInvoke("PlayMusicByHostageFemale");
            }
        }
        // Marks setup as complete and re-enables state updates; Update proceeds only from this
        // point on.
        isInitOver = true;
        IsStopStaus = true;
    }
    private void PlayMusicByHostageFemale()
    {
        // Plays the call only while this GameObject's own active flag is set.
        if (gameObject && gameObject.activeSelf)
        {
            MusicManager.Instance.PlayAudio("57_1", false, 10, gameObject, 1f);
        }
    }
}
