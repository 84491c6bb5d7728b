/*
 * Builds and runs the local player's side of a match, and routes server updates to the player
 * objects in the scene. SetCreateActive, SetInitializeActive and SetGameBegin are meant to be
 * called in that order. The first spawns prefabs and fills the TeamOwn and TeamEnemy lists of
 * SimplePlayerData. The second runs each role's setup and indexes its RoleNetworkControl. The
 * third enables the roles. The game mode read once in Awake picks the branch in each of these
 * steps and decides which network handlers are registered, polled and removed; mercenaries, a
 * mecha and a carrier are extra objects whose control state is tracked in currentPlayerMode.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVP;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Game.GVE;

/// <summary>
/// A scene-wide singleton. Only Awake assigns the static instance, so Instance stays null until a
/// GamePlayerManager has woken, and it then points at the most recent one to wake.
/// </summary>
public class GamePlayerManager : MonoBehaviour
{ 
    #region 变量定义

    /// <summary>
    /// Unity runs this constructor when it creates the component. The collections therefore exist
    /// before Awake and before any other method here touches them, so no method needs to check them
    /// for null.
    /// </summary>
    public GamePlayerManager()
    {
        AllGVEPlayerDataDic = new Dictionary<int, GVEPlayerData>();
        AllGVERoleNetworkControlDic = new Dictionary<int, RoleNetworkControl>();
        AllPVPRoleNetworkControlDic = new Dictionary<int, RoleNetworkControl>();
        mainMercenary = new List<GameObject>();
        DeadMercenary = new List<MercenaryControl>();
        MercenaryTargetList = new List<GameObject>();
        TeamOwn = new List<SimplePlayerData>();
        TeamEnemy = new List<SimplePlayerData>();
        AllAITargetDataDic = new Dictionary<int, SimplePlayerData>();
    }

    //单例模式
    public static GamePlayerManager Instance
    {
        get { return GamePlayerManager.instance; }
    }
    private static GamePlayerManager instance;

    //是否准备好游戏
    [HideInInspector]
    public bool IsGamePlayerReady;


    //当前游戏模式枚举变量
    private MainGameMode currentGameMode;
    //当前玩家的模式 是控制角色还是载具
    private PlayerMode currentPlayerMode;

    //玩家选择一定MODE切换时的动作
    public Action<PlayerMode> OnCurrentPlayerModeChangeAction;

    //这里写一个获取当前玩家状态的方法
    public PlayerMode CurrentPlayerMode
    {
        // Set to USE_PLAYER by SetInitializeActive, and changed by the carrier and mecha switches.
        // Only some of those paths raise OnCurrentPlayerModeChangeAction; ExchangeToMechaModel and
        // ExchanceMechaToPlayerModel change the mode without raising it.
        get { return this.currentPlayerMode; }
    }

    //角色对象（主角色）
    private GameObject mainPlayer;
    //主得象的心脏部位 
    private GameObject mainPlayerBosom;

    public GameObject MainPlayer
    {
        get
        {
            return this.mainPlayer;
        }
    }

    /// <summary>
    /// Found lazily through a fixed child path under mainPlayer and cached on first read. It is not
    /// looked up again if mainPlayer is later replaced by a new instance.
    /// </summary>
    public GameObject MainPlayerBosom 
    {
        get 
        {
            if (this.mainPlayerBosom==null)
            {
                Transform bosom = this.mainPlayer.transform.FindChild(@"RoleCenter/RoleTarget/RealRole/TSMGWorldJoint/spine1_hiResSpine1/PlayerCollider");
                this.mainPlayerBosom = bosom.gameObject;
            }
            return this.mainPlayerBosom;
        
        
        } 
    }

    
    /// <summary>
    /// A cached RoleStatusManager of mainPlayer. It is filled on demand by RandomTarget and
    /// SetGameOver, and stays null until one of them runs.
    /// </summary>
    private RoleStatusManager roleStatusManager;

    public RoleStatusManager MainRoleStatusManager
    {
        get { return this.roleStatusManager; }
    }

    //载具对象（主载具）
    private GameObject mainCarrier;

    public GameObject MainCarrier
    {
        get 
        {
            return this.mainCarrier;
        }
    }


    //机甲
    private GameObject mainMecha;

    public GameObject MainMecha
    {
        get { return this.mainMecha; }

        set { this.mainMecha = value; }
    }

    //玩家雇佣兵数组
    private List<GameObject> mainMercenary;
    //玩家死亡的雇佣兵的集合
    public List<MercenaryControl> DeadMercenary;

    public List<GameObject> MainMercenary
    {
        get { return this.mainMercenary; }
    }

    /// <summary>
    /// After CreateMercenary this field holds the same list object as mainMercenary, not a copy.
    /// DeleteMercenaryTarget therefore also removes the entry from MainMercenary.
    /// </summary>
    private List<GameObject> MercenaryTargetList;

    /// <summary>
    /// Both lists are filled by the Create*Player methods and emptied by ResumeData. Each entry's
    /// Object must carry a RoleStatusManager, because InitializeMainPlayer and the activation
    /// methods call it without checking.
    /// </summary>
    private List<SimplePlayerData> TeamOwn;
    private List<SimplePlayerData> TeamEnemy;
    /// <summary>
    /// Keyed by PlayerID for the main player in PVE, TEACHER and PVC. It is keyed by stance in GVE.
    /// Add throws on a repeated key.
    /// </summary>
    public Dictionary<int, SimplePlayerData> AllAITargetDataDic;

    /// <summary>
    /// Removing an object that is not in the list does nothing.
    /// </summary>
    public void DeleteMercenaryTarget(GameObject go) 
    {
        if (MercenaryTargetList.Contains(go)) 
        {
            MercenaryTargetList.Remove(go);
        }
    }

    /// <summary>
    /// Each read draws a new random number, so two reads in a row can return different targets.
    /// </summary>
    public GameObject GetAIShootTarget
    {
        get { return this.RandomTarget(); }
    }

    public GameObject GetPlayer
    {
        get { return this.MainPlayer; }
    }

    /// <summary>
    /// Picks the object an AI shoots at from a fixed percentage table. The table depends on how
    /// many mercenary targets exist (one to three) and on whether the player's status is HIDDEN.
    /// Hiding moves most of the weight from the player to the mercenaries.
    /// </summary>
    private GameObject RandomTarget()
    {
        int mercenaryCount = MercenaryTargetList.Count;
        bool isHide = false;
        if (roleStatusManager == null)
        {
            roleStatusManager = mainPlayer.GetComponent<RoleStatusManager>();
        }
        if (mainPlayer != null)
        {
            if (roleStatusManager.ThisPlayerStatus == PlayerStatus.HIDDEN)
            {
                isHide = true;
            }
        }
        // Random.Range with int arguments excludes the upper bound, so randNum is a whole number
        // from 1 to 100. Each threshold below therefore reads directly as a percentage.
        int randNum = UnityEngine.Random.Range(1, 101);

    
        // Hidden player: the player's share drops to 40%, 30% or 25%, depending on whether there
        // are 1, 2 or 3 mercenaries.
        if (isHide)
        {
            // Example: with one mercenary, randNum 40 returns the player and randNum 41 returns
            // MercenaryTargetList[0], a 40/60 split.
            if (mercenaryCount == 1)
            {
                if (randNum <= 40)
                {
                    return MainPlayer;
                }
                else if (randNum > 40)
                {
                    return MercenaryTargetList[0];
                }
            }
            else if (mercenaryCount == 2)
            {
                // With two mercenaries: 1–30 picks the player (30%), 31–65 picks the first
                // mercenary (35%), and 66–100 picks the second (35%).
                if (randNum <= 30)
                {
                    return MainPlayer;
                }
                else if (randNum > 30 && randNum <= 65)
                {
                    return MercenaryTargetList[0];
                }
                else if (randNum > 65)
                {
                    return MercenaryTargetList[1];
                }

            }
            else if (mercenaryCount == 3)
            {
                // With three mercenaries, each of the four targets gets 25 values out of the 100.
                if (randNum <= 25)
                {
                    return MainPlayer;
                }
                else if (randNum > 25 && randNum <= 50)
                {
                    return MercenaryTargetList[0];
                }
                else if (randNum > 50 && randNum <= 75)
                {
                    return MercenaryTargetList[1];
                }
                else if (randNum > 75)
                {
                    return MercenaryTargetList[2];
                }
            }
            else
            {
                // With no mercenary targets, or more than three, the player is always chosen.
                return MainPlayer;
            }
        }
        else
        {
            // Visible player: the player is favoured at 80%, 70% or 61%.
            if (mercenaryCount == 1)
            {
                if (randNum <= 80)
                {
                    return MainPlayer;
                }
                else if (randNum > 80)
                {
                    return MercenaryTargetList[0];
                }
            }
            else if (mercenaryCount == 2)
            {
                // Example: randNum 70 returns the player, 71–85 returns the first mercenary, and
                // 86–100 returns the second, a 70/15/15 split.
                if (randNum <= 70)
                {
                    return MainPlayer;
                }
                else if (randNum > 70 && randNum <= 85)
                {                    
                    return MercenaryTargetList[0];
                }
                else if (randNum > 85)
                {
                    return MercenaryTargetList[1];
                }
            }
            else if (mercenaryCount == 3)
            {
                // With three mercenaries: 1–61 picks the player, and the three mercenaries take 13
                // values each (62–74, 75–87, 88–100).
                if (randNum <= 61)
                {
                    return MainPlayer;
                }
                else if (randNum > 61 && randNum <= 74)
                {
                    return MercenaryTargetList[0];
                }
                else if (randNum > 74 && randNum <= 87)
                {
                    return MercenaryTargetList[1];
                }
                else if (randNum > 87)
                {
                    return MercenaryTargetList[2];
                }
            }
            else
            {
                return MainPlayer;
            }
        }
        return null;
    }

    /// <summary>
    /// The player's transform comes first in the result, followed by each mercenary in
    /// MainMercenary order. mainPlayer must exist.
    /// </summary>
    public List<Transform> getOwnTeamMember()
    {
        List<Transform> TargetList = new List<Transform>();
        TargetList.Add(mainPlayer.transform);

        for (int i = 0; i < mainMercenary.Count ;i++ )
        {
            TargetList.Add(mainMercenary[i].transform);
        }     

        return TargetList;
    }
    //技能施放目标-----------------------------------------------------------
    public bool CheckPlayerStatus(int playerID)
    {
        // Returns true only if an enemy with this PlayerID is also flagged IsAI. A human enemy, an
        // ally, or an unknown ID all give false.
        for (int i= 0; i < TeamEnemy.Count; i++)
        {
             if (playerID == TeamEnemy[i].PlayerID)
             {
                 if (TeamEnemy[i].IsAI) 
                 {
                     return true;
                 }
             }
        }
        return false;
    }

    /// <summary>
    /// Builds a new list, so changing the result does not change TeamOwn. The GameObjects in it are
    /// the live scene objects.
    /// </summary>
    public List<GameObject> getTeamOwnList()
    {
        List<GameObject> TargetList = new List<GameObject>();

        for (int i = 0; i < TeamOwn.Count; i++)
        {
            TargetList.Add(TeamOwn[i].Object);
        }
        return TargetList;
    }

    public List<GameObject> getTeamEnemyList()
    {
        List<GameObject> TargetList = new List<GameObject>();

        for (int i = 0; i < TeamEnemy.Count; i++)
        {
            TargetList.Add(TeamEnemy[i].Object);
        }     
        return TargetList;
    }
    //主角玩家的球星---------------------------------------
    private SimplePlayerData mainPlayerData;

    public SimplePlayerData MainPlayerData
    {
        get { return this.mainPlayerData; }
    }

    //显示未显示的血量蓝量
    private int lastshowmessageid;
    /// <summary>
    /// Shows the health/mana box of at most one enemy at a time. The previously shown enemy is
    /// hidden first, then the new one is shown, and the ID is remembered. Example: calling with 7
    /// and then with 9 hides enemy 7's box and shows enemy 9's. Calling with 9 again does nothing.
    /// </summary>
    public void SetRoleMessageShowByID(int id)
    {

        if (lastshowmessageid != id)
        {
            // The ID may not belong to an enemy, for example an ally or the 0 start value. In that
            // case this hide step and the show step below are skipped, but the ID is still
            // recorded.
            if (this.TeamEnemy.Exists((SimplePlayerData d) => { return d.PlayerID == lastshowmessageid; }))
            {
                SimplePlayerData lastTarget = this.TeamEnemy.Find((SimplePlayerData d) => { return d.PlayerID == lastshowmessageid; });
                lastTarget.Object.GetComponentInChildren<RoleMessageControl>().SetMessageActive(false);
            }

            if (this.TeamEnemy.Exists((SimplePlayerData d) => { return d.PlayerID == id; }))
            {
                SimplePlayerData Target = this.TeamEnemy.Find((SimplePlayerData d) => { return d.PlayerID == id; });
                Target.Object.GetComponentInChildren<RoleMessageControl>().SetMessageActive(true);
            }
            lastshowmessageid = id;
        }
    }
    /// <summary>
    /// 0 means nothing is shown. After hiding the box the field resets to 0, so a second call does
    /// nothing until SetRoleMessageShowByID runs again.
    /// </summary>
    public void SetRoleMessageDeactive()
    {
        if (lastshowmessageid != 0 && this.TeamEnemy.Exists((SimplePlayerData d) => { return d.PlayerID == lastshowmessageid; }))
        {

            SimplePlayerData lastTarget = this.TeamEnemy.Find((SimplePlayerData d) => { return d.PlayerID == lastshowmessageid; });
            lastTarget.Object.GetComponentInChildren<RoleMessageControl>().SetMessageActive(false);
            lastshowmessageid = 0;
        }
    }

    //遍历队伍成员获取内容

    public bool CheckIsInOwnTeam(int playerid)
    {
        // Matches on PlayerID only, against TeamOwn.
        if (this.TeamOwn.Exists((SimplePlayerData d) => { return d.PlayerID == playerid; }))
        {

            return true;

        }
        return false;
    }

    /// <summary>
    /// Returns the live team list, not a copy. An ID found in TeamOwn gets TeamEnemy back; any
    /// other ID, including an unknown one, gets TeamOwn.
    /// </summary>
    public List<SimplePlayerData> GetEnemyTeamMenber(int playerid)
    {
        if (this.TeamOwn.Exists((SimplePlayerData d) => { return d.PlayerID == playerid; }))
        {
            return this.TeamEnemy;
        }
        else 
        {
            return this.TeamOwn;
        }
      
    }


    /// <summary>
    /// A fallback chain for a target: the main player if it is active in the hierarchy, then the
    /// carrier if active, then the main camera's object.
    /// </summary>
    public GameObject GetAIPropTarget
    {
        get 
        {
            if (this.MainPlayer != null && this.MainPlayer.activeInHierarchy)
            {
                return this.MainPlayer;
            }
            else if (this.MainCarrier != null && this.MainCarrier.activeInHierarchy)
            {
                return this.MainCarrier;
            }
            else if (Camera.main.gameObject != null)
            {
                return Camera.main.gameObject;
            }
            return null;
        }
    
    
    }


    /// <summary>
    /// Both outputs are 0 unless the main player exists and is active. In that case they come from
    /// the account's level and the leader's "def" property.
    /// </summary>
    public void GetAIShootTargetData(out int def, out int level)
    {
        def = level = 0;
        if ((MainPlayer != null) && MainPlayer.activeInHierarchy)
        {
            level = Singleton<PlayerData>.Instance.BaseData.UserLevel;
            def = (int)PlayerGameDataInfoBll.GetLeaderPropDic()["def"];
        }
    }
    #endregion

    #region MonoBehaviour

    /// <summary>
    /// The game mode is read only here, so it is fixed for the life of this component. It selects
    /// the branch in every later switch and the handlers removed in OnDisable.
    /// </summary>
    private void Awake()
    {
        GamePlayerManager.instance = this;
        this.currentGameMode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
    }

    /// <summary>
    /// Removes only the network handlers that belong to the mode read in Awake, matching what
    /// InitializeDataPvp or InitializeDataGve registered.
    /// </summary>
    private void OnDisable()
    {
        if (this.currentGameMode == MainGameMode.PVP)
        {
            this.UnregisterHandlerPvp();
        }
        else if (this.currentGameMode == MainGameMode.GVE)
        {
            this.UnregisterHandlerGve();
        }
    }

    /// <summary>
    /// Only PVP and GVE have periodic network work; other modes do nothing here.
    /// </summary>
    private void FixedUpdate()
    {
        if (this.currentGameMode == MainGameMode.PVP)
        {
            this.FixedUpdatePvp();
        }
        else if (this.currentGameMode == MainGameMode.GVE)
        {
            this.FixedUpdateGve();
        }
    }

    /// <summary>
    /// F10 asks to enter the mecha and S asks to leave it, each on key release. The mecha methods
    /// check ToolsForMecha before doing anything.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.F10))
        {
            this.ExchangeToMechaModel();
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            this.ExchanceMechaToPlayerModel();
        }
    }



    #endregion

    #region 角色控制


    /// <summary>
    /// 设置角色的创建
    /// </summary>
    public void SetCreateActive()
    {

        // Each case clears team data with ResumeData before creating players, so the team lists
        // only hold this round's roles. IsGamePlayerReady is set at the end for every mode,
        // including ones with no case.
        switch (this.currentGameMode)
        {
            case MainGameMode.PVE:
                this.ResumeData();
                this.CreateMainPlayer();

                PVELevelBasicData pveLevelData = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVELevelData;
                // Mercenaries are created in every chapter except sections 4, 5 and 6 of chapter
                // 4. Example: chapter 4 section 3 creates them, and chapter 4 section 5 does not.
                if (pveLevelData.Chapter != 4)
                {
                    this.CreateMercenary();
                }
                else 
                {
                    if (pveLevelData.Section!=4 && pveLevelData.Section!=5 && pveLevelData.Section!=6)
                    {
                        this.CreateMercenary();
                    }
                 
                }

                GameSettingModel gameModel = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameSettingData;
                // A mecha is only created when the settings allow it and the mecha system is
                // active. MIXMODE sets BattleType 1 and PUREMODE sets BattleType 0 before
                // creation.
                if (gameModel.MechaMode != MechaModeEnum.NOUSE && MechaSystemManager.Instance.MechaSystemIsActive)
                {
                    if (gameModel.MechaMode == MechaModeEnum.MIXMODE)
                    {
                        MechaPageModel.Instance.BattleType = 1;
                    }
                    else if (gameModel.MechaMode == MechaModeEnum.PUREMODE)
                    {
                        MechaPageModel.Instance.BattleType = 0;
                    }

                    CreateMecha();
                }

                break;
            case MainGameMode.PVP:
                // The PVP handlers are registered before the players are created, and ResumeData
                // then clears the PVP network-control table for InitializeMainPlayer to refill.
                this.InitializeDataPvp();
                this.ResumeData();
                this.CreatePVPPlayer();
                break;
            case MainGameMode.TEACHER:
                // TEACHER and PVC only create the player when none exists yet. A repeated call
                // keeps the existing roles instead of clearing and spawning them again.
                if (this.mainPlayer == null)
                {
                    this.ResumeData();
                    this.CreateMainPlayer();
                }
                break;
            case MainGameMode.PVC:
                if (mainPlayer == null)
                {
                    this.ResumeData();
                    this.CreateMainPlayer();

                    this.CreateMercenary();
                    GameSettingModel gamesettingmode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameSettingData;
                    if (gamesettingmode != null && gamesettingmode.MechaMode != MechaModeEnum.NOUSE && MechaSystemManager.Instance.MechaSystemIsActive)
                    {
                        this.CreateMecha();
                    }
                }

                // Runs on every PVC call, including repeat calls that spawn nothing, so
                // mercenaries go back to the first point of their paths.
                this.UpdateMercenaryPosition();
                break;
            case MainGameMode.GVE:
                this.InitializeDataGve();
                this.ResumeData();
                this.CreateGVEPlayer();
                break;
            default:
                break;
        }

        this.IsGamePlayerReady = true;
    }


    //设置角色的初始化
    public void SetInitializeActive()
    {
        // Every branch performs the same steps: set USE_PLAYER, notify listeners, set up every
        // role, then point the camera at the main player. The camera switch reads
        // mainPlayer.transform, so mainPlayer must have been created by SetCreateActive.
        switch (this.currentGameMode)
        {
            case MainGameMode.PVE:
            case MainGameMode.TEACHER:
                this.currentPlayerMode = PlayerMode.USE_PLAYER;
                if (this.OnCurrentPlayerModeChangeAction != null)
                {
                    this.OnCurrentPlayerModeChangeAction(this.currentPlayerMode);
                }
                this.InitializeMainPlayer();
                if (this.mainPlayer != null)
                {
                    CameraFollowControl.Instance.InitializeCameraDataWithPlayer(this.mainPlayer.transform);
                }
                CameraFollowControl.Instance.ExchangeCameraTarget(this.mainPlayer.transform);
                break;
            case MainGameMode.PVP:
            case MainGameMode.GVE:
                this.currentPlayerMode = PlayerMode.USE_PLAYER;
                if (this.OnCurrentPlayerModeChangeAction != null)
                {
                    this.OnCurrentPlayerModeChangeAction(this.currentPlayerMode);
                }
                this.InitializeMainPlayer();
                if (this.mainPlayer != null)
                {
                    CameraFollowControl.Instance.InitializeCameraDataWithPlayer(this.mainPlayer.transform);
                }
                CameraFollowControl.Instance.ExchangeCameraTarget(this.mainPlayer.transform);
                break;
            case MainGameMode.PVC:
                this.currentPlayerMode = PlayerMode.USE_PLAYER;
                if (this.OnCurrentPlayerModeChangeAction != null)
                {
                    this.OnCurrentPlayerModeChangeAction(this.currentPlayerMode);
                }
                this.InitializeMainPlayer();
                if (this.mainPlayer != null)
                {
                    CameraFollowControl.Instance.InitializeCameraDataWithPlayer(this.mainPlayer.transform);
                }
                CameraFollowControl.Instance.ExchangeCameraTarget(this.mainPlayer.transform);
                break;
            default:
                break;
        }

    }

    //设置角色准备开始行动
    public void SetGameBegin()
    {
        switch (this.currentGameMode)
        {
            case MainGameMode.PVE:
            case MainGameMode.TEACHER:
                this.SetMainPlayerActive(true, true);
                break;
            case MainGameMode.PVP:
                this.SetPVPPlayerActive();
                break;
            case MainGameMode.PVC:
                this.SetMainPlayerActive(true, true);
                break;
            case MainGameMode.GVE:
                this.SetGVEPlayerActive();
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Only BEACHING mode can switch between player and carrier. Each call toggles
    /// currentPlayerMode and moves the camera to the object being taken over.
    /// </summary>
    public void ExchangePlayerMode()
    {
        if (this.currentGameMode != MainGameMode.BEACHING)
        {
            return;
        }
        if (this.currentPlayerMode == PlayerMode.USE_PLAYER)
        {
            CameraFollowControl.Instance.ExchangeCameraTarget(this.mainCarrier.transform);

            this.SetMainPlayerActive(false, false);
            this.SetMainCarrierActive(true, true);
            this.currentPlayerMode = PlayerMode.USE_CARRIER;

            if (this.OnCurrentPlayerModeChangeAction != null)
            {
                this.OnCurrentPlayerModeChangeAction(this.currentPlayerMode);
            }
        }
        else
        {
            CameraFollowControl.Instance.ExchangeCameraTarget(this.mainPlayer.transform);

            this.SetMainPlayerActive(true, true);
            // The carrier is deactivated but still shown (show is true), so it stays visible after
            // the player leaves it.
            this.SetMainCarrierActive(false, true);
            this.currentPlayerMode = PlayerMode.USE_PLAYER;

            if (this.OnCurrentPlayerModeChangeAction != null)
            {
                this.OnCurrentPlayerModeChangeAction(this.currentPlayerMode);
            }
        }
    }

    /// <summary>
    /// First runs the mode's own end steps, then puts the main player in DEFEAT or WIN and chooses
    /// where the end camera looks.
    /// </summary>
    public void SetGameOver(bool win)
    {
        switch (this.currentGameMode)
        {
            case MainGameMode.PVP:
                this.SetPVPEnemyDead(win);
                break;
            case MainGameMode.GVE:
                break;
            case MainGameMode.PVE:
                SetMercenaryActive();
                SetMechaClose();
                break;
            case MainGameMode.PVC:

                this.SetMechaClose();
                break;
            default:
                break;
        }

        // roleStatusManager may still be unset if RandomTarget never ran, so it is fetched here
        // from mainPlayer.
        if (this.roleStatusManager == null)
        {
            this.roleStatusManager = this.mainPlayer.GetComponent<RoleStatusManager>();
        }

        if (!win)
        {
            if (this.roleStatusManager != null)
            {
                this.roleStatusManager.ChangePlayerStatus(PlayerStatus.DEFEAT);
            }
        }
        else
        {
            // Random.Range(1, 100) gives 1–99. TEACHER forces 100, so it always takes the
            // player-camera branch.
            int range;
            if (this.currentGameMode == MainGameMode.TEACHER)
            {
                range = 100;
            }
            else
            {
                range = UnityEngine.Random.Range(1, 100);
            }
            // Outside TEACHER, a win with a known last AI has a 50 in 99 chance of pointing the
            // camera at that AI instead of the player. The player is set to WIN in both branches.
            if (range <= 50 && AIFactory.Instance.LastAI != null)
            {
                if (this.roleStatusManager != null)
                {
                    this.roleStatusManager.ChangePlayerStatus(PlayerStatus.WIN);
                }
                if (CameraFollowControl.Instance != null)
                {
                    CameraFollowControl.Instance.SetCameraLookAt(AIFactory.Instance.LastAI.transform, CameraType.END_AI);
                }
            }
            else
            {
                if (this.roleStatusManager != null)
                {
                    this.roleStatusManager.ChangePlayerStatus(PlayerStatus.WIN);
                }
                if (CameraFollowControl.Instance != null)
                {
                    CameraFollowControl.Instance.SetCameraLookAt(this.MainPlayer.transform, CameraType.END_PLAYER);
                }
            }
        }
    }

    //游戏结束
    public void SetGameEnd()
    {
        // Entries that were destroyed compare equal to null in Unity and are skipped.
        for (int i = 0; i < this.MainMercenary.Count; i++)
        {
            if (this.MainMercenary[i] != null)
            {
                this.MainMercenary[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Only GVE and PVP compare the stance with the one assigned by their manager. In every other
    /// mode every stance counts as local.
    /// </summary>
    public bool IsLocalPlayer(int stance)
    {
        bool isLocal = false;
        switch (this.currentGameMode)
        {
            case MainGameMode.GVE:
                if (stance == Singleton<GVEManagerBll>.Instance.Stance)
                {
                    isLocal = true;
                }
                break;
            case MainGameMode.PVP:
                if (stance == Singleton<PVPManager>.Instance.Stance)
                {
                    isLocal = true;
                }
                break;
            default:
                isLocal = true;
                break;
        }
        return isLocal;
    }

    #endregion

    #region 角色相关数据

    //重置角色数据
    private void ResumeData()
    {
        // Empties both team lists, and in PVP or GVE also the matching network-control table. The
        // player data maps and AllAITargetDataDic are left as they are.
        this.TeamOwn.Clear();
        this.TeamEnemy.Clear();

        if (this.currentGameMode == MainGameMode.PVP)
        {
            this.ResumeDataPvp();
        }
        else if (this.currentGameMode == MainGameMode.GVE)
        {
            this.ResumeDataGve();
        }
    }
    #region 玩家角色

    //创建主角色
    private void CreateMainPlayer()
    {
        // The single-player hero always takes stance 1. Each of def, hp and skill is only copied
        // when the leader property map contains that key; otherwise it keeps the SimplePlayerData
        // default.
        SimplePlayerData target = new SimplePlayerData();
        target.Stance = 1;
        target.IsLocal = true;
        target.PlayerID = Singleton<PlayerData>.Instance.BaseData.PlayerId;
        target.SkinId = PlayerGameDataInfoBll.GetPlayerInfo().SkinId;
        target.Level = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;

        var mainPlayerProp = PlayerGameDataInfoBll.GetLeaderPropDic();
        if (mainPlayerProp.ContainsKey("def"))
        {
            target.Defend = (int)mainPlayerProp["def"];
        }

        if (mainPlayerProp.ContainsKey("hp"))
        {
            target.Blood = (int)mainPlayerProp["hp"];
        }



        if (mainPlayerProp.ContainsKey("skill"))
        {
            target.Skill = (int)mainPlayerProp["skill"];
        }

        // createbloodmessage is false, so the local player gets no floating health box.
        this.mainPlayer = this.CreateOnePlayer(target, false);
        target.Object = this.mainPlayer;

        this.mainPlayerData = target;
        // Keyed by PlayerID, so this Add throws if the same player was added earlier in this
        // component's life.
        this.AllAITargetDataDic.Add(target.PlayerID, target);
        this.TeamOwn.Add(target);
    }

    //创建AI
    private void CreateEnemyAIPlayer()
    {
        // Builds an AI enemy on stance 2 from the local account's own ID, skin, level and stats.
        // It adds AIPlayer, moves the whole hierarchy to the "Enemy" layer, and records it in
        // TeamEnemy.
        SimplePlayerData target = new SimplePlayerData();
        target.Stance = 2;
        target.IsLocal = true;
        target.IsAI = true;
        target.PlayerID = Singleton<PlayerData>.Instance.BaseData.PlayerId;
        target.SkinId = PlayerGameDataInfoBll.GetPlayerInfo().SkinId;
        target.Level = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;

        var mainPlayerProp = PlayerGameDataInfoBll.GetLeaderPropDic();
        if (mainPlayerProp.ContainsKey("def"))
        {
            target.Defend = (int)mainPlayerProp["def"];
        }

        if (mainPlayerProp.ContainsKey("hp"))
        {
            target.Blood = (int)mainPlayerProp["hp"];
        }


        GameObject e = this.CreateOnePlayer(target, true);
        target.Object = e;
        e.AddComponent<AIPlayer>();


        // GetComponentsInChildren includes the root transform, so the root and every descendant
        // are moved to the "Enemy" layer.
        foreach (Transform tr in e.GetComponentsInChildren<Transform>())
        {
            tr.gameObject.layer = LayerMask.NameToLayer("Enemy");
        }

        this.AllAITargetDataDic.Add(target.PlayerID, target);
        this.TeamEnemy.Add(target);
    }

    //创建PVP角色------------------------------------
    private void CreatePVPPlayer()
    {



        //自己队伍的角色
        SimplePlayerData target = new SimplePlayerData();
        // The local player's stats come from the server's PVP balance values for the Primary
        // weapon slot. They are stored as doubles and truncated to int for def and hp.
        target.IsLocal = true;
        target.Stance = Singleton<PVPManager>.Instance.Stance;
        target.PlayerID = Singleton<PlayerData>.Instance.BaseData.PlayerId;
        target.SkinId = PlayerGameDataInfoBll.GetPlayerInfo().SkinId;
        target.Level = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;

        var datalist = Singleton<PVPManager>.Instance.GetCurrentPlayerPvpFightingPropData();

        Parameters pVPPlayerBalanceProp = datalist[WeaponOnHandTypeEnum.Primary].PvpPlayerBalanceProp;
        if (pVPPlayerBalanceProp.ContainsKey("def"))
        {
            target.Defend = (int)pVPPlayerBalanceProp.GetDouble("def");
        }

        if (pVPPlayerBalanceProp.ContainsKey("hp"))
        {
            target.Blood = (int)pVPPlayerBalanceProp.GetDouble("hp"); 
        }

        if (pVPPlayerBalanceProp.ContainsKey("skill"))
        {
            target.Skill = (float)pVPPlayerBalanceProp.GetDouble("skill");
        }

        this.mainPlayer = this.CreateOnePlayer(target, false);
        target.Object = this.mainPlayer;
        this.mainPlayerData = target;
        this.TeamOwn.Add(target);
        // Teams are decided by stance parity. Example: local stance 3 gives i = 1, so stances 1
        // and 5 are allies and stances 2 and 4 are enemies.
        int i =  Singleton<PVPManager>.Instance.Stance % 2;

        // PlayerInfoList holds the other players only. Each entry is read with fixed keys and gets
        // its stats from its own stance's Primary balance data.
        foreach (Parameters item in Singleton<PVPManager>.Instance.PlayerInfoList)
        {
            SimplePlayerData simpleData = new SimplePlayerData();
            simpleData.IsLocal = false;
            simpleData.PlayerID = item.GetInt("playerId");
            simpleData.Stance = item.GetInt("stance");
            simpleData.SkinId = item.GetInt("skinId");
            simpleData.Level = item.GetInt("userLevel");
            simpleData.NickName = item.GetUtfString("nickName");
            simpleData.GradeNumber = item.GetInt("grade");
            var datapvpdata = Singleton<PVPManager>.Instance.GetOtherPlayerPvpFightingData(simpleData.Stance);
            Parameters pVPPlayerBalanceProp_ENEMY = datapvpdata[WeaponOnHandTypeEnum.Primary].PvpPlayerBalanceProp;
      
            if (pVPPlayerBalanceProp_ENEMY.ContainsKey("hp"))
            {
                simpleData.Blood = (int)pVPPlayerBalanceProp_ENEMY.GetDouble("hp");
            }

            if (pVPPlayerBalanceProp_ENEMY.ContainsKey("def"))
            {
                simpleData.Defend = (int)pVPPlayerBalanceProp_ENEMY.GetDouble("def");
            }
            if (pVPPlayerBalanceProp_ENEMY.ContainsKey("skill"))
            {
                simpleData.Skill = (float)pVPPlayerBalanceProp_ENEMY.GetDouble("skill");
            }

            //创建队友
            if ((simpleData.Stance % 2) == i)
            {
                GameObject go = this.CreateOnePlayer(simpleData, false);
                simpleData.Object = go;
                this.TeamOwn.Add(simpleData);
            }
            else//创建敌人
            {
                GameObject go = this.CreateOnePlayer(simpleData, true);
                simpleData.Object = go;
                // A missing "isAI" key leaves the enemy as a non-AI player. For AI enemies the tag
                // is set and AIPlayer is added and initialised here.
                if (item.ContainsKey("isAI"))
                {
                    simpleData.IsAI = item.GetBool("isAI");
                    if (simpleData.IsAI)
                    {
                        simpleData.Object.tag = "AI";
                        AIPlayer ai = simpleData.Object.AddComponent<AIPlayer>();
                        ai.InitData();
                    }
                }

                this.TeamEnemy.Add(simpleData);

                // Only enemies are moved to the "Enemy" layer; allies keep the prefab's layers.
                foreach (Transform tr in go.GetComponentsInChildren<Transform>())
                {
                    tr.gameObject.layer = LayerMask.NameToLayer("Enemy");
                }
            }

        }
    }

    //创建GVE角色-------------------------------------------------------------
    private void CreateGVEPlayer()
    {
        //自己队伍的角色
        SimplePlayerData target = new SimplePlayerData();//角色实体
        // The local player's stance comes from GVEManagerBll. skill is fixed at 1, and def and hp
        // come from the leader properties when present.
        target.IsLocal = true;
        target.PlayerID = Singleton<PlayerData>.Instance.BaseData.PlayerId;
        target.Stance = Singleton<GVEManagerBll>.Instance.Stance;//stance 1-3
        target.SkinId = PlayerGameDataInfoBll.GetPlayerInfo().SkinId;
        target.Level = PlayerGameDataInfoBll.GetPlayerInfo().UserLevel;

        var mainPlayerProp = PlayerGameDataInfoBll.GetLeaderPropDic();
        if (mainPlayerProp.ContainsKey("def"))
        {
            target.Defend = (int)mainPlayerProp["def"];
        }

        if (mainPlayerProp.ContainsKey("hp"))
        {
            target.Blood = (int)mainPlayerProp["hp"];
        }

        target.Skill = 1f;//技能为 1

        this.mainPlayer = this.CreateOnePlayer(target, false);
        target.Object = this.mainPlayer;

        this.mainPlayerData = target;
        // GVE tables are keyed by stance rather than PlayerID.
        this.AllAITargetDataDic.Add(target.Stance, target);
        this.TeamOwn.Add(target);//自己队伍的玩家



        // Every other GVE participant is a teammate and goes into TeamOwn, so TeamEnemy stays
        // empty in this mode. Their def is 0 and their blood comes from GVEManagerBll for their
        // stance.
        foreach (Parameters item in Singleton<GVEManagerBll>.Instance.PlayerInfoList)
        {
            SimplePlayerData simpleData = new SimplePlayerData();
            simpleData.IsLocal = false;
            simpleData.Stance = item.GetInt("stance");
            simpleData.PlayerID = item.GetInt("playerId");
            simpleData.SkinId = item.GetInt("skinId");
            simpleData.NickName = item.GetUtfString("nickName");
            simpleData.Level = item.GetInt("userLevel");

            simpleData.Defend = 0;

            simpleData.Blood = (int)Singleton<GVEManagerBll>.Instance.GetPlayerBlood(simpleData.Stance);


            simpleData.Skill = 1f;

            // Remote teammates are created with a floating health box, unlike the local player.
            GameObject go = this.CreateOnePlayer(simpleData, true);
            simpleData.Object = go;
            this.AllAITargetDataDic.Add(simpleData.Stance, simpleData);
            this.TeamOwn.Add(simpleData);

        }
    }

    /// <summary>
    /// Loads the skin prefab from Resources and instantiates it. Returns null when the prefab is
    /// missing, before any component is touched.
    /// </summary>
    private GameObject CreateOnePlayer(SimplePlayerData data, bool createbloodmessage)
    {
        //皮肤prefab路径位置
        string path = string.Format(MainGameData.Path_Player, data.SkinId);
        GameObject go = Resources.Load(path) as GameObject;
        if (go == null)
        {
            return null;
        }
        GameObject player = UnityEngine.Object.Instantiate(go) as GameObject;
        // The name records the player ID and stance. Example: player 1201 at stance 2 becomes
        // "ID1201_Stance2".
        player.name = string.Format("ID{0}_Stance{1}", data.PlayerID, data.Stance);

        RoleStatusManager roleState = player.GetComponent<RoleStatusManager>();
        if (roleState != null)
        {
            // RoleStatusManager receives the SimplePlayerData before the Object field is assigned
            // by the caller.
            roleState.CreateData(data);
        }

        if (createbloodmessage)
        {
            string strMessage = "Prefabs/Player/RoleMessageBox";
            GameObject message = UnityEngine.Object.Instantiate(Resources.Load(strMessage)) as GameObject;

            message.transform.parent = player.transform;
            // The box is parented to the player at unit scale, 2.1 units above its origin, and
            // subscribes to the player's blood changes.
            message.transform.localPosition = new Vector3(0, 2.1f, 0);
            message.transform.localScale = Vector3.one;
            RoleMessageControl messageControl = message.GetComponent<RoleMessageControl>();
            messageControl.InitData(data, true);
            messageControl.Add_PlayerBloodAction();
        }

        return player;
    }

    //初始化主角色
    private void InitializeMainPlayer()
    {

        // Every own and enemy role runs its RoleStatusManager setup. After that, PVP and GVE index
        // each role's RoleNetworkControl so network updates can reach it.
        if (this.TeamOwn.Count != 0)
        {

            foreach (SimplePlayerData tr in this.TeamOwn)
            {
                tr.Object.GetComponent<RoleStatusManager>().InitializeData();
            }
        
        }
        if (this.TeamEnemy.Count != 0)
        {

            foreach (SimplePlayerData tr in this.TeamEnemy)
            {
                tr.Object.GetComponent<RoleStatusManager>().InitializeData();
            }

        }

        switch (this.currentGameMode)
        {
            case MainGameMode.PVP:
                foreach (SimplePlayerData item in TeamOwn)
                {
                    // PVP keys are PlayerIDs and there is no duplicate check. ResumeDataPvp clears
                    // this table first, because Add throws on a repeated ID.
                    AllPVPRoleNetworkControlDic.Add(item.PlayerID, item.Object.GetComponent<RoleNetworkControl>());
 
                }
                foreach (SimplePlayerData it in TeamEnemy)
                {
                    AllPVPRoleNetworkControlDic.Add(it.PlayerID, it.Object.GetComponent<RoleNetworkControl>());
                }
                break;
            case MainGameMode.GVE:
                foreach (SimplePlayerData item_gve_own in TeamOwn)
                {
                    // GVE keys are stances, and an existing entry is kept rather than replaced.
                    if (!AllGVERoleNetworkControlDic.ContainsKey(item_gve_own.Stance))
                    {
                        AllGVERoleNetworkControlDic.Add(item_gve_own.Stance, item_gve_own.Object.GetComponent<RoleNetworkControl>());
                    }
                }
                foreach (SimplePlayerData item_gve_enemy in TeamEnemy)
                {
                    if (!AllGVERoleNetworkControlDic.ContainsKey(item_gve_enemy.Stance))
                    {
                        AllGVERoleNetworkControlDic.Add(item_gve_enemy.Stance, item_gve_enemy.Object.GetComponent<RoleNetworkControl>());
                    }
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Does nothing when there is no main player or it has no RoleStatusManager.
    /// </summary>
    private void SetMainPlayerActive(bool active, bool show)
    {
        if (this.mainPlayer == null)
        {
            return;
        }

        if (this.mainPlayer.GetComponent<RoleStatusManager>())
        {
            this.mainPlayer.GetComponent<RoleStatusManager>().SetActive(active, show);
        }
    }

    //设置所有角色状态
    private void SetPVPPlayerActive()
    {
        // Enables and shows every role on both sides at once.
        if (this.TeamOwn.Count != 0)
        {

            foreach (SimplePlayerData tr in this.TeamOwn)
            {
                tr.Object.GetComponent<RoleStatusManager>().SetActive(true, true);
            }

        }
        if (this.TeamEnemy.Count != 0)
        {

            foreach (SimplePlayerData tr in this.TeamEnemy)
            {
                tr.Object.GetComponent<RoleStatusManager>().SetActive(true, true);
            }

        }
    }

    //设置gve所有角色状态
    private void SetGVEPlayerActive()
    {
        // A role with a known stance is enabled only if its server data says Joined. A stance with
        // no server data yet is enabled by default.
        if (this.TeamOwn.Count != 0)
        {

            foreach (SimplePlayerData tr in this.TeamOwn)
            {
                //判断玩家加入状态
                if (AllGVEPlayerDataDic.ContainsKey(tr.Stance))
                {
                    var joined = AllGVEPlayerDataDic[tr.Stance].Joined;
                    if (joined)
                    {
                        tr.Object.GetComponent<RoleStatusManager>().SetActive(true, true);
                    }
                }
                else
                {
                    tr.Object.GetComponent<RoleStatusManager>().SetActive(true, true);
                }
            }

        }
    }

    //当游戏结束时设置胜利或者失败动作
    public void SetPVPEnemyDead(bool win)
    {
        // On a win, every enemy that still has an object is put into DEATH. A loss changes nothing
        // here.
        if (win)
        {
            for (int i = 0; i < this.TeamEnemy.Count; i++)
            {
                if (this.TeamEnemy[i].Object != null)
                {
                    this.TeamEnemy[i].Object.GetComponent<RoleStatusManager>().ChangePlayerStatus(PlayerStatus.DEATH);
                }
            }
        }
    }

    #endregion

    #region 机甲及载具相关

    #region 机甲

    /// <summary>
    /// The new Mecha is not kept here. Later code reaches it through Mecha.Instance, and mainMecha
    /// is assigned through the MainMecha setter.
    /// </summary>
    private void CreateMecha()
    {
        new Mecha();
    }

    public void SetMechaClose()
    {
        // In PVE a mecha waiting to attack is left running. Otherwise its power is zeroed, the
        // switch tip is hidden, and control goes back to the player.
        if (this.currentGameMode == MainGameMode.PVE && (Mecha.Instance != null) && (Mecha.Instance.GetDataSystem.state == DataSystem.MechaState.WaitAttack))
        {
            return;
        }

        if (Mecha.Instance != null)
        {
            Mecha.Instance.GetDataSystem.NowPower = 0f;
            UIOptionInfo.Instance.OpenChangeMechaTip(false);
            ExchanceMechaToPlayerModel();
        }
    }

    /// <summary>
    /// ToolsForMecha.MechaAttack decides whether entering is allowed. BattleType 0 places the mecha
    /// at its configured default position and angle, and BattleType 1 places it at the player's
    /// position and rotation.
    /// </summary>
    public void ExchangeToMechaModel()
    {
        if (!ToolsForMecha.Instance.MechaAttack())
        {
            return;
        }

        if (DataSystem.BattleType == 0)
        {
            this.mainMecha.transform.position = Mecha.Instance.GetDataSystem.DefaultPosition;
            this.mainMecha.transform.rotation = Quaternion.Euler(Mecha.Instance.GetDataSystem.DefaultAngle);
        }
        else if (DataSystem.BattleType == 1)
        {
            this.mainMecha.transform.position = this.mainPlayer.transform.position;
            // The rotation is copied component by component into a new Quaternion, giving the same
            // orientation as the player.
            this.mainMecha.transform.rotation = new Quaternion(this.mainPlayer.transform.rotation.x, this.mainPlayer.transform.rotation.y, this.mainPlayer.transform.rotation.z, this.mainPlayer.transform.rotation.w);
        }

        Mecha.Instance.GetDataSystem.mechaFPS.transform.localPosition = Vector3.zero;

        CameraFollowControl.Instance.ExchangeCameraTarget(mainMecha.transform);

        //载具切换相机数据
        CameraFollowControl.Instance.InitializeCameraDataWithMecha();
        // The player is hidden and inactive while the mecha is in use. The mode changes to
        // USE_MECHA without raising OnCurrentPlayerModeChangeAction.
        this.SetMainPlayerActive(false, false);

        this.currentPlayerMode = PlayerMode.USE_MECHA;
    }

    /// <summary>
    /// ToolsForMecha.MechaDown decides whether leaving is allowed. The player is then re-enabled,
    /// the camera returns to it, and the mode becomes USE_PLAYER.
    /// </summary>
    public void ExchanceMechaToPlayerModel()
    {
        if (ToolsForMecha.Instance == null)
        {
            return;
        }
        if (!ToolsForMecha.Instance.MechaDown())
        {
            return;
        }

        // The mecha and its FPS object are moved to (-100, -100, 0) instead of being deactivated.
        this.mainMecha.transform.position = new Vector3(-100f, -100f, 0f);

        Mecha.Instance.GetDataSystem.mechaFPS.transform.position = new Vector3(-100f, -100f, 0f);
        CameraFollowControl.Instance.ExchangeCameraTarget(this.mainPlayer.transform);

        this.SetMainPlayerActive(true, true);
        this.currentPlayerMode = PlayerMode.USE_PLAYER;
    }

    #endregion

    #region 载具（车）

    /// <summary>
    /// Always loads carrier 0. When the prefab is missing, mainCarrier is left unchanged.
    /// </summary>
    private void CreateMainCarrier()
    {
        //载具种类
        int carrieId = 0;
        //载具prefab位置


        string path = string.Format(MainGameData.Path_Carrier, carrieId);

        GameObject go = Resources.Load(path) as GameObject;
        if (go == null)
        {
            return;
        }
        this.mainCarrier = UnityEngine.Object.Instantiate(go) as GameObject;
        this.mainCarrier.name = "Carrier";
    }

    /// <summary>
    /// Both carrier helpers do nothing when there is no carrier or it lacks CarrierStatusManager.
    /// </summary>
    private void InitializeMainCarrier()
    {
        if (this.mainCarrier == null)
        {
            return;
        }

        if (this.mainCarrier.GetComponent<CarrierStatusManager>())
        {
            this.mainCarrier.GetComponent<CarrierStatusManager>().InitializerData();
        }
    }

    private void SetMainCarrierActive(bool active, bool show)
    {
        if (this.mainCarrier == null)
        {
            return;
        }

        if (this.mainCarrier.GetComponent<CarrierStatusManager>())
        {
            this.mainCarrier.GetComponent<CarrierStatusManager>().SetActive(active, show);
        }
    }

    #endregion



    #region 雇佣兵

    //创建雇佣兵
    private void CreateMercenary()
    {
        // Destroys any earlier mercenaries, then builds one for each in-fight employee. A
        // mercenary is only kept when its prefab loads and its fight cell has a path with at least
        // one point; it is then placed on that first point.
        List<PlayerEmployeeModel> fightPlayerEmployee = PlayerEmployeeBll.GetAllInfightCellemployee();

        foreach (var go in mainMercenary)
        {
            Destroy(go);
        }
        mainMercenary.Clear();

        //遍历整个雇佣兵数据 创建雇佣兵
        foreach (var item in fightPlayerEmployee)
        {
            GameObject go = CreateOneMercenary(item);
            if (go != null)
            {
                PathData pathInfo = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetMercenaryPathDataByStance(item.FightCell);
                if (pathInfo != null && pathInfo.PointList.Count != 0)
                {

                    go.transform.position = pathInfo.PointList[0].PointPosition;
                    mainMercenary.Add(go);
                }
            }

        }
        // The AI target list and MainMercenary become the same list object.
        this.MercenaryTargetList = this.mainMercenary;

        // The UI gets the full employee list, including any entries that were not spawned.
        if (UIMercenaryInfo.MercenaryInitAction != null)
        {
            UIMercenaryInfo.MercenaryInitAction(fightPlayerEmployee);
        }
    }

    /// <summary>
    /// Hides every dead mercenary, then moves each living one back to the first point of its path.
    /// The i-th mercenary is paired with the i-th in-fight employee, so both lists must be in the
    /// same order.
    /// </summary>
    public void UpdateMercenaryPosition()
    {

  
        for (int j = 0; j < DeadMercenary.Count;j++ )
        {
            DeadMercenary[j].gameObject.SetActive(false);

        }

        List<PlayerEmployeeModel> fightPlayerEmployee = PlayerEmployeeBll.GetAllInfightCellemployee();
        for (int i = 0; i < mainMercenary.Count; i++)
        {
            PathData pathInfo = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetMercenaryPathDataByStance(fightPlayerEmployee[i].FightCell);
            if (pathInfo != null && pathInfo.PointList.Count != 0)
            {
                mainMercenary[i].transform.position = pathInfo.PointList[0].PointPosition;
            }

        }
    }

    /// <summary>
    /// Asks the role data to advance each mercenary's path by fight cell. A mercenary moves to the
    /// first point of its new path only when that call returns true.
    /// </summary>
    public void AdvanceMercenaryPosition()
    {
        List<PlayerEmployeeModel> fightPlayerEmployee = PlayerEmployeeBll.GetAllInfightCellemployee();
        for (int i = 0; i < mainMercenary.Count; i++)
        {
            bool b = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.ChangeMercenaryPathNumberByStance(fightPlayerEmployee[i].FightCell);
            if (b)
            {
                PathData pathInfo = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameRoleData.GetMercenaryPathDataByStance(fightPlayerEmployee[i].FightCell);
                if (pathInfo != null && pathInfo.PointList.Count != 0)
                {
                    mainMercenary[i].transform.position = pathInfo.PointList[0].PointPosition;
                }
            }

        }
    }


    /// <summary>
    /// EmployId picks the prefab and FightCell appears in the name. Example: employee 5 in cell 2
    /// becomes "Mercenary_ID5_Stance2". The prefab must carry MercenaryControl.
    /// </summary>
    private GameObject CreateOneMercenary(PlayerEmployeeModel item)
    {
        int skinId = item.EmployId;
        int statics = item.FightCell;

        string path = string.Format(MainGameData.Path_Mercenary, skinId);

        GameObject go = Resources.Load(path) as GameObject;
        if (go == null)
        {
            return null;
        }
        GameObject Mercenary = UnityEngine.Object.Instantiate(go) as GameObject;
        MercenaryControl mco = Mercenary.GetComponent<MercenaryControl>();
        mco.InitMercenary(item);
        Mercenary.name = string.Format("Mercenary_ID{0}_Stance{1}", skinId, statics);
        return Mercenary;
    }

    private void InitializeMercenary()
    {

    }

    //在gameover的时候，改变雇佣兵状态
    public void SetMercenaryActive()
    {
        // Called from SetGameOver in PVE. Every mercenary object must carry MercenaryControl.
        for (int i = 0; i < this.MainMercenary.Count; i++)
        {
            this.MainMercenary[i].GetComponent<MercenaryControl>().SetMercenaryIdle();
        }
    }

    #endregion

    #endregion

    #endregion

    #region 相关签名

    #region Geve

    /// <summary>
    /// The server sends coordinates as doubles under "x", "y" and "z"; they are narrowed to float
    /// for Unity.
    /// </summary>
    private Vector3 PositionFromSFSObject(ISFSObject data)
    {
        float x = Convert.ToSingle(data.GetDouble("x"));
        float y = Convert.ToSingle(data.GetDouble("y"));
        float z = Convert.ToSingle(data.GetDouble("z"));
        return new Vector3(x, y, z);
    }

    /// <summary>
    /// Set by CheckAcedDead and by the server's aced command, and readable or resettable through
    /// IsACED.
    /// </summary>
    private bool isACED;
    public bool IsACED
    {
        get { return this.isACED; }
        set { this.isACED = value; }
    }

    //初始化双人数据
    public void InitializeDataGve()
    {
        // Handlers are removed before they are added, so calling this again starts from the same
        // set of handlers.
        this.UnregisterHandlerGve();
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.UPDATE_COMMAND, new GVEMatchManager.GveCommandHandler(this.OnUpdateCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.NETSPEED_ACTION, new GVEMatchManager.GveCommandHandler(this.OnNetSpeedCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.GAME_OVER_COMMAND, new GVEMatchManager.GveCommandHandler(this.OnGameOverCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.GVE_ACED_COMMAND, new GVEMatchManager.GveCommandHandler(this.OnAcedCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.GVE_PASSSECTION_COMMAND, new GVEMatchManager.GveCommandHandler(this.OnGamePassSectionCommandHandlerGve));
        MonoSingleton<GVEMatchManager>.Instance.AddCommandHandler(GVEConst.GVE_SYNC_AI_DATA_ACTION, new GVEMatchManager.GveCommandHandler(this.OnSynchronizePlayerDataGve));

    }

    public void UnregisterHandlerGve()
    {
        // Each removal passes a new delegate for the same method on this instance; C# delegates
        // with the same target and method compare equal. Nothing is done when the match manager no
        // longer exists.
        if (MonoSingleton<GVEMatchManager>.Exists)
        {
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.UPDATE_COMMAND, new GVEMatchManager.GveCommandHandler(this.OnUpdateCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.NETSPEED_ACTION, new GVEMatchManager.GveCommandHandler(this.OnNetSpeedCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.GAME_OVER_COMMAND, new GVEMatchManager.GveCommandHandler(this.OnGameOverCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.GVE_ACED_COMMAND, new GVEMatchManager.GveCommandHandler(this.OnAcedCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.GVE_PASSSECTION_COMMAND, new GVEMatchManager.GveCommandHandler(this.OnGamePassSectionCommandHandlerGve));
            MonoSingleton<GVEMatchManager>.Instance.RemoveCommandHandler(GVEConst.GVE_SYNC_AI_DATA_ACTION, new GVEMatchManager.GveCommandHandler(this.OnSynchronizePlayerDataGve));


        }
    }

    public void ResumeDataGve()
    {

        this.AllGVERoleNetworkControlDic.Clear();
    }

    public void FixedUpdateGve()
    {
        // Sends a network-speed probe whenever the current frame number is a multiple of 30 at the
        // time a fixed step runs.
        if (Time.frameCount % 30 == 0)
        {
            MonoSingleton<GVEMatchManager>.Instance.SendNetSpeedCommand();
        }
    }

    /// <summary>
    /// Server view of each GVE stance: health, score, damage, joined flag and a smoothed connection
    /// speed.
    /// </summary>
    public Dictionary<int, GVEPlayerData> AllGVEPlayerDataDic;
    /// <summary>
    /// Raised with the stance and the incoming data, on the first sight of a stance and whenever
    /// any tracked field changes.
    /// </summary>
    public Action<int, GVEPlayerData> OnGVEPlayerDataChanged;
    public Dictionary<int, RoleNetworkControl> AllGVERoleNetworkControlDic;
    /// <summary>
    /// The match start time that SynchronizedRoleNetTimerGve subtracts from server timestamps.
    /// </summary>
    public long GameBeginTimerGve=0;
    private float lastsendtimerGve;

    //检查双人模式是否阵亡
    public bool CheckAcedDead()
    {
        // Returns true when no joined stance has health above 0. That includes an empty table or
        // one with no joined players. The result is also stored in isACED.
        bool isDead = true;
        foreach (var item in AllGVEPlayerDataDic)
        {
            if (item.Value.Joined)
            {
                if (item.Value.Health > 0)
                {
                    isDead = false;
                }
            }
        }
        isACED = isDead;
        return isDead;
    }

    //更新GVECommandHandle事件
    private void OnUpdateCommandHandlerGve(ISFSObject parameter)
    {
        // Each array entry carrying a stance is turned into a new GVEPlayerData and merged through
        // SynchronizedRoleData. Team statistics are refreshed once after the whole array.
        if (parameter.ContainsKey(GVEConst.GVE_UPDATE_PLAYERDATA))
        {
            ISFSArray array = parameter.GetSFSArray(GVEConst.GVE_UPDATE_PLAYERDATA);
            for (int i = 0; i < array.Count; i++)
            {
                ISFSObject _temp = array.GetSFSObject(i);

                if (_temp.ContainsKey(GVEConst.GVE_POSITION))
                {
                    int stance = _temp.GetInt(GVEConst.GVE_POSITION);

                    // Damage is not read here, so the new data keeps its default Damage.
                    GVEPlayerData playerData = new GVEPlayerData();
                    //更新角色数据
                    playerData.Health = _temp.GetInt(GVEConst.UPDATE_HEALTH);
                    playerData.Score = _temp.GetInt(GVEConst.UPDATE_SCORE);
                    playerData.Joined = _temp.GetBool(GVEConst.UPDATE_JOINED);
                    playerData.ConnectionSpeed = _temp.GetInt(GVEConst.UPDATE_COMMUNICATE_SPEED);
                    this.SynchronizedRoleData(stance, playerData);//角色更改数据
                }
            }
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.UpdateTeamData();
        }
    }

    //通关特俗处理GVECommandHandle事件
    private void OnGamePassSectionCommandHandlerGve(ISFSObject parameter)
    {
        // Copies each stance's final score and damage, then advances the section and tells the
        // main game control, even when the message carries no player array.
        if (parameter.ContainsKey(GVEConst.GVE_UPDATE_PLAYERDATA))
        {
            ISFSArray array = parameter.GetSFSArray(GVEConst.GVE_UPDATE_PLAYERDATA);
            for (int i = 0; i < array.Count; i++)
            {
                ISFSObject _temp = array.GetSFSObject(i);
                if (_temp.ContainsKey(GVEConst.GVE_POSITION))
                {
                    int stance = _temp.GetInt(GVEConst.GVE_POSITION);

                    int score = _temp.GetInt(GVEConst.GAME_OVER_SCORE);
                    int damage = _temp.GetInt(GVEConst.GAME_OVER_DAMAGE);

                    this.SynchromizedRoleEndData(stance, score, damage);
                }
            }
        }
        Singleton<GVEManagerBll>.Instance.PassLittleSection();
        MainGameControl.Instance.SetGamePassSection();
    }

    //游戏结束事件
    private void OnGameOverCommandHandlerGve(ISFSObject parameter)
    {
        // The whole message is ignored unless it carries a success flag. Scores and damage are
        // stored before the result goes to GVEManagerBll and MainGameControl.
        if (parameter.ContainsKey(GVEConst.GAME_OVER_SUCCESS))
        {
            bool success = parameter.GetBool(GVEConst.GAME_OVER_SUCCESS);
            if (parameter.ContainsKey(GVEConst.GVE_UPDATE_PLAYERDATA))
            {
                ISFSArray array = parameter.GetSFSArray(GVEConst.GVE_UPDATE_PLAYERDATA);
                for (int i = 0; i < array.Count; i++)
                {
                    ISFSObject _temp = array.GetSFSObject(i);
                    if (_temp.ContainsKey(GVEConst.GVE_POSITION))
                    {

                        int stance = _temp.GetInt(GVEConst.GVE_POSITION);

                        int score = _temp.GetInt(GVEConst.GAME_OVER_SCORE);
                        int damage = _temp.GetInt(GVEConst.GAME_OVER_DAMAGE);

                        this.SynchromizedRoleEndData(stance, score, damage);

                    }
                }
            }

            // Success advances the section; failure reports a challenge error. Either way the game
            // is ended with the same flag.
            if (success)
            {
                Singleton<GVEManagerBll>.Instance.PassLittleSection();
            }
            else
            {
                Singleton<GVEManagerBll>.Instance.GVEChallengeError();
            }
            MainGameControl.Instance.SetGameOver(success);
        }
    }


    /// <summary>
    /// Merges one stance's server data. The first time a stance is seen it is stored and announced.
    /// After that, only changes are pushed to the role and the UI.
    /// </summary>
    private void SynchronizedRoleData(int stance, GVEPlayerData data)
    {
        // On first sight, a remote stance that is not joined has its model updated right away. A
        // joined stance needs no call here.
        if (!AllGVEPlayerDataDic.ContainsKey(stance))
        {
            AllGVEPlayerDataDic.Add(stance, data);
            if (OnGVEPlayerDataChanged != null)
            {
                OnGVEPlayerDataChanged(stance, data);
            }
            //同步模型
            if (!data.Joined && AllGVERoleNetworkControlDic.ContainsKey(stance) && !IsLocalPlayer(stance))
            {
                AllGVERoleNetworkControlDic[stance].SynchronizedRoleJoined(data.Joined);
            }
        }
        else
        {

            //同步血量
            if (AllGVEPlayerDataDic[stance].Health != data.Health)
            {
                // Health is pushed for any stance that has a network control, local or not. Joined
                // changes below are only pushed for remote stances.
                if (AllGVERoleNetworkControlDic.ContainsKey(stance))
                {
                    AllGVERoleNetworkControlDic[stance].SynchronizedRoleHealth(stance, data.Health);
                }
            }

            //同步模型
            if (AllGVEPlayerDataDic[stance].Joined != data.Joined && AllGVERoleNetworkControlDic.ContainsKey(stance) && !IsLocalPlayer(stance))
            {
                AllGVERoleNetworkControlDic[stance].SynchronizedRoleJoined(data.Joined);
            }
            //数据更换通知ui
            if (
                AllGVEPlayerDataDic[stance].Health != data.Health ||
                AllGVEPlayerDataDic[stance].Score != data.Score ||
                AllGVEPlayerDataDic[stance].Damage != data.Damage ||
                AllGVEPlayerDataDic[stance].Joined != data.Joined ||
                AllGVEPlayerDataDic[stance].ConnectionSpeed != data.ConnectionSpeed
                )
            {
                // The stored entry is replaced only when some field differs, so an identical
                // update changes nothing.
                if (OnGVEPlayerDataChanged != null)
                {
                    OnGVEPlayerDataChanged(stance, data);
                }

                //通信速度

                int speed = (int)((this.AllGVEPlayerDataDic[stance].ConnectionSpeed + data.ConnectionSpeed) * 0.5f);
                // Speed is the mean of the stored and new values, truncated. Example: stored 100
                // and incoming 61 gives (161 × 0.5) = 80.5, which stores 80.
                data.ConnectionSpeed = speed;
                this.AllGVEPlayerDataDic[stance] = data;
            }
        }
    }

    //双人数据更新
    private void SynchromizedRoleEndData(int stance, int score, int damage)
    {
        // Only score and damage change. A stance seen for the first time here gets an entry whose
        // other fields keep their defaults, including Joined.
        if (AllGVEPlayerDataDic.ContainsKey(stance))
        {
            GVEPlayerData data = AllGVEPlayerDataDic[stance];
            data.Score = score;
            data.Damage = damage;
            AllGVEPlayerDataDic[stance] = data;
        }
        else
        {
            GVEPlayerData data = new GVEPlayerData();
            data.Score = score;
            data.Damage = damage;
            AllGVEPlayerDataDic.Add(stance, data);
        }
    }

    //双人做事
    private void OnAcedCommandHandlerGve(ISFSObject parameter)
    {
        // The timer value is read, but only the flag is set.
        if (parameter.ContainsKey(GVEConst.GVE_ACED_TIMER))
        {
            int time = parameter.GetInt(GVEConst.GVE_ACED_TIMER);
            isACED = true;
        }
    }

    private void OnSynchronizePlayerDataGve(ISFSObject parameter)
    {
        // Each entry sends a stance ("ps") and a bunker number ("bn") to the matching remote role.
        if (parameter.ContainsKey(GVEConst.GVE_PLAYER_DATA))
        {
            ISFSArray array = parameter.GetSFSArray(GVEConst.GVE_PLAYER_DATA);
            for (int i = 0; i < array.Size(); i++)
            {
                ISFSObject iseObj = array.GetSFSObject(i);
                int stance = iseObj.GetInt("ps");
                int bunkerNumber = iseObj.GetInt("bn");
                SynchronizedRolePosition(stance, bunkerNumber);
            }
        }
    }

    //速度更新处理
    private void OnNetSpeedCommandHandlerGve(ISFSObject parameter)
    {
        // Only echoes addressed to the local stance are used. Zero timestamps count as absent and
        // are skipped.
        int sendstance = parameter.GetInt(GVEConst.GVE_POSITION);
        if (GamePlayerManager.Instance.IsLocalPlayer(sendstance))
        {
            float sendtimer = parameter.GetFloat(GVEConst.TIME_STAMP);
            if (sendtimer != 0f)
            {
                this.SynchronizedRoleNetSpeedGve(sendtimer);
            }

            long nettimer = parameter.GetLong(GVEConst.UPDATE_NET_TIMER);
            if (nettimer != 0)
            {
                SynchronizedRoleNetTimerGve(nettimer);
            }
        }

    }
    //获取并显示自己的网络延迟
    private void SynchronizedRoleNetSpeedGve(float sendtimer)
    {
        // A timestamp equal to the last one handled is ignored, so each probe is shown at most
        // once.
        if (lastsendtimerpvp == sendtimer)
        {
            return;
        }
        lastsendtimerpvp = sendtimer;
        // Latency is shown as the current Time.time minus the echoed send time, so it only makes
        // sense if the send time came from this client's Time.time.
        float curtimer = Time.time;
        if (UINetSpeedInfoPvp.Instance)
        {
            UINetSpeedInfoPvp.Instance.UpdatePVPNetSpeed(curtimer - sendtimer);
        }
    }

    //主角对象显示游戏倒计时（用主角的网络时间同步）
    private void SynchronizedRoleNetTimerGve(long nettimer)
    {
        if (this.GameBeginTimerGve != nettimer)
        {
            // Elapsed time is the server timer minus the start timer, divided by 1000 with
            // truncation. Example: 65432 becomes 65. It is only passed on while the game is
            // INGAME.
            long updatetimer = nettimer - this.GameBeginTimerGve;
            if (MainGameControl.Instance && MainGameControl.Instance.gameStatus == MainGameControl.GameStatus.INGAME)
            {
                MainGameControl.Instance.SynchronizedRoleNetTimer((int)(updatetimer / 1000));
            }
        }

    }

    //收到位置更新
    private bool isSynchronizedPosition;
    private void SynchronizedRolePosition(int stance, int bunkernumber)
    {
        // The local role's position is never overwritten from the server.
        if (IsLocalPlayer(stance))
        {
            return;
        }

        if (AllGVERoleNetworkControlDic.ContainsKey(stance))
        {
            AllGVERoleNetworkControlDic[stance].SynchronizedRoleBunkerNumber(bunkernumber);
        }
    }
    #endregion

    #region Pvp

    public void InitializeDataPvp()
    {
        // Same pattern as the GVE setup. It also reads once whether this match applies server
        // positions to roles.
        this.UnregisterHandlerPvp();
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.UPDATE_COMMAND, new PVPMatchManager.PvpCommandHandler(this.OnUpdateCommandHandlerPvp));
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.NETSPEED_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnNetSpeedCommandHandlerPvp));
        MonoSingleton<PVPMatchManager>.Instance.AddCommandHandler(PVPConst.GAME_OVER, new PVPMatchManager.PvpCommandHandler(this.OnGameOverCommandHandlerPvp));

        this.isSynchronizedPosition = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetSynchronizedPosition;
    }

    public void UnregisterHandlerPvp()
    {
        if (MonoSingleton<PVPMatchManager>.Exists)
        {
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.UPDATE_COMMAND, new PVPMatchManager.PvpCommandHandler(this.OnUpdateCommandHandlerPvp));
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.NETSPEED_ACTION, new PVPMatchManager.PvpCommandHandler(this.OnNetSpeedCommandHandlerPvp));
            MonoSingleton<PVPMatchManager>.Instance.RemoveCommandHandler(PVPConst.GAME_OVER, new PVPMatchManager.PvpCommandHandler(this.OnGameOverCommandHandlerPvp));
        }
    }

    public void ResumeDataPvp()
    {

        // Cleared before InitializeMainPlayer refills it, since its Add calls throw on repeated
        // keys.
        this.AllPVPRoleNetworkControlDic.Clear();
    }

    public void FixedUpdatePvp()
    {
        // Same 30-frame probe rule as in GVE.
        if (Time.frameCount % 30 == 0)
        {
            MonoSingleton<PVPMatchManager>.Instance.SendNetSpeedCommand();
        }
    }

    /// <summary>
    /// Maps PlayerID to the role's network control for every PVP participant, on both teams,
    /// including the local player.
    /// </summary>
    public Dictionary<int, RoleNetworkControl> AllPVPRoleNetworkControlDic;
    /// <summary>
    /// The PVP match start time used by SynchronizedRoleNetTimerPvp.
    /// </summary>
    public long GameBeginTimerPvp;
    private float lastsendtimerpvp;

    //更新Pvp命令事件处理
    private void OnUpdateCommandHandlerPvp(ISFSObject parameter)
    {
        // For each player entry: push health to the role, update kill and player statistics, and
        // apply position and bunker number when position sync is on. Team data is refreshed once
        // after the whole array.
        if (parameter.ContainsKey(PVPConst.PVP_MATCH))
        {
            ISFSArray array = parameter.GetSFSArray(PVPConst.PVP_MATCH);
            for (int i = 0; i < array.Count; i++)
            {
                ISFSObject _temp = array.GetSFSObject(i);

                if (_temp.ContainsKey(PVPConst.UPDATE_ID))
                {
                    int playerId = _temp.GetInt(PVPConst.UPDATE_ID);
                    int health = _temp.GetInt(PVPConst.UPDATE_HEALTH);

                    if (this.AllPVPRoleNetworkControlDic.ContainsKey(playerId))
                    {
                        this.AllPVPRoleNetworkControlDic[playerId].SynchronizedRoleHealth(playerId, health);
                    }
                    int score = _temp.GetInt(PVPConst.UPDATE_SCORE);
                    int deathcount = _temp.GetInt(PVPConst.UPDATE_DEATH);

                    MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.UpdateKillData(playerId, deathcount);
                    MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.UpdatePlayerData(playerId, score, deathcount);

                    if (this.isSynchronizedPosition)
                    {
                        if (this.AllPVPRoleNetworkControlDic.ContainsKey(playerId))
                        {
                            Vector3 mypos = PositionFromSFSObject(_temp.GetSFSObject(PVPConst.UPDATE_TRANSFORM));
                            float bunkerNumber = _temp.GetFloat(PVPConst.UPDATE_BUNKERNUMBER);
                            this.AllPVPRoleNetworkControlDic[playerId].SynchronizedRoleTransform(mypos, bunkerNumber);
                        }
                    }
                }
            }
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.UpdateTeamData();
        }
    }

    //游戏结束 处理
    private void OnGameOverCommandHandlerPvp(ISFSObject parameter)
    {
        // Once the game is ending or has ended, further game-over messages are ignored.
        if (MainGameControl.Instance.gameStatus == MainGameControl.GameStatus.READYTOEND || MainGameControl.Instance.gameStatus == MainGameControl.GameStatus.END)
        {
            return;
        }
        if (parameter.ContainsKey(PVPConst.PVP_MATCH))
        {
            ISFSArray array = parameter.GetSFSArray(PVPConst.PVP_MATCH);
            for (int i = 0; i < array.Count; i++)
            {
                ISFSObject _temp = array.GetSFSObject(i);
                if (_temp.ContainsKey(PVPConst.UPDATE_ID))
                {
                    int playerId = _temp.GetInt(PVPConst.UPDATE_ID);

                    int score = _temp.GetInt(PVPConst.UPDATE_SCORE);
                    int deathcount = _temp.GetInt(PVPConst.UPDATE_DEATH);

                    MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.UpdatePlayerData(playerId, score, deathcount);
                }
            }
            // Runs after all final scores are stored, so the game-over check sees the complete
            // totals.
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.CheckGameOver();

        }
    }

    //返回网络间隔时间同步处理
    private void OnNetSpeedCommandHandlerPvp(ISFSObject parameter)
    {
        // Only echoes whose owner is this account are used. As in GVE, zero timestamp and timer
        // values are skipped.
        int ownerid = parameter.GetInt(PVPConst.PVP_OWNER_ID);
        if (Singleton<PlayerData>.Instance.BaseData.PlayerId == ownerid)
        {
            float sendtimer = parameter.GetFloat(PVPConst.TIME_STAMP);
            if (sendtimer != 0f)
            {
                this.SynchronizedRoleNetSpeedPvp(sendtimer);
            }

            long nettimer = parameter.GetLong(PVPConst.UPDATE_NET_TIMER);
            if (nettimer != 0)
            {
                SynchronizedRoleNetTimerPvp(nettimer);
            }
        }
    }

    //主角对象 显示自己网络延迟
    private void SynchronizedRoleNetSpeedPvp(float sendtimer)
    {
        // A timestamp equal to the last one handled is dropped. Otherwise Time.time minus the
        // echoed send time is shown as the latency.
        if (lastsendtimerpvp == sendtimer)
        {
            return;
        }
        lastsendtimerpvp = sendtimer;
        float curtimer = Time.time;
        if (UINetSpeedInfoPvp.Instance)
        {
            UINetSpeedInfoPvp.Instance.UpdatePVPNetSpeed(curtimer - sendtimer);
        }
    }

    //主角对象显示倒计时（用主角的网络时间同步）
    private void SynchronizedRoleNetTimerPvp(long nettimer)
    {
        // Same as the GVE timer: the difference from GameBeginTimerPvp is divided by 1000 and only
        // sent while the game is INGAME.
        if (this.GameBeginTimerPvp != nettimer)
        {
            long updatetimer = nettimer - this.GameBeginTimerPvp;
            if (MainGameControl.Instance && MainGameControl.Instance.gameStatus == MainGameControl.GameStatus.INGAME)
            {
                MainGameControl.Instance.SynchronizedRoleNetTimer((int)(updatetimer / 1000));
            }
        }

    }

    #endregion

    #endregion
}
