/*
 * Builds requests for a SmartFox game server and routes its replies for one client. The public
 * constructor binds each server command name to a handler method on the connection. Each Request
 * method fills a fresh ISFSObject, usually stamps it with the player's server id, unique id and
 * player id through AddCommonParaToRequest, and passes it to the connection inside a
 * VelteviaNetRequest. Replies come back on the bound handlers, which mostly read the "success"
 * flag and hand the payload to NetResponseHandler, or dispatch a result by name through
 * NetSupplement.ProcessHandler. Many handlers report failure through the static
 * OnResponseErrorAction callback, and the newest constructed object is exposed as the static
 * Instance.
 */
using MelvaLio.Bll;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using System;
using MelvaLio.Model;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using System.Collections.Generic;
using System.Text;
namespace MelvaLio.Scripts.NetScript.Connection
{
    /// <summary>
    /// Constructing another instance repoints Instance to it; this class has no step that removes
    /// handlers added by an earlier instance, so replacing the connection means constructing a new
    /// object with it.
    /// </summary>
    public class NetMessageHandle
    {
        /// <summary>
        /// Set only by the public constructor and left null when that constructor receives null;
        /// every Request method dereferences it without a check, so a connection must have been
        /// supplied before any request is made.
        /// </summary>
        private NewSmartFoxNetConnection Connection;

        private int thisPlayerId;

        /// <summary>
        /// Backing field for Instance; each constructor overwrites it, so it always refers to the
        /// most recently built object.
        /// </summary>
        private static NetMessageHandle instance;
        public static bool powerUpdate;

        private Dictionary<string, object> dirtyDictionary = new Dictionary<string, object>();

        private NetMessageHandle()
        {
            instance = this;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="conn"></param>
        public NetMessageHandle(NewSmartFoxNetConnection conn)
        {
            // Instance is published before the null check, so an object built with a null
            // connection still becomes the shared Instance even though it registers nothing.
            instance = this;
            // With no connection the constructor stops here: no handler is bound and Connection
            // stays null.
            if (conn == null)
            {
                return;
            }
            Connection = conn;
            // Each registration binds a server command name to the method that receives its reply
            // or push. The names must match the strings the server uses exactly, and the request
            // methods below send on the same strings, so renaming one side alone breaks the round
            // trip.
            Connection.RegisterHandler("playerLogin", HandlePlayerLogin);
            // Registration results arrive under this name and go to HandlePlayerRegister, which
            // raises the error callback when success is false.
            Connection.RegisterHandler("register", HandlePlayerRegister);
            Connection.RegisterHandler("getPlayerData", HandlerGetPlayerGameData);
            Connection.RegisterHandler("pail", HandlerPlayerAccountLock);
            Connection.RegisterHandler("modifyNickname", HandlerModifyNickNameResponse);
            Connection.RegisterHandler("mskin", HandlerModifySkinResponse);
            Connection.RegisterHandler("ufosr", HandleGetOnLineFriendList);
            Connection.RegisterHandler("nfa", HandlerNewFriendInfo);
            Connection.RegisterHandler("mfa", HandlerMakeFriendApplyRequest);
            Connection.RegisterHandler("smfar", HandlerMakeFriendApplyToReceiver);
            Connection.RegisterHandler("mfar", HandlerMakeFriendApplyResult);
            Connection.RegisterHandler("getServerList", HandleServerList);
            Connection.RegisterHandler("getNotices", HandleGetNotices);
            Connection.RegisterHandler("checkVersion", HandleCheckVersion);
            Connection.RegisterHandler("changeVersion", HandleChangeVersion);
            Connection.RegisterHandler("rgsc", HandleReloadSystemConfig);

            // The registrations from here cover inventory changes: the present employ, weapon
            // equipping and switching, fight slots, weapon compounding, component and defence
            // upgrades, and weapon and employ upgrades.
            Connection.RegisterHandler("spe", HandleSystemPresentEmploy);
            Connection.RegisterHandler("equWeapon", HandleEquipmentWeapon);
            Connection.RegisterHandler("switchWeapon", HandleSwitchWeapon);
            Connection.RegisterHandler("peioofc", HandlePlayerEmployInOrOutFightCell);
            Connection.RegisterHandler("weaponCompound", HandleWeaponCompound);
            Connection.RegisterHandler("componentUpgrade", HandleComponentUpgrade);
            Connection.RegisterHandler("wcomkup", HandlePlayerWeaponComponentOneKeyUpgrade);
            Connection.RegisterHandler("defendUpgrade", HandleDefendUpgrade);
            Connection.RegisterHandler("pdfekup", HandleDefendOneKeyUpgrade);
            Connection.RegisterHandler("weaponUpgrade", HandleWeaponUpgrade);
            Connection.RegisterHandler("starLevelUpgrade", HandlePlayerWeaponStarLevelUpgrade);
            Connection.RegisterHandler("pclup", HandlePlayerWeaponColorLevelUpgrade);
            Connection.RegisterHandler("employUpgrade", HandleEmployUpgrade);
            Connection.RegisterHandler("employStarUpgrade", HandleEmployStarUpgrade);
            //商场购买
            Connection.RegisterHandler("buyWeapon", HandleBuyWeaponInShop);
            // Consumable purchases in the shop; the handler raises the error callback on failure
            // and then notifies BuyShopConsumption in both outcomes.
            Connection.RegisterHandler("buyConsume", HandleBuyConsumeInShop);
            Connection.RegisterHandler("buyEmploy", HandleBuyEmployInShop);
            // The command string is spelled "saleMateirals" to match what is sent by
            // RequestSalePlayerItem; changing the spelling on one side only would stop replies
            // from arriving here.
            Connection.RegisterHandler("saleMateirals", HandleSalePlayerMaterials);


            // Shop listings: each of these handlers passes the listing to NetResponseHandler only
            // when success is true and raises the error callback otherwise.
            Connection.RegisterHandler("empInShop", HandleGetEmpInShop);
            Connection.RegisterHandler("consumeInShop", HandleGetConsumeInShop);
            Connection.RegisterHandler("weaponInShop", HandleGetWeaponInShop);
            Connection.RegisterHandler("ldInShop", HandleGetLuckDrawInShop);
            // Gift package listing (gsgp) and purchase (pbgps) are separate commands with separate
            // handlers.
            Connection.RegisterHandler("gsgp", HandleGetShopGiftPackageInShop);
            Connection.RegisterHandler("pbgps", HandlePlayerBuyGiftPackage);
            // Both luck-draw request variants send on ldData, so one handler receives the result
            // of either.
            Connection.RegisterHandler("ldData", HandlePlayerLuckDrawInShop);

            // Battery commands: tspBattery is reached only through the daily-reward request for
            // two specific task ids, and exBattery through RequestPlayerExchangeBattery.
            Connection.RegisterHandler("tspBattery", HandlePlayerTakeSystemPresentBattery);
            Connection.RegisterHandler("exBattery", HandlePlayerExchangeBattery);

            // Sign-in replies: peds answers both the normal and the repair sign-in, and pgasm
            // answers the accumulated-days reward claim.
            Connection.RegisterHandler("peds", HandlePlayerEveryDaySignIn);
            Connection.RegisterHandler("pgasm", HandlePlayerGetAccumulativeSignInMaterials);

            // Every PVP matching variant sends on pvpMatch, so this one handler serves all of
            // them; pOver carries the end-of-match report.
            Connection.RegisterHandler("pvpMatch", HandlePvpMatch);
            Connection.RegisterHandler("pOver", HandlePvpOver);
            Connection.RegisterHandler("ggsr", HandlePlayerGradeScoreRanking);

            // Fetch and refresh replies for the day shops are parsed by the same
            // NetResponseHandler method, so a refreshed shop replaces the listing through the same
            // path as a plain fetch.
            Connection.RegisterHandler("gpcds", HandleGetPvpOrChallengeDayShopRequest);
            Connection.RegisterHandler("prpcds", HandlePlayerRefershPvpOrChallengeDayShopRequest);

            // The non-daily PVP and challenge shop share gpcs for fetching, and bgpcs and bgpcds
            // for buying from the regular and the day shop.
            Connection.RegisterHandler("gpcs", HandleGetPvpOrChallengeShopRequest);
            Connection.RegisterHandler("bgpcs", HandlePlayerBuyPvpChallengeShopRequest);
            Connection.RegisterHandler("bgpcds", HandlePlayerBuyPvpChallengeDayShopRequest);

            // PVE section flow: buying props and buffers before a section, entering it, and
            // reporting its end.
            Connection.RegisterHandler("pspbp", HandlePlayerSectionPrepareBuyPropRequest);
            Connection.RegisterHandler("pspbb", HandlePlayerSecitonPrepareBuyBufferRequest);
            Connection.RegisterHandler("peist", HandlePlayerEnterIntoSectionTwoRequest);
            Connection.RegisterHandler("psot", HandlePlayerSectionOverRequest);

            // Mop-up, buying extra challenge attempts, and the purchase record fetch for those
            // attempts.
            Connection.RegisterHandler("pmus", HandlePlayerMopUpSectionRequest);
            Connection.RegisterHandler("pbpscn", HandlePlayerBuyPveSectionChallengeNumRequest);
            Connection.RegisterHandler("gpbpscr", HandletPlayerBuyPveSectionChallengeRecordRequest);

            // Challenge section flow: entry, the pre-challenge finish, the final finish and buying
            // extra lives.
            Connection.RegisterHandler("peics", HandlePlayerEnterIntoChallengeSectionRequest);
            Connection.RegisterHandler("ppcso", HandlePlayerPreChallengeSectionOverRequest);
            Connection.RegisterHandler("pocs", HandlePlayerOverChallengeSectionRequest);
            Connection.RegisterHandler("pbcsl", HandlePlayerBuyChallengeSectionLifeRequest);

            // Diamond exchange reply; its handler delegates to NetResponseHandler without checking
            // success.
            Connection.RegisterHandler("pdem", HandlePlayerDeamondExchangeMoneyRequest);

            // Daily task record fetch and daily reward claim.
            Connection.RegisterHandler("gpedtr", HandleGetPlayerEveryDayTaskRecordRequest);
            Connection.RegisterHandler("ptedtr", HandlePlayerTakeEveryDayRewardRequest);

            // Mail: taking one mail's items by id, or taking all mails of one kind at once.
            Connection.RegisterHandler("ptmm", HandlePlayerTakeMailMaterialsRequest);
            Connection.RegisterHandler("potmm", HandlePlayerOneKeyTakeMailRequest);

            // No Request method in this class sends nmtp or srtm; they are only received.
            Connection.RegisterHandler("nmtp", HandleNewMailToPlayerRequest);
            Connection.RegisterHandler("srtm", HandleNewRealTimeMsg);

            // Friend removal reply, the notice that a friend removed this player, and the reply to
            // giving a battery to a friend.
            Connection.RegisterHandler("pdf", HandlePlayerDeleteFriend);
            Connection.RegisterHandler("fdsm", HandleFriendDeletSelfMsg);
            Connection.RegisterHandler("pbtf", HandlePresentBatteryTofriend);

            // Five ranking boards, each with its own command and a handler that delegates without
            // a success check.
            Connection.RegisterHandler("gplrd", HandleGetPlayerUserLevelRank);
            Connection.RegisterHandler("gcsrd", HandleGetChallengeScoreLevelRank);
            Connection.RegisterHandler("gpgsrd", HandleGetPvpGradeScoreLevelRank);
            Connection.RegisterHandler("gpfprd", HandleGetPlayerFightPowerRank);
            Connection.RegisterHandler("gpfiprd", HandleGetPlayerFirePowerRank);

            // snpgr answers both the teaching-guide record and the function-open record requests,
            // which are told apart by their ty field.
            Connection.RegisterHandler("snpgr", HandleSaveNewPlayerGuideRecordResponse);
            // Redeem code, login activity, PVE star awards and missions; each handler delegates to
            // NetResponseHandler without a success check.
            Connection.RegisterHandler("prem", HandlePlayerRedeemcodeExchangeMaterialsResponse);
            Connection.RegisterHandler("ptlar", HandlePlayerTotalLoginActivityRewardResponse);
            Connection.RegisterHandler("ptla", HandlePlayerTotalLoginActivityResponse);
            Connection.RegisterHandler("ptpca", HandlePlayerTakePveStarNumAwardResponse);

            Connection.RegisterHandler("gptr", HandleGetPlayerMissionListResponse);
            Connection.RegisterHandler("ptftr", HandleGetPlayerMissionRewardResponse);

            // Equipment bag switching and switching the weapon inside a bag.
            Connection.RegisterHandler("scb", HandleSwitchCurrentBagResponse);
            Connection.RegisterHandler("scw", HandleSwitchCurrentWeaponResponse);

            // Word collection activity data and rewards, and diamond charge rewards.
            Connection.RegisterHandler("pgcwa", HandleGetCollWordActivityData);
            Connection.RegisterHandler("pgcwar", HandleTakeCollWordReword);
            Connection.RegisterHandler("pdr", HandlePlayerDimondChargeResponse);

            // VIP charge list and VIP gift list and gift replies.
            Connection.RegisterHandler("gvdcl", HandleGetVIPDiamondChargeListResponse);
            //发送vip礼包
            Connection.RegisterHandler("vlrl", HandlePlayerVIPGiftListResponse);
            //获取vip礼包
            Connection.RegisterHandler("vlrt", HandlePlayerVIPGiftResponse);
            // Customer service info, fund purchase and fund gift replies.
            Connection.RegisterHandler("si", HandleGetCustomerServiceInfo);
            Connection.RegisterHandler("pbf", HandlePlayerBuyFund);
            Connection.RegisterHandler("flrt", HandlePlayerFundGiftResponse);

            // PVP room commands. Several of these names (sfitr, sprtor, rri, psits, perso, sfolr,
            // lko, lap) are only received; no Request method in this class sends them.
            Connection.RegisterHandler("sfitr", HandleGetFriendPVPInviteResponse);
            Connection.RegisterHandler("sprtor", HandleReadyStatuschangeResponse);
            Connection.RegisterHandler("pbrr", HandleCreatePVPRoomResponse);
            Connection.RegisterHandler("p2fi", HandleRequestInviteFriendToPVPResponse);
            Connection.RegisterHandler("rri", HandleRequestRefuseInviteResponse);
            Connection.RegisterHandler("p2fir", HandleRequestProcessFriendInviteResponse);
            Connection.RegisterHandler("psits", HandleRequestGetNewMemberJoinResponse);
            Connection.RegisterHandler("sprr", HandleRequestPVPGameStart);
            Connection.RegisterHandler("perr", HandleRequestExitRoom);
            Connection.RegisterHandler("perso", HandleRequestOtherExitRoom);
            Connection.RegisterHandler("ptpr", HandleRequestKickOutRoom);
            Connection.RegisterHandler("sfolr", HandleRequestGetOffLineMsg);
            Connection.RegisterHandler("lko", HandleRequestKickOutArmy);
            Connection.RegisterHandler("lap", HandleRequestArmyApplyPass);

            // Legion commands: creation, listing, base info, joining, applications, quitting,
            // activity, member duty changes, salutes, settings, sign-in and rankings.
            Connection.RegisterHandler("lclr", HandleRequestCreateLegion);
            Connection.RegisterHandler("lgall", HandleRequestGetAllLegionList);
            Connection.RegisterHandler("lgpll", HandleRequestGetLegionBaseInfo);
            Connection.RegisterHandler("afja", HandleRequestJoinLegion);
            Connection.RegisterHandler("raaf", HandleRequestGetApplyForLegionList);
            Connection.RegisterHandler("qta", HandleRequestQuitLegion);
            Connection.RegisterHandler("gal", HandleRequestGetLegionDynamicInfo);
            Connection.RegisterHandler("caa", HandleRequestHandlePlayerJoinLegion);
            Connection.RegisterHandler("lms", HandleRequestSalute);
            Connection.RegisterHandler("aao", HandleRequestChangeLegionMemberStatus);
            Connection.RegisterHandler("lgalmi", HandleRequestGetAllLegionMemberInfo);
            Connection.RegisterHandler("luls", HandleRequestChangeLegionSetting);
            Connection.RegisterHandler("lsi", HandleRequestSignInLegion);
            Connection.RegisterHandler("gagrd", HandleRequestGetLegionRankData);
            Connection.RegisterHandler("gsar", HandleRequestGetAccSalutedReward);
            Connection.RegisterHandler("gsarc", HandleRequestGetAccSalutedRewardCount);

            // Mecha upgrades and changes, the recruit practice activity, okcss and random gift
            // items.
            Connection.RegisterHandler("mlug", HandleRequestMechaLevelUpGrade);
            Connection.RegisterHandler("msug", HandleRequestMechaStarUpGrade);
            Connection.RegisterHandler("mcpem", HandleRequestChangePlayerEquipMecha);
            Connection.RegisterHandler("mcpcs", HandleRequestChangePlayerCannonSkin);
            Connection.RegisterHandler("mclug", HandleRequestMechaCannonUpGrade);
            Connection.RegisterHandler("mulug", HandleRequestMechaUnitUpGrade);
            Connection.RegisterHandler("rmsug", HandleRequestMechaSkillUpGrade);
            Connection.RegisterHandler("ptrspr", HandleRequestCompleteRecruitPratice);
            Connection.RegisterHandler("gprspd", HandleRequestGetRecruitPraticeData);
            Connection.RegisterHandler("okcss", HandleRequestTransFormSuperSaiYan);
            Connection.RegisterHandler("pgrg", HandleRequestGetRandomGiftItems);

            // First-charge gift and the ptsgr reward.
            Connection.RegisterHandler("gfrg", HandleTakePlayerFirstChargeGiftResponse);
            Connection.RegisterHandler("ptsgr", HandleRequestGetSPARewardResponse);

            // PVC entry, pass and replay, the system time reply, and the sanpmd notice push.
            Connection.RegisterHandler("pecs", HandlePlayerEnterIntoPVCResponse);
            Connection.RegisterHandler("ppcs", HandlePlayerPassPVCResponse);
            Connection.RegisterHandler("pric", HandlePVCReplayResponse);
            Connection.RegisterHandler("sst", HandleGetSystemTimeResponse);
            Connection.RegisterHandler("sanpmd", HandleRequestsendallnotice);


            // GVE mode. The gragp reply is parsed by the same NetResponseHandler method as gmos;
            // see HandleGVERelineResponse.
            Connection.RegisterHandler("gmos", HandleGVEStartOpponentResponse);
            Connection.RegisterHandler("ego", HandleGVEExitOpponentResponse);
            Connection.RegisterHandler("gragp", HandleGVERelineResponse);
            Connection.RegisterHandler("gvepr", HandleGVEReviveResponse);
            // dhgcs and gopd are received here; dhgcs has no matching Request method in this
            // class.
            Connection.RegisterHandler("dhgcs", HandleDHGCSResponse);
            Connection.RegisterHandler("gvepl", HandleGVEPassSectionResponse);
            Connection.RegisterHandler("gopd", HandleGetOtherPlayerDaResponse);

            // Blacklist add and remove, and the recommendation list.
            Connection.RegisterHandler("spib", HandleSetBlackListResponse);
            Connection.RegisterHandler("rpib", HandleRemovePlayerInBlackList);
            Connection.RegisterHandler("gsrf", HandleGetRecommentResponse);

        }
        /// <summary>
        /// Static, so one callback is shared by all instances; handlers that check success call it
        /// through OnResponseError when success is false. Assigning replaces any earlier
        /// subscriber, while += chains several.
        /// </summary>
        public static System.Action OnResponseErrorAction = null;
        private void OnResponseError()
        {
            // A null callback means nobody listens, and failures are dropped after any
            // handler-specific work has run.
            if (null != OnResponseErrorAction)
            {
                OnResponseErrorAction();
            }
        }
        public static NetMessageHandle Instance
        {
            get
            {
                // Null until a constructor has run; afterwards the most recently constructed
                // instance, whether or not it got a connection.
                return instance; 
            }
        }
        /// <summary>
        /// 取消账号注册
        /// </summary>
        public void RequestUnRegisterPlayerLogin()
        {
            // Guest form of the login command: the identity comes from the device identifier and
            // the machine code in the SDK login info, with no user-entered credentials and no
            // common identity fields.
            ISFSObject parameter = new SFSObject();

            parameter.PutInt("loginType", (int)LoginType.LOGIN_TYPE_GUEST);
            parameter.PutUtfString("guid", DeviceIdentifierManage.Instance.GetIdentifier());
            parameter.PutUtfString("machineCode", NorlaroSDKManager.Instance().LoginInfo.MachineCode);
            // Sent with Send on playerLogin; the reply is routed to HandlePlayerLogin.
            Connection.Send(new VelteviaNetRequest("playerLogin", parameter));
        }

        /// <summary>
        /// 账户名登入 GusetUserId
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        public void RequestRegisterPlayerLogin(string userId, string password)
        {
            ISFSObject parameter = new SFSObject();
            // Account-name login shares the playerLogin command with the guest and social forms;
            // loginType is the field that marks which form this is, and loginName and password are
            // sent as given.
            parameter.PutInt("loginType", (int)LoginType.LOGIN_TYPE_ACCOUNT_NAME);
            parameter.PutUtfString("loginName", userId);
            parameter.PutUtfString("password", password);
            parameter.PutUtfString("machineCode", NorlaroSDKManager.Instance().LoginInfo.MachineCode);
            Connection.Send(new VelteviaNetRequest("playerLogin", parameter));
        }
        /// <summary>
        /// 渠道方式登入
        /// </summary>
        /// <param name="accountId">渠道方账户ID</param>
        /// <param name="sessionId">唯一ID</param>
        /// <param name="platformType">渠道方式</param>
        public void RequestSocialAccountLogin(string accountId, string sessionId, string platformType)
        {
            ISFSObject parameter = new SFSObject();
            // Social-account login marked with LOGIN_TYPE_FB; aid, id and way carry accountId,
            // sessionId and platformType as passed in, and test copies the SDK login info's Test
            // value.
            parameter.PutInt("loginType", (int)LoginType.LOGIN_TYPE_FB);
            parameter.PutUtfString("aid", accountId);
            parameter.PutUtfString("id", sessionId);
            parameter.PutUtfString("way", platformType);
            parameter.PutUtfString("machineCode", NorlaroSDKManager.Instance().LoginInfo.MachineCode);
            parameter.PutUtfString("test", NorlaroSDKManager.Instance().LoginInfo.Test);
            Connection.Send(new VelteviaNetRequest("playerLogin", parameter));
        }
        private void HandlePlayerLogin(ISFSObject response)
        {
            // NetResponseHandler receives every login reply, successful or not, before the flag is
            // read here; unlike HandlePlayerRegister, a failed login does not call OnResponseError
            // from this method.
            NetResponseHandler.HandlePlayerLogin(response);

            if (response.GetBool("success"))
            {
                //LoginOk
            }
        }

        /// <summary>
        /// 账户名注册
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="password"></param>
        public void RequestPlayerRegister(string userId, string password)
        {
            ISFSObject parameter = new SFSObject();
            // Registration is sent on the playerLogin command too; LOGIN_TYPE_ACCOUNT_REGISTER is
            // the only value that separates it from account-name login, which sends the same
            // loginName, password and machineCode fields.
            parameter.PutInt("loginType", (int)LoginType.LOGIN_TYPE_ACCOUNT_REGISTER);
            parameter.PutUtfString("loginName", userId);
            parameter.PutUtfString("password", password);
            parameter.PutUtfString("machineCode", NorlaroSDKManager.Instance().LoginInfo.MachineCode);
            Connection.Send(new VelteviaNetRequest("playerLogin", parameter));
        }

        private void HandlePlayerRegister(ISFSObject response)
        {
            // NetResponseHandler processes the reply first, and the error callback fires
            // afterwards only when success is false.
            NetResponseHandler.HandlePlayerRegister(response);

            if (response.GetBool("success"))
            {
                // 绑定成功
            }
            else
            {
                OnResponseError();
            }
        }
        /// <summary>
        /// 获取服务器列表
        /// </summary>
        public void RequestServerListByUniqueId()
        {
            ISFSObject parameter = new SFSObject();
            // Only the unique id is sent, without AddCommonParaToRequest, so no server id or
            // player id accompanies this request.
            parameter.PutInt("playerUniqueId", NetResponseHandler.GetPlayerUniqueId);
            Connection.Send(new VelteviaNetRequest("getServerList", parameter));
        }
        private void HandleServerList(ISFSObject response)
        {
            // The server list is parsed only on success; a failed reply goes straight to the error
            // callback.
            if (response.GetBool("success"))
            {
                NetResponseHandler.handlerGetServerList(response);
            }
            else
            {
                OnResponseError();
            }
        }
        /// <summary>
        /// Adds the identity fields most requests carry: SSID from the login server id, UUID from
        /// the unique id and playerId from the player id, each read from NetResponseHandler at call
        /// time. For a player with server id 3, unique id 1001 and player id 55, the object gains
        /// SSID 3, UUID 1001 and playerId 55.
        /// </summary>
        private void AddCommonParaToRequest(ISFSObject request)
        {
            request.PutInt("SSID", NetResponseHandler.GetPlayerLoginServerId);
            request.PutInt("UUID", NetResponseHandler.GetPlayerUniqueId);
            request.PutInt("playerId", NetResponseHandler.GetPlayerId);
        }
        /// <summary>
        /// 获取玩家角色详细信息
        /// </summary>
        public void RequestGetPlayerGameData()
        {
            ISFSObject parameter = new SFSObject();
            // Besides the common fields this request carries the device guid, the push id taken
            // from the SDK login info's Cid, and the machine code.
            parameter.PutUtfString("guid", DeviceIdentifierManage.Instance.GetIdentifier());
            parameter.PutUtfString("pushsendId", NorlaroSDKManager.Instance().LoginInfo.Cid);
            parameter.PutUtfString("machineCode", NorlaroSDKManager.Instance().LoginInfo.MachineCode);
            AddCommonParaToRequest(parameter);
            Connection.Send(new VelteviaNetRequest("getPlayerData", parameter));
        }
        public void HandlerGetPlayerGameData(ISFSObject response)
        {
            // On success the whole reply is handed to NetResponseHandler.HandlerLoginData.
            if (response.GetBool("success"))
            {
                NetResponseHandler.HandlerLoginData(response);
            }
            else
            {
                // The error callback runs before GetPlayerDataIsError and errorMessage are set, so
                // a callback that reads those DataControlCenter fields still sees their previous
                // values.
                OnResponseError();
                MonoSingleton<DataControlCenter>.Instance.GetPlayerDataIsError = true;
                // errorMessage is written only when the reply contains errorCode; otherwise it
                // keeps whatever it held before, so a stale message can remain alongside the new
                // error flag.
                if (response.ContainsKey("errorCode"))
                {
                    MonoSingleton<DataControlCenter>.Instance.errorMessage = response.GetUtfString("errorCode");
                }
            }
        }

        private void HandlerPlayerAccountLock(ISFSObject response)
        {
            // Delegates unconditionally; this handler reads no success flag and never raises the
            // error callback.
            NetResponseHandler.HandlerPlayerAccountLock(response);
        }
        /// <summary>
        /// 更改玩家昵称
        /// </summary>
        /// <param name="nickName"></param>
        /// <param name="type"></param>
        public void RequestModifyNickName(string nickName, int type)
        {
            ISFSObject parameter = new SFSObject();
            // type is passed through unchanged with the new nickname; the reply is parsed by
            // NetResponseHandler without a success check here.
            AddCommonParaToRequest(parameter);
            parameter.PutUtfString("nickName", nickName);
            parameter.PutInt("type", type);
            // Sent with SendAndWaitResponse rather than Send, as most state-changing requests in
            // this class are.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("modifyNickname", parameter));
        }
        public void HandlerModifyNickNameResponse(ISFSObject response)
        {
            NetResponseHandler.HandlerModifyNickNameResponse(response);
        }

        public void RequestModifySkin(int skinId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The skin id travels under the short key sk; the reply on mskin is delegated without
            // a success check.
            parameter.PutInt("sk", skinId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mskin", parameter));
        }

        public void HandlerModifySkinResponse(ISFSObject response)
        {
            NetResponseHandler.HandlerModifySkinResponse(response);
        }
        public void RequestReloadSystemConfig(int id)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("id", id);
            // rgsc with a config id; its reply handler only checks success and raises the error
            // callback on failure.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("rgsc", parameter));
        }
        public void HandleReloadSystemConfig(ISFSObject response)
        {
            if (response.GetBool("success"))
            {

            }
            else
            {
                OnResponseError();
            }
        }
        /// <summary>
        /// 玩家阅读活动公告
        /// </summary>
        public void RequestPlayerReadActivityNotice(int noticeId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // nType is fixed at 1 for this kind of notice. The constructor registers no handler
            // for prn, so this class receives no reply for it.
            parameter.PutInt("nId", noticeId);
            parameter.PutInt("nType", 1);
            Connection.Send(new VelteviaNetRequest("prn", parameter));
        }


        private void HandlerNewFriendInfo(ISFSObject response)
        {
            // New friend information is passed on without a success check.
            NetResponseHandler.HandlerNewFriendInfo(response);
        }

        public void RequestMakeGameFriendApply(int friendId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // rId is the player being asked to become a friend; ft is fixed at 1.
            parameter.PutInt("rId", friendId);
            parameter.PutInt("ft", 1);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mfa", parameter));
        }

        public void HandlerMakeFriendApplyRequest(ISFSObject response)
        {
            // The applicant's reply goes to SendMakeGameFriendApplyServerResponse whatever its
            // outcome.
            NetResponseHandler.SendMakeGameFriendApplyServerResponse(response);
        }
        public void HandlerMakeFriendApplyToReceiver(ISFSObject response)
        {
            // The receiver-side notice is parsed only on success; a failed one is dropped without
            // the error callback.
            if (response.GetBool("success"))
            {
                NetResponseHandler.HandlerMakeFriendApplyToReceiver(response);
            }
            else
            {

            }
        }

        public void RequestMakeFriendApplyOk(int senderId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Accepting an application sends rt 1 on mfar with the applicant's id in sId; the
            // ignore variant below differs only in sending rt 2.
            parameter.PutInt("sId", senderId);
            parameter.PutInt("rt", 1);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mfar", parameter));
        }

        public void RequestMakeFriendApplyIgnore(int senderId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", senderId);
            // rt 2 marks ignoring; replies to both variants reach HandlerMakeFriendApplyResult.
            parameter.PutInt("rt", 2);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mfar", parameter));
        }

        public void HandlerMakeFriendApplyResult(ISFSObject response)
        {
            // Delegates the apply result without reading success.
            NetResponseHandler.HandlerMakeFriendApplyResult(response);
        }
        /// <summary>
        /// 获取系统赠送佣兵请求处理
        /// </summary>
        /// <param name="response"></param>
        public void HandleSystemPresentEmploy(ISFSObject response)
        {
            // Only the failure path acts, through the error callback; success has no follow-up in
            // this class.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 队长武器佩带
        /// </summary>
        /// <param name="playerWeaponId"></param>
        /// <param name="isHandPrimary"></param>
        public void RequestEquipmentWeaponToLeader(long playerWeaponId, bool isHandPrimary, int bagId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The member type is sent as an int under the key isLeader, and isHandPrimary maps
            // true to HAND_TYPE_MAIN and false to HAND_TYPE_ASSIST under handType.
            parameter.PutInt("isLeader", (int)MemberType.MEMBER_LEADER);
            parameter.PutLong("weaponId", playerWeaponId);
            parameter.PutInt("handType", isHandPrimary ? (int)HandType.HAND_TYPE_MAIN : (int)HandType.HAND_TYPE_ASSIST);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("equWeapon", parameter));
        }


        /// <summary>
        /// 佣兵武器佩带
        /// </summary>
        /// <param name="playerEmployId"></param>
        /// <param name="playerWeaponId"></param>
        public void RequestEquipmentWeaponToEmploy(long playerEmployId, long playerWeaponId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Same equWeapon command as the leader variant, but with MEMBER_EMPLOY in isLeader, an
            // empId field and no handType.
            parameter.PutInt("isLeader", (int)MemberType.MEMBER_EMPLOY);
            parameter.PutLong("weaponId", playerWeaponId);
            parameter.PutLong("empId", playerEmployId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("equWeapon", parameter));
        }


        public void HandleEquipmentWeapon(ISFSObject response)
        {
            // One handler serves both the leader and the employ equip requests; only failure is
            // acted on.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestSwitchWeapon()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // switchWeapon carries only the common identity fields.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("switchWeapon", parameter));
        }

        public void HandleSwitchWeapon(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 佣兵武装出战
        /// </summary>
        /// <param name="playerEmployerId"></param>
        /// <param name="fightCell"></param>
        public void RequestPlayerEmployInFightCell(long playerEmployerId, int fightCell)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // fightCell is the slot the employ enters; the exit variant below sends the same
            // command with cell 0.
            parameter.PutInt("type", 1); // 1 出战 0 退出
            parameter.PutLong("empId", playerEmployerId);
            parameter.PutInt("cell", fightCell);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("peioofc", parameter));
        }


        /// <summary>
        /// 佣兵武装退出战斗
        /// </summary>
        /// <param name="playerEmployerId"></param>
        public void RequestPlayerEmployOutFightCell(long playerEmployerId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Leaving a fight slot names no slot, so cell is fixed at 0 while the employ id still
            // identifies who leaves.
            parameter.PutInt("type", 0); // 1 出战 0 退出
            parameter.PutLong("empId", playerEmployerId);
            parameter.PutInt("cell", 0);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("peioofc", parameter));
        }

        /// <summary>
        /// 玩家武装出战处理
        /// </summary>
        /// <param name="response"></param>
        public void HandlePlayerEmployInOrOutFightCell(ISFSObject response)
        {
            // One handler serves both the enter and the exit variants of peioofc.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestWeaponCompound(int weaponFragmentId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Compounding sends only the fragment id with the common fields.
            parameter.PutInt("fragmentId", weaponFragmentId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("weaponCompound", parameter));
        }

        public void HandleWeaponCompound(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 玩家单次合成武器协议
        /// </summary>
        public void RequestComponentUpgrade(long playerWeaponId, int componentTypeId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);

            parameter.PutLong("weaponId", playerWeaponId);
            parameter.PutInt("type", componentTypeId);

            Connection.SendAndWaitResponse(new VelteviaNetRequest("componentUpgrade", parameter));
        }

        public void HandleComponentUpgrade(ISFSObject response)
        {
            // No error callback here; the flag is boxed and dispatched by name to
            // NetSupplement.ProcessHandler, and whatever is bound to
            // OnWeaponComponentUpgradeResponse there decides how failure is shown.
            var result = response.GetBool("success");
            NetSupplement.ProcessHandler("OnWeaponComponentUpgradeResponse", (object)result);
        }


        /// <summary>
        /// 玩家武器组件一键合成
        /// </summary>
        /// <param name="playerWeaponId"></param>
        /// <param name="componentTypeId"></param>
        public void RequestPlayerWeaponComponentOnekeyUpgrade(long playerWeaponId, int componentTypeId)
        {
            // Same weaponId and type fields as RequestComponentUpgrade; only the command name
            // wcomkup differs.
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutLong("weaponId", playerWeaponId);
            parameter.PutInt("type", componentTypeId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("wcomkup", parameter));
        }

        public void HandlePlayerWeaponComponentOneKeyUpgrade(ISFSObject response)
        {
            // Same pattern as the single upgrade: the flag is dispatched by name and no error
            // callback runs.
            var result = response.GetBool("success");
            NetSupplement.ProcessHandler("OnPlayerWeaponComponentOneKeyResponse", (object)result);
        }


        /// <summary>
        /// 队长防具升级
        /// </summary>
        /// <param name="defendTyeId"></param>
        public void RequestLeaderComponentUpgrade(int defendTyeId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // For the leader, isLeader is the bool true and userId is the player's own id, widened
            // from int to long by PutLong.
            parameter.PutBool("isLeader", true);
            parameter.PutLong("userId", NetResponseHandler.GetPlayerId);
            parameter.PutInt("defendId", defendTyeId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("defendUpgrade", parameter));
        }


        /// <summary>
        /// 佣兵防具升级
        /// </summary>
        /// <param name="playerEmployId"></param>
        /// <param name="defendTyeId"></param>
        public void RequestEmployComponentUpgrade(long playerEmployId, int defendTyeId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // For an employ, isLeader is false and userId carries the employ id instead of a
            // player id; the defendUpgrade command is the same.
            parameter.PutBool("isLeader", false);
            parameter.PutLong("userId", playerEmployId);
            parameter.PutInt("defendId", defendTyeId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("defendUpgrade", parameter));
        }

        public void HandleDefendUpgrade(ISFSObject response)
        {
            // The success flag is dispatched by name for both leader and employ upgrades, with no
            // error callback.
            NetSupplement.ProcessHandler("OnDefendUpgradeResponse", response.GetBool("success"));
        }

        /// <summary>
        /// 玩家一键合成队长
        /// </summary>
        /// <param name="defendTyeId"></param>
        public void RequestLeaderComponentOneKeyUpgrade(int defendTyeId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Mirrors RequestLeaderComponentUpgrade field for field, but on the pdfekup command.
            parameter.PutBool("isLeader", true);
            parameter.PutLong("userId", NetResponseHandler.GetPlayerId);
            parameter.PutInt("defendId", defendTyeId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pdfekup", parameter));
        }


        /// <summary>
        /// 玩家一键合成佣兵
        /// </summary>
        /// <param name="playerEmployId"></param>
        /// <param name="defendTyeId"></param>
        public void RequestEmployComponentOneKeyUpgrade(long playerEmployId, int defendTyeId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Mirrors RequestEmployComponentUpgrade field for field, but on the pdfekup command.
            parameter.PutBool("isLeader", false);
            parameter.PutLong("userId", playerEmployId);
            parameter.PutInt("defendId", defendTyeId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pdfekup", parameter));
        }

        public void HandleDefendOneKeyUpgrade(ISFSObject response)
        {
            // One-key defence results are dispatched by name in both outcomes, with no error
            // callback.
            NetSupplement.ProcessHandler("OnDefendOneKeyUpgradeResponse", response.GetBool("success"));

        }

        /// <summary>
        /// 玩家武器强化
        /// </summary>
        public void RequestPlayerWeaponUpgrade(long upgradePlayerWeaponId, List<long> usePlayerWeaponIdList, Dictionary<int, int> useWeaponExpCardDic)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Both consumption lists are optional: a null or empty input leaves its key out
            // entirely rather than sending an empty array.
            parameter.PutLong("playerWeaponId", upgradePlayerWeaponId);
            // 被消耗的装备ID列表
            if (usePlayerWeaponIdList != null && usePlayerWeaponIdList.Count > 0)
            {
                // weaponList holds the consumed weapon ids as longs in list order, so [501, 502]
                // becomes a two-element long array.
                ISFSArray usePlayerWeaponArray = new SFSArray();
                foreach (long playerWeaponId in usePlayerWeaponIdList)
                {
                    usePlayerWeaponArray.AddLong(playerWeaponId);
                }
                parameter.PutSFSArray("weaponList", usePlayerWeaponArray);
            }

            if (useWeaponExpCardDic != null && useWeaponExpCardDic.Count > 0)
            {
                // 消耗的卡片列表
                ISFSArray useWeaponExpCardArray = new SFSArray();
                // cardList holds one object per dictionary entry with cardId and num, in the
                // dictionary's enumeration order; {7: 3, 8: 1} becomes two objects, the first with
                // cardId 7 and num 3.
                foreach (int cardId in useWeaponExpCardDic.Keys)
                {
                    ISFSObject useCardObject = new SFSObject();
                    useCardObject.PutInt("cardId", cardId);
                    useCardObject.PutInt("num", useWeaponExpCardDic[cardId]);
                    useWeaponExpCardArray.AddSFSObject(useCardObject);
                }
                parameter.PutSFSArray("cardList", useWeaponExpCardArray);
            }
            Connection.SendAndWaitResponse(new VelteviaNetRequest("weaponUpgrade", parameter));
        }

        public void HandleWeaponUpgrade(ISFSObject response)
        {
            // The result is dispatched by name without an error callback.
            var result = response.GetBool("success");
            NetSupplement.ProcessHandler("OnWeaponUpgradeResponse", result);
        }
        /// <summary>
        /// 玩家品质提升
        /// </summary>
        public void RequestPlayerWeaponColorLevelUpgrade(long upgradePlayerWeaponId, List<long> usePlayerWeaponIdList, Dictionary<int, int> usedExtendMatDic)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Unlike the weapon upgrade, this request sends its lists as delimited strings rather
            // than SFS arrays, and each key is left out when its input is null or empty.
            parameter.PutLong("playerWeaponId", upgradePlayerWeaponId);
            // 被消耗的装备ID列表
            if (usePlayerWeaponIdList != null && usePlayerWeaponIdList.Count > 0)
            {
                StringBuilder WIds = new StringBuilder();
                foreach (long playerWeaponId in usePlayerWeaponIdList)
                {
                    // Each id is written followed by a comma and the final comma trimmed
                    // afterwards, so [101, 102] gives "101,102".
                    WIds.AppendFormat("{0},", playerWeaponId);
                }
                parameter.PutUtfString("wids", WIds.ToString().TrimEnd(','));
            }
            if (usedExtendMatDic != null && usedExtendMatDic.Count > 0)
            {
                StringBuilder Materials = new StringBuilder();

                foreach (int extendMaterialsId in usedExtendMatDic.Keys)
                {
                    // Each entry becomes a triple "type,id,count;" whose type is the int value of
                    // EMaterialsType.EMT_Material; after the last semicolon is trimmed, two
                    // entries give two triples separated by a single semicolon.
                    Materials.AppendFormat("{0},{1},{2};", (int)EMaterialsType.EMT_Material, extendMaterialsId,
                                usedExtendMatDic[extendMaterialsId]);
                }
                parameter.PutUtfString("exMat", Materials.ToString().TrimEnd(';'));
            }
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pclup", parameter));
        }


        public void HandlePlayerWeaponColorLevelUpgrade(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                // Failure raises the error callback first; the success flag is then dispatched
                // under OnWeaponUpgradeQualityResponse in both outcomes.
                OnResponseError(); ;
            }
            NetSupplement.ProcessHandler("OnWeaponUpgradeQualityResponse", (object)response.GetBool("success"));
        }

        /// <summary>
        /// 玩家武器升星
        /// </summary>
        /// <param name="upgradePlayerWeaponId"></param>
        /// <param name="usePlayerWeaponIdList"></param>
        public void RequestPlayerWeaponStarLevelUpgrade(long upgradePlayerWeaponId, List<long> usePlayerWeaponIdList)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Same optional weaponList encoding as RequestPlayerWeaponUpgrade, without any card
            // list.
            parameter.PutLong("playerWeaponId", upgradePlayerWeaponId);
            // 被消耗的装备ID列表
            if (usePlayerWeaponIdList != null && usePlayerWeaponIdList.Count > 0)
            {
                ISFSArray usePlayerWeaponArray = new SFSArray();
                foreach (long playerWeaponId in usePlayerWeaponIdList)
                {
                    usePlayerWeaponArray.AddLong(playerWeaponId);
                }
                parameter.PutSFSArray("weaponList", usePlayerWeaponArray);
            }

            Connection.SendAndWaitResponse(new VelteviaNetRequest("starLevelUpgrade", parameter));
        }

        public void HandlePlayerWeaponStarLevelUpgrade(ISFSObject response)
        {
            // Only failure is acted on, through the error callback.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 佣兵强化
        /// </summary>
        /// <param name="upgradePlayerEmployId"></param>
        /// <param name="useEmployExpCardDic"></param>
        public void RequestPlayerEmployUpgrade(long upgradePlayerEmployId, Dictionary<int, int> useEmployExpCardDic)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutLong("playerEmployId", upgradePlayerEmployId);
            // 消耗的卡片列表
            ISFSArray useEmployExpCardArray = new SFSArray();
            foreach (int cardId in useEmployExpCardDic.Keys)
            {
                ISFSObject useCardObject = new SFSObject();
                // One object per card id with its count, in the dictionary's enumeration order.
                useCardObject.PutInt("cardId", cardId);
                useCardObject.PutInt("num", useEmployExpCardDic[cardId]);
                useEmployExpCardArray.AddSFSObject(useCardObject);
            }
            parameter.PutSFSArray("cardList", useEmployExpCardArray);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("employUpgrade", parameter));
        }

        public void HandleEmployUpgrade(ISFSObject response)
        {
            var result = response.GetBool("success");
            if (result)
            {
            }
            else
            {
                // On failure the error callback fires first; MercenaryUpgrade is then notified
                // with the flag in both outcomes.
                OnResponseError();
            }

            NetSupplement.ProcessHandler("MercenaryUpgrade", response.GetBool("success"));

        }

        public void RequestPlayerEmployStarUpgrade(long upgradePlayerEmployId, List<long> usePlayerEmployId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutLong("playerEmployId", upgradePlayerEmployId);
            // 消耗的佣兵列表
            ISFSArray employArray = new SFSArray();
            foreach (long employId in usePlayerEmployId)
            {
                employArray.AddLong(employId);
            }
            parameter.PutSFSArray("employIds", employArray);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("employStarUpgrade", parameter));
        }

        public void HandleEmployStarUpgrade(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestBuyConsume(int consumeId, int buyNum)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Consumable id and count are sent as given.
            parameter.PutInt("id", consumeId);
            parameter.PutInt("num", buyNum);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("buyConsume", parameter));
        }

        public void HandleBuyConsumeInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }

            // BuyShopConsumption receives the flag after any error callback, so its listener runs
            // on success too.
            NetSupplement.ProcessHandler("BuyShopConsumption", response.GetBool("success"));
        }

        public void RequestBuyWeapon(int goodsId, int type)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // goodsId and type are sent as given.
            parameter.PutInt("goodsId", goodsId);
            parameter.PutInt("type", type);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("buyWeapon", parameter));
        }


        public void HandleBuyWeaponInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }

            // BuyShopWeapon is notified in both outcomes, after the error callback on failure.
            NetSupplement.ProcessHandler("BuyShopWeapon", response.GetBool("success"));
        }

        public void RequestBuyEmploy(int employId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the employ id is sent with the common fields.
            parameter.PutInt("empId", employId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("buyEmploy", parameter));
        }

        public void HandleBuyEmployInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }

            // BuyShopMercenary is notified in both outcomes, after the error callback on failure.
            NetSupplement.ProcessHandler("BuyShopMercenary", response.GetBool("success"));
        }

        /// <summary>
        /// 出售玩家物品
        /// </summary>
        /// <param name="id"></param>
        /// <param name="type"></param>
        /// <param name="num"></param>
        public void RequestSalePlayerItem(long id, MaterialsTypeEnum type, int num)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The item type enum is sent as its int value alongside the long item id and the
            // count.
            parameter.PutInt("type", (int)type);
            parameter.PutLong("id", id);
            parameter.PutInt("num", num);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("saleMateirals", parameter));
        }

        public void HandleSalePlayerMaterials(ISFSObject response)
        {
            // Only failure is acted on; a successful sale has no follow-up in this class.
            if (!response.GetBool("success"))
            {
                OnResponseError();
            }
        }

        public void RequestGetEmpInShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The employ, consumable, luck-draw and gift listing fetches use Send, whereas the
            // weapon listing uses SendAndWaitResponse.
            Connection.Send(new VelteviaNetRequest("empInShop", parameter));
        }

        public void HandleGetEmpInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // The listing is parsed only on success.
                NetResponseHandler.HandleGetEmpInShop(response);
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestGetConsumeInShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            Connection.Send(new VelteviaNetRequest("consumeInShop", parameter));
        }

        public void HandleGetConsumeInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                NetResponseHandler.HandleGetConsumeInShop(response);
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestGetWeaponInShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The weapon listing is the one shop fetch here sent with SendAndWaitResponse.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("weaponInShop", parameter));
        }

        public void HandleGetWeaponInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                NetResponseHandler.HandleGetWeaponInShop(response);
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestGetLuckDrawInShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            Connection.Send(new VelteviaNetRequest("ldInShop", parameter));
        }

        public void HandleGetLuckDrawInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                NetResponseHandler.HandleGetLuckDrawInShop(response);
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestGetShopGiftPackageInShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // gsgp carries only the common fields.
            Connection.Send(new VelteviaNetRequest("gsgp", parameter));
        }

        public void HandleGetShopGiftPackageInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                NetResponseHandler.HandleGetShopGiftPackageInShop(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 购买商店礼包
        /// </summary>
        /// <param name="giftId"></param>
        public void RequestPlayerBuyGiftPackage(int giftId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // id is the gift package to buy.
            parameter.PutInt("id", giftId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pbgps", parameter));
        }

        public void HandlePlayerBuyGiftPackage(ISFSObject response)
        {
            if (!response.GetBool("success"))
            {
                OnResponseError();
            }

            // BuyShopGift is notified in both outcomes, after the error callback on failure.
            NetSupplement.ProcessHandler("BuyShopGift", response.GetBool("success"));
        }

        /// <summary>
        /// 法术箱玩家是否免费一次
        /// </summary>
        /// <param name="type">商店类型 普通(1),高级(2)</param>
        /// <param name="isFree">是否是免费,否则是镶钻购买</param>
        public void RuestPlayerTeachTaskLuckDrawInShow(int type, bool isFree)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // fir true is the only field that sets this variant apart from
            // RequestPlayerFreeLuckDrawInShop, which sends on the same ldData command.
            parameter.PutBool("fir", true);
            parameter.PutInt("type", type);
            // isFree true is sent as the int value of OpenStatusEnum.Open and false as Unopen,
            // under the key free.
            if (isFree)
            {
                parameter.PutInt("free", (int)OpenStatusEnum.Open);
            }
            else
            {
                parameter.PutInt("free", (int)OpenStatusEnum.Unopen);
            }
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ldData", parameter));
        }

        /// <summary>
        /// 法术箱玩家是否免费一次
        /// </summary>
        /// <param name="type">商店类型 普通(1),高级(2)</param>
        /// <param name="isFree">是否是免费,否则是镶钻购买</param>
        public void RequestPlayerFreeLuckDrawInShop(int type, bool isFree)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("type", type);
            // Same free-flag mapping as the variant above, without the fir field.
            if (isFree)
            {
                parameter.PutInt("free", (int)OpenStatusEnum.Open);
            }
            else
            {
                parameter.PutInt("free", (int)OpenStatusEnum.Unopen);
            }
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ldData", parameter));
        }

        public void HandlePlayerLuckDrawInShop(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Draw results are parsed only on success; TreasureBox is then notified with the
                // flag in both outcomes.
                NetResponseHandler.HandlePlayerLuckDrawInShop(response);
            }
            else
            {
                OnResponseError();
            }
            NetSupplement.ProcessHandler("TreasureBox", response.GetBool("success"));

        }

        /// <summary>
        /// Private: in this class it is reached only from RequestPlayerTakeEveryDayReward, for task
        /// ids 19 and 20.
        /// </summary>
        private void RequestPlayerTakeSystemPresentBattery()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("tspBattery", parameter));
        }



        public void HandlePlayerTakeSystemPresentBattery(ISFSObject response)
        {
            // Only failure is acted on, through the error callback.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestPlayerExchangeBattery()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // exBattery carries only the common fields.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("exBattery", parameter));
        }


        public void HandlePlayerExchangeBattery(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }

            // BuyPower is notified with the flag in both outcomes, after the error callback on
            // failure.
            NetSupplement.ProcessHandler("BuyPower", response.GetBool("success"));
        }

        public void RequestPlayerEveryDaySignIn()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // isr false marks a normal sign-in; the repair variant below sends true on the same
            // peds command.
            parameter.PutBool("isr", false);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("peds", parameter));
        }

        public void RequestPlayerEveryDayRepairSignIn()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Same peds command with isr true; both replies arrive at HandlePlayerEveryDaySignIn.
            parameter.PutBool("isr", true);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("peds", parameter));
        }



        public void HandlePlayerEveryDaySignIn(ISFSObject response)
        {
            // Both sign-in variants are answered here and passed on without a success check.
            NetResponseHandler.HandlePlayerEveryDaySignIn(response);
        }

        public void RequestPlayerGetAccumulativeSignInMaterials(int days)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // days is sent as given to select the accumulated sign-in reward.
            parameter.PutInt("days", days);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pgasm", parameter));
        }

        public void HandlePlayerGetAccumulativeSignInMaterials(ISFSObject response)
        {
            NetResponseHandler.HandlePlayerGetAccumulativeSignInMaterials(response);
        }

        /// <summary>
        /// 数据入队列
        /// </summary>
        /// <param name="pvpType"></param>
        public void RequestSPvpMatch(int pvpType)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // This variant sends only type with the common fields.
            parameter.PutInt("type", pvpType);
            Connection.Send(new VelteviaNetRequest("pvpMatch", parameter));
        }

        public void RequestTeachPVPMatch()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The teaching match sends teach true and no type field.
            parameter.PutBool("teach", true);
            Connection.Send(new VelteviaNetRequest("pvpMatch", parameter));
        }

        public void RequestAIPVEMatch()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // This variant sends match true and no type field; every matching variant shares
            // pvpMatch and its replies reach HandlePvpMatch.
            parameter.PutBool("match", true);
            Connection.Send(new VelteviaNetRequest("pvpMatch", parameter));
        }

        /// <summary>
        ///  最新的
        /// </summary>
        /// <param name="pvpType"></param>
        /// <param name="roomId"></param>
        /// <param name="memberDic"></param>
        public void RequestPVPMatchWithType(int pvpType, int roomId, Dictionary<int, MemberModel> memberDic)
        {
            ISFSObject parameter = new SFSObject();
            // One object per member with only its PlayerID, under the key fPlayeyId as spelled;
            // two members give an array of two objects, an empty dictionary an empty arr. The
            // dictionary must be non-null since its values are enumerated directly.
            ISFSArray friendArray = new SFSArray();
            foreach (MemberModel m in memberDic.Values)
            {
                ISFSObject obj = new SFSObject();
                obj.PutInt("fPlayeyId", m.PlayerID);
                friendArray.AddSFSObject(obj);
            }
            AddCommonParaToRequest(parameter);
            parameter.PutInt("roomId", roomId);
            parameter.PutSFSArray("arr", friendArray);
            parameter.PutInt("type", pvpType);
            Connection.Send(new VelteviaNetRequest("pvpMatch", parameter));
        }

        /// <summary>
        /// 邀请好友组队
        /// </summary>
        /// <param name="friendId"></param>
        public void RequestPvp2To2HaveFriendMatch(int friendId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Fixed ROOM_PV2_LOCAL type with the invited friend's id in fPlayeyId, the same key
            // the room variant uses for each member.
            parameter.PutInt("type", (int)RoomType.ROOM_PV2_LOCAL);
            parameter.PutInt("fPlayeyId", friendId);

            Connection.Send(new VelteviaNetRequest("pvpMatch", parameter));
        }

        /// <summary>
        /// 退出Pvp匹配
        /// </summary>
        public void RequestExitPvpMatch()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The constructor registers no handler for ePvpMatch, so this class receives no reply
            // to leaving the queue.
            Connection.Send(new VelteviaNetRequest("ePvpMatch", parameter));
        }

        public void HandlePvpMatch(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Match data is parsed only on success.
                NetResponseHandler.HandlePvpMatch(response);
            }
            else
            {
                OnResponseError();
            }
        }


        public void RequestPvpOver(int gradeScore, int rankScroe, int killNum, int[] idArr, int useConsumeNum, int roomType,bool IsWin)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // cn carries useConsumeNum, gs gradeScore, rs rankScroe and kn killNum; idArr is sent
            // as an int array, and roomType and IsWin as given.
            parameter.PutInt("cn", useConsumeNum);
            parameter.PutIntArray("idArr", idArr);
            parameter.PutInt("gs", gradeScore);
            parameter.PutInt("rs", rankScroe);
            parameter.PutInt("kn", killNum);
            parameter.PutInt("roomType", roomType);
            parameter.PutBool("IsWin", IsWin);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pOver", parameter));
        }

        public void HandlePvpOver(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // The match report reply is parsed by HandlePvpMatchOver only on success.
                NetResponseHandler.HandlePvpMatchOver(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 获取排名信息
        /// </summary>
        public void RequestGetPlayerGradeScoreRanking()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Ranking fetch with only the common fields.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ggsr", parameter));
        }

        /// <summary>
        /// 处理排名信息
        /// </summary>
        /// <param name="response"></param>
        public void HandlePlayerGradeScoreRanking(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Ranking data is parsed only on success.
                NetResponseHandler.HandlePlayerGradeScoreRanking(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// pvp + 挑战日商店
        /// </summary>
        public void RequestGetPvpDayShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // type 1 selects the PVP day shop; the method below sends type 2 for the challenge day
            // shop on the same gpcds command.
            parameter.PutInt("type", 1);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpcds", parameter));
        }
        public void RequestGetChallengeDayShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("type", 2);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpcds", parameter));
        }

        public void HandleGetPvpOrChallengeDayShopRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Day shop data of either kind is parsed by the same method only on success.
                NetResponseHandler.HandleGetPvpOrChallengeDayShopRequest(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 重置PVP + 挑战日商品
        /// </summary>
        public void RequestPlayerRefershPvpDayShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Refresh uses type 1 for the PVP day shop and type 2 below for the challenge day
            // shop, on prpcds.
            parameter.PutInt("type", 1);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("prpcds", parameter));
        }

        public void RequestPlayerRefershChallengeDayShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("type", 2);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("prpcds", parameter));
        }


        public void HandlePlayerRefershPvpOrChallengeDayShopRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // A refresh reply goes through the same parser as a plain day-shop fetch.
                NetResponseHandler.HandleGetPvpOrChallengeDayShopRequest(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// Pvp或者挑战商店信息数据
        /// </summary>
        public void RequestGetPvpShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // gpcs with type 1 for the PVP shop; the method below sends type 2 for the challenge
            // shop.
            parameter.PutInt("type", 1);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpcs", parameter));
        }

        public void RequestGetChallengeShop()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("type", 2);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpcs", parameter));
        }

        public void HandleGetPvpOrChallengeShopRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Shop data is parsed only on success.
                NetResponseHandler.HandleGetPvpOrChallengeShopRequest(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 购买PVP或者挑战商店协议
        /// </summary>
        public void RequestPlayerBuyPvpShopMaterials(int materialsTypeId, int materialsId, int buyNum)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // type 1 selects the PVP shop; mType, mId and num carry materialsTypeId, materialsId
            // and buyNum.
            parameter.PutInt("type", 1);
            parameter.PutInt("mType", materialsTypeId);
            parameter.PutInt("mId", materialsId);
            parameter.PutInt("num", buyNum);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("bgpcs", parameter));
        }

        public void RequestPlayerBuyChallengeShopMaterials(int materialsTypeId, int materialsId, int buyNum)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Same fields with type 2 for the challenge shop.
            parameter.PutInt("type", 2);
            parameter.PutInt("mType", materialsTypeId);
            parameter.PutInt("mId", materialsId);
            parameter.PutInt("num", buyNum);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("bgpcs", parameter));
        }

        public void HandlePlayerBuyPvpChallengeShopRequest(ISFSObject response)
        {
            // Only failure is acted on, for purchases from either shop.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 购买PVP或者挑战日常商店协议
        /// </summary>
        public void RequestPlayerBuyPvpDayShopMaterials(int materialsTypeId, int materialsId, int cell)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Day shop purchases send cell instead of a count, with type 1 for PVP and type 2
            // below for challenge.
            parameter.PutInt("type", 1);
            parameter.PutInt("mType", materialsTypeId);
            parameter.PutInt("mId", materialsId);
            parameter.PutInt("cell", cell);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("bgpcds", parameter));
        }
        public void RequestPlayerBuyChallengeDayShopMaterials(int materialsTypeId, int materialsId, int cell)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("type", 2);
            parameter.PutInt("mType", materialsTypeId);
            parameter.PutInt("mId", materialsId);
            parameter.PutInt("cell", cell);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("bgpcds", parameter));
        }

        public void HandlePlayerBuyPvpChallengeDayShopRequest(ISFSObject response)
        {
            // Only failure is acted on, for day-shop purchases of either kind.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// pve 关卡准备购买道具
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="section"></param>
        /// <param name="isSpecial"></param>
        /// <param name="hardType"></param>
        /// <param name="consumeId"></param>
        /// <param name="buyNum"></param>
        public void RequestPlayerSectionPrepareBuyProp(int chapter, int section, bool isSpecial, int hardType, int consumeId, int buyNum, int fightType)
        {
            // Section ids join chapter, section, hardType and a special-flag digit as text and
            // parse the result: chapter 3, section 12, hardType 2 and special true give "31221",
            // i.e. 31221. A joined string beyond int range makes int.Parse throw
            // OverflowException.
            int sectionId = int.Parse(string.Format("{0}{1}{2}{3}", chapter, section, hardType, isSpecial ? 1 : 0));
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // fightType is sent under sType and consumeId under propId.
            parameter.PutInt("sType", fightType);
            parameter.PutInt("sId", sectionId);
            parameter.PutInt("propId", consumeId);
            parameter.PutInt("buyNum", buyNum);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pspbp", parameter));
        }

        public void HandlePlayerSectionPrepareBuyPropRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestPlayerSectionPrepareBuyBuffer(int chapter, int section, int sectionType, bool isSpecial, int hardType, int bufferId, string bufferPropId)
        {
            // Same section id composition as above; buyNum is fixed at 1 and pIdList is the
            // caller's string passed through unchanged.
            int sectionId = int.Parse(string.Format("{0}{1}{2}{3}", chapter, section, hardType, isSpecial ? 1 : 0));
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sType", sectionType);
            parameter.PutInt("sId", sectionId);
            parameter.PutInt("bufferId", bufferId);
            parameter.PutInt("buyNum", 1);
            parameter.PutUtfString("pIdList", bufferPropId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pspbb", parameter));
        }

        public void HandlePlayerSecitonPrepareBuyBufferRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
            // Unlike most dispatches here, NetSupplement receives the whole reply object rather
            // than just the flag, after any error callback.
            NetSupplement.ProcessHandler("HandlePlayerSecitonPrepareBuyBufferRequest", response);
        }

        /// <summary>
        /// 进入战斗关卡ok
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="section"></param>
        /// <param name="isSpecial"></param>
        /// <param name="hardType"></param>
        public void RequestPlayerEnterIntoSection(int chapter, int section, bool isSpecial, int hardType)
        {
            // Same section id composition; fId 0 marks entry without a helping friend.
            int sectionId = int.Parse(string.Format("{0}{1}{2}{3}", chapter, section, hardType, isSpecial ? 1 : 0));
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            parameter.PutInt("fId", 0);
            // This variant uses SendAndWaitResponse, whereas the friend variant below uses Send;
            // both send on peist.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("peist", parameter));
        }

        public void RequestPlayerEnterIntoSectionHaveFriend(int chapter, int section, bool isSpecial, int hardType, int helpFightFriendId)
        {
            int sectionId = int.Parse(string.Format("{0}{1}{2}{3}", chapter, section, hardType, isSpecial ? 1 : 0));
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            // The helping friend's id replaces the 0 sent by the solo variant.
            parameter.PutInt("fId", helpFightFriendId);
            Connection.Send(new VelteviaNetRequest("peist", parameter));
        }

        public void HandlePlayerEnterIntoSectionTwoRequest(ISFSObject response)
        {
            // Entry replies from both variants are passed on without a success check.
            NetResponseHandler.HandlePlayerEnterIntoSectionTwoRequest(response);
        }

        private void BuildSectionOverRequest(int chapter, int section, bool isSpecial, int hardType, int passType, List<int> overTaskIds)
        {
            // Collects finished task ids into a comma list and also sends their count as starNum:
            // [2, 5, 7] gives ids "2,5,7" and starNum 3, and an empty list gives "" and 0. The
            // list must be non-null.
            StringBuilder taskIdsSb = new StringBuilder();
            foreach (int overTaskId in overTaskIds)
            {
                taskIdsSb.AppendFormat("{0},", overTaskId);
            }
            int sectionId = int.Parse(string.Format("{0}{1}{2}{3}", chapter, section, hardType, isSpecial ? 1 : 0));
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            // passType goes under result; the only caller in this class passes 1.
            parameter.PutInt("result", passType);
            parameter.PutInt("starNum", overTaskIds.Count);
            parameter.PutUtfString("ids", taskIdsSb.ToString().TrimEnd(','));
            Connection.Send(new VelteviaNetRequest("psot", parameter));
        }

        public void RequestPlayerSectionSuccessOver(int chapter, int section, bool isSpecial, int hardType, List<int> overTaksIds)
        {
            // Success report: passType 1 with the finished task ids.
            BuildSectionOverRequest(chapter, section, isSpecial, hardType, 1, overTaksIds);
        }

        public void HandlePlayerSectionOverRequest(ISFSObject response)
        {
            // Section end replies are passed on without a success check.
            NetResponseHandler.HandlePlayerSectionOverRequest(response);
        }

        public void RequestPlayerInSectionFightUseConsume(int comsumeId, int useNum, int type)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Neither pisfuc here nor pisfub below has a handler registered in the constructor.
            parameter.PutInt("pId", comsumeId);
            parameter.PutInt("useNum", useNum);
            parameter.PutInt("type", type);
            Connection.Send(new VelteviaNetRequest("pisfuc", parameter));
        }

        public void RequestPlayerInSectionFightUseBuffer(int bufferId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("bId", bufferId);
            // One buffer use per request: useNum is fixed at 1.
            parameter.PutInt("useNum", 1);
            Connection.Send(new VelteviaNetRequest("pisfub", parameter));
        }

        /// <summary>
        /// 玩家扫荡
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="section"></param>
        /// <param name="isSpecial"></param>
        /// <param name="hardType"></param>
        /// <param name="mopupNum"></param>
        public void RequestPlayerMopUpSection(int chapter, int section, bool isSpecial, int hardType, int mopupNum)
        {
            // Same section id composition; num is the mop-up count as given.
            int sectionId = int.Parse(string.Format("{0}{1}{2}{3}", chapter, section, hardType, isSpecial ? 1 : 0));
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            parameter.PutInt("num", mopupNum);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pmus", parameter));
        }

        public void HandlePlayerMopUpSectionRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Mop-up results are parsed only on success.
                NetResponseHandler.HandlePlayerMopUpSectionRequest(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 玩家购买pve挑战次数
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="section"></param>
        /// <param name="isSpecial"></param>
        /// <param name="hardType"></param>
        public void RequestPlayerBuyPveSectionChallengeNum(int chapter, int section, bool isSpecial, int hardType)
        {
            // Same section id composition; only the id is sent.
            int sectionId = int.Parse(string.Format("{0}{1}{2}{3}", chapter, section, hardType, isSpecial ? 1 : 0));
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pbpscn", parameter));
        }

        public void HandlePlayerBuyPveSectionChallengeNumRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 玩家购买用户末连续次数=》长老的挑战次数
        /// </summary>
        public void RequestPlayerBuyPveSectionChallengeRecord()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpbpscr", parameter));
        }

        public void HandletPlayerBuyPveSectionChallengeRecordRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // The record is parsed only on success.
                NetResponseHandler.HandletPlayerBuyPveSectionChallengeRecordRequest(response);
            }
            else
            {
                OnResponseError(); ;
            }
        }

        /// <summary>
        /// 进入生存副本
        /// </summary>
        /// <param name="sectionId"></param>
        public void RequestPlayerEnterIntoChallengeSection(int sectionId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Challenge section ids are passed in ready-made rather than composed from chapter
            // fields.
            parameter.PutInt("sId", sectionId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("peics", parameter)); ;
        }

        public void HandlePlayerEnterIntoChallengeSectionRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Entry data is parsed only on success.
                NetResponseHandler.HandlePlayerEnterIntoChallengeSectionRequest(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 奖励关完成
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="sectionScore"></param>
        public void RequestPlayerPreChallengeSectionOver(int sectionId, int sectionScore)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // sId and score are sent as given.
            parameter.PutInt("sId", sectionId);
            parameter.PutInt("score", sectionScore);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ppcso", parameter));
        }

        public void HandlePlayerPreChallengeSectionOverRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {

            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestPlayerRewardSectionOver(int sectionId, int sectionScore)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            parameter.PutInt("score", sectionScore);
            // The constructor registers no handler for prso.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("prso", parameter));
        }


        public void RequestPlayerOverChallengeSection(int sectionId, int sectionScore)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            parameter.PutInt("score", sectionScore);
            // Same sId and score fields as the pre-challenge finish, on pocs.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pocs", parameter));
        }

        public void HandlePlayerOverChallengeSectionRequest(ISFSObject response)
        {
            // Only failure is acted on, through the error callback.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 玩家购买生存插关生命次数
        /// </summary>
        public void RequestPlayerBuyChallengeSectionLife()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pbcsl", parameter));
        }

        public void HandlePlayerBuyChallengeSectionLifeRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 兑换玩家钻石
        /// </summary>
        public void RequestPlayerDeamondExchangeMoneyRequest()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pdem", parameter));
        }

        public void HandlePlayerDeamondExchangeMoneyRequest(ISFSObject response)
        {
            // The exchange reply goes to a NetResponseHandler method named for the exchange
            // record, without a success check.
            NetResponseHandler.HandleGetPlayerExchangeMoneyRcordRequest(response);
        }

        /// <summary>
        /// 获取玩家当前每日任务数据
        /// </summary>
        public void RequestPlayerEveryDayTaskRecord()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpedtr", parameter));
        }

        public void HandleGetPlayerEveryDayTaskRecordRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // The task record is parsed only on success.
                NetResponseHandler.HandleGetPlayerEveryDayTaskRecordRequest(response);
            }
            else
            {
                OnResponseError();
            }
        }

        /// <summary>
        /// 领取每日任务奖励协议
        /// </summary>
        /// <param name="taskId"></param>
        public void RequestPlayerTakeEveryDayReward(int taskId)
        {
            // Task ids 19 and 20 are sent as the tspBattery request instead of ptedtr, so their
            // reply arrives at HandlePlayerTakeSystemPresentBattery rather than
            // HandlePlayerTakeEveryDayRewardRequest.
            if (taskId == 19 || taskId == 20)
            {
                RequestPlayerTakeSystemPresentBattery();
            }
            else
            {
                ISFSObject parameter = new SFSObject();
                AddCommonParaToRequest(parameter);
                // Every other task id is claimed through ptedtr under tId.
                parameter.PutInt("tId", taskId);
                Connection.SendAndWaitResponse(new VelteviaNetRequest("ptedtr", parameter));
            }
        }

        public void HandlePlayerTakeEveryDayRewardRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {

            }
            else
            {
            }
        }


        /// <summary>
        /// 领取邮箱物品
        /// </summary>
        /// <param name="mailId"></param>
        public void RequestePlayerTakeMailMaterials(long mailId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The mail id is a long.
            parameter.PutLong("id", mailId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ptmm", parameter));
        }

        public void HandlePlayerTakeMailMaterialsRequest(ISFSObject response)
        {
            // The reply is passed on without a success check.
            NetResponseHandler.HandlePlayerTakeMailMaterialsRequest(response);
        }

        /// <summary>
        /// 领取邮箱中的物品
        /// </summary>
        /// <param name="isSystemMail"></param>
        public void RequestePlayerOneKeyTakeMail(bool isSystemMail)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // isSys chooses which kind of mail is taken in one go.
            parameter.PutBool("isSys", isSystemMail);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("potmm", parameter));
        }

        public void HandlePlayerOneKeyTakeMailRequest(ISFSObject response)
        {
            // The reply is passed on without a success check.
            NetResponseHandler.HandlePlayerOneKeyTakeMailRequest(response);
        }

        /// <summary>
        /// 服务器推送邮箱
        /// </summary>
        /// <param name="response"></param>
        public void HandleNewMailToPlayerRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // A pushed mail is parsed only when success is set; a failed push is ignored
                // without the error callback.
                NetResponseHandler.HandleNewMailToPlayerRequest(response);
            }
            else
            {
            }
        }

        /// <summary>
        /// 服务器推送消息请求处理
        /// </summary>
        /// <param name="response"></param>
        public void HandleNewRealTimeMsg(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleNewRealTimeMsg(response);
        }

        /// <summary>
        /// 删除指定好友
        /// </summary>
        /// <param name="friendId"></param>
        public void RequestePlayerDeleteFriend(int friendId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // fId is the friend to delete.
            parameter.PutInt("fId", friendId);

            Connection.SendAndWaitResponse(new VelteviaNetRequest("pdf", parameter));
        }

        public void HandlePlayerDeleteFriend(ISFSObject response)
        {
            // The reply is passed on without a success check.
            NetResponseHandler.HandlePlayerDeleteFriend(response);
        }

        /// <summary>
        /// 获取在线好友列表
        /// </summary>
        /// <param name="roomType"></param>
        public void RequestGetOnLineFriendList(int roomType)
        {
            ISFSObject parameter = new SFSObject();
            // roomType is put before the common fields; the keys differ, so the order of puts does
            // not change what is sent.
            parameter.PutInt("roomType", roomType);
            AddCommonParaToRequest(parameter);

            Connection.SendAndWaitResponse(new VelteviaNetRequest("ufosr", parameter));
        }

        public void HandleGetOnLineFriendList(ISFSObject response)
        {
            // The friend list reply is passed on without a success check.
            NetResponseHandler.HandleGetOnLineFriendList(response);
        }
        /// <summary>
        /// 处理好友被删除的消息
        /// </summary>
        /// <param name="response"></param>
        public void HandleFriendDeletSelfMsg(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleFriendDeletSelfMsg(response);
        }

        /// <summary>
        /// 赠送体力
        /// </summary>
        /// <param name="friendId"></param>
        public void RequestePresentBatteryToFriend(int friendId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // fId is the friend receiving the battery.
            parameter.PutInt("fId", friendId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pbtf", parameter));
        }

        public void HandlePresentBatteryTofriend(ISFSObject response)
        {
            // The reply is passed on without a success check.
            NetResponseHandler.HandlePresentBatteryTofriend(response);
        }

        /// <summary>
        /// 客户端通知的连接
        /// </summary>
        public void RequestNotices()
        {
            ISFSObject parameter = new SFSObject();
            // Requires DataControlCenter's ServerList to have a current server; its id is the only
            // field sent, without the common fields.
            parameter.PutInt("serverId", MonoSingleton<DataControlCenter>.Instance.ServerList.CurrentServer.ServerId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("getNotices", parameter));
        }

        private void HandleGetNotices(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Notices are parsed only on success.
                NetResponseHandler.HandlerGetNotices(response);
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestCheckVersion(int mainVersion, int childVersion)
        {
            ISFSObject parameter = new SFSObject();
            // The version check sends only the two version numbers and no identity fields.
            parameter.PutInt("mainVersion", mainVersion);
            parameter.PutInt("childVersion", childVersion);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("checkVersion", parameter));
        }

        public void HandleCheckVersion(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                // Version data is parsed only on success.
                NetResponseHandler.HandlerTestVersionData(response);
            }
            else
            {
                OnResponseError();
            }
        }

        public void RequestChangeVersion(int mainVersion, int childVersion, string downloadAddr)
        {
            ISFSObject parameter = new SFSObject();
            // Sends the two version numbers and the download address string, without identity
            // fields.
            parameter.PutInt("mainVersion", mainVersion);
            parameter.PutInt("childVersion", childVersion);
            parameter.PutUtfString("downloadAddress", downloadAddr);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("changeVersion", parameter));
        }

        public void HandleChangeVersion(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                bool isUpgrade = response.GetBool("upgrade");
            }
            else
            {
                // Only failure reaches the error callback.
                OnResponseError();
            }
        }


        /// <summary>
        /// 获取闯关等级排行榜
        /// </summary>
        public void RequestGetPlayerUserLevelRank()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Ranking fetches carry only the common fields; the five ranking requests differ only
            // in command name.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gplrd", parameter));
        }

        private void HandleGetPlayerUserLevelRank(ISFSObject response)
        {
            // Passed on without a success check, as with every ranking handler here.
            NetResponseHandler.HandleGetPlayerUserLevelRank(response);
        }

        /// <summary>
        /// 获取生存模式排行榜
        /// </summary>
        public void RequestGetChallengeScoreLevelRank()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Same shape as the other ranking fetches, on gcsrd.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gcsrd", parameter));
        }

        private void HandleGetChallengeScoreLevelRank(ISFSObject response)
        {
            NetResponseHandler.HandleGetChallengeScoreLevelRank(response);
        }

        /// <summary>
        /// 获取pvp模式排行榜
        /// </summary>
        public void RequestGetPvpGradeScoreLevelRank()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Same shape, on gpgsrd.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpgsrd", parameter));
        }

        private void HandleGetPvpGradeScoreLevelRank(ISFSObject response)
        {
            NetResponseHandler.HandleGetPvpGradeScoreLevelRank(response);
        }

        /// <summary>
        /// 获取战斗力排行榜
        /// </summary>
        public void RequestGetPlayerFightPowerRank()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Same shape, on gpfprd.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpfprd", parameter));
        }

        private void HandleGetPlayerFightPowerRank(ISFSObject response)
        {
            NetResponseHandler.HandleGetPlayerFightPowerRank(response);
        }

        /// <summary>
        /// 获取火力排行榜
        /// </summary>
        public void RequestGetPlayerFirePowerRank()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Same shape, on gpfiprd.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gpfiprd", parameter));
        }

        private void HandleGetPlayerFirePowerRank(ISFSObject response)
        {
            NetResponseHandler.HandleGetPlayerFirePowerRank(response);
        }

        public void RequestSaveNewPlayerTeachGuideRecord(int taskId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // ty 1 records a teaching-guide step with the task id under tId; the method below
            // sends ty 2 with a function id under the same key.
            parameter.PutInt("ty", 1);
            parameter.PutInt("tId", taskId);
            Connection.Send(new VelteviaNetRequest("snpgr", parameter));
        }
        public void RequestSavePlayerFunOpenRecord(int funId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // ty 2 with funId under tId; both record requests use Send on snpgr.
            parameter.PutInt("ty", 2);
            parameter.PutInt("tId", funId);
            Connection.Send(new VelteviaNetRequest("snpgr", parameter));
        }


        private void HandleSaveNewPlayerGuideRecordResponse(ISFSObject response)
        {

            // Only failure is acted on, for either record kind.
            if (response.GetBool("success"))
            {
            }
            else
            {
                OnResponseError();

            }
        }

        /// <summary>
        /// 兑换码
        /// </summary>
        /// <param name="redeemCode"></param>
        public void RequestPlayerRedeemcodeExchangeMaterials(string redeemCode)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The redeem code is sent under rc as given.
            parameter.PutUtfString("rc", redeemCode);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("prem", parameter));
        }

        private void HandlePlayerRedeemcodeExchangeMaterialsResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandelRedeemKeyExchange(response);
        }

        /// <summary>
        /// 领取登入活动礼包
        /// </summary>
        /// <param name="day"></param>
        public void RequestPlayerTotalLoginActivityReward(int day)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // day is sent as given.
            parameter.PutInt("day", day);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ptlar", parameter));
        }

        private void HandlePlayerTotalLoginActivityRewardResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandlePlayerGetTotalLoginReward(response);
        }

        /// <summary>
        /// 玩家登入活動数据
        /// </summary>
        public void RequestPlayerTotalLoginActivity()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ptla", parameter));
        }

        private void HandlePlayerTotalLoginActivityResponse(ISFSObject response)
        {
            NetResponseHandler.HandlePlayerGetTotalLogin(response);
        }

        /// <summary>
        /// 榮譽星星領獎協議
        /// </summary>
        /// <param name="chapter"></param>
        /// <param name="hardType"></param>
        /// <param name="awardType"></param>
        public void RequestPlayerTakePveStarNumReward(int chapter, int hardType, int awardType)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // ch, ht and at carry chapter, hardType and awardType.
            parameter.PutInt("ch", chapter);
            parameter.PutInt("ht", hardType);
            parameter.PutInt("at", awardType);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ptpca", parameter));
        }

        private void HandlePlayerTakePveStarNumAwardResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandlePlayerTakePveStarNumAwardResponse(response);
        }


        /// <summary>
        /// 获取玩家當前任務
        /// </summary>
        public void RequestGetPlayerMissionList()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Mission list fetch with only the common fields, sent with Send.
            Connection.Send(new VelteviaNetRequest("gptr", parameter));
        }

        private void HandleGetPlayerMissionListResponse(ISFSObject response)
        {
            NetResponseHandler.HandleGetPlayerMissionListResponse(response);
        }

        /// <summary>
        /// 領取首充物品協議
        /// </summary>
        public void RequestTakePlayerFirstChargeGift()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields, sent with Send.
            Connection.Send(new VelteviaNetRequest("gfrg", parameter));
        }
        private void HandleTakePlayerFirstChargeGiftResponse(ISFSObject response)
        {
            NetResponseHandler.HandleTakePlayerFirstChargeGiftResponse(response);
        }

        public void RequestGetSPAReward()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields, sent with Send.
            Connection.Send(new VelteviaNetRequest("ptsgr", parameter));
        }

        private void HandleRequestGetSPARewardResponse(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetSPARewardResponse(response);
        }

        public void RequestGetPlayerMissionReward(int missionid)
        {
            ISFSObject parameter = new SFSObject();
            // taskId is put before the common fields; the keys differ, so the order does not
            // matter.
            parameter.PutInt("taskId", missionid);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ptftr", parameter));
        }

        private void HandleGetPlayerMissionRewardResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleGetPlayerMissionRewardResponse(response);
        }

        /// <summary>
        /// 切换装备栏
        /// </summary>
        public void RequestSwitchCurrentBag(int newBagId)
        {
            ISFSObject parameter = new SFSObject();
            // newBagId is the bag to switch to.
            parameter.PutInt("newBagId", newBagId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("scb", parameter));
        }

        private void HandleSwitchCurrentBagResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleSwitchCurrentBagResponse(response);
        }

        /// <summary>
        /// 切换装备栏中的武器
        /// </summary>

        public void RequestSwitchCurrentWeapon(int newBagId, int type, long weaponid)
        {
            ISFSObject parameter = new SFSObject();
            // bagId is newBagId, and the type argument is sent under cell while the type key
            // itself is fixed at 1, as is number.
            parameter.PutInt("bagId", newBagId);
            parameter.PutInt("number", 1);
            parameter.PutInt("cell", type);
            parameter.PutInt("type", 1);

            // The weapon id is a long.
            parameter.PutLong("id", weaponid);
            AddCommonParaToRequest(parameter);
            Connection.Send(new VelteviaNetRequest("scw", parameter));
        }

        private void HandleSwitchCurrentWeaponResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleSwitchCurrentWeaponResponse(response);
        }

        /// <summary>
        ///  获取集字活动数据
        /// </summary>
        public void GetCollWordActivityData()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pgcwa", parameter));
        }

        public void HandleGetCollWordActivityData(ISFSObject response)
        {
            NetResponseHandler.HandleGetCollWordActivityResponse(response);
        }

        /// <summary>
        /// 领取礽子组合奖励
        /// </summary>
        public void TakeCollWordReword(int id)
        {
            ISFSObject parameter = new SFSObject();
            // The reward id goes under serials.
            parameter.PutInt("serials", id);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pgcwar", parameter));
        }

        public void HandleTakeCollWordReword(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleTakeCollWordRewordResponse(response);
        }


        /// <summary>
        /// 领取钻石充值殒奖励
        /// </summary>
        /// <param name="chargeNumber"></param>
        public void RequestPlayerDimondChargeReward(int chargeNumber)
        {
            ISFSObject parameter = new SFSObject();
            // The charge number goes under rNum.
            parameter.PutInt("rNum", chargeNumber);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pdr", parameter));
        }

        private void HandlePlayerDimondChargeResponse(ISFSObject response)
        {
            NetResponseHandler.HandlePlayerDimondChargeResponse(response);
        }


        /// <summary>
        /// 获取钻石计费VIP等级列表
        /// </summary>
        public void RequestGetVIPDiamondChargeList()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gvdcl", parameter));
        }

        private void HandleGetVIPDiamondChargeListResponse(ISFSObject response)
        {
            NetResponseHandler.HandleGetVIPDiamondChargeListResponse(response);
        }

        /// <summary>
        /// 玩家获取VIP礼包列表
        /// </summary>
        public void RequestPlayerVIPGiftBagList()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("vlrl", parameter));
        }

        private void HandlePlayerVIPGiftListResponse(ISFSObject response)
        {
            NetResponseHandler.HandleGetPlayerVIPGiftListResponse(response);
        }

        /// <summary>
        /// 玩家获取VIP礼包信
        /// </summary>
        public void RequestPlayerVIPGiftBag(int giftid)
        {
            ISFSObject parameter = new SFSObject();
            // The gift id goes under vlNum.
            parameter.PutInt("vlNum", giftid);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("vlrt", parameter));
        }

        private void HandlePlayerVIPGiftResponse(ISFSObject response)
        {
            NetResponseHandler.HandleGetPlayerVIPGiftBagResponse(response);
        }

        public void RequestCustomerServiceInfo()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent, on si.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("si", parameter));
        }

        public void HandleGetCustomerServiceInfo(ISFSObject response)
        {
            NetResponseHandler.HandleGetCustomerServiceInfoResponse(response);
        }

        public void HandleGetFriendPVPInviteResponse(ISFSObject response)
        {
            // Received without a matching Request method here; passed on without a success check.
            NetResponseHandler.HandleGetFriendPVPInviteResponse(response);
        }

        public void HandleReadyStatuschangeResponse(ISFSObject response)
        {
            // Received without a matching Request method here; passed on unchanged.
            NetResponseHandler.HandleReadyStatuschangeResponse(response);
        }

        /// <summary>
        /// pvp建房，类型，关卡id
        /// </summary>
        /// <param name="type"></param>
        /// <param name="sectionId"></param>
        public void RequestCreatePVPRoom(int type, int sectionId)
        {
            ISFSObject parameter = new SFSObject();
            // pvpType and sectionId are sent with the common fields.
            parameter.PutInt("pvpType", type);
            parameter.PutInt("sectionId", sectionId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pbrr", parameter));
        }
        public void HandleCreatePVPRoomResponse(ISFSObject response)
        {
            // The room reply is passed on without a success check.
            NetResponseHandler.HandleCreatePVPRoomResponse(response);
        }

        public void RequestInviteFriendToPVP(int roomId, int playerID, int friendID, int pvpType, int skin, int firePower)
        {
            ISFSObject parameter = new SFSObject();
            // fPlayerId is the invited friend, and firePower travels under fp.
            parameter.PutInt("roomId", roomId);
            parameter.PutInt("playerId", playerID);
            parameter.PutInt("fPlayerId", friendID);
            parameter.PutInt("pvpType", pvpType);
            parameter.PutInt("skin", skin);
            parameter.PutInt("fp", firePower);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("p2fi", parameter));
        }

        public void HandleRequestInviteFriendToPVPResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleRequestInviteFriendToPVPResponse(response);
        }

        public void HandleRequestRefuseInviteResponse(ISFSObject response)
        {
            // Received without a matching Request method here.
            NetResponseHandler.HandleRequestRefuseInviteResponse(response);
        }

        public void RequestProcessFriendInvite(int playerID, int skinId, int senderID, int roomID, int level, int weaponId, double firePower, double fightPower, string nickName, int result)
        {
            ISFSObject parameter = new SFSObject();
            // Fire and fight power go as doubles; rt carries the caller's result value and sId the
            // inviting player.
            parameter.PutInt("playerId", playerID);
            parameter.PutInt("skinId", skinId);
            parameter.PutInt("sId", senderID);
            parameter.PutInt("roomId", roomID);
            parameter.PutInt("level", level);
            parameter.PutInt("weaponId", weaponId);
            parameter.PutDouble("firePower", firePower);
            parameter.PutDouble("fightPower", fightPower);
            parameter.PutUtfString("nickName", nickName);
            parameter.PutInt("rt", result);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("p2fir", parameter));
        }

        public void HandleRequestProcessFriendInviteResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleRequestProcessFriendInviteResponse(response);
        }

        public void HandleRequestGetNewMemberJoinResponse(ISFSObject response)
        {
            // Received without a matching Request method here.
            NetResponseHandler.HandleRequestGetNewMemberJoinResponse(response);
        }

        public void RequestPVPGameStart(int playerID, int roomId, int memberType)
        {
            ISFSObject parameter = new SFSObject();
            // memberType is sent under type.
            parameter.PutInt("playerId", playerID);
            parameter.PutInt("roomId", roomId);
            parameter.PutInt("type", memberType);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("sprr", parameter));
        }

        public void HandleRequestPVPGameStart(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleRequestPVPGameStartResponse(response);
        }

        public void RequestExitRoom(int roomId, int memberType)
        {
            ISFSObject parameter = new SFSObject();
            // memberType is sent under exitType.
            parameter.PutInt("roomId", roomId);
            parameter.PutInt("exitType", memberType);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("perr", parameter));
        }
        public void HandleRequestExitRoom(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleRequestExitRoomResponse(response);
        }


        public void RequestKickOutRoom(int receiveId)
        {
            ISFSObject parameter = new SFSObject();
            // receiveId is the player removed from the room.
            parameter.PutInt("receiveId", receiveId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ptpr", parameter));
        }

        public void HandleRequestKickOutRoom(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleRequestKickOutRoomResponse(response);
        }
        public void HandleRequestOtherExitRoom(ISFSObject response)
        {
            // The following four handlers have no matching Request method here and pass their
            // replies on unchanged.
            NetResponseHandler.HandleRequestOtherExitRoomResponse(response);
        }
        public void HandleRequestGetOffLineMsg(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetOffLineMsgResponse(response);
        }
        public void HandleRequestKickOutArmy(ISFSObject response)
        {
            NetResponseHandler.HandleRequestKickOutArmyResponse(response);
        }
        public void HandleRequestArmyApplyPass(ISFSObject response)
        {
            NetResponseHandler.HandleRequestArmyApplyPassResponse(response);
        }


        /// <summary>
        /// 获取军团列表
        /// </summary>
        public void RequestGetAllLegionList()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("lgall", parameter));
        }
        public void HandleRequestGetAllLegionList(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetAllLegionListResponse(response);
        }


        /// <summary>
        /// 建立军团
        /// </summary>
        /// <param name="name"></param>
        /// <param name="icon"></param>
        public void RequestCreateLegion(string name, string icon)
        {
            ISFSObject parameter = new SFSObject();
            // Name and icon are sent as strings under groupName and groupIcon.
            parameter.PutUtfString("groupName", name);
            parameter.PutUtfString("groupIcon", icon);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("lclr", parameter));
        }

        public void HandleRequestCreateLegion(ISFSObject response)
        {
            NetResponseHandler.HandleRequestCreateLegionResponse(response);
        }


        /// <summary>
        /// 向军团长申请加入军团
        /// </summary>
        /// <param name="legionID"></param>
        public void RequestJoinLegion(int legionID)
        {
            ISFSObject parameter = new SFSObject();
            // The legion id travels under armyId, as in most legion requests here.
            parameter.PutInt("armyId", legionID);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("afja", parameter));
        }

        public void HandleRequestJoinLegion(ISFSObject response)
        {
            NetResponseHandler.HandleRequestJoinLegionResponse(response);
        }

        /// <summary>
        /// 获取军团动态信息
        /// </summary>
        /// <param name="legionID"></param>
        public void RequestGetLegionDynamicInfo(int legionID, int page)
        {
            ISFSObject parameter = new SFSObject();
            // page is sent with the legion id.
            parameter.PutInt("armyId", legionID);
            parameter.PutInt("page", page);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gal", parameter));
        }
        public void HandleRequestGetLegionDynamicInfo(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetLegionDynamicInfoResponse(response);
        }

        /// <summary>
        /// 军团长处理申请加入军团
        /// </summary>
        /// <param name="legionID"></param>
        public void RequestGetApplyForLegionList(int legionID)
        {
            ISFSObject parameter = new SFSObject();
            // Only the legion id is sent with the common fields.
            parameter.PutInt("armyId", legionID);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("raaf", parameter));
        }

        public void HandleRequestGetApplyForLegionList(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetApplyForLegionListResponse(response);
        }


        public void RequestHandleApplyForLegion(int legionID, int applyID, bool result)
        {
            ISFSObject parameter = new SFSObject();
            // result is the bool decision for applyID.
            parameter.PutInt("armyId", legionID);
            parameter.PutInt("applyId", applyID);
            parameter.PutBool("result", result);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("caa", parameter));
        }

        public void HandleRequestHandlePlayerJoinLegion(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleRequestHandleApplyForLegionResponse(response);
        }



        /// <summary>
        /// 军团长軍團設置
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="groupIcon"></param>
        /// <param name="joinCheckMode"></param>
        /// <param name="joinUserLevel"></param>
        public void RequestChangeLegionSetting(int groupId, string groupIcon, int joinCheckMode, int joinUserLevel)
        {
            ISFSObject parameter = new SFSObject();
            // Both overloads use luls; this one sends icon, join check mode and join level, the
            // other only notice, so the set of keys is what separates them.
            parameter.PutInt("groupId", groupId);
            parameter.PutUtfString("groupIcon", groupIcon);
            parameter.PutInt("joinCheckMode", joinCheckMode);
            parameter.PutInt("joinUserLevel", joinUserLevel);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("luls", parameter));
        }
        /// <summary>
        /// 军团长军团设置
        /// </summary>
        /// <param name="groupId"></param>
        /// <param name="notice"></param>
        public void RequestChangeLegionSetting(int groupId, string notice)
        {
            ISFSObject parameter = new SFSObject();
            // Notice-only form of the settings request on the same command.
            parameter.PutInt("groupId", groupId);
            parameter.PutUtfString("notice", notice);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("luls", parameter));
        }

        public void HandleRequestChangeLegionSetting(ISFSObject response)
        {
            // Replies to both setting forms arrive here.
            NetResponseHandler.HandleRequestChangeLegionSettingResponse(response);
        }



        /// <summary>
        /// 获取军团信息
        /// </summary>
        /// <param name="legionId"></param>
        public void RequestGetLegionBaseInfo(int legionId)
        {
            ISFSObject parameter = new SFSObject();
            // Here the legion id travels under groupId rather than armyId.
            parameter.PutInt("groupId", legionId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("lgpll", parameter));
        }

        public void HandleRequestGetLegionBaseInfo(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetLegionBaseInfoResponse(response);
        }


        public void RequestGetAllLegionMemberInfo(int armyId, int type)
        {
            ISFSObject parameter = new SFSObject();
            // armyId and type are sent as given.
            parameter.PutInt("armyId", armyId);
            parameter.PutInt("type", type);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("lgalmi", parameter));
        }


        /// <summary>
        /// 处理军团信息
        /// </summary>
        /// <param name="response"></param>
        public void HandleRequestGetAllLegionMemberInfo(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetAllLegionMemberInfoResponse(response);
        }


        /// <summary>
        /// 膜拜
        /// </summary>
        /// <param name="legionID"></param>
        /// <param name="worshipID"></param>
        /// <param name="type"></param>
        public void RequestSalute(int legionID, int worshipID, int type)
        {
            ISFSObject parameter = new SFSObject();
            // sPlayerId is the player being saluted and saluteType the type argument.
            parameter.PutInt("armyId", legionID);
            parameter.PutInt("sPlayerId", worshipID);
            parameter.PutInt("saluteType", type);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("lms", parameter));
        }

        public void HandleRequestSalute(ISFSObject response)
        {
            NetResponseHandler.HandleRequestSaluteResponse(response);
        }


        /// <summary>
        /// 获取累计膜拜的冠军数量
        /// </summary>
        public void RequestGetAccSalutedRewardCount()
        {
            ISFSObject parameter = new SFSObject();
            // Only the common fields are sent.
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gsarc", parameter));
        }

        public void HandleRequestGetAccSalutedRewardCount(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetAccSalutedRewardCountResponse(response);
        }

        /// <summary>
        /// 获取累计膜拜冠军奖励
        /// </summary>
        public void RequestGetAccSalutedReward()
        {
            ISFSObject parameter = new SFSObject();
            // Only the common fields are sent.
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gsar", parameter));
        }

        public void HandleRequestGetAccSalutedReward(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetAccSalutedRewardResponse(response);
        }

        /// <summary>
        /// 军团内签到
        /// </summary>
        /// <param name="armyId"></param>
        public void RequestSignInLegion(int armyId)
        {
            ISFSObject parameter = new SFSObject();
            // The legion id goes under armyId.
            parameter.PutInt("armyId", armyId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("lsi", parameter));
        }
        public void HandleRequestSignInLegion(ISFSObject response)
        {
            NetResponseHandler.HandleRequestSignInLegionResponse(response);
        }

        /// <summary>
        /// 军团长权限管理
        /// </summary>
        /// <param name="legionID"></param>
        /// <param name="officerId"></param>
        /// <param name="duty"></param>
        public void RequestChangeLegionMemberStatus(int legionID, int officerId, int duty)
        {
            ISFSObject parameter = new SFSObject();
            // officerId and duty are sent as given.
            parameter.PutInt("armyId", legionID);
            parameter.PutInt("officerId", officerId);
            parameter.PutInt("duty", duty);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("aao", parameter));
        }

        public void HandleRequestChangeLegionMemberStatus(ISFSObject response)
        {
            NetResponseHandler.HandleRequestChangeLegionMemberStatusResponse(response);
        }

        /// <summary>
        /// 退出军团
        /// </summary>
        /// <param name="legionID"></param>
        /// <param name="applyID"></param>
        public void RequestQuitLegion(int legionID, int applyID)
        {
            ISFSObject parameter = new SFSObject();
            // applyID goes under applyId.
            parameter.PutInt("armyId", legionID);
            parameter.PutInt("applyId", applyID);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("qta", parameter));
        }

        public void HandleRequestQuitLegion(ISFSObject response)
        {
            NetResponseHandler.HandleRequestQuitLegionResponse(response);
        }

        /// <summary>
        /// 军团排行榜
        /// </summary>
        public void RequestGetLegionRankData(int legionID)
        {
            ISFSObject parameter = new SFSObject();
            // The legion id goes under armyId.
            parameter.PutInt("armyId", legionID);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gagrd", parameter));
        }

        /// <summary>
        /// 获取军团排行榜数据
        /// </summary>
        public void HandleRequestGetLegionRankData(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetLegionRankDataResponse(response);
        }

        /// <summary>
        /// 机甲升级
        /// </summary>
        /// <param name="playerMechaId"></param>
        public void RequestMechaLevelUpGrade(long playerMechaId)
        {
            ISFSObject parameter = new SFSObject();
            // The player mecha id is a long.
            parameter.PutLong("playerMechaId", playerMechaId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mlug", parameter));
        }

        public void HandleRequestMechaLevelUpGrade(ISFSObject response)
        {
            NetResponseHandler.HandleRequestMechaLevelUpGradeResponse(response);
        }
        /// <summary>
        /// 机甲星级強化
        /// </summary>
        /// <param name="playerMechaId"></param>
        public void RequestMechaStarUpGrade(long playerMechaId)
        {
            ISFSObject parameter = new SFSObject();
            // The player mecha id is a long.
            parameter.PutLong("playerMechaId", playerMechaId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("msug", parameter));
        }

        public void HandleRequestMechaStarUpGrade(ISFSObject response)
        {
            NetResponseHandler.HandleRequestMechaStarUpGradeResponse(response);
        }

        /// <summary>
        /// 机甲士兵强化
        /// </summary>
        /// <param name="playerMechaId"></param>
        public void RequestMechaUnitUpGrade(long playerMechaId, int trainNum)
        {
            ISFSObject parameter = new SFSObject();
            // trainNum is sent with the mecha id.
            parameter.PutLong("playerMechaId", playerMechaId);
            parameter.PutInt("trainNum", trainNum);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mulug", parameter));
        }

        public void HandleRequestMechaUnitUpGrade(ISFSObject response)
        {
            NetResponseHandler.HandleRequestMechaUnitUpGradeResponse(response);
        }

        /// <summary>
        /// 机甲炮塔強化
        /// </summary>
        /// <param name="type"></param>
        public void RequestMechaCannonUpGrade(int type, int num, int upType)
        {
            ISFSObject parameter = new SFSObject();
            // No mecha id here; type, num and upType are sent as given.
            parameter.PutInt("type", type);
            parameter.PutInt("num", num);
            parameter.PutInt("upType", upType);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mclug", parameter));
        }

        public void HandleRequestMechaCannonUpGrade(ISFSObject response)
        {
            NetResponseHandler.HandleRequestMechaCannonUpGradeResponse(response);
        }

        /// <summary>
        /// 机甲技能強化
        /// </summary>
        public void RequestMechaSkillUpGrade()
        {
            // Only the common fields are sent.
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("rmsug", parameter));
        }

        public void HandleRequestMechaSkillUpGrade(ISFSObject response)
        {
            NetResponseHandler.HandleRequestMechaSkillUpGradeResponse(response);
        }

        /// <summary>
        /// 玩家装备机甲更换
        /// </summary>
        /// <param name="newMechaId"></param>
        /// <param name="oldMechaId"></param>
        /// <param name="playerMechaId"></param>
        public void RequestChangePlayerEquipMecha(int newMechaId, int oldMechaId, long playerMechaId)
        {
            ISFSObject parameter = new SFSObject();
            // The old and new mecha ids are sent alongside the player mecha id.
            parameter.PutInt("newMechaId", newMechaId);
            parameter.PutInt("oldMechaId", oldMechaId);
            parameter.PutLong("playerMechaId", playerMechaId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mcpem", parameter));
        }

        public void HandleRequestChangePlayerEquipMecha(ISFSObject response)
        {
            NetResponseHandler.RequestChangePlayerEquipMechaResponse(response);
        }

        /// <summary>
        /// 玩家机甲皮肤切换
        /// </summary>
        /// <param name="newCannonId"></param>
        /// <param name="oldCannonId"></param>
        /// <param name="playerMechaId"></param>
        public void RequestChangePlayerCannonSkin(int newCannonId, int oldCannonId, long playerMechaId)
        {
            ISFSObject parameter = new SFSObject();
            // The old and new cannon ids are sent alongside the player mecha id.
            parameter.PutInt("newCannonId", newCannonId);
            parameter.PutInt("oldCannonId", oldCannonId);
            parameter.PutLong("playerMechaId", playerMechaId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("mcpcs", parameter));
        }

        public void HandleRequestChangePlayerCannonSkin(ISFSObject response)
        {
            NetResponseHandler.RequestChangePlayerCannonSkinResponse(response);
        }

        /// <summary>
        /// pvc 进入插关
        /// </summary>
        /// <param name="sectionId"></param>
        public void RequestPlayerEnterIntoPVC(int sectionId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // sId is the PVC section id as given.
            parameter.PutInt("sId", sectionId);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pecs", parameter));
        }

        private void HandlePlayerEnterIntoPVCResponse(ISFSObject response)
        {
            NetResponseHandler.HandlePlayerEnterIntoPVCResponse(response);
        }

        /// <summary>
        /// 玩家通关插关
        /// </summary>
        /// <param name="sectionId"></param>
        /// <param name="time"></param>
        /// <param name="killNum"></param>
        public void RequestPlayerPassPVC(int sectionId, int time, int killNum)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // time and kill are sent with the section id.
            parameter.PutInt("sId", sectionId);
            parameter.PutInt("time", time);
            parameter.PutInt("kill", killNum);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ppcs", parameter));
        }

        private void HandlePlayerPassPVCResponse(ISFSObject response)
        {
            NetResponseHandler.HandlePlayerPassPVCResponse(response);
        }

        /// <summary>
        ///  玩家再次攻打pvc远程
        /// </summary>
        public void RequestPVCReplay()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pric", parameter));
        }

        public void HandlePVCReplayResponse(ISFSObject response)
        {
            NetResponseHandler.HandlePlayerReplayPVCResponse(response);
        }

        /// <summary>
        /// 获取系统时间
        /// </summary>
        public void RequestGetSystemTime()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Sent with Send and only the common fields.
            Connection.Send(new VelteviaNetRequest("sst", parameter));
        }

        private void HandleGetSystemTimeResponse(ISFSObject response)
        {
            NetResponseHandler.HandleGetSystemTimeResponse(response);
        }

        /// <summary>
        /// 随机获取指定礼包集合
        /// </summary>
        /// <param name="giftId"></param>
        /// <param name="number"></param>
        public void RequestGetRandomGiftItems(int giftId, int number)
        {
            ISFSObject parameter = new SFSObject();
            // giftId and number are sent as given.
            parameter.PutInt("giftId", giftId);
            parameter.PutInt("number", number);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("pgrg", parameter));
        }

        public void HandleRequestGetRandomGiftItems(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetRandomGiftItemsResponse(response);
        }

        public void RequestTransFormSuperSaiYan()
        {
            // Only the common fields are sent.
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("okcss", parameter));
        }

        public void HandleRequestTransFormSuperSaiYan(ISFSObject response)
        {
            NetResponseHandler.HandleRequestTransFormSuperSaiYanResponse(response);
        }

        /// <summary>
        /// 事件天数
        /// </summary>
        /// <param name="days"></param>
        public void RequestCompleteRecruitPratice(int days)
        {
            ISFSObject parameter = new SFSObject();
            // days is sent as given.
            parameter.PutInt("days", days);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("ptrspr", parameter));
        }

        public void HandleRequestCompleteRecruitPratice(ISFSObject response)
        {
            NetResponseHandler.HandleRequestCompleteRecruitPraticeResponse(response);
        }

        /// <summary>
        /// 获取当前玩家成长活动数据
        /// </summary>
        public void RequestGetPlayerRecruitPraticeData()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent.
            Connection.SendAndWaitResponse(new VelteviaNetRequest("gprspd", parameter));
        }

        public void HandleRequestGetRecruitPraticeData(ISFSObject response)
        {
            NetResponseHandler.HandleRequestGetRecruitPraticeDataResponse(response);
        }
        public void HandleRequestsendallnotice(ISFSObject response)
        {
            // Received without a matching Request method here.
            NetResponseHandler.HandleRequestallnoticeResponse(response);
        }
        public void RequestGVEStartOpponent(int sectionId)
        {
            ISFSObject parameter = new SFSObject();
            // Solo start: no team array is sent.
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            Connection.Send(new VelteviaNetRequest("gmos", parameter));
        }

        public void RequestGVEStartOpponent(int sectionId, List<int> friendlist)
        {
            // A null or empty friend list falls back to the solo overload, so team is sent only
            // with at least one id; [11, 12] becomes team with two objects whose fId values are 11
            // and 12.
            if (friendlist == null || friendlist.Count == 0)
            {
                RequestGVEStartOpponent(sectionId);
                return;
            }
            ISFSArray friendArray = new SFSArray();
            for (int i = 0; i < friendlist.Count; i++)
            {
                ISFSObject obj = new SFSObject();
                obj.PutInt("fId", friendlist[i]);
                friendArray.AddSFSObject(obj);
            }
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            parameter.PutSFSArray("team", friendArray);
            Connection.Send(new VelteviaNetRequest("gmos", parameter));
        }
        private void HandleGVEStartOpponentResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandlGVEStartOpponentResponse(response);
        }

        public void RequestGVEExitOpponent()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent, with Send.
            Connection.Send(new VelteviaNetRequest("ego", parameter));
        }

        private void HandleGVEExitOpponentResponse(ISFSObject response)
        {
            NetResponseHandler.HandleExitGVEOpponentResponse(response);
        }

        public void RequestGVEReline()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent, with Send.
            Connection.Send(new VelteviaNetRequest("gragp", parameter));
        }

        private void HandleGVERelineResponse(ISFSObject response)
        {
            // Reline replies are parsed by the same NetResponseHandler method as start replies.
            NetResponseHandler.HandlGVEStartOpponentResponse(response);
        }

        public void RequestGVERevive(long fightId, int posi, int selfposi)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // In this request fId is the long fightId; posi and up carry the two position
            // arguments.
            parameter.PutLong("fId", fightId);
            parameter.PutInt("posi", posi);
            parameter.PutInt("up", selfposi);
            Connection.Send(new VelteviaNetRequest("gvepr", parameter));
        }

        private void HandleGVEReviveResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleGVEReviveResponse(response);
        }


        public void RequestGVEExitGame()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The constructor registers no handler for gper.
            Connection.Send(new VelteviaNetRequest("gper", parameter));
        }

        public void RequestGVEPassSection(int sectionId, bool IsAllOver, bool IsWin, List<int> playerlist)
        {
            // The team array holds every id in list order; the list must be non-null and an empty
            // one sends an empty team. IsAllOver is sent under IsBoss and IsWin under isWin.
            ISFSArray friendArray = new SFSArray();
            for (int i = 0; i < playerlist.Count; i++)
            {
                ISFSObject obj = new SFSObject();
                obj.PutInt("fId", playerlist[i]);
                friendArray.AddSFSObject(obj);
            }
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            parameter.PutInt("sId", sectionId);
            parameter.PutBool("isWin", IsWin);
            parameter.PutBool("IsBoss", IsAllOver);
            parameter.PutSFSArray("team", friendArray);
            Connection.Send(new VelteviaNetRequest("gvepl", parameter));
        }

        private void HandleGVEPassSectionResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleGVEPassSectionResponse(response);
        }

        public void HandleDHGCSResponse(ISFSObject response)
        {
            // Received without a matching Request method here.
            NetResponseHandler.HandleDHGCSResponse(response);
        }

        public void ReqestGetRecomment()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent, with Send.
            Connection.Send(new VelteviaNetRequest("gsrf", parameter));
        }

        private void HandleGetRecommentResponse(ISFSObject response)
        {
            NetResponseHandler.HandleGetRecommentResponse(response);
        }

        public void ReqestSetBlackList(int playerId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The player to block goes under bId.
            parameter.PutInt("bId", playerId);
            Connection.Send(new VelteviaNetRequest("spib", parameter));
        }

        private void HandleSetBlackListResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleSetBlackListResponse(response);
        }
        public void ReqestRemovePlayerInBlackList(int playerId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The player to unblock goes under bId, as in the add request.
            parameter.PutInt("bId", playerId);
            Connection.Send(new VelteviaNetRequest("rpib", parameter));
        }
        private void HandleRemovePlayerInBlackList(ISFSObject response)
        {
            NetResponseHandler.HandleRemoveBlackListResponse(response);
        }

        public void RequestGetOtherPlayerData(int playerId)
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // The player to look up goes under oId.
            parameter.PutInt("oId", playerId);
            Connection.Send(new VelteviaNetRequest("gopd", parameter));
        }

        private void HandleGetOtherPlayerDaResponse(ISFSObject response)
        {
            NetResponseHandler.HandleGetOtherPlayerDataResponse(response);
        }

        //玩家购买基金
        public void RequestPlayerBuyFund()
        {
            ISFSObject parameter = new SFSObject();
            AddCommonParaToRequest(parameter);
            // Only the common fields are sent, with Send.
            Connection.Send(new VelteviaNetRequest("pbf", parameter));
        }

        private void HandlePlayerBuyFund(ISFSObject response)
        {
            NetResponseHandler.HandleGetPlayerBuyFund(response);
        }

        //玩家领取基金礼包

        public void RequestPlayerFundGiftBag (int fundId)
        {
            ISFSObject parameter = new SFSObject();
            // fundId is put before the common fields; the keys differ, so the order does not
            // matter.
            parameter.PutInt("fundId", fundId);
            AddCommonParaToRequest(parameter);
            Connection.SendAndWaitResponse(new VelteviaNetRequest("flrt", parameter));
        }

        private void HandlePlayerFundGiftResponse(ISFSObject response)
        {
            // Passed on without a success check.
            NetResponseHandler.HandleGetTakePlayerFundReward(response);
        }
    }

    
    
}
