// The GVE (co-op) side of the lobby and battle: chosen section, matching, team, challenge and revive counts, rewards.
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Dal;

public class GVEManagerBll : Singleton<GVEManagerBll>
{
    /// <summary>
    /// 事件名
    /// </summary>
    public string startopponent = "GVEStartOpponent";
    public string opponentover = "GVEOpponentOver";
    public string exitopponent = "GVEExitOpponent";
    public string gveendreward = "GVEEndReward";
    public string reviveCostChange = "GVEReviveCostChange";

    protected string zoneName = string.Empty;
    protected string zoneIP = string.Empty;
    protected string zonePort = string.Empty;
    protected int stance;
    protected long fightID;

    /// <summary>
    /// 队伍信息,按站位
    /// </summary>
    protected Dictionary<int, Parameters> teammatesInfoList = new Dictionary<int, Parameters>();

    /// <summary>
    /// 每个站位每个小关的奖励
    /// </summary>
    protected Dictionary<int, Dictionary<int, List<Parameters>>> allRewardMap = new Dictionary<int, Dictionary<int, List<Parameters>>>();

    private List<GVEConfigmodel> bigSectionList;
    private List<GVESmallSectionConfigModel> smallSectionList;
    private List<GVEBoxRewardConfig> boxRewardList;
    private List<GVECostRewardConfig> costRewardList;

    private GVEConfigmodel selectBigSection;
    private int nowLittleSectionIndex;

    /// <summary>
    /// 每个难度今日已挑战次数
    /// </summary>
    private Dictionary<int, int> challengeCountDic = new Dictionary<int, int>();
    private int relayCostNum;
    private bool isReline;

    #region 属性
    public string ZoneName
    {
        get { return zoneName; }
        set { zoneName = value; }
    }

    public string ZoneIP
    {
        get { return zoneIP; }
        set { zoneIP = value; }
    }

    public string ZonePort
    {
        get { return zonePort; }
        set { zonePort = value; }
    }

    /// <summary>
    /// GVE中自己的站位 1-4
    /// </summary>
    public int Stance
    {
        get { return stance; }
        set { stance = value; }
    }

    public long FightID
    {
        get { return fightID; }
        set { fightID = value; }
    }

    public List<Parameters> PlayerInfoList
    {
        get
        {
            List<Parameters> list = new List<Parameters>();
            foreach (int position in teammatesInfoList.Keys)
            {
                Parameters pm = GetPlayerInfo(position);
                if (pm != null)
                    list.Add(pm);
            }
            return list;
        }
    }

    public int TheFirstTeammatesPlayerId
    {
        get
        {
            Parameters playerInfo = GetPlayerInfo(SystemConfig.pvpMainTeamPosition);
            if (playerInfo != null && playerInfo.ContainsKey("playerId"))
            {
                return playerInfo.GetInt("playerId");
            }
            return 0;
        }
    }
    #endregion

    protected override void Initialize()
    {
        NetSupplement.RegisterHandler("GVEopponentEnd", GVEOpponentEndHandler);
        NetSupplement.RegisterHandler("ExitGVEOpponent", GVEExitOpponentHandler);
        NetSupplement.RegisterHandler("GVEReline", GVEOpponentEndHandler);
        NetSupplement.RegisterHandler("GVEPassSection", GVEPassSectionHandler);
    }

    private void LoadConfig()
    {
        if (bigSectionList != null)
            return;
        bigSectionList = new List<GVEConfigmodel>();
        foreach (Parameters pm in GVEConfigDal.GetAllData("gveconfig"))
            bigSectionList.Add(new GVEConfigmodel(pm));
        smallSectionList = new List<GVESmallSectionConfigModel>();
        foreach (Parameters pm in GVEConfigDal.GetAllData("gvesmallsectionconfig"))
            smallSectionList.Add(new GVESmallSectionConfigModel(pm));
        boxRewardList = new List<GVEBoxRewardConfig>();
        foreach (Parameters pm in GVEConfigDal.GetAllData("gveboxrewardconfig"))
            boxRewardList.Add(new GVEBoxRewardConfig(pm));
        costRewardList = new List<GVECostRewardConfig>();
        foreach (Parameters pm in GVEConfigDal.GetAllData("gvecostrewardconfig"))
            costRewardList.Add(new GVECostRewardConfig(pm));
    }

    /// <summary>
    /// 开始一次匹配前清空上次的队伍
    /// </summary>
    public override void Start()
    {
        teammatesInfoList.Clear();
        allRewardMap.Clear();
        relayCostNum = 0;
    }

    #region 玩家数据
    /// <summary>
    /// 登录时服务器给的GVE数据: 每个难度今日挑战次数
    /// </summary>
    public void SetPlayerData(ISFSObject data)
    {
        challengeCountDic.Clear();
        ISFSArray array = data.GetSFSArray("cc");
        if (array == null)
            return;
        for (int i = 0; i < array.Size(); i++)
        {
            ISFSObject obj = array.GetSFSObject(i);
            challengeCountDic[obj.GetInt("hl")] = obj.GetInt("num");
        }
    }

    public int GetPlayerchallengeCount(int hardlevel)
    {
        return challengeCountDic.ContainsKey(hardlevel) ? challengeCountDic[hardlevel] : 0;
    }

    /// <summary>
    /// 每日可挑战次数由VIP的合作模式效果决定
    /// </summary>
    public int GetPlayerMaxChallengeCount(int hardlevel)
    {
        return (int)Singleton<VIPManager>.Instance.GetVIPEffectFloatByLevel((int)VIPModuleEnum.CooperationModel, Singleton<VIPManager>.Instance.GetPlayerVIPLevel());
    }

    public bool CanOpponent()
    {
        int hardlevel = GetDefficulByNowId();
        return GetPlayerchallengeCount(hardlevel) < GetPlayerMaxChallengeCount(hardlevel);
    }

    /// <summary>
    /// 断线重连: 服务器告知玩家还有未结束的GVE战斗
    /// </summary>
    public void CheckIsReline(bool reline)
    {
        isReline = reline;
    }

    public bool GetIsReline()
    {
        return isReline;
    }

    public void ShowReline()
    {
        isReline = false;
    }
    #endregion

    #region 关卡
    /// <summary>
    /// 选中某难度的第index个大关
    /// </summary>
    public void InitSelectSectionData(int index, int hardlevel)
    {
        LoadConfig();
        List<GVEConfigmodel> list = bigSectionList.FindAll(m => m.type == hardlevel);
        selectBigSection = index >= 1 && index <= list.Count ? list[index - 1] : null;
        nowLittleSectionIndex = 0;
    }

    public GVEConfigmodel GetBigSectionDataByNowSelect()
    {
        return selectBigSection;
    }

    public int GetSelectBigId()
    {
        return selectBigSection != null ? selectBigSection.bid : 0;
    }

    public int GetDefficulByNowId()
    {
        return selectBigSection != null ? selectBigSection.type : 0;
    }

    public string GetNowSectionName()
    {
        return selectBigSection != null ? selectBigSection.name : string.Empty;
    }

    public int GetSectionExp()
    {
        return selectBigSection != null ? selectBigSection.awardexp : 0;
    }

    /// <summary>
    /// 可携带的复活道具数
    /// </summary>
    public int GetBigSectionCanHaveReplayCost()
    {
        return selectBigSection != null ? selectBigSection.replaymoneynum : 0;
    }

    public int GetNowLittleSectionId()
    {
        if (selectBigSection == null || nowLittleSectionIndex >= selectBigSection.smallsectionIdlist.Count)
            return 0;
        return selectBigSection.smallsectionIdlist[nowLittleSectionIndex];
    }

    /// <summary>
    /// 大关中每个小关的奖励
    /// </summary>
    public List<List<MaterialsItem>> GetAllSmallRewardlist()
    {
        LoadConfig();
        List<List<MaterialsItem>> list = new List<List<MaterialsItem>>();
        if (selectBigSection == null)
            return list;
        foreach (int sid in selectBigSection.smallsectionIdlist)
        {
            GVESmallSectionConfigModel small = smallSectionList.Find(m => m.sId == sid);
            list.Add(small != null ? small.awardmatlist : new List<MaterialsItem>());
        }
        return list;
    }

    /// <summary>
    /// 通过一个小关: 通知服务器,进入下一小关
    /// </summary>
    public void PassLittleSection()
    {
        bool isAllOver = selectBigSection == null || nowLittleSectionIndex + 1 >= selectBigSection.smallsectionIdlist.Count;
        NetMessageHandle.Instance.RequestGVEPassSection(GetNowLittleSectionId(), isAllOver, true, GetTeamPlayerIds());
        if (isAllOver)
        {
            AddChallengeCount();
        }
        else
        {
            nowLittleSectionIndex++;
        }
    }

    /// <summary>
    /// 挑战失败
    /// </summary>
    public void GVEChallengeError()
    {
        NetMessageHandle.Instance.RequestGVEPassSection(GetNowLittleSectionId(), true, false, GetTeamPlayerIds());
        AddChallengeCount();
    }

    private void AddChallengeCount()
    {
        int hardlevel = GetDefficulByNowId();
        challengeCountDic[hardlevel] = GetPlayerchallengeCount(hardlevel) + 1;
    }

    private List<int> GetTeamPlayerIds()
    {
        List<int> list = new List<int>();
        foreach (Parameters pm in PlayerInfoList)
        {
            list.Add(pm.GetInt("playerId"));
        }
        return list;
    }
    #endregion

    #region 匹配
    public void StartOpponent()
    {
        StartOpponent(selectBigSection != null && selectBigSection.smallsectionIdlist.Count > 0 ? selectBigSection.smallsectionIdlist[0] : 0);
    }

    public void StartOpponent(int sectionId)
    {
        NetMessageHandle.Instance.RequestGVEStartOpponent(sectionId);
        ProcessHandler(startopponent, sectionId);
    }

    public void Endopponent()
    {
        NetMessageHandle.Instance.RequestGVEExitOpponent();
    }

    public void RelineGVEGame()
    {
        NetMessageHandle.Instance.RequestGVEReline();
    }

    public void ExitGVEGame()
    {
        NetMessageHandle.Instance.RequestGVEExitGame();
        isReline = false;
    }

    /// <summary>
    /// 匹配成功: 站位,战斗号,区域服务器和队伍
    /// </summary>
    public void GVEOpponentEndHandler(System.Object parameter)
    {
        ISFSObject result = (ISFSObject)parameter;
        teammatesInfoList.Clear();
        stance = result.GetInt("posi");
        if (result.ContainsKey("fId"))
            fightID = result.GetLong("fId");
        if (result.ContainsKey("zoneIP"))
            zoneIP = result.GetUtfString("zoneIP");
        if (result.ContainsKey("zonePort"))
            zonePort = result.GetUtfString("zonePort");
        if (result.ContainsKey("zoneName"))
            zoneName = result.GetUtfString("zoneName");

        ISFSArray array = result.GetSFSArray("result");
        if (array != null)
        {
            for (int i = 0; i < array.Size(); i++)
            {
                ISFSObject item = array.GetSFSObject(i);
                int position = item.GetInt("posi");
                Parameters playerInfoDic = ISFSObjectCovertToModel.ConverPVPTeammatesData(item.GetSFSObject("PlayeInfo"));
                playerInfoDic.PutInt("stance", position);
                List<Parameters> weaponInfoList = ISFSObjectCovertToModel.ConvertPVPWeaponDataList(item.GetSFSArray("weaponInfo"));

                Parameters teammatesInfoDictionary = new Parameters();
                teammatesInfoDictionary.PutArray("weaponInfo", weaponInfoList);
                teammatesInfoDictionary.PutParameters("playeInfo", playerInfoDic);
                Dictionary<WeaponOnHandTypeEnum, Parameters> pvpInfoDic = PvpBalanceBll.Instance.GetOtherPlayerBalancePropDic(playerInfoDic, weaponInfoList);
                foreach (WeaponOnHandTypeEnum onHandType in pvpInfoDic.Keys)
                {
                    teammatesInfoDictionary.PutParameters(onHandType.ToString(), pvpInfoDic[onHandType]);
                }
                teammatesInfoList[position] = teammatesInfoDictionary;
            }
        }
        ProcessHandler(opponentover, result);
    }

    public void GVEExitOpponentHandler(System.Object parameter)
    {
        teammatesInfoList.Clear();
        ProcessHandler(exitopponent, parameter);
    }

    /// <summary>
    /// 小关结算的奖励: 每个站位的物品
    /// </summary>
    public void GVEPassSectionHandler(System.Object parameter)
    {
        ISFSObject result = (ISFSObject)parameter;
        ISFSArray array = result.GetSFSArray("reward");
        if (array != null)
        {
            int sid = result.GetInt("sId");
            for (int i = 0; i < array.Size(); i++)
            {
                ISFSObject item = array.GetSFSObject(i);
                int position = item.GetInt("posi");
                List<Parameters> mats = new List<Parameters>();
                ISFSArray matArray = item.GetSFSArray("mats");
                for (int j = 0; j < matArray.Size(); j++)
                {
                    mats.Add(new Parameters(matArray.GetSFSObject(j)));
                }
                if (!allRewardMap.ContainsKey(position))
                    allRewardMap[position] = new Dictionary<int, List<Parameters>>();
                allRewardMap[position][sid] = mats;
            }
        }
        ProcessHandler(gveendreward, result);
    }
    #endregion

    #region 队伍
    public Parameters GetPlayerInfo(int position)
    {
        if (teammatesInfoList.ContainsKey(position))
        {
            return teammatesInfoList[position].GetParameters("playeInfo");
        }
        return null;
    }

    /// <summary>
    /// 站位玩家的军团名
    /// </summary>
    public string GetArmyNameByPosi(int position)
    {
        Parameters info = GetPlayerInfo(position);
        if (info == null || !info.ContainsKey("legionName"))
            return string.Empty;
        return info.GetUtfString("legionName");
    }

    /// <summary>
    /// 站位玩家的满血量(主武器的平衡属性)
    /// </summary>
    public float GetPlayerBlood(int position)
    {
        Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel> dic = GetOtherPlayerPvpFightingData(position);
        if (dic.ContainsKey(WeaponOnHandTypeEnum.Primary) && dic[WeaponOnHandTypeEnum.Primary].PvpPlayerBalanceProp.ContainsKey("hp"))
        {
            return (float)dic[WeaponOnHandTypeEnum.Primary].PvpPlayerBalanceProp.GetDouble("hp");
        }
        return 0f;
    }

    public Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel> GetOtherPlayerPvpFightingData(int position)
    {
        Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel> pvpFightingDic = new Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel>();
        if (!teammatesInfoList.ContainsKey(position))
            return pvpFightingDic;

        Parameters otherPlayerInfoDic = teammatesInfoList[position];
        List<Parameters> otherWeaponInfoList = otherPlayerInfoDic.GetParametersArray("weaponInfo") as List<Parameters>;
        if (otherWeaponInfoList == null)
            return pvpFightingDic;

        foreach (Parameters pm in otherWeaponInfoList)
        {
            WeaponOnHandTypeEnum onHandType = (WeaponOnHandTypeEnum)pm.GetInt("onHandType");
            WeaponBaseInfoModel wbim = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(pm.GetInt("weaponId"));
            Parameters pvpFightDataDic = otherPlayerInfoDic.GetParameters(onHandType.ToString());
            if (wbim == null || pvpFightDataDic == null || pvpFightingDic.ContainsKey(onHandType))
                continue;
            pvpFightingDic.Add(onHandType, new PvpFightingDataModel(pvpFightDataDic, wbim, pm.GetInt("level")));
        }
        return pvpFightingDic;
    }

    public Dictionary<int, Dictionary<int, List<Parameters>>> GetAllRewardMap()
    {
        return allRewardMap;
    }
    #endregion

    #region 复活与结算
    /// <summary>
    /// 本场已复活次数
    /// </summary>
    public int GetPlayerRelayCostNum()
    {
        return relayCostNum;
    }

    /// <summary>
    /// 复活要花的复活币: 每复活一次多一个
    /// </summary>
    public int RevivePlayerCost(int position)
    {
        return relayCostNum + 1;
    }

    /// <summary>
    /// 复活队伍中某站位的玩家, 不在队伍中则失败
    /// </summary>
    public bool RevivePlayer(int position)
    {
        if (!teammatesInfoList.ContainsKey(position))
            return false;
        NetMessageHandle.Instance.RequestGVERevive(fightID, position, stance);
        relayCostNum++;
        ProcessHandler(reviveCostChange, relayCostNum);
        return true;
    }

    private int GetMyTotalScore()
    {
        Dictionary<int, StatisticsBasicDataInGVE> dic = MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.StatisticsDataInGVE.PlayerDataDic;
        return dic.ContainsKey(stance) ? dic[stance].TotalScore : 0;
    }

    /// <summary>
    /// 按本场得分的金币奖励
    /// </summary>
    public int GetLsMoneyNum()
    {
        LoadConfig();
        int score = GetMyTotalScore();
        GVECostRewardConfig config = costRewardList.Find(m => m.bId == GetSelectBigId() && score >= m.min_score && score <= m.max_score);
        return config != null ? config.gold_num : 0;
    }

    /// <summary>
    /// 按本场得分的宝箱奖励, 没有则为null
    /// </summary>
    public GVEBoxRewardConfig GetLsBoxReward()
    {
        LoadConfig();
        int score = GetMyTotalScore();
        return boxRewardList.Find(m => m.bId == GetSelectBigId() && score >= m.min_score && score <= m.max_score);
    }
    #endregion
}
