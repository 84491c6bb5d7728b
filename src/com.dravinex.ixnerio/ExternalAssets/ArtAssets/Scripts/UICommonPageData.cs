/*
 * Holds UI-wide state for the menu pages in one scene component reached through the static
 * Instance: selected ids, page indices, shop and storage focus, and the goods chosen for upgrading
 * or advancing. Many setters store a value and then invoke a matching static Action, so a page
 * that subscribes reacts whenever another page assigns that property. Goods selection runs in two
 * stages: pages edit TempChooseGoodList through UpdateTempChooseGoodDic, then UpdateChooseGoodList
 * publishes it as ChooseGoodList. The weapon and employee selection setters call the storage page
 * controls that Awake looks up by name, so Awake has to run before those setters are used. The two
 * GetPropPercent overloads turn raw property values into display strings through RuleManager
 * formulas.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Game.Rule;
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using System;
using MelvaLio.Commom;

public class UICommonPageData : MonoBehaviour
{
    /// <summary>
    /// 最大升级作品数
    /// </summary>
    public const int MAX_CHOOSE_UPGRADE_GOOD_NUMBER = 6;
    /// <summary>
    /// 好友类型分组数量
    /// </summary>
    public const int FRIEND_TYPE_NUMBER = 3;
    /// <summary>
    /// Limit on advance selections, read by IsChooseGoodFull when the storage focus is an advance
    /// type; upgrade selections use the constant above instead. Because this is an instance field,
    /// it can be changed at runtime or in the inspector.
    /// </summary>
    public int Max_Choose_Advance_Good_Number = 1;
    /// <summary>
    /// Awake assigns this without checking for an existing instance, so the most recently awakened
    /// component wins, and Instance is null until one has awakened.
    /// </summary>
    private static UICommonPageData instance;
    public static UICommonPageData Instance
    {
        get
        {
            return instance;
        }
    }
    void Awake()
    {
        instance = this;
        // GameObject.Find returns null when no active object has that name, and a Unity object
        // converts to false, so the control field stays null in scenes without that page. Each
        // lookup runs twice, once for the test and once for the fetch.
        if (GameObject.Find("StoragePageWeaponControl"))
        {
            storagePageWeaponControl = GameObject.Find("StoragePageWeaponControl").GetComponent<StoragePageWeaponControl>();
        }
        if (GameObject.Find("StoragePageMercenaryControl"))
        {
            storagePageMercenaryControl = GameObject.Find("StoragePageMercenaryControl").GetComponent<StoragePageMercenaryControl>();
        }
        // Also asks the GameStatusProbe singleton to Create when the component starts.
        MonoSingleton<GameStatusProbe>.Instance.Create();
        // Each load starts with an empty temporary selection, and that empty list is pushed to any
        // temp-list listener.
        ClearTempChooseGoodList();
    }

    /// <summary> 当前关卡是否选择了困难 </summary>
    public int PveCurrentHardLevel = 1;
    /// <summary> 默认初始化武器数量 </summary>
    public int InitWeaponNumber = 8;
    /// <summary> 当前进入的仓库页面 </summary>
    public int StorageIndex = -1;
    /// <summary> 当前邀请的玩家数量 </summary>
    public int CurrentPVPInviteNum = 1;
    #region Play
    /// <summary> pvp进入房间倒计时 </summary>
    public double InPVPRoomTime = 1800d;
    /// <summary> gve进入房间倒计时 </summary>
    public double InGveRoomTime = 1800d;
    /// <summary> 当前gve地图难度 </summary>
    public int CurrentGveHardlevel = 1;
    /// <summary> 游戏开场方法编号 </summary>
    public int CurrentGveMode = 1;
    /// <summary> 游戏开场方法编号 </summary>
    public int CurrentGameMode = 1;
    public int CTSectionId;
    public int CurrentGveSectonId;
    #endregion
    #region GEV地图信息
    /// <summary> 当前复活道具ID </summary>
    public int ReviveBID = 5;
    #endregion
    #region 仓库下方选择
    /// <summary>
    /// Marked serializable so that Unity can show and store the public lists of these entries in
    /// the inspector. Entries are matched by Goodid together with Type, so the same id under Weapon
    /// and under Mercenary counts as two separate goods.
    /// </summary>
    [System.Serializable]
    public class ChooseGood
    {
        public long Goodid;
        public ChooseGoodType Type;
        public string IconName;
        public int Number;
    }
    public enum ChooseGoodType
    {
        /// <summary> 武器 </summary>
        Weapon = 0,
        /// <summary> 佣兵 </summary>
        Mercenary = 1,
        /// <summary> 消耗品 </summary>
        Consumption = 2,
    }
    #endregion

    #region 好友页面
    public int CurrentFriendId;
    public PlayerFriendInfoModel playerInfoModel;
    public int CurrentAddFriendId;
    /// <summary> 当前拉黑好友的Id </summary>
    public int CurrentBlackFriendId;
    /// <summary> 当前拉黑好友的名字 </summary>
    public string CurrentBlackFriendName = "测试玩家";
    #endregion
    #region  赠送的玩家信息
    /// <summary> 背包类型 </summary>
    public int CurrentType = 1;
    /// <summary> 背包Id </summary>
    public int CurrentBagId;
    #endregion

    /// <summary> 运算符 显示编号 </summary>
    public int openGiftNumber = 1;

    public int CurrentChapter;
    public int CurrentChapterIndex;
    public int CurrentSectionIndex;
    public int CurrentSectionDifficulty;

    /// <summary> 是否是非常规关卡 </summary>
    public bool isSpecial;


    /// <summary> 第二步新手引导当前指向id </summary>
    public int newGuideId = 0;

    /// <summary> 判断是否正在刷新模型 </summary>
    public static bool ModelActivating = false;
    #region  商店
    /// <summary>
    /// Each enum in this class is nested, so outside code refers to it through UICommonPageData,
    /// for example UICommonPageData.Mode.
    /// </summary>
    public enum Mode
    {
        CTCommonShop,
        CTEveryDay,
        PKCommonShop,
        PKEveryDay
    }
    public Mode OnfocusMode;
    #endregion
    #region 装备
    /// <summary>
    /// Values are explicit, so they can be stored or compared as ints. None is 0 and matches a
    /// field that has never been assigned.
    /// </summary>
    public enum EquipMode
    {
        None = 0,
        Player_Main = 1,
        Player_Second = 2,
        Merecenary = 3,
        Bag_Main = 4,
        Bag_Second = 5
    }
    public EquipMode Current_EquipMode;
    public enum DefendPartType
    {
        Player,
        Employee
    }
    public DefendPartType currentDefendPartType;
    #endregion
    #region 武器配件选中名字
    /// <summary> 武器配件选中位置 </summary>
    public int OnfocusWeapon_PartId;

    /// <summary> 武器ID </summary>
    public long OnfocusWeapon_Id;
    /// <summary> 新获得的武器Id </summary>
    public static long NewWeaponnewId;
    /// <summary> 新获得的佣兵Id </summary>
    public static long NewMercenaryId;
    /// <summary>
    /// Static listener fields are shared by every instance and last as long as the app runs. A
    /// handler stays attached until it is removed, even after the page object that added it has
    /// been destroyed.
    /// </summary>
    public static Action<bool> IsUpdateWeapon_Action;
    public static Action<bool> IsUpdateMercenary_Action;
    public static Action IsUpdateWeaponPart_Action;
    public static Action IsUpdateMercenaryPart_Action;
    #region 关卡
    /// <summary>
    /// 要选择关卡的id
    /// </summary>
    public MelvaLio.Base.Utils.Parameters chooseMissionName;

    #endregion

    #region 机甲页面选择
    /// <summary> 机甲仓库页面中要用到的数据 </summary>
    public MelvaLio.Model.LuckDrawRandomMatModel TreasureBoxInfo;
    public MelvaLio.Model.MailMaterialModel MailInfo;

    /// <summary> 炮台武器页面中要用到的数据 </summary>
    public MelvaLio.Model.CommonItemModel commonModel;
    public bool IsShowWeap;
    public MelvaLio.Model.WeaponTypeEnum ChooseWeaponType;
    /// <summary>
    /// 选择的武器ID
    /// </summary>
    public int chooseWeaponId;
    /// <summary>
    /// 选择的佣兵ID
    /// </summary>
    public int chooseEmployeeId;
    #endregion
    private bool isUpdateWeapon;
    /// <summary>
    /// Write-only: assigning stores the flag and passes it to IsUpdateWeapon_Action when that
    /// action has a subscriber. The other IsUpdate properties and the notice properties below
    /// follow the same store-then-notify shape.
    /// </summary>
    public bool IsUpdateWeapon
    {
        set
        {
            isUpdateWeapon = value;
            if (IsUpdateWeapon_Action != null)
            {
                IsUpdateWeapon_Action(isUpdateWeapon);
            }
        }
    }
    /// <summary>
    /// 佣兵被武器的冲突
    /// </summary>
    public static Action UpdataMercenaryUI_Action;
    /// <summary>
    /// 武器强化升星数据
    /// </summary>
    public List<ChooseGood> TempChooseGoodList = new List<ChooseGood>();
    /// <summary>
    /// 武器升星数据
    /// </summary>
    public List<ChooseGood> ChooseGoodList = new List<ChooseGood>();
    /// <summary>
    /// 是否选择物品满
    /// </summary>
    public bool IsChooseGoodFull
    {
        get
        {
            // Advance modes cap the selection at Max_Choose_Advance_Good_Number, which is 1 by
            // default, and every other mode, None included, caps it at six. For example, in
            // WeaponAdvance one chosen item already makes this true, while in WeaponUpgrade it
            // turns true at the sixth. Because the comparison is >=, a list that has grown past
            // the cap also reads as full.
            if (OnfocusStorageChoose_Type == StorageChooseType.WeaponAdvance ||
                OnfocusStorageChoose_Type == StorageChooseType.MercenaryAdvance)
            {
                return TempChooseGoodList.Count >= Max_Choose_Advance_Good_Number;
            }
            else
            {
                return TempChooseGoodList.Count >= MAX_CHOOSE_UPGRADE_GOOD_NUMBER;
            }
        }
    }
    public void UpdateChooseGoodList()
    {
        // This assigns the temp list reference rather than copying it, so afterwards both fields
        // name the same list. Later edits through UpdateTempChooseGoodDic or
        // ClearTempChooseGoodList then also change ChooseGoodList, and ClearChooseGoodList also
        // empties the temp list.
        ChooseGoodList = TempChooseGoodList;
        if (CurrentChoose_GoodListAction != null)
            CurrentChoose_GoodListAction(ChooseGoodList);
    }
    public void UpdateBag()
    {
        PlayerGameDataInfoModel goldInfo = PlayerGameDataInfoBll.GetPlayerInfo();
        // When no player info comes back, the stored bag id keeps its previous value. The value is
        // written through the static Instance rather than through this.
        if (goldInfo != null)
        {
            Instance.CurrentBagId = goldInfo.CurrentBagId;
        }
    }
    public void ClearChooseGoodList()
    {
        // Empties the list in place, so any code holding the same reference sees it empty, and
        // listeners then receive that same list object.
        ChooseGoodList.Clear();
        if (CurrentChoose_GoodListAction != null)
            CurrentChoose_GoodListAction(ChooseGoodList);
    }
    public void ClearTempChooseGoodList()
    {
        TempChooseGoodList.Clear();
        if (CurrentChoose_TempGoodListAction != null)
            CurrentChoose_TempGoodListAction(TempChooseGoodList);
    }
    public void UpdateChooseGoodDic(ChooseGood gooditem)
    {
        // Only entries already in ChooseGoodList are touched: a Number of 0 removes the match, and
        // any other Number overwrites its count. A good not already in the list is not added, yet
        // listeners are still notified with the unchanged list.
        ChooseGood wantedItem = ChooseGoodList.Find(g => g.Goodid == gooditem.Goodid && g.Type == gooditem.Type);
        if (wantedItem != null)
        {
            if (gooditem.Number == 0)
            {
                ChooseGoodList.Remove(wantedItem);
            }
            else
            {
                wantedItem.Number = gooditem.Number;
            }
        }
        if (CurrentChoose_GoodListAction != null)
            CurrentChoose_GoodListAction(ChooseGoodList);
    }
    public void UpdateTempChooseGoodDic(ChooseGood gooditem)
    {
        // Matching works as in UpdateChooseGoodDic, except that an unmatched good is appended.
        // Trace: the list holds weapon 7 with Number 2; passing weapon 7 with Number 5 sets it to
        // 5, passing Number 0 removes it, and passing mercenary 7 appends a new entry. The
        // appended object is the caller's own instance, and it is added even when its Number is 0.
        // The IsChooseGoodFull cap is not checked here.
        ChooseGood wantedItem = TempChooseGoodList.Find(g => g.Goodid == gooditem.Goodid && g.Type == gooditem.Type);
        if (wantedItem != null)
        {
            if (gooditem.Number == 0)
            {
                TempChooseGoodList.Remove(wantedItem);
            }
            else
            {
                wantedItem.Number = gooditem.Number;
            }
        }
        else
        {
            TempChooseGoodList.Add(gooditem);
        }
        if (CurrentChoose_TempGoodListAction != null)
            CurrentChoose_TempGoodListAction(TempChooseGoodList);
    }
    /// <summary>
    /// 强化选择武器界面ID
    /// </summary>
    public int OnfocusMaterial_Cell = 1;
    public int OnfocusMaterial_Id;
    /// <summary>
    /// 当前步骤所需强化石的等级
    /// </summary>
    public int OnfocusMaterial_Qu;
    /// <summary>
    /// 当前步骤所需强化石的个数
    /// </summary>
    public int OnfocusMaterial_Type;

    /// <summary> 是否升阶标记 </summary>
    public bool IsNeedGrade = false;

    #region 武器道具
    /// <summary>
    /// Set in Awake from the object with the matching name, and left null when no such object
    /// exists.
    /// </summary>
    private StoragePageWeaponControl storagePageWeaponControl;
    public static Action<bool> IsUpdateMaterial_Action;
    public long CurrentCompare_WeaponId;
    public GoodWeaponItem LastFocusWeapon;
    private long currentChoose_WeaponId;
    public long CurrentChoose_WeaponId
    {
        get
        {
            return currentChoose_WeaponId;
        }
        set
        {
            // SetChangeOnFocus receives the previous id before it is replaced and the new id right
            // after, so the control is told about both. Trace: changing from 5 to 9 calls
            // SetChangeOnFocus(5), then SetChangeOnFocus(9), then the listener with 9. When the
            // old id is 0, only the new id is sent; setting the same id again sends it twice. The
            // listener fires even when the new id is 0.
            if (currentChoose_WeaponId != 0)
            {
                storagePageWeaponControl.SetChangeOnFocus(currentChoose_WeaponId);
            }
            currentChoose_WeaponId = value;
            storagePageWeaponControl.SetChangeOnFocus(currentChoose_WeaponId);
            if (CurrentChoose_WeaponIdAction != null)
                CurrentChoose_WeaponIdAction(currentChoose_WeaponId);
        }
    }
    public GoodWeaponItem currentWeaponItem;
    public static System.Action<long> CurrentChoose_WeaponIdAction;
    #endregion

    #region 佣兵道具
    private StoragePageMercenaryControl storagePageMercenaryControl;

    private bool isUpdateMercenary;
    public bool IsUpdateMercenary
    {
        set
        {
            isUpdateMercenary = value;
            if (IsUpdateMercenary_Action != null)
                IsUpdateMercenary_Action(isUpdateMercenary);
        }
    }

    private bool isUpdateMaterial;
    public bool IsUpdateMaterial
    {
        set
        {
            isUpdateMaterial = value;
            if (IsUpdateMaterial_Action != null)
                IsUpdateMaterial_Action(isUpdateMaterial);
        }
    }

    public long CurrentCompare_EmployeeId;
    private long currentChoose_EmployeeId;
    public long CurrentChoose_EmployeeId
    {
        get
        {
            return currentChoose_EmployeeId;
        }
        set
        {
            // Works like CurrentChoose_WeaponId, except that the listener is skipped when the new
            // id is 0. Clearing the selection therefore still reaches the mercenary control but
            // does not notify subscribers.
            if (currentChoose_EmployeeId != 0)
            {
                storagePageMercenaryControl.SetChangeOnFocus(currentChoose_EmployeeId);
            }
            currentChoose_EmployeeId = value;
            storagePageMercenaryControl.SetChangeOnFocus(currentChoose_EmployeeId);
            if (CurrentChoose_EmployeeIdAction != null && currentChoose_EmployeeId != 0)
                CurrentChoose_EmployeeIdAction(currentChoose_EmployeeId);
        }
    }
    public static System.Action<long> CurrentChoose_EmployeeIdAction;
    #endregion
    /// <summary>
    /// Both actions receive the list object itself, not a copy, so a handler that modifies it
    /// changes the stored selection.
    /// </summary>
    public static System.Action<List<ChooseGood>> CurrentChoose_TempGoodListAction;
    public static System.Action<List<ChooseGood>> CurrentChoose_GoodListAction;

    public int OnfocusPlayer_PartId;

    #region 队伍界面
    public int OnfocusTeam_ModeId;
    public long OnfocusTeam_PlayerId;

    private bool isUpdateTeamPart;
    public bool IsUpdateTeamPart
    {
        set
        {
            isUpdateTeamPart = value;
            if (IsUpdateTeamPart_Action != null)
                IsUpdateTeamPart_Action(isUpdateTeamPart);
        }
    }
    public static Action<bool> IsUpdateTeamPart_Action;

    #endregion
    public static Action UpdateEmployeeInfo_Action;

    #endregion

    #region 商店
    /// <summary>
    /// Being static, the shop page index survives when this component is destroyed and recreated;
    /// it starts at -1.
    /// </summary>
    public static int shopPageID = -1;
    public enum ShopOnfocusType
    {
        StoreConsumption,
        StoreWeapon,
        StoreEmployee,
        StoreGift,
    }
    /// <summary> 当前焦点类型 </summary>
    public ShopOnfocusType CurrentShopOnfocusType;
    /// <summary> 当前商店物品类型 </summary>
    public ConsumeStoreModel CurrentStoreConsumption;
    public WeaponStoreModel CurrentStoreWeapon;
    public EmployeeStoreModel CurrentStoreEmployee;
    public GiftPackageStoreModel CurrentShopGiftPackage;

    /// <summary> 当前选择物品的售卖方式 </summary>
    public int OnfocusMaterial_Price;
    public int OnfocusMaterial_PriceType;
    /// <summary>
    /// 购买功能的购买按钮
    /// </summary>
    public Button OnfocusMaterial_Button;
    #endregion
    public int starNum;
    private int pageCurrentVIPLevel = 1;

    public enum StorageChooseType
    {
        /// <summary> 状态可能出错的状态 </summary>
        None,
        /// <summary> 佣兵非强化类 </summary>
        Mercenary,
        /// <summary> 武器非强化类`` </summary>
        Weapon,
        /// <summary> 佣兵强化类 </summary>
        MercenaryUpgrade,
        /// <summary> 佣兵升阶类 </summary>
        MercenaryAdvance,
        /// <summary> 武器强化类 </summary>
        WeaponUpgrade,
        /// <summary> 武器升阶类 </summary>
        WeaponAdvance,
        /// <summary> 武器涂装类 </summary>
        WeaponSetting,
        /// <summary>
        /// Default has the same underlying value as None, so the two names compare equal and a
        /// field of this type that has never been assigned starts as None.
        /// </summary>
        Default = None,
    }
    public StorageChooseType OnfocusStorageChoose_Type;

    private ActivityNoticeModel gameNotice;
    public static Action<ActivityNoticeModel> GameNotice_Action;
    private ActivityNoticeModel noticeDetails;
    public static Action<ActivityNoticeModel> NoticeDetails_Action;
    #region 公告
    /// <summary>
    /// 公告
    /// </summary>
    public ActivityNoticeModel GameNotice
    {
        // The stored notice has no getter here; listeners receive it only through
        // GameNotice_Action at the moment it is assigned.
        set
        {
            gameNotice = value;
            if (GameNotice_Action != null)
            {
                GameNotice_Action(gameNotice);
            }
        }
    }
    /// <summary>
    /// 公告详情
    /// </summary>
    public ActivityNoticeModel NoticeDetails
    {
        set
        {
            noticeDetails = value;
            if (NoticeDetails_Action != null)
            {
                NoticeDetails_Action(noticeDetails);
            }
        }
    }
    #endregion

    #region 属性显示
    public string GetPropPercent(Dictionary<string, double> tempWeaponPropDic, string Key, Dictionary<string, double> WeaponPropInitVal)
    {
        // Looks up Key in the weapon's property map, using 0 when the key is absent, and packs the
        // value into a Parameters object as a string before choosing a RuleManager formula by key.
        // Recoil, reload, hit and fire rate are shown with two decimals, clip size and damage with
        // none. Any key not listed leaves result empty, so the method returns an empty string.
        double propValue = 0d;
        if (tempWeaponPropDic.ContainsKey(Key))
        {
            propValue = tempWeaponPropDic[Key];
        }
        MelvaLio.Base.Utils.Parameters param = new MelvaLio.Base.Utils.Parameters();
        param.PutDouble(Key, propValue.ToString());
        string result = string.Empty;
        switch (Key)
        {
            case "str":
                propValue = RuleManager.Instance.CalculateRecoil_base(param, WeaponPropInitVal);
                result = string.Format("{0:f2}", propValue);
                break;
            case "clip":
                // WeaponPropInitVal has to contain bulletbasenum; indexing a Dictionary with a
                // missing key throws KeyNotFoundException.
                param.PutDouble("bulletbasenum", WeaponPropInitVal["bulletbasenum"]);
                propValue = RuleManager.Instance.GetClipSize(param);
                result = string.Format("{0:f0}", propValue);
                break;
            case "res":
                // When the leader's bulletproof clothes at their current level have a res entry,
                // that value replaces the weapon's; otherwise the weapon's value is kept. The
                // parameters are then cleared so that only this one value reaches
                // CalculateReloadTime. The direct index into defendDic needs the clothes entry to
                // exist.
                Dictionary<DefendTypeEnum, PlayerDefendModel> defendDic = PlayerDefendBll.GetLeaderAllDefendDic();
                PlayerDefendModel clothesDefend = defendDic[DefendTypeEnum.DefendBulletproofClothes];
                Dictionary<string, double> defendProp = PlayerDefendBll.GetLeaderDefendLevelProp(DefendTypeEnum.DefendBulletproofClothes, clothesDefend.Level);
                if (defendProp.ContainsKey(Key))
                {
                    propValue = defendProp[Key];
                }
                param.Clear();
                param.PutDouble(Key, propValue.ToString());
                result = RuleManager.Instance.CalculateReloadTime(param, WeaponPropInitVal).ToString("f2");
                break;
            case "hit":
                result = RuleManager.Instance.CalculateHIT(param, WeaponPropInitVal).ToString("f2");
                break;
            case "atk":
                result = RuleManager.Instance.CalculateBulletDamage(param, WeaponPropInitVal).ToString("f0");
                break;
            case "speed":
                result = RuleManager.Instance.Calculateshotrate(param, WeaponPropInitVal).ToString("f2");
                break;
            default:
                break;
        }
        return result;
    }
    public string GetPropPercent(Dictionary<string, double> tempWeaponPropDic, string Key)
    {
        // Uses the same lookup and packing, but every branch yields a ratio that is multiplied by
        // 100 and shown with two decimals; a formula result of 0.125 becomes "12.50". A key
        // outside the switch skips the formulas and scales the raw value, so 0.3 stored under an
        // unknown key gives "30.00" and a missing key gives "0.00".
        double propValue = 0d;
        if (tempWeaponPropDic.ContainsKey(Key))
        {
            propValue = tempWeaponPropDic[Key];
        }
        MelvaLio.Base.Utils.Parameters param = new MelvaLio.Base.Utils.Parameters();
        param.PutDouble(Key, propValue.ToString());
        switch (Key)
        {
            case "crit":
                propValue = RuleManager.Instance.CalculateCRIT(param);
                break;
            case "per":
                propValue = RuleManager.Instance.CalculatePERrate(param);
                break;
            case "skillCd":
                propValue = RuleManager.Instance.CalculateSkillcd(param);
                break;
            case "mov":
                propValue = RuleManager.Instance.CalculateMoveSpeed(param);
                break;
            case "acc":
                propValue = RuleManager.Instance.CalculateACC(param);
                break;
            case "dod":
                propValue = RuleManager.Instance.CalculateDODrate(param);
                break;
            case "res":
                propValue = RuleManager.Instance.CalculateRes(param);
                break;
        }
        return string.Format("{0:f2}", propValue * 100d);
    }
    #endregion

    #region 公会
    /// <summary>
    /// 公会页面id,用于公告
    /// </summary>
    public int ChargeItemID;
    public int LegionOtherPageID;
    /// <summary>
    /// 管理员
    /// </summary>
    public LegionMemberModel legionMemberModel;
    public enum LegionOtherType
    {
        /// <summary>
        /// 军团公告
        /// </summary>
        AnnouncePageControl,
        /// <summary>
        /// 军团活动
        /// </summary>
        ActivePageControl,
        /// <summary>
        /// 军团祭拜
        /// </summary>
        ProstrateControl,
        /// <summary>
        /// 军团祭拜功能
        /// </summary>
        ProstrateFunControl,
        /// <summary>
        /// 军团签到
        /// </summary>
        LegionSignControl,
        /// <summary>
        /// 军团帮助
        /// </summary>
        LegionHelpControl,
        /// <summary>
        /// 军团设置
        /// </summary>
        LegionSettingControl,
        /// <summary>
        /// 管理军团成员
        /// </summary>
        LegionManagerPersonControl,
        /// <summary>
        /// 选择军团图标
        /// </summary>
        LegionIconPanel
    }
    #endregion

    #region 机甲
    public int MechaOtherTypeID;
    public enum MechaOtherType
    {
        /// <summary>
        /// 机甲换装
        /// </summary>
        MechaChangePageControl,
        /// <summary>
        /// 炮塔换装
        /// </summary>
        CannonChangePageControl,
    }
    #endregion

    #region 通用弹出（废弃）


    public delegate void SettingBack();
    /// <summary>
    /// An instance field, unlike the static actions around it, so it belongs to this one component.
    /// </summary>
    public SettingBack settingBack;
    /// <summary>
    /// 通用弹出页面
    /// </summary>
    public static Action<callback, string> CommonWarmmingAction;
    /// <summary>
    /// 弹出多个框
    /// </summary>
    public static Action<Dictionary<string, callback>, string> CommonWarmmingActionList;
    #endregion
    #region VIP
    public enum VIPPageEnum
    {
        /// <summary> VIP加成 </summary>
        Gift = 1,
        Charge = 2
    }
    /// <summary>
    /// A plain pass-through with no notification, unlike the setters above; its backing field
    /// starts at 1.
    /// </summary>
    public int PageCurrentVIPLevel
    {
        get
        {
            return pageCurrentVIPLevel;
        }
        set
        {
            pageCurrentVIPLevel = value;
        }
    }
    /// <summary>
    /// VIPPageEnum starts at 1, so the default value 0 would match no member; the field starts at
    /// Gift rather than at that unnamed 0.
    /// </summary>
    private VIPPageEnum vipPageType = VIPPageEnum.Gift;
    public VIPPageEnum VIPPageType
    {
        get
        {
            return vipPageType;
        }
        set
        {
            vipPageType = value;
        }
    }
    #endregion
    #region 商店扭蛋
    public LuckDrawStoreModel CurrentStoreTreasureBox;

    /// <summary> 标记商店是否显示扭蛋功能 </summary>
    public bool IsUpdataShopTreasureBox
    {
        set
        {
            // The assigned value is ignored, and any assignment, true or false, simply fires
            // IsUpdataShopTreasureBox_Action.
            if (IsUpdataShopTreasureBox_Action != null)
            {
                IsUpdataShopTreasureBox_Action();
            }
        }
    }
    public static Action IsUpdataShopTreasureBox_Action;
    /// <summary> 钻石单抽是否免费 </summary>
    public static bool DiamondOneIsFree = false;
    /// <summary> 氖气单抽是否免费 </summary>
    public static bool SoftMoneyOneIsFree = false;
    #endregion

    #region 奖励翻倍操作
    /// <summary> 当前关卡奖励额度基础添加值 </summary>
    public int AddLevel;
    /// <summary> 当前关卡奖励额度 </summary>
    public int CurrLevel;
    /// <summary> 氖气、进化水晶刷新 </summary>
    public enum HardMoneyChangeMode
    {
        SoftMoney,
        Power
    }
    public static Action FreshShopRedPoint;
    /// <summary> 氖气、进化水晶兑换模式 </summary>
    public HardMoneyChangeMode Current_HardMoneyChangeMode;
    #endregion

    #region 宝箱
    /// <summary>
    /// GiftBoxEnumType also starts at 1, so the field is set to VipGIftBox explicitly instead of
    /// taking the unnamed default 0.
    /// </summary>
    public GiftBoxEnumType giftBoxType = GiftBoxEnumType.VipGIftBox;
    public enum GiftBoxEnumType
    {
        VipGIftBox = 1, //Vip礼包
        SevenDaysBox = 2 //七日礼包
    }
    #endregion
}
