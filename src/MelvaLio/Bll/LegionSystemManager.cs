/*
 * Client-side manager for legion features: it sends requests through NetMessageHandle and turns
 * SmartFoxServer responses into cached models, local resource changes and ProcessHandler
 * notifications. Most operations come in pairs. A Request method registers its Handle method under
 * a command name, sends the request and returns success at once, which only means the request was
 * sent. The handler unregisters itself, reads "success" or "errorCode", updates the lists and
 * fields held here, and reports through ProcessHandler under the same command name. Three handlers
 * are registered once in Initialize and are not unregistered in this class. Salute keeps its type
 * and cost between request and response, so a newer salute request changes how an older pending
 * response is applied.
 */
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Scripts.NetScript.Connection;


namespace MelvaLio.Bll
{
    /// <summary>
    /// Single shared instance through Singleton. All state below is a per-client cache that the
    /// response handlers overwrite and UI code reads through the getters.
    /// </summary>
    public class LegionSystemManager : Singleton<LegionSystemManager>
    {
        /// <summary>
        /// Each command name is used for three things: NetSupplement handler registration, the
        /// server request and the ProcessHandler notification. A request, its handler and its
        /// listeners therefore all depend on the same string.
        /// </summary>
        public readonly string KickOutArmyGroup = "KickOutArmyGroup";
        public readonly string ArmyApplyPass = "ArmyApplyPass";
        public readonly string GetAllLegionList = "GetAllLegionList";
        public readonly string CreateLegion = "CreateLegion";
        public readonly string JoinLegion = "JoinLegion";
        public readonly string GetLegionDynamicInfo = "GetLegionDynamicInfo";
        public readonly string GetApplyForLegionList = "GetApplyForLegionList";
        public readonly string HandleApplyForLegion = "HandleApplyForLegion";
        public readonly string ChangeLegionSetting = "ChangeLegionSetting";
        public readonly string GetLegionBaseInfo = "GetLegionBaseInfo";
        public readonly string GetAllLegionMemberInfo = "GetAllLegionMemberInfo";
        public readonly string Salute = "Salute";
        public readonly string GetAccSalutedRewardCount = "GetAccSalutedRewardCount";
        public readonly string GetAccSalutedReward = "GetAccSalutedReward";
        public readonly string SignInLegion = "SignInLegion";
        public readonly string ChangeLegionMemberStatus = "ChangeLegionMemberStatus";
        public readonly string QuitLegion = "QuitLegion";
        public readonly string GetLegionRankData = "GetLegionRankData";
        /// <summary>
        /// Diamond (HardMoney) price of creating a legion. It is deducted locally only after the
        /// server confirms creation in HandleCreateLegionResponse.
        /// </summary>
        public const int CREATE_LEGION_COST_DIAMOND = 200;
        /// <summary>
        /// Join mode reported by the last successful JoinLegion response. A value of 1 means the
        /// handler assigned the legion ID straight away.
        /// </summary>
        int checkMode;
        /// <summary>
        /// Cost resource and amount chosen by the last RequestSalute for types 2 and 3. Type 1 and
        /// unknown types leave the previous values in place.
        /// </summary>
        ResourceTypeEnum costResourceType;
        /// <summary>
        /// Salute type of the last request. HandleSaluteResponse reads it again to decide the
        /// charge and the battery gain.
        /// </summary>
        int saluteType;
        int costResourceValue;
        /// <summary>
        /// 自己部队排名
        /// </summary>
        int selfLegionRanking;
        /// <summary>
        /// 上次刷新排行榜时间
        /// </summary>
        long lastFreshTime;


        /// <summary>
        /// Cached rank rows. The same list instance is cleared and refilled, so a reference taken
        /// from LegionRankDataList also sees later refreshes.
        /// </summary>
        List<LegionRankDataModel> legionRankDataList = new List<LegionRankDataModel>();

        public List<LegionRankDataModel> LegionRankDataList
        {
            get
            {
                return legionRankDataList;
            }
        }

        /// <summary>
        /// AllLegionList, LegionMemberList, ApplyForJoinLegionList and LegionDymanicList return
        /// these live lists. Their handlers clear and refill them in place rather than replacing
        /// them.
        /// </summary>
        List<LegionSimpleInfoModel> allLegionList = new List<LegionSimpleInfoModel>();
        List<LegionMemberModel> legionMemberList = new List<LegionMemberModel>();
        /// <summary>
        /// Unlike the lists, this model is replaced by a new instance on each update. A reference
        /// kept from LegionBaseInfo goes stale after InitLegionBaseData or a base-info response.
        /// </summary>
        LegionBaseInfoModel legionBaseInfo = new LegionBaseInfoModel();
        List<ApplyForJoinLegionModel> applyForJoinLegionList = new List<ApplyForJoinLegionModel>();
        List<LegionDymanicInfoModel> legionDymanicList = new List<LegionDymanicInfoModel>();

        public int CheckMode
        {
            get
            {
                return checkMode;
            }
        }

        public int SaluteType
        {
            get
            {
                return saluteType;
            }
        }

        public ResourceTypeEnum CostResourceType
        {
            get
            {
                return costResourceType;
            }
        }


        /// <summary>
        /// Returns the cost amount stored in costResourceValue, not an identifier. For example, it
        /// returns 8000 after a type 2 salute request.
        /// </summary>
        public int CostResourceId
        {
            get
            {
                return costResourceValue;
            }
        }

        /// <summary>
        /// Number of accumulated salute rewards waiting to be claimed. The count response sets it,
        /// and a successful claim resets it to 0.
        /// </summary>
        public int SalutedAccRewardCount { get; private set; }

        /// <summary>
        /// 部队排名
        /// </summary>
        public int SelfLegionRanking
        {
            get
            {
                return selfLegionRanking;
            }
        }

        /// <summary>
        /// 上次刷新排行榜时间
        /// </summary>
        public long LastFreshTime
        {
            get
            {
                return lastFreshTime;
            }
        }


        public List<LegionSimpleInfoModel> AllLegionList
        {
            get
            {
                return allLegionList;
            }
        }

        public List<LegionMemberModel> LegionMemberList
        {
            get
            {
                return legionMemberList;
            }
        }

        public LegionBaseInfoModel LegionBaseInfo
        {
            get
            {
                return legionBaseInfo;
            }
        }

        public List<ApplyForJoinLegionModel> ApplyForJoinLegionList
        {
            get
            {
                return applyForJoinLegionList;
            }
        }

        public List<LegionDymanicInfoModel> LegionDymanicList
        {
            get
            {
                return legionDymanicList;
            }
        }

        /// <summary>
        /// These three handlers are registered once and are not removed in this class, unlike the
        /// per-request handlers. They receive responses for those commands whenever they arrive.
        /// </summary>
        protected override void Initialize()
        {
            NetSupplement.RegisterHandler(KickOutArmyGroup, HandleKickOutArmyResponse);
            NetSupplement.RegisterHandler(ArmyApplyPass, HandleArmyApplyPassResponse);
            NetSupplement.RegisterHandler(ChangeLegionSetting, HandleChangeLegionSettingResponse);
        }

        /// <summary>
        /// Replaces the cached base info from an ISFSObject. A null or non-ISFSObject parameter
        /// leaves the current model untouched.
        /// </summary>
        public void InitLegionBaseData(object parameter)
        {
            ISFSObject obj = parameter as ISFSObject;

            if (obj == null)
            {
                return;
            }

            legionBaseInfo = new LegionBaseInfoModel(obj);
        }

        /// <summary>
        /// 拉取部队排行榜数据
        /// </summary>
        /// <returns></returns>
        public ResultActionModel RequestGetLegionRankData()
        {
            ResultActionModel result = new ResultActionModel();

            // When RankBll reports that no refresh is needed, no request is sent and the cached
            // list, ranking and time stay as they are. The caller still gets success, and no
            // ProcessHandler call follows.
            if (!Singleton<RankBll>.Instance.CheckPlayerLegionRankNeedRefresh())
            {
                result.IsSuccess = true;
                return result;
            }
            // The handler is registered just before sending so the response reaches it; the
            // handler removes itself again when the response arrives.
            NetSupplement.RegisterHandler(GetLegionRankData, HandleGetLegionRankDataResponse);
            NetMessageHandle.Instance.RequestGetLegionRankData(PlayerData.Instance.BaseData.LegionID);            
            result.IsSuccess = true;

            return result;
        }


        public void HandleGetLegionRankDataResponse(object parameter)
        {
            // Unregistering first means each registration handles at most one response, even when
            // the parameter turns out to be null. A later request registers the handler again.
            NetSupplement.UnregisterHandler(GetLegionRankData, HandleGetLegionRankDataResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }
            ResultActionModel result = new ResultActionModel();
            // Every response carries a "success" flag. On failure only "errorCode" is read, and
            // the caches keep their previous content.
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // Rank data sits in a nested "da" object. It holds the rows ("rank"), the refresh
                // time ("rt") and the player's legion rank ("prank").
                ISFSObject data = objIn.GetSFSObject("da");

                ISFSArray array = data.GetSFSArray("rank");
                lastFreshTime = data.GetLong("rt");
                selfLegionRanking = data.GetInt("prank");

                // Clearing before refilling replaces the whole ranking. An empty array leaves the
                // list empty.
                legionRankDataList.Clear();
                LegionRankDataModel model = new LegionRankDataModel();
                for (int i = 0; i < array.Size(); i++)
                {
                    model = new LegionRankDataModel(array.GetSFSObject(i));
                    legionRankDataList.Add(model);
                }
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            // Listeners are notified under the command name whether the call succeeded or failed.
            // A null parameter returns earlier and notifies no one.
            ProcessHandler(GetLegionRankData, result);
        }

        public void HandleKickOutArmyResponse(object parameter)
        {
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            // The payload content is not read. Any non-null message clears the player's legion ID
            // to 0, and result.IsSuccess is not set here.
            ResultActionModel result = new ResultActionModel();            
                                   
                PlayerData.Instance.BaseData.LegionID = 0;
          
            ProcessHandler(KickOutArmyGroup, result);
        }

        public void HandleArmyApplyPassResponse(object parameter)
        {
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            // A join approval stores the "armyId" value as the player's legion ID. The result is
            // reported under ArmyApplyPass without reading a success flag.
            int armyId = objIn.GetInt("armyId");
            PlayerData.Instance.BaseData.LegionID = armyId;

            ProcessHandler(ArmyApplyPass, result);
        }

        public ResultActionModel RequestGetAllLegionList()
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(GetAllLegionList, HandleGetAllLegionListResponse);
            NetMessageHandle.Instance.RequestGetAllLegionList();
            // IsSuccess here only means the request was sent. The server's answer arrives later in
            // HandleGetAllLegionListResponse.
            result.IsSuccess = true;

            return result;
        }

        public void HandleGetAllLegionListResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(GetAllLegionList, HandleGetAllLegionListResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // Without a "group" key, the previous list is kept rather than cleared, while the
                // result still reports success.
                if (objIn.ContainsKey("group"))
                {
                    ISFSArray array = objIn.GetSFSArray("group");
                    allLegionList.Clear();
                    LegionSimpleInfoModel model;
                    for (int i = 0; i < array.Size(); i++)
                    {
                        model = new LegionSimpleInfoModel(array.GetSFSObject(i));
                        allLegionList.Add(model);
                    }
                }
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(GetAllLegionList, result);
        }

        public ResultActionModel RequestCreateLegion(string name, string icon)
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(CreateLegion, HandleCreateLegionResponse);
            NetMessageHandle.Instance.RequestCreateLegion(name, icon);
            result.IsSuccess = true;

            return result;
        }

        public void HandleCreateLegionResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(CreateLegion, HandleCreateLegionResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // On success, the new legion ID comes from "groupId" and is written to the player
                // info returned by PlayerGameDataInfoBll.
                PlayerGameDataInfoBll.GetPlayerInfo().LegionID = objIn.GetInt("groupId");

                // The 200-diamond cost is taken from the local balance only here, after the server
                // confirms. A failed creation charges nothing locally.
                PlayerResourceBll.RemovePlayerResource(ResourceTypeEnum.HardMoney, CREATE_LEGION_COST_DIAMOND);
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(CreateLegion, result);
        }

        public ResultActionModel RequestJoinLegion(int applyID)
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(JoinLegion, HandleJoinLegionResponse);
            NetMessageHandle.Instance.RequestJoinLegion(applyID);
            result.IsSuccess = true;

            return result;
        }

        public void HandleJoinLegionResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(JoinLegion, HandleJoinLegionResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // checkMode is stored for reading through CheckMode. Only mode 1 assigns the
                // legion ID at once from "armyId"; any other mode leaves the player's legion ID
                // unchanged.
                checkMode = objIn.GetInt("checkMode");
                if (checkMode == 1)
                {
                    PlayerData.Instance.BaseData.LegionID = objIn.GetInt("armyId");
                }

            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(JoinLegion, result);
        }

        public ResultActionModel RequestGetLegionDynamicInfo(int page)
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(GetLegionDynamicInfo, HandleGetLegionDynamicInfoResponse);
            // Dynamic logs are requested for the player's current legion ID and the given page.
            // The handler replaces the whole list with the returned page instead of appending to
            // it.
            NetMessageHandle.Instance.RequestGetLegionDynamicInfo(PlayerData.Instance.BaseData.LegionID, page);
            result.IsSuccess = true;

            return result;
        }

        public void HandleGetLegionDynamicInfoResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(GetLegionDynamicInfo, HandleGetLegionDynamicInfoResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                ISFSArray array = objIn.GetSFSArray("logs");
                LegionDymanicList.Clear();
                for (int i = 0; i < array.Size(); i++)
                {
                    LegionDymanicInfoModel model = new LegionDymanicInfoModel(array.GetSFSObject(i));
                    LegionDymanicList.Add(model);
                }
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(GetLegionDynamicInfo, result);
        }

        public ResultActionModel RequestGetApplyForLegionList()
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(GetApplyForLegionList, HandleGetApplyForLegionListResponse);
            // The application list is fetched for the current legion ID and replaced wholesale in
            // the handler.
            NetMessageHandle.Instance.RequestGetApplyForLegionList(PlayerData.Instance.BaseData.LegionID);
            result.IsSuccess = true;

            return result;
        }

        public void HandleGetApplyForLegionListResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(GetApplyForLegionList, HandleGetApplyForLegionListResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                ISFSArray array = objIn.GetSFSArray("form");
                ApplyForJoinLegionList.Clear();
                for (int i = 0; i < array.Size(); i++)
                {
                    ApplyForJoinLegionModel model = new ApplyForJoinLegionModel(array.GetSFSObject(i));
                    ApplyForJoinLegionList.Add(model);
                }
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(GetApplyForLegionList, result);
        }

        public ResultActionModel RequestHandleApplyForLegion(int applyID, bool applyResult)
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(HandleApplyForLegion, HandleHandleApplyForLegionResponse);
            // applyResult is passed through to the server. The handler changes no cache, so the
            // cached application list stays as it was until it is requested again.
            NetMessageHandle.Instance.RequestHandleApplyForLegion(PlayerData.Instance.BaseData.LegionID, applyID, applyResult);
            result.IsSuccess = true;

            return result;
        }

        public void HandleHandleApplyForLegionResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(HandleApplyForLegion, HandleHandleApplyForLegionResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(HandleApplyForLegion, result);
        }


        //调整部队入部设置
        public ResultActionModel RequestChangeLegionSetting(string groupIcon, int joinCheckMode, int joinUserLevel)
        {
            ResultActionModel result = new ResultActionModel();

            // The same handler is also registered in Initialize, and the handler does not
            // unregister itself after a response.
            NetSupplement.RegisterHandler(ChangeLegionSetting, HandleChangeLegionSettingResponse);
            NetMessageHandle.Instance.RequestChangeLegionSetting(PlayerData.Instance.BaseData.LegionID, groupIcon, joinCheckMode, joinUserLevel);
            result.IsSuccess = true;

            return result;
        }

        public ResultActionModel RequestChangeLegionSetting(string notice)
        {
            ResultActionModel result = new ResultActionModel();
            // This notice-only overload registers nothing. It depends on the handler registered in
            // Initialize to receive the response.
            NetMessageHandle.Instance.RequestChangeLegionSetting(PlayerData.Instance.BaseData.LegionID, notice);
            result.IsSuccess = true;

            return result;
        }

        public void HandleChangeLegionSettingResponse(object parameter)
        {
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // Only a response that carries "notice" changes anything locally: it writes the
                // notice text shown on HasLegionPage. Icon and join-setting changes update no
                // cache here.
                if (objIn.ContainsKey("notice"))
                {
                    HasLegionPage.Instance.uiInfo.legionNotice.text = objIn.GetUtfString("notice");
                }
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(ChangeLegionSetting, result);
        }

        public ResultActionModel RequestGetLegionBaseInfo()
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(GetLegionBaseInfo, HandleGetLegionBaseInfoResponse);
            // Uses the legion ID from PlayerGameDataInfoBll.GetPlayerInfo(), the same place
            // HandleCreateLegionResponse writes the new ID.
            NetMessageHandle.Instance.RequestGetLegionBaseInfo(PlayerGameDataInfoBll.GetPlayerInfo().LegionID);
            result.IsSuccess = true;

            return result;
        }

        public void HandleGetLegionBaseInfoResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(GetLegionBaseInfo, HandleGetLegionBaseInfoResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // The "group" object replaces the cached base info with a new model instance.
                ISFSObject infoObj = objIn.GetSFSObject("group");
                legionBaseInfo = new LegionBaseInfoModel(infoObj);
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(GetLegionBaseInfo, result);
        }

        public ResultActionModel RequestGetAllLegionMemberInfo(int type)
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(GetAllLegionMemberInfo, HandleGetAllLegionMemberInfoResponse);
            // type is passed to the server unchanged. The handler replaces the member list with
            // whatever the response returns.
            NetMessageHandle.Instance.RequestGetAllLegionMemberInfo(PlayerData.Instance.BaseData.LegionID, type);
            result.IsSuccess = true;

            return result;
        }

        public void HandleGetAllLegionMemberInfoResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(GetAllLegionMemberInfo, HandleGetAllLegionMemberInfoResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                ISFSArray array = objIn.GetSFSArray("member");
                legionMemberList.Clear();
                for (int i = 0; i < array.Size(); i++)
                {
                    LegionMemberModel model = new LegionMemberModel(array.GetSFSObject(i));
                    LegionMemberList.Add(model);
                }
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(GetAllLegionMemberInfo, result);
        }

        public ResultActionModel RequestSalute(int worshipID, int type)
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(Salute, HandleSaluteResponse);
            // The request is sent before the cost check below. A failure returned for lack of
            // resources therefore comes after the server has already been asked and the handler
            // registered.
            NetMessageHandle.Instance.RequestSalute(PlayerData.Instance.BaseData.LegionID, worshipID, type);

            // saluteType is stored here so the response handler can repeat the same branch when it
            // charges and grants rewards.
            saluteType = type;
            // Type 1 costs nothing, and types 2 and 3 set the cost; for example, type 3 needs 150
            // HardMoney. Any other type keeps the cost from an earlier call.
            if (type == 1)
            {
            }
            else if (type == 2)
            {
                costResourceType = ResourceTypeEnum.SoftMoney;
                costResourceValue = 8000;
            }
            else if (type == 3)
            {
                costResourceType = ResourceTypeEnum.HardMoney;
                costResourceValue = 150;
            }

            if (type != 1)
            {
                // Example: type 2 with a SoftMoney balance of 5000 is below 8000, so the result
                // fails with 12003. Type 3 with a HardMoney balance of 100 is below 150, so it
                // fails with 12002.
                if (PlayerResourceBll.GetPlayerResourceByType(costResourceType) < costResourceValue)
                {
                    result.IsSuccess = false;

                    if (costResourceType == ResourceTypeEnum.SoftMoney)
                    {
                        result.ErrorCode = 12003;
                    }
                    if (costResourceType == ResourceTypeEnum.HardMoney)
                    {
                        result.ErrorCode = 12002;
                    }

                    return result;
                }

            }

            result.IsSuccess = true;

            return result;
        }

        public void HandleSaluteResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(Salute, HandleSaluteResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // The cost is deducted only when the server confirms, using the cost fields stored
                // at request time. Another RequestSalute before this response changes what is
                // charged.
                if (saluteType != 1)
                {
                    PlayerResourceBll.RemovePlayerResource(costResourceType, costResourceValue);
                }

                // Battery gain depends on the stored type: 10 for type 1, 30 for type 2 and 120
                // for type 3. Other types gain nothing.
                if (saluteType == 1)
                {
                    PlayerData.Instance.AddBattery(10);
                }
                if (saluteType == 2)
                {
                    PlayerData.Instance.AddBattery(30);
                }
                if (saluteType == 3)
                {
                    PlayerData.Instance.AddBattery(120);
                }
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(Salute, result);
        }

        public ResultActionModel RequestGetAccumulateSalutedRewardCount()
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(GetAccSalutedRewardCount, HandleGetAccumulateSalutedRewardCountResponse);
            NetMessageHandle.Instance.RequestGetAccSalutedRewardCount();
            result.IsSuccess = true;

            return result;
        }

        public void HandleGetAccumulateSalutedRewardCountResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(GetAccSalutedRewardCount, HandleGetAccumulateSalutedRewardCountResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // The count is cached here because RequestGetAccumulateSalutedReward checks it and
                // the reward amount is computed from it.
                SalutedAccRewardCount = objIn.GetInt("count");
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(GetAccSalutedRewardCount, result);
        }

        public ResultActionModel RequestGetAccumulateSalutedReward()
        {
            ResultActionModel result = new ResultActionModel();

            // No request is sent unless a positive count has been loaded. With a count of 0, the
            // caller gets error 54101 and no handler is registered.
            if (SalutedAccRewardCount <= 0)
            {
                result.IsSuccess = false;
                result.ErrorCode = 54101;

                return result;
            }
            NetSupplement.RegisterHandler(GetAccSalutedReward, HandleGetAccumulateSalutedRewardResponse);
            NetMessageHandle.Instance.RequestGetAccSalutedReward();
            result.IsSuccess = true;

            return result;
        }

        public void HandleGetAccumulateSalutedRewardResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(GetAccSalutedReward, HandleGetAccumulateSalutedRewardResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // The reward is 500 SoftMoney per accumulated salute, using the locally cached
                // count. For example, a count of 3 gives 5 * 100 * 3 = 1500.
                PlayerResourceBll.AddPlayerResource(ResourceTypeEnum.SoftMoney, (5 * 100 * SalutedAccRewardCount));

                // Resetting the count makes the next claim fail the check in
                // RequestGetAccumulateSalutedReward until the count is fetched again.
                SalutedAccRewardCount = 0;

            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(GetAccSalutedReward, result);
        }


        public ResultActionModel RequestSignInLegion()
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(SignInLegion, HandleSignInLegionResponse);
            NetMessageHandle.Instance.RequestSignInLegion(PlayerData.Instance.BaseData.LegionID);
            result.IsSuccess = true;

            return result;
        }

        public void HandleSignInLegionResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(SignInLegion, HandleSignInLegionResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                // A successful sign-in adds one active point to the cached base info locally
                // instead of reloading it from the server.
                legionBaseInfo.setLegionActivePoint(legionBaseInfo.LegionActivePoint + 1);
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(SignInLegion, result);
        }

        public ResultActionModel RequestChangeLegionMemberStatus(int officerId, int duty)
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(ChangeLegionMemberStatus, HandleChangeLegionMemberStatusResponse);
            // officerId and duty are sent as given. The handler stores nothing, so the cached
            // member list keeps the old duty until it is fetched again.
            NetMessageHandle.Instance.RequestChangeLegionMemberStatus(PlayerData.Instance.BaseData.LegionID, officerId, duty);
            result.IsSuccess = true;

            return result;
        }

        public void HandleChangeLegionMemberStatusResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(ChangeLegionMemberStatus, HandleChangeLegionMemberStatusResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(ChangeLegionMemberStatus, result);
        }

        public ResultActionModel RequestQuitLegion(int applyID)
        {
            ResultActionModel result = new ResultActionModel();

            NetSupplement.RegisterHandler(QuitLegion, HandleQuitLegionResponse);
            // applyID is sent together with the current legion ID. The handler compares the
            // returned ID with the player's own ID to decide whether the player left.
            NetMessageHandle.Instance.RequestQuitLegion(PlayerData.Instance.BaseData.LegionID, applyID);
            result.IsSuccess = true;

            return result;
        }

        public void HandleQuitLegionResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(QuitLegion, HandleQuitLegionResponse);
            ISFSObject objIn = parameter as ISFSObject;

            if (objIn == null)
            {
                return;
            }

            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = objIn.GetBool("success");
            if (result.IsSuccess)
            {
                int applyId = objIn.GetInt("applyId");

                // The legion ID is cleared to 0 only when the returned applyId matches the
                // player's own ID. Removing another member leaves it set.
                if (applyId == Singleton<PlayerData>.Instance.BaseData.PlayerId)
                {
                    PlayerData.Instance.BaseData.LegionID = 0;
                }


            }
            else
            {
                int errorCode = objIn.GetInt("errorCode");
                result.ErrorCode = errorCode;
            }

            ProcessHandler(QuitLegion, result);
        }
    }
}
