/*
 * Works out and shows the red-dot badges on the main menu for team, legion, mission, storage,
 * friends and shop. Each Check method reads game data from the business-layer classes and writes
 * cached bool flags. The Update methods then switch badge objects on or off from those flags, so a
 * check must run before its icons are shown. Start requests legion applications, friend
 * applications and the mission list from the server. Each response handler unregisters itself,
 * then either refreshes its own badge or sends the request again. RedPointUpdate refreshes every
 * area at once; LegionUpdate, FriendUpdate, MissionUpdate, UpdateTeam and UpdateStorage each
 * refresh a single area.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Bll.MF;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using System.Collections.Generic;
using System;


public class RedPointControl : MonoBehaviour
{
    public TeamPageControl teamControl;
    public MissionPageControl missionControl;
    public StoragePageControl storageControl;
    public FriendControl friendControl;
    
    /// <summary>
    /// Top-level badge references assigned in the Inspector; UpdateFirstImageStatus toggles each
    /// one from the status flag of the same area, with MissionNotComplete driven by
    /// MissionCompleteStatus.
    /// </summary>
    [System.Serializable]
    public class AllRedPointIcon
    {
        public Image TeamIcon;
        public Image LegionIcon;
        public Image MissionIcon;
        public Image MissionNotComplete;
        public Image StorageIcon;
        public Image FriendIcon;
        public GameObject ShopRedIcon;
    }

    [System.Serializable]
    public class StorageSecondIcon
    {
        public Image WeaponFrameIcon; 
    }
    /// <summary>
    /// Not serializable, so Unity keeps no values for it and the field initializer below supplies
    /// the instance; CheckStorage writes weaponFrameStatus, which UpdateSecondImageStatus and
    /// UpdateStorage read.
    /// </summary>
    public class StorageSecondStatus {
        public bool weaponStatus;
        public bool mecenaryStatus;
        public bool weaponFrameStatus;
        public bool consumableStatus;
        public bool materialStatus;
    }

    /// <summary>
    /// The two arrays are indexed by an employee's FightCell minus one, so fight cells 1 to 3 map
    /// to slots 0 to 2.
    /// </summary>
    [System.Serializable]
    public class TeamSecondIcon
    {
        public Image Player;
        public Image PlayerFirst;
        public Image PlayerSecond;
        public Image[] Employee = new Image[3];
        public Image[] EmployeeWeapon = new Image[3];
    }
    /// <summary>
    /// Mirrors TeamSecondIcon; Player is an aggregate that also turns true when PlayerFirst or
    /// PlayerSecond is true, and an Employee slot turns true whenever its EmployeeWeapon slot does.
    /// </summary>
    public class TeamSecondStatus {
        public bool Player;
        public bool PlayerFirst;
        public bool PlayerSecond;
        public bool[] Employee = new bool[3];
        public bool[] EmployeeWeapon=new bool[3];
    }

    [System.Serializable]
    public class MissionSecondIcon {
        public Image EveryDay;
        public Image MainLine;
    }
    public class MissionSecondStatus {
        public bool EveryDay;
        public bool MainLine;
    }

    [System.Serializable]
    public class LegionSecondIcon
    {
        public Image Active;
        public Image ApplyLegion;
    }

    [System.Serializable]
    public  class TeamThird
    {
        public Image Icon_UpCompnent;
        public Image Icon_UpGrade;
        public bool Flag_UpCompent;
        public bool Flag_UpGrade;
    }

    /// <summary>
    /// Set in Awake; it stays null until a component has awakened, and if several exist, the last
    /// one to awaken is used.
    /// </summary>
    static RedPointControl instance;
    public static RedPointControl Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        instance = this;
    }
    /// <summary>
    /// These initializers make sure the groups are never null, including the status groups that
    /// Unity does not serialize.
    /// </summary>
    public AllRedPointIcon allRedPointIcon = new AllRedPointIcon();
    public StorageSecondIcon storageSecondIcon = new StorageSecondIcon();
    public StorageSecondStatus storageSecondStatus = new StorageSecondStatus();
    public TeamSecondIcon teamSecondIcon = new TeamSecondIcon();
    public TeamSecondStatus teamSecondStatus = new TeamSecondStatus();
    public MissionSecondIcon missionSecondIcon = new MissionSecondIcon();
    public MissionSecondStatus missionSecondStatus = new MissionSecondStatus();
    public LegionSecondIcon legionSecondIcon = new LegionSecondIcon();

    /// <summary>
    /// Cached top-level flags, written by the Check methods and read by the Update methods.
    /// </summary>
    public bool TeamStatus;
    public bool LegionStatus;
    public bool MissionStatus;
    public bool MissionCompleteStatus;
    public bool StorageStatus;
    public bool FriendStatus;
    public bool ShopStatus;
    private void Start()
    {
        // Exposes the shop check through a shared delegate so other UI code can ask for a shop
        // refresh.
        UICommonPageData.FreshShopRedPoint = CheckShopRedPoint;
        InitRedPoint();
    }
    /// <summary>
    /// Each Init method registers its handler before it sends its request, so the response cannot
    /// arrive before anyone is listening.
    /// </summary>
    public void InitRedPoint()
    {
      InitLegionApplyData();
       InitFriendApplyData();
       InitMissionData();
    }
    /// <summary>
    /// Has no null checks, so all seven top-level references must be assigned; it shows the cached
    /// flags and does not recompute them.
    /// </summary>
    public void UpdateFirstImageStatus()
    {
        allRedPointIcon.TeamIcon.gameObject.SetActive(TeamStatus);
        allRedPointIcon.LegionIcon.gameObject.SetActive(LegionStatus);
        allRedPointIcon.MissionIcon.gameObject.SetActive(MissionStatus);
        allRedPointIcon.MissionNotComplete.gameObject.SetActive(this.MissionCompleteStatus);
        allRedPointIcon.StorageIcon.gameObject.SetActive(StorageStatus);
        allRedPointIcon.FriendIcon.gameObject.SetActive(FriendStatus);
        allRedPointIcon.ShopRedIcon.gameObject.SetActive(ShopStatus);
    }
    /// <summary>
    /// TeamStatus is true when the leader flag or any of the three employee slots is set; weapon
    /// upgrades are already folded into both.
    /// </summary>
    public void CheckTeam()
    {
        CheckTeam_Player();
        CheckTeam_Employee();
        if(teamSecondStatus.Player)
        {
            TeamStatus = true;
            return;
        }
        for(int i=0;i<3;i++)
        {
            if (teamSecondStatus.Employee[i])
            {
                TeamStatus= true; 
                return;
            }
        }
        TeamStatus = false;
    }
    //主角点检测
    public void CheckTeam_Player()
    {
        teamSecondStatus.Player = false;
        // Tries defend types 1 to 5 and stops at the first one that can be upgraded; without the
        // break, a later false result would overwrite an earlier true.
        for (int i = 1; i < 6; i++)
        {
            teamSecondStatus.Player = PlayerDefendBll.CheckCanUpgradeLeaderDefend((DefendTypeEnum)i).IsSuccess;
            if (teamSecondStatus.Player)
            {
                break;
            }
        }
        // The primary weapon is flagged if it can level up or change colour level (CheckWeapon) or
        // if any of its components can be upgraded.
        teamSecondStatus.PlayerFirst = CheckWeapon(PlayerWeaponBll.GetLeaderPrimaryWeapon()) || CheckWeaponComponent(PlayerWeaponBll.GetLeaderPrimaryWeapon());
        teamSecondStatus.Player = teamSecondStatus.Player || teamSecondStatus.PlayerFirst;
        teamSecondStatus.PlayerSecond = CheckWeapon(PlayerWeaponBll.GetLeaderSecondaryWeapon()) || CheckWeaponComponent(PlayerWeaponBll.GetLeaderSecondaryWeapon());
        teamSecondStatus.Player = teamSecondStatus.Player || teamSecondStatus.PlayerSecond;
    }
    //佣兵点检查
    public void CheckTeam_Employee()
    {
        
        // Each employee's FightCell must be 1 to 3, because it is used as FightCell minus one to
        // index the three-slot arrays.
        List<PlayerEmployeeModel> p = PlayerEmployeeBll.GetAllInfightCellemployee();
        for(int i=0;i<3;i++)
        {
            // Resets all three slots first, so a slot with no employee in it stays false.
            teamSecondStatus.Employee[i] = false;
            teamSecondStatus.EmployeeWeapon[i] = false;
        }
        foreach(PlayerEmployeeModel player in p)
        {
            for (int i = 1; i < 6; i++)
            {
                if (PlayerDefendBll.CheckCanUpgradeEmployeeDefend(player.playerEmployeeId, (DefendTypeEnum)i).IsSuccess)
                {
                    teamSecondStatus.Employee[player.FightCell - 1] = true;
                    break;
                }
            }
            // A successful result from the exp-card call also flags the employee's slot.
            if (PlayerEmployeeBll.OnKeyAddEmployeeExpCard(player.playerEmployeeId).IsSuccess)
            {
                teamSecondStatus.Employee[player.FightCell - 1] = true;
            }
            //武器
            if (CheckWeapon(PlayerWeaponBll.GetEmployeeUseWeapon(player.playerEmployeeId)))
            {
                teamSecondStatus.EmployeeWeapon[player.FightCell - 1] = true;
                teamSecondStatus.Employee[player.FightCell - 1] = true;
            }
        }
    }
    //武器配置检查
    public bool CheckWeaponComponent(PlayerWeaponModel playerWeaponModel)
    {
        // A missing weapon, such as an empty secondary slot, produces no badge.
        if(playerWeaponModel == null)
        {
            return false;
        }
        ResultActionModel resultModel = new ResultActionModel();
        // Checks component types 1 to 6 and returns true at the first one that can be upgraded.
        for (int i = 1; i < 7; i++)
	    {
            resultModel = PlayerWeaponBll.CanUpgradWeaponComponentLevel(playerWeaponModel.PlayerWeaponId, (WeaponComponentTypeEnum)i);
            if(resultModel.IsSuccess)
            {
                return true;
            }
	    }
        return false;
    }
    //武器可升级点检查
    public bool CheckWeapon(PlayerWeaponModel playerWeaponModel)
    {
        if (playerWeaponModel == null)
        {
            return false;
        }
        // A weapon whose UseOverTime has a value is never flagged.
        if (playerWeaponModel.UseOverTime.HasValue)
        {
            return false;
        }
        //武器等级升级
        long playerWeaponId = playerWeaponModel.PlayerWeaponId;
        // Cost and exp cover a single step from Level to Level+1; for example, if the total exp to
        // reach the next level is 500 and ExpValue is 320, then needExpNum is 180.
        WeaponUpgradeConfigModel upgradeNeedModel = WeaponUpgradeConfigBll.Instance.GetTotalCost((int)playerWeaponModel.Quality, playerWeaponModel.Level, playerWeaponModel.Level + 1);
        int needExpNum = WeaponUpgradeConfigBll.Instance.GetWeaponInitLevelToCurLevelTotalExp((int)playerWeaponModel.Quality, playerWeaponModel.Level + 1) - playerWeaponModel.ExpValue;

        // All three must hold: the level-up is allowed, the summed weapon exp cards cover
        // needExpNum, and the held resource is strictly greater than NeedResourceVal.
        if (PlayerWeaponBll.CheckWeaponCanUpgradeLevel(playerWeaponId) && PlayerConsumeBll.GetPlayerAllExpCardExpVal(ConsumeTypeEnum.Weapon_Upgrade) >= needExpNum && PlayerResourceBll.GetPlayerResourceByType((ResourceTypeEnum)upgradeNeedModel.NeedResourceId) > upgradeNeedModel.NeedResourceVal)
        {
            return true; 
        }
        //武器颜色等级升级
        int qualityTypeId = (int)playerWeaponModel.Quality + 1;
        List<WeaponColorLevelUpgradeCostModel> modelList = WeaponColorLevelUpgradeCostBll.GetWeaponUpgradeColorLevelMatCost(qualityTypeId);
        if (modelList == null || modelList.Count == 0)
            return false;
        //满足材料框
        ResultActionModel actionModel = new ResultActionModel();
        // Gathers the ids of the candidate material weapons; the weapon check and the
        // extra-material check must both succeed for a badge.
        List<PlayerWeaponModel> playerChangeWeapon = PlayerWeaponBll.GetWeaponColorLevelUpgradeMatWeaponList(playerWeaponId);
        List<long> playerWeaponIdList = new List<long>();
        Dictionary<int, int> extendsMatCountInfoDic = new Dictionary<int, int>();
        foreach (var playerWeapon in playerChangeWeapon)
        {
            playerWeaponIdList.Add(playerWeapon.PlayerWeaponId);
        }
        //检查玩家用的武器框
        actionModel = PlayerWeaponBll.CheckUseUpgradeColorLevelWeaponIsRight(playerWeaponModel, playerWeaponIdList, modelList);
        if (!actionModel.IsSuccess)
            return false;
        //检查玩家的材料框
        actionModel = PlayerWeaponBll.CheckUseUpgradeColorLevelExtendsMatIsRight(playerWeaponModel, extendsMatCountInfoDic, modelList);
        if (!actionModel.IsSuccess)
            return false;
        else
            return true;
    }
    //军团点检查
    public void CheckLegion()
    {
        // The stored role is kept per device and per player, because the key joins the MAC address
        // and the player id; it defaults to 0.
        string key = "PlayerLegionDuty" + Singleton<PlayerData>.Instance.BaseData.MACAddress +
               Singleton<PlayerData>.Instance.BaseData.PlayerId;
        int identity = PlayerPrefs.GetInt(key, 0);

        if (Singleton<PlayerData>.Instance.BaseData.LegionID != 0)
        {
            // The badge appears only for stored role values 1 or 2, and only when there is at
            // least one pending join application.
            if (identity == 2 || identity == 1)
            {
                if (Singleton<LegionSystemManager>.Instance.ApplyForJoinLegionList.Count != 0)
                {
                    LegionStatus = true;
                }
                else
                {
                    LegionStatus = false;
                }
            }
            else
            {
                LegionStatus = false;
            }
        }
        else
        {
            // When the player has no legion, the stored role is reset to 0 so that a stale role
            // does not carry over into a later legion.
            PlayerPrefs.SetInt(key, 0);
            LegionStatus = false;
        }
    }
    /// <summary>
    /// Requests the application list only while the player is in a legion; otherwise LegionStatus
    /// is left as it is until CheckLegion runs.
    /// </summary>
    public void InitLegionApplyData()
    {
        if (Singleton<PlayerData>.Instance.BaseData.LegionID != 0)//玩家有军团。
        {
            Singleton<LegionSystemManager>.Instance.RegisterHandler(Singleton<LegionSystemManager>.Instance.GetApplyForLegionList, ActionGetApplyForLegionList);
            Singleton<LegionSystemManager>.Instance.RequestGetApplyForLegionList();
        }
    }
    public void ActionGetApplyForLegionList(object Result)
    {
        // Unregisters first so that each request is answered once; a failed response re-registers
        // and re-requests through InitLegionApplyData, and this repeats for as long as responses
        // fail.
        Singleton<LegionSystemManager>.Instance.UnregisterHandler(Singleton<LegionSystemManager>.Instance.GetApplyForLegionList, ActionGetApplyForLegionList);
        ResultActionModel model = Result as ResultActionModel;
        if (model.IsSuccess)
        {
            LegionUpdate();
        }
        else
        {
            InitLegionApplyData();//重新请求军团申请列表；
        }
    }
    //仓库点检查
    public void CheckStorage()
    {
        // Flags storage as soon as any fragment's held Number reaches the Number in its base info;
        // for example, 30 of 30 is flagged and 29 of 30 is not.
        List<PlayerWeaponFragmentModel> fragList = PlayerWeaponFragmentBll.GetPlayerAllFragment();
        foreach(var v in fragList)
        {
            if (v.Number >= v.FragmentBaseInfo.Number)
            {
            	StorageStatus =true;
                storageSecondStatus.weaponFrameStatus=true;
                return;
            }
        }
        
        storageSecondStatus.weaponFrameStatus=false;
        StorageStatus = false;
    }
    //任务点检查
    public void CheckMission()
    {
        List<PlayerMissionModel> missionList = Singleton<PlayerMissionBll>.Instance.missionList;
        // MissionCompleteStatus starts true and is cleared only when some mission has
        // MissionStatus true, so a null or empty list returns with it still true.
        this.MissionStatus = false;
        this.MissionCompleteStatus = true;
        missionSecondStatus.EveryDay = false;
        missionSecondStatus.MainLine = false;
        if (missionList == null || missionList.Count == 0)
        {
            this.MissionStatus = false;
            return;
        }
        for (int i = 0; i < missionList.Count; i++)
        {
            // Each mission with MissionStatus true sets MainLine if its type is MainLine and sets
            // EveryDay for any other type; for example, a single finished main-line mission gives
            // MissionStatus true, MainLine true and MissionCompleteStatus false.
            if (missionList[i].MissionStatus == true)
            {
                MissionInfoModel modes = Singleton<MissionInfoBll>.Instance.GetMissionInfo(missionList[i].MissionID);
                if (modes.MissionType == (int)MissionTypeEnum.MainLine) { missionSecondStatus.MainLine = true; }
                else { missionSecondStatus.EveryDay = true; }
                this.MissionStatus = true;
                this.MissionCompleteStatus = false;
            }
        }
        if (missionList.Count == 0)
        {
            this.MissionCompleteStatus = false;
        }
    }
    public void ActionGetMissionList(object paramters)
    {
        ResultActionModel resultModel = paramters as ResultActionModel;
        // Same pattern as the legion handler: unregister, then either refresh the mission badges
        // or request the list again.
        Singleton<PlayerMissionBll>.Instance.UnregisterHandler(Singleton<PlayerMissionBll>.Instance.GetPlayerMissionList, ActionGetMissionList);
        if (resultModel.IsSuccess)
        {
            MissionUpdate();
        }
        else
        {
            InitMissionData();
        }
    }
    public void InitMissionData()
    {
        Singleton<PlayerMissionBll>.Instance.RegisterHandler(Singleton<PlayerMissionBll>.Instance.GetPlayerMissionList, ActionGetMissionList);
        Singleton<PlayerMissionBll>.Instance.RequestGetPlayerMissionList();
    }
    //好友点检查
    public void CheckFriend()
    {
        List<FriendApplyMsgModel> msglist = new List<FriendApplyMsgModel>();
        // A null application list is counted as empty, so FriendStatus becomes false.
        if (Singleton<PlayerFriendInfoBll>.Instance.GetFriendApplyMsgList() != null)
        {
            msglist = Singleton<PlayerFriendInfoBll>.Instance.GetFriendApplyMsgList();
        }
        else
        {
            msglist.Clear();
        }
        if (msglist.Count > 0)
        {
            this.FriendStatus = true;
        }
        else
        {
            this.FriendStatus = false;
        }
    }
    public void ActionGetApply(object paramters)
    {
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ServerReturnMakeFriendMsgList, ActionGetApply);
        // The response arrives as an object and is read from its string form; a string other than
        // "true" or "false" (in any case) makes bool.Parse throw FormatException.
        bool Sucess = bool.Parse(paramters.ToString());
        if (Sucess)
        {
            FriendUpdate();
        }
        else
        {
            InitFriendApplyData();
        }
    }
    //请求获取好友申请消息
    public void InitFriendApplyData()
    {
        // Asks the server only while the cached list is null; otherwise it refreshes the badge at
        // once from the cached list.
        if (Singleton<PlayerFriendInfoBll>.Instance.FriendApplyMsgListIsNull())
        {
            Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ServerReturnMakeFriendMsgList, ActionGetApply);
            Singleton<PlayerFriendInfoBll>.Instance.GetFriendApplyMsgList();
        }
        else
        {
            FriendUpdate();
        }
    }
    private void CheckShopRedPoint()
    {
        // Does nothing unless the shop icon is assigned; the Unity object test treats a destroyed
        // icon as missing.
        if (this.allRedPointIcon.ShopRedIcon)
        {
            List<LuckDrawStoreModel> list = LuckDrawStoreBll.GetAllStroeData();
            if (list == null)
            {
                // If the store data is not loaded yet, it hooks ActionLuckDrawInit to run on load
                // and returns, leaving ShopStatus unchanged.
                LuckDrawStoreBll.OnLuckDrawInitData = this.ActionLuckDrawInit;
                return;
            }
            ShopStatus = false;
            for (var i = 0; i < list.Count; i++)
            {
                // The shop is flagged when at least one draw is free; it sets only the flag, and
                // RedPointUpdate shows it through UpdateFirstImageStatus.
                if (LuckDrawStoreBll.LuckDrawIsFree(list[i]))
                {
                    this.ShopStatus = true;
                }
                
            }
        }
    }
    /// <summary>
    /// Runs when store data finishes loading, outside RedPointUpdate, so it recomputes ShopStatus
    /// and also toggles the icon itself.
    /// </summary>
    private void ActionLuckDrawInit() {
        
        List<LuckDrawStoreModel> list = LuckDrawStoreBll.GetAllStroeData();
        if (list == null) {
            return;
        }
        ShopStatus = false;
        for (var i = 0; i < list.Count; i++) {
            if (LuckDrawStoreBll.LuckDrawIsFree(list[i])) {
                this.ShopStatus = true;
            }
        }
        if (this.allRedPointIcon.ShopRedIcon) {
            this.allRedPointIcon.ShopRedIcon.SetActive(ShopStatus);
        }
    }

    /// <summary>
    /// All the checks must run before the two image passes, because those passes only read the
    /// cached flags.
    /// </summary>
    public void RedPointUpdate()
    {
        CheckTeam();
        CheckLegion();
        CheckStorage();
        CheckFriend();
        CheckMission();
        CheckShopRedPoint();
        UpdateFirstImageStatus();
        UpdateSecondImageStatus();
    }
    public void UpdateSecondImageStatus()
    {
        // Every second-level icon is null-checked, so scenes may leave any of them unassigned.
        if (teamSecondIcon.Player != null)
        {
            teamSecondIcon.Player.gameObject.SetActive(teamSecondStatus.Player);
        }
        
        if(teamSecondIcon.PlayerFirst != null)
        {
            teamSecondIcon.PlayerFirst.gameObject.SetActive(teamSecondStatus.PlayerFirst);
        }
        
        if(teamSecondIcon.PlayerSecond != null)
        {
            teamSecondIcon.PlayerSecond.gameObject.SetActive(teamSecondStatus.PlayerSecond);
        }
        
        for(int i=0;i<3;i++)
        {
            if (teamSecondIcon.Employee[i] != null)
            {
                teamSecondIcon.Employee[i].gameObject.SetActive(teamSecondStatus.Employee[i]);
            }
            
            if(teamSecondIcon.EmployeeWeapon[i] != null)
            {
                teamSecondIcon.EmployeeWeapon[i].gameObject.SetActive(teamSecondStatus.EmployeeWeapon[i]);
            }     
        }
        if (storageSecondIcon.WeaponFrameIcon != null)
        {
            storageSecondIcon.WeaponFrameIcon.gameObject.SetActive(storageSecondStatus.weaponFrameStatus);
        }
        if (missionSecondIcon.MainLine != null) {
            missionSecondIcon.MainLine.gameObject.SetActive(missionSecondStatus.MainLine);
        }
        if (missionSecondIcon.EveryDay != null) {
            missionSecondIcon.EveryDay.gameObject.SetActive(missionSecondStatus.EveryDay);
        }
        // Both legion sub-icons follow the single LegionStatus flag.
        if (legionSecondIcon.Active != null)
        {
            legionSecondIcon.Active.gameObject.SetActive(LegionStatus);
        }
        if (legionSecondIcon.ApplyLegion != null)
        {
            legionSecondIcon.ApplyLegion.gameObject.SetActive(LegionStatus);
        }
        

    }
    public void LegionUpdate()
    {
        CheckLegion();
        // LegionIcon is used without a null check and must be assigned.
        allRedPointIcon.LegionIcon.gameObject.SetActive(LegionStatus);
        if (legionSecondIcon.Active != null)
        {
            legionSecondIcon.Active.gameObject.SetActive(LegionStatus);
        }
        if (legionSecondIcon.ApplyLegion != null)
        {
            legionSecondIcon.ApplyLegion.gameObject.SetActive(LegionStatus);
        }
    }
    public void FriendUpdate()
    {
        CheckFriend();
        allRedPointIcon.FriendIcon.gameObject.SetActive(FriendStatus);
    }
    public void MissionUpdate()
    {
        CheckMission();
        if (allRedPointIcon.MissionIcon != null)
        {
            allRedPointIcon.MissionIcon.gameObject.SetActive(MissionStatus);
        }
        if (allRedPointIcon.MissionNotComplete != null)
        {
            allRedPointIcon.MissionNotComplete.gameObject.SetActive(this.MissionCompleteStatus);
        }
        if (missionSecondIcon.MainLine != null)
        {
            missionSecondIcon.MainLine.gameObject.SetActive(missionSecondStatus.MainLine);
        }
        if (missionSecondIcon.EveryDay != null)
        {
            missionSecondIcon.EveryDay.gameObject.SetActive(missionSecondStatus.EveryDay);
        }

    }
    public void UpdateTeam()
    {
        CheckTeam();
        this.allRedPointIcon.TeamIcon.gameObject.SetActive(TeamStatus);
        // Refreshes only the Player and Employee icons, without null checks; PlayerFirst,
        // PlayerSecond and EmployeeWeapon keep their old state until UpdateSecondImageStatus runs.
        this.teamSecondIcon.Player.gameObject.SetActive(teamSecondStatus.Player);
        for (int i = 0; i < 3;i++ )
        {
            this.teamSecondIcon.Employee[i].gameObject.SetActive(teamSecondStatus.Employee[i]);
        }

    }
    public void UpdateStorage()
    {
        CheckStorage();
        this.allRedPointIcon.StorageIcon.gameObject.SetActive(StorageStatus);
        if (storageSecondIcon.WeaponFrameIcon != null)
        {
            storageSecondIcon.WeaponFrameIcon.gameObject.SetActive(storageSecondStatus.weaponFrameStatus);
        }

    }
}
