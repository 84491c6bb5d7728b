/*
 * Turns decoded SmartFox server responses (ISFSObject payloads) into client state. Some handlers
 * write fields on singletons such as DataControlCenter. Some pass one named array or object to a
 * business-logic class's init method. Most hand the payload to NetSupplement.ProcessHandler under
 * a string key or a LegionSystemManager member. The login and register handlers keep the player's
 * unique id in static state. HandlerLoginData walks one combined login response in a fixed order,
 * filling the player's systems, and then raises DataControlCenter.PlayerDataIsReady. Apart from
 * the two id fields and the account-lock callback, the handlers keep nothing between calls, so
 * each can be wired to its message on its own.
 */
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using MelvaLio.Game.PVP;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;
using UnityEngine;
namespace MelvaLio.Bll
{
    /// <summary>
    /// Every member is static and every handler takes the raw response object. Handlers read keys
    /// straight from it. Some keys are checked with ContainsKey and some are read without a check,
    /// which assumes the server always sends them.
    /// </summary>
    public class NetResponseHandler
    {
        #region 玩家登陆
        /// <summary>
        /// Written from "playerUniqueId" only when a login or register response reports success. A
        /// failed attempt leaves the earlier value, and the field stays 0 until the first success.
        /// </summary>
        static int playerUniqueId;
        /// <summary>
        /// Written only by HandlerPlayerBaseInfo during HandlerLoginData, from the player info
        /// model PlayerGameDataInfoBll has just built. Before login data arrives it reads 0.
        /// </summary>
        static int playerId;
        /// <summary>
        /// Read-only view of playerUniqueId. With no setter, only HandlePlayerLogin and
        /// HandlePlayerRegister can change it.
        /// </summary>
        public static int GetPlayerUniqueId
        { get { return playerUniqueId; } }
        /// <summary>
        /// Read-only view of playerId. It is filled by the login-data pass, not by the login reply.
        /// </summary>
        public static int GetPlayerId
        {
            get { return playerId; }
        }
        /// <summary>
        /// Looked up on every read rather than cached, so it follows whichever server
        /// DataControlCenter's server list marks as CurrentServer at that moment.
        /// </summary>
        public static int GetPlayerLoginServerId
        {
            get
            {
                return MonoSingleton<DataControlCenter>.Instance.ServerList.CurrentServer.ServerId;
            }
        }

        /// <summary>
        /// 玩家忽略模型状态返回的登陆消息处理
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerLogin(ISFSObject response)
        {
            // On success the unique id is stored, plus the optional "uId" string on the SDK user
            // info. On failure the error code goes to DataControlCenter.SetLoginErrorType.
            if (response.GetBool("success"))
            {
                playerUniqueId = response.GetInt("playerUniqueId");
                // "uId" is optional. When the server leaves it out, the SDK user id keeps whatever
                // value it held before.
                if (response.ContainsKey("uId"))
                {
                    NorlaroSDKManager.Instance().UserInfo.uid = response.GetUtfString("uId");
                }
                // Set after the ids are stored, so code that checks the flag and then reads
                // GetPlayerUniqueId finds the new id.
                DataControlCenter.PlayerLoginSuccess = true;
            }
            else
            {
                // The flag is cleared before the error code is handled, so a failed attempt never
                // leaves a success flag from an earlier try standing.
                DataControlCenter.PlayerLoginSuccess = false;
                int errCode = response.GetInt("errCode");
                DataControlCenter.SetLoginErrorType(errCode);
            }
        }
        /// <summary>
        /// 玩家非忽略模型状态返回的登陆消息处理
        /// </summary>
        public static void HandlePlayerRegister(ISFSObject response)
        {
            // Same success and failure handling as HandlePlayerLogin, except no "uId" is read. On
            // this path the SDK user id is not touched.
            if (response.GetBool("success"))
            {
                playerUniqueId = response.GetInt("playerUniqueId");
                DataControlCenter.PlayerLoginSuccess = true;
            }
            else
            {
                DataControlCenter.PlayerLoginSuccess = false;
                int errCode = response.GetInt("errCode");
                DataControlCenter.SetLoginErrorType(errCode);
            }
        }

        /// <summary>
        /// Reports the error only through DataControlCenter.PlayerRegisterErrorAction. Nothing else
        /// stores the code, so with no subscriber the code is read and dropped.
        /// </summary>
        public static void HandlerPlayerRegisterError(ISFSObject response)
        {
            int errCode = response.GetInt("errCode");
            // Guard for the case where no callback has been assigned; invoking a null delegate
            // would throw NullReferenceException.
            if (DataControlCenter.PlayerRegisterErrorAction != null)
            {
                DataControlCenter.PlayerRegisterErrorAction(errCode);
            }
        }

        /// <summary>
        /// Converts the "playerAllInfo" array into a list of per-server models and replaces the
        /// player data center's PlayerAllServerInfo with it. It then reuses the same response for
        /// notices.
        /// </summary>
        public static void handlerGetServerList(ISFSObject response)
        {
            List<PlayerAllServerInfoModel> playerAllInfo = ISFSObjectCovertToModel.ConverToPlayerAllServerInfoList(response.GetSFSArray("playerAllInfo"));
            MonoSingleton<DataControlCenter>.Instance.GetPlayerDataCenter.PlayerAllServerInfo = playerAllInfo;
            // OnlyOne is reset to false every time a server list arrives, before the notices are
            // stored.
            NoticePage_OnlyOne.Instance().OnlyOne = false;
            // The server-list response also carries a "notices" array. It goes to
            // ServerList.ServerNoticeList, not to the Notice.NoticeList that HandlerGetNotices
            // fills.
            HandlerServerNotices(response);
        }

        /// <summary>
        /// 服务器公告
        /// </summary>
        /// <param name="response"></param>
        public static void HandlerServerNotices(ISFSObject response)
        {
            // Called from handlerGetServerList and from HandlerLoginData, the latter only when
            // "notices" is present. Each call assigns a fresh list instead of merging with the old
            // one.
            ISFSArray notices = response.GetSFSArray("notices");
            List<NoticeModel> noticeList = ISFSObjectCovertToModel.ConvertToNoticeModel(notices);
            MonoSingleton<DataControlCenter>.Instance.ServerList.ServerNoticeList = noticeList;
        }

        /// <summary>
        /// Public hook for UI code. It receives the lock reason and the begin and end times built
        /// from the server's "bt" and "et" long values. While it is null, a lock message is decoded
        /// and then ignored.
        /// </summary>
        public static Action<string, DateTime, DateTime> OnPlayerAccountLockAction = null;
        /// <summary>
        /// 账号被锁处理方式
        /// </summary>
        /// <param name="response"></param>
        public static void HandlerPlayerAccountLock(ISFSObject response)
        {
            string reason = response.GetUtfString("reason");
            // Both timestamps go through DateTimeUtils.GetJavalLongTimeToDateTime with the long
            // values exactly as sent, so begin and end share one conversion.
            DateTime beginTime = DateTimeUtils.GetJavalLongTimeToDateTime(response.GetLong("bt"));
            DateTime endTime = DateTimeUtils.GetJavalLongTimeToDateTime(response.GetLong("et"));
            if (OnPlayerAccountLockAction != null)
            {
                OnPlayerAccountLockAction(reason, beginTime, endTime);
            }
        }

        /// <summary>
        /// Nothing is stored here. The whole response goes to NetSupplement.ProcessHandler under
        /// "ModifyNickNameServerReturn".
        /// </summary>
        public static void HandlerModifyNickNameResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("ModifyNickNameServerReturn", response);
        }
        /// <summary>
        /// Same pass-through pattern as the nickname reply, under the key "ModifySkinServerReturn".
        /// </summary>
        public static void HandlerModifySkinResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("ModifySkinServerReturn", response);
        }
        /// <summary>
        /// 客户端保留数据处理
        /// </summary>
        /// <param name="response"></param>
        public static void HandlerLoginData(ISFSObject response)
        {
            DateTime time = DateTime.Now;
            // Base info must run first. It builds the player info model and sets playerId, and
            // both are read at the end of this method by the TalkingData account report.
            HandlerPlayerBaseInfo(response);
            // This and the other fixed steps up to the battery record read their arrays without a
            // ContainsKey check: "resource", "weapon", "weaponComLevel", "employ", "defend",
            // "weaponComponent", "weaponfragment", "defendComponent", "consume", "record" and
            // "preBatteryRe". The blocks below that check ContainsKey are the optional parts of
            // the login payload.
            HandlerPlayerResurce(response);
            // 解析玩家武器信息
            HandlerPlayerWeaponAndComponent(response);
            //解析玩家员工信息
            HandlerPlayerEmployee(response);
            // 解析玩家防御工事信息
            HandlerPlayerDefend(response);
            // 解析玩家武器部件材料
            HandlerPlayerWeaponComponentMat(response);
            //解析玩家的武器碎片信息
            HandlerPlayerWeaponFragment(response);
            //解析玩家防御工事部件
            HandlerPlayerDefendComponentMaterial(response);
            //解析玩家消耗品
            HandlerPlayerConsumeMaterial(response);
            //解析玩家pve章节通关记录
            HandleGetPlayerPveSectionRecordRequest(response);
            //玩家好友电池赠送记录
            ISFSArray preBatteryRe = response.GetSFSArray("preBatteryRe");
            // The friend battery gift record comes straight from "preBatteryRe" with no key check,
            // like the fixed steps above.
            PresentFriendBatteryRecordBll.InitData(preBatteryRe);
            //玩家每日签到数据
            if (response.ContainsKey("pdsid"))
            {
                // Daily and accumulated sign-in data are both optional. When a key is absent,
                // PlayerSignRecordBll is not called and keeps whatever it held before.
                ISFSObject everyDaySinginReward = response.GetSFSObject("pdsid");
                //30.三.3 每日签到
                Singleton<PlayerSignRecordBll>.Instance.HandlerGetEveryDaySign(everyDaySinginReward);
            }
            //玩家累计签到数据
            if (response.ContainsKey("adsid"))
            {
                ISFSObject singinReward = response.GetSFSObject("adsid");
                //30.三.3 签到物资领取
                Singleton<PlayerSignRecordBll>.Instance.HandlerGetAccumulateSign(singinReward);
            }
            //玩家科技技能加点数据
            if (response.ContainsKey("gdere"))
            {
                ISFSArray gdere = response.GetSFSArray("gdere");
                // Tech skill points ("gdere") and function unlocks ("funre") are each passed as a
                // raw array to their config class's HandlerServerData.
                Singleton<TechDataConfigBll>.Instance.HandlerServerData(gdere);
            }
            //玩家功能开启解锁数据
            if (response.ContainsKey("funre"))
            {
                ISFSArray functionUnlockData = response.GetSFSArray("funre");
                Singleton<FunctionDataConfigBll>.Instance.HandlerServerData(functionUnlockData);
            }
            //玩家好友信息数据
            if (response.ContainsKey("fris"))
            {
                // The friend data is cleared before being rebuilt from "fris", so a second login
                // response replaces the list instead of adding to it. If "fris" is missing,
                // nothing is cleared.
                Singleton<PlayerFriendInfoBll>.Instance.ClearFriendData();
                Singleton<PlayerFriendInfoBll>.Instance.InitFriendData(response.GetSFSObject("fris"));
            }
            //玩家好友申请消息
            if (response.ContainsKey("famsg"))
            {
                // Unlike the friend list, no clear call precedes the friend apply messages. Only
                // InitFriendApplyMsgList decides what happens to earlier entries.
                Singleton<PlayerFriendInfoBll>.Instance.InitFriendApplyMsgList(response.GetSFSArray("famsg"));
            }
            if (response.ContainsKey("buffer"))
            {
                ISFSArray buffer = response.GetSFSArray("buffer");
                // The buffer array is optional and goes to the static PlayerBufferBll.InitData
                // rather than to a Singleton instance.
                PlayerBufferBll.InitData(buffer);
            }
            //玩家邮件信息
            if (response.ContainsKey("pml"))
            {
                // The mail list is only initialised when "pml" is sent; otherwise
                // PlayerMailInfoBll keeps its current list.
                Singleton<PlayerMailInfoBll>.Instance.InitPlayerMailList(response.GetSFSArray("pml"));
            }
            //服务器公告
            if (response.ContainsKey("notices"))
            {
                // Notices found here go to the same ServerList.ServerNoticeList as the server-list
                // response, replacing that list.
                HandlerServerNotices(response);
            }

            if (response.ContainsKey("an"))
            {
                Singleton<ActivityNoticeBll>.Instance.InitActivityNoticeList(response.GetSFSArray("an"));
            }
            if (response.ContainsKey("psna"))
            {
                Singleton<PveChapterStarNumAwardBll>.Instance.InitData(response.GetSFSArray("psna"));
            }
            //玩家背包系统
            if (response.ContainsKey("bgin"))
            {
                // The bag is always initialised, from "bgin" when it is sent and through the
                // parameterless InitData otherwise. No path leaves it untouched.
                Singleton<PlayerBagBll>.Instance.InitData(response.GetSFSObject("bgin"));
            }
            else
            {
                Singleton<PlayerBagBll>.Instance.InitData();
            }
            //玩家沙场点将数据
            if (response.ContainsKey("spa"))
            {
                Singleton<SPARewardBll>.Instance.InitData(response.GetSFSObject("spa"));
            }
            //玩家任务信息
            if (response.ContainsKey("task"))
            {
                Singleton<PlayerMissionBll>.Instance.InitPlayerMissionData(response.GetSFSArray("task"));
            }
            //玩家军团信息
            if (response.ContainsKey("army"))
            {
                // Legion base data is only set when the player's "army" object is present. There
                // is no clear call for the absent case.
                Singleton<LegionSystemManager>.Instance.InitLegionBaseData(response.GetSFSObject("army"));
            }
            //玩家机甲信息
            if (response.ContainsKey("pmd"))
            {
                // Mecha data is either rebuilt from "pmd" or cleared outright, so data from an
                // earlier load does not survive a response without it.
                Singleton<MechaSystemManager>.Instance.InitPlayerMechaData(response.GetSFSObject("pmd"));
            }
            else
            {
                Singleton<MechaSystemManager>.Instance.ClearMechaData();
            }
            if (response.ContainsKey("mechaMat"))
            {
                // Mecha materials are handled apart from "pmd". They are not cleared when
                // "mechaMat" is absent.
                Singleton<MechaSystemManager>.Instance.InitPlayerMechaMatData(response.GetSFSObject("mechaMat"));
            }
            //玩家改名勋章
            if (response.ContainsKey("modifyNameCount"))
            {
                // The count is written directly to the singleton's modifyNameCount field. Without
                // the key, the field keeps its previous value.
                Singleton<PlayerNickNameBll>.Instance.modifyNameCount = response.GetInt("modifyNameCount");
            }

            if (response.ContainsKey("firstGift"))
            {
                Singleton<PlayerFirstChargeGiftBll>.Instance.InitData(response.GetSFSObject("firstGift"));
            }
            if (response.ContainsKey("rn"))
            {
                // "rn" arrives as a single int and goes to VIPManager.InitServerData.
                Singleton<VIPManager>.Instance.InitServerData(response.GetInt("rn"));
            }
            //通关信息
            if (response.ContainsKey("pcrd"))
            {
                // Challenge clear data goes to PVCManager through a static call, unlike the
                // Singleton-wrapped managers around it.
                PVCManager.InitPlayerChanllengeData(response.GetSFSObject("pcrd"));
            }
            //GVE初始化信息
            if (response.ContainsKey("gvedata"))
            {
                // GVE player data is set before the time manager is created. The reconnect check
                // on "rpgve" comes only after it.
                Singleton<GVEManagerBll>.Instance.SetPlayerData(response.GetSFSObject("gvedata"));
            }
            //服务器时间
            MonoSingleton<SystemTimeManager>.Instance.Create();
            MonoSingleton<SystemTimeManager>.Instance.InitData();
            // 重连进入战场的玩家GVE数据
            if (response.ContainsKey("rpgve"))
            {
                // "rpgve" is a bool passed to CheckIsReline. When the key is missing,
                // CheckIsReline is not called at all.
                Singleton<GVEManagerBll>.Instance.CheckIsReline(response.GetBool("rpgve"));
            }
            //黑名单信息
            if (response.ContainsKey("bld"))
            {
                // Blacklist, fund and recruit-practice data are each optional and each handed to
                // its own singleton only when its key exists.
                Singleton<BlackListBll>.Instance.InitBlakcList(response.GetSFSArray("bld"));
            }
            //基金数据
            if (response.ContainsKey("pfd"))
            {
                Singleton<FundManager>.Instance.InitPlayerData(response.GetSFSObject("pfd"));
            }
            //员工专精数据
            if (response.ContainsKey("gprspd"))
            {
                Singleton<PlayerRecruitSpecialPracticeBll>.Instance.Init(response.GetSFSObject("gprspd"));
            }
            //支付地址
            if (response.ContainsKey("payAddress"))
            {
                // The pay address is copied onto the SDK login info only when sent. Otherwise the
                // earlier address stays.
                NorlaroSDKManager.Instance().LoginInfo.payAddress = response.GetUtfString("payAddress");
            }

            // Raised after every step above has run. Code that waits on PlayerDataIsReady
            // therefore sees all these systems filled. An exception in any earlier step leaves the
            // flag unset.
            MonoSingleton<DataControlCenter>.Instance.PlayerDataIsReady = true;

            // Account reporting runs only on Android and iPhone players. Other platforms,
            // including the editor, skip it.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                // Sends playerId and the current server id as strings, plus the user level from
                // the base info built in the first step. This is why that step has to stay first.
                MonoSingleton<TalkingData>.Instance.RecordAccount(playerId.ToString(), MonoSingleton<DataControlCenter>.Instance.ServerList.CurrentServer.ServerId.ToString(), PlayerGameDataInfoBll.GetPlayerInfo().UserLevel);
            }
        }

        /// <summary>
        /// 处理玩家基础数据
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerBaseInfo(ISFSObject response)
        {
            // The whole response goes to PlayerGameDataInfoBll first. The player id is then read
            // back from the model it built, so playerId always matches that model.
            PlayerGameDataInfoBll.SetPlayerGameDataInfo(response);
            playerId = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId;
        }

        /// <summary>
        /// 处理玩家资源
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerResurce(ISFSObject response)
        {
            // Only the "resource" array is passed on. The rest of the response is not visible to
            // PlayerResourceBll.
            PlayerResourceBll.InitPlayerResource(response.GetSFSArray("resource"));
        }

        /// <summary>
        /// 解析玩家武器信息
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerWeaponAndComponent(ISFSObject response)
        {
            // Weapons and their component levels come from two separate arrays, "weapon" and
            // "weaponComLevel", and are initialised together in one call.
            PlayerWeaponBll.InitPlayrWeapon(response.GetSFSArray("weapon"), response.GetSFSArray("weaponComLevel"));
        }

        /// <summary>
        /// 解析玩家的防御工事信息
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerDefend(ISFSObject response)
        {
            ISFSArray playerDefendArray = response.GetSFSArray("defend");
            // The "defend" array goes unchanged to PlayerDefendBll.InitPlayerDefendData.
            PlayerDefendBll.InitPlayerDefendData(playerDefendArray);
        }

        /// <summary>
        /// 解析玩家的员工信息
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerEmployee(ISFSObject response)
        {
            ISFSArray playerEmployeeArray = response.GetSFSArray("employ");
            // The "employ" array is read here from the login payload. The employee shop reads an
            // array under the same key from its own message.
            PlayerEmployeeBll.InitEmployeeModel(playerEmployeeArray);
        }


        /// <summary>
        /// 解析玩家的武器部件材料
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerWeaponComponentMat(ISFSObject response)
        {
            ISFSArray playerWeaponComponentArray = response.GetSFSArray("weaponComponent");
            // Weapon component materials are read from "weaponComponent", a key separate from
            // "weaponComLevel" used for the weapons.
            PlayerWeaponComponentMatBll.InitData(playerWeaponComponentArray);
        }

        /// <summary>
        /// 解析玩家的武器碎片
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerWeaponFragment(ISFSObject response)
        {
            ISFSArray fragmentArray = response.GetSFSArray("weaponfragment");
            // Weapon fragments come from the lower-case "weaponfragment" key.
            PlayerWeaponFragmentBll.InitData(fragmentArray);
        }

        /// <summary>
        /// 解析玩家防御工事部件
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerDefendComponentMaterial(ISFSObject response)
        {
            ISFSArray fragmentArray = response.GetSFSArray("defendComponent");
            // Defence components come from "defendComponent". The local name is shared with the
            // fragment and consume handlers but holds a different array in each.
            PlayerDefendComponentMatBll.InitData(fragmentArray);
        }

        /// <summary>
        /// 解析玩家消耗品
        /// </summary>
        /// <param name="response"></param>
        private static void HandlerPlayerConsumeMaterial(ISFSObject response)
        {
            ISFSArray fragmentArray = response.GetSFSArray("consume");
            // The "consume" array is read here from login data. The consumables shop reads an
            // array under the same key from its own message.
            PlayerConsumeBll.InitData(fragmentArray);
        }

        /// <summary>
        /// 游戏公告
        /// </summary>
        /// <param name="response"></param>
        public static void HandlerGetNotices(ISFSObject response)
        {
            ISFSArray Notices = response.GetSFSArray("notices");
            List<NoticeModel> noticeList = ISFSObjectCovertToModel.ConvertToNoticeModel(Notices);
            // Replaces Notice.NoticeList. This list is separate from ServerList.ServerNoticeList,
            // even though both are read from a "notices" key.
            MonoSingleton<DataControlCenter>.Instance.Notice.NoticeList = noticeList;
        }

        /// <summary>
        /// 版本更新
        /// </summary>
        /// <param name="response"></param>
        public static void HandlerCheckVersionData(ISFSObject response)
        {
            string protocolVersionUrl = response.GetUtfString("protocolVersionUrl");
            // The SDK version, the protocol version and the SDK version URL are written to
            // DataControlCenter, overwriting the values from any earlier check.
            MonoSingleton<DataControlCenter>.Instance.ClientSDKVersion = response.GetUtfString("clientSdkVersion");
            MonoSingleton<DataControlCenter>.Instance.ProtocolVersion = response.GetInt("protocolVersion");
            MonoSingleton<DataControlCenter>.Instance.ClientSDKVersionUrl = response.GetUtfString("clientSdkVersionUrl");
        }
        /// <summary>
        /// 响应热更检查
        /// </summary>
        /// <param name="response"></param>
        public static void HandlerTestVersionData(ISFSObject response)
        {
            // Set before anything else, so the flag is raised even when no upgrade is needed and
            // the method returns early.
            VelteviaClient.Instance.Canchickvirsion = true;
            // 是否需要更新 
            MonoSingleton<DataControlCenter>.Instance.Version.NeedUpgrade = response.GetBool("needUpgrade");
            // Without an upgrade the method stops here. The target version, SameSDK and download
            // URLs from an earlier check are left as they were.
            if (!MonoSingleton<DataControlCenter>.Instance.Version.NeedUpgrade)
            {
                return;
            }
            // Main and child version numbers are stored together through SetUpgradeVersion.
            MonoSingleton<DataControlCenter>.Instance.Version.SetUpgradeVersion(response.GetInt("mainVersion"), response.GetInt("childVersion"));

            // 是否下载新APK,热更需要根据对应的SDK进行更新
            MonoSingleton<DataControlCenter>.Instance.Version.SameSDK = response.GetBool("sameSDK");

            // The download list is optional; a null or empty array adds nothing. Each entry maps
            // its "version" int to its "url" string in Version.MapUrl, in array order. For
            // example, [{version:2,url:a},{version:3,url:b}] adds 2 to a, then 3 to b.
            ISFSArray downloadUrl = response.GetSFSArray("downloadUrl");
            if (downloadUrl != null && downloadUrl.Size() != 0)
            {
                for (int i = 0; i < downloadUrl.Size(); i++)
                {
                    ISFSObject downloadMap = downloadUrl.GetSFSObject(i);
                    int mainVersion = downloadMap.GetInt("version");
                    string url = downloadMap.GetUtfString("url");
                    MonoSingleton<DataControlCenter>.Instance.Version.MapUrl.Add(mainVersion, url);
                }
            }
        }
        /// <summary>
        /// 响应商店刷新信息 员工商店
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetEmpInShop(ISFSObject response)
        {
            ISFSArray employ = response.GetSFSArray("employ");
            // The shop handlers for employees, consumables, lucky draw and gift packages each read
            // one named array and pass it to that store's InitData.
            EmployeeStoreBll.InitData(employ);
        }

        /// <summary>
        /// 响应商店刷新信息 消耗品商店
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetConsumeInShop(ISFSObject response)
        {
            ISFSArray consume = response.GetSFSArray("consume");
            ConsumeStoreBll.InitData(consume);
        }

        /// <summary>
        /// 响应商店刷新信息 武器商店
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetWeaponInShop(ISFSObject response)
        {
            // The weapon shop differs: the whole response goes to WeaponStoreBll.InitData, which
            // reads its own keys from it.
            WeaponStoreBll.InitData(response);
        }

        /// <summary>
        /// 响应抽奖商店数据
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetLuckDrawInShop(ISFSObject response)
        {
            ISFSArray luckData = response.GetSFSArray("luckData");
            LuckDrawStoreBll.InitData(luckData);
        }

        /// <summary>
        /// 响应礼包数据
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetShopGiftPackageInShop(ISFSObject response)
        {
            ISFSArray shop = response.GetSFSArray("shop");
            GiftPackageStoreBll.InitData(shop);
        }
        /// <summary>
        /// 玩家抽奖响应数据
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerLuckDrawInShop(ISFSObject response)
        {
            ISFSArray luckDraw = response.GetSFSArray("luckDraw");
            // Draw results from "luckDraw" go to LuckDrawStoreBll.LuckDrawResultReturn. The shop
            // listing for the same store ("luckData") goes to InitData.
            LuckDrawStoreBll.LuckDrawResultReturn(luckDraw);
        }
        /// <summary>
        /// 签到物品刷新
        /// </summary>
        /// <param name="response"></param>
        public static void HandleEveryDaySinginRewardMaterials(ISFSObject response)
        {
            // Refreshed daily sign-in data is forwarded under "HandlerGetEveryDaySign". At login,
            // PlayerSignRecordBll.HandlerGetEveryDaySign is instead called directly with the
            // "pdsid" object.
            NetSupplement.ProcessHandler("HandlerGetEveryDaySign", response);
        }
        /// <summary>
        /// 响应签到物资领取奖励
        /// </summary>
        /// <param name="response"></param>
        public static void HandleSinginRewardMaterials(ISFSObject response)
        {
            // Forwarded under "HandlerGetAccumulateSign". This is the same name as the
            // PlayerSignRecordBll method the login data calls directly with "adsid".
            NetSupplement.ProcessHandler("HandlerGetAccumulateSign", response);
        }

        /// <summary>
        /// 【30.三    签到】响应玩家每日签到
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerEveryDaySignIn(ISFSObject response)
        {
            // The player's own daily sign-in reply is forwarded under "HandleEveryDaySign", a
            // different key from the refresh message above.
            NetSupplement.ProcessHandler("HandleEveryDaySign", response);
        }

        /// <summary>
        /// 【30.三    签到】响应玩家累计签到
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerGetAccumulativeSignInMaterials(ISFSObject response)
        {
            // The accumulated sign-in reward reply is forwarded under
            // "AccumulateSignServerResponse".
            NetSupplement.ProcessHandler("AccumulateSignServerResponse", response);
        }

        /// <summary>
        /// 【37.一 玩家请求开始pvp匹配】
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePvpMatch(ISFSObject response)
        {
            // Match start and match success are two separate messages with separate keys,
            // "PvpMatchResponse" and "PvpMatchOverResponse".
            NetSupplement.ProcessHandler("PvpMatchResponse", response);
        }

        /// <summary>
        /// 【37.三玩家pvp匹配成功】
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePvpMatchOver(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PvpMatchOverResponse", response);
        }

        public static void HandleGetOtherPlayerInfo(ISFSObject response)
        {
            ISFSArray pWeapon = response.GetSFSArray("pWeapon");
            List<Dictionary<string, object>> otherPlayerWeaponList = ISFSObjectCovertToModel.ConvertToPlayerWeaponDicList(pWeapon);
            ISFSArray fEmp = response.GetSFSArray("fEmp");
            List<Dictionary<string, object>> otherPlayerEmployList = ISFSObjectCovertToModel.ConvertToOtherPlayerEmployDicList(fEmp);
        }

        public static void HandlePlayerGradeScoreRanking(ISFSObject response)
        {
            ISFSArray pInfos = response.GetSFSArray("pInfos");
            List<Dictionary<string, object>> pInfosDic = new List<Dictionary<string, object>>();
            for (int i = 0; i < pInfos.Size(); i++)
            {
                pInfosDic.Add(ISFSObjectCovertToModel.ConvertToOtherPlayerGameDataInfoDic(pInfos.GetSFSObject(i)));
            }
        }

        /// <summary>
        /// The daily shop and the regular shop for PVP or challenge arrive as separate messages.
        /// They use the keys "PvpOrPvcEveryDayShopResponse" and "PvpOrPvcShopResponse".
        /// </summary>
        public static void HandleGetPvpOrChallengeDayShopRequest(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PvpOrPvcEveryDayShopResponse", response);
        }
        public static void HandleGetPvpOrChallengeShopRequest(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PvpOrPvcShopResponse", response);
        }

        /// <summary>
        /// Also called from HandlerLoginData with the whole login response. The "record" array
        /// there is both stored and forwarded, just as for a standalone record message.
        /// </summary>
        public static void HandleGetPlayerPveSectionRecordRequest(ISFSObject response)
        {
            ISFSArray record = response.GetSFSArray("record");
            // The records are stored in PlayerPveRecordBll before being forwarded. Anything
            // reached through the forward that reads PlayerPveRecordBll therefore sees the new
            // records.
            PlayerPveRecordBll.InitData(record);
            // Only the "record" array is forwarded, not the response around it.
            NetSupplement.ProcessHandler("GetPlayerPveSectionRecordResponse", record);
        }
        public static void HandlePlayerEnterIntoSectionTwoRequest(ISFSObject response)
        {
            // Section entry and section clear replies pass the whole response, unlike the mop-up,
            // buy and challenge replies below.
            NetSupplement.ProcessHandler("PlayerEnterIntoSectionResponse", response);
        }

        public static void HandlePlayerSectionOverRequest(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PlayerSectionPassOverResponse", response);
        }

        public static void HandlePlayerMopUpSectionRequest(ISFSObject response)
        {
            // Only the "rms" array is forwarded, so whatever receives "PlayerMopUpSectionResponse"
            // gets an ISFSArray rather than the response object.
            ISFSArray rms = response.GetSFSArray("rms");
            NetSupplement.ProcessHandler("PlayerMopUpSectionResponse", rms);
        }

        public static void HandletPlayerBuyPveSectionChallengeRecordRequest(ISFSObject response)
        {
            // Only the "arr" array is forwarded under "PlayerBuyPveSectioPlayableResponse".
            ISFSArray arr = response.GetSFSArray("arr");
            NetSupplement.ProcessHandler("PlayerBuyPveSectioPlayableResponse", arr);
        }

        public static void HandlePlayerEnterIntoChallengeSectionRequest(ISFSObject response)
        {
            // Only the "ma" array is forwarded under "PlayerEnterChallengeSectionResponse".
            ISFSArray ma = response.GetSFSArray("ma");
            NetSupplement.ProcessHandler("PlayerEnterChallengeSectionResponse", ma);
        }

        public static void HandleGetPlayerExchangeMoneyRcordRequest(ISFSObject response)
        {
            if (response.GetBool("success"))
            {
                NetSupplement.ProcessHandler("playerChangeMoney", response);
            }
            else
            {
                NetSupplement.ProcessHandler("playerChangeMoney", response);
            }
        }

        /// <summary>
        /// 【8.二    获取玩家每日任务的情况】 请求玩家每日任务次数
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerEveryDayTaskRecordRequest(ISFSObject response)
        {
            ISFSArray records = response.GetSFSArray("re");
            List<Dictionary<string, object>> dicList = new List<Dictionary<string, object>>();
            for (int i = 0; i < records.Size(); i++)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("tid", records.GetSFSObject(i).GetInt("tId"));
                dic.Add("num", records.GetSFSObject(i).GetInt("num"));
                dicList.Add(dic);
            }
        }
        /// <summary>
        /// 【31.新邮件提示】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleNewMailToPlayerRequest(ISFSObject response)
        {
            // New mail notices are forwarded under "HandlerNewMail". The full mail list is only
            // loaded from "pml" in the login data.
            NetSupplement.ProcessHandler("HandlerNewMail", response);
        }

        /// <summary>
        /// 【32.3 玩家领取邮件内物资】
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerTakeMailMaterialsRequest(ISFSObject response)
        {
            // Single-mail and one-key mail collection use separate keys, "TakeMailServerReturn"
            // and "OneKeyTakeMailServerReturn".
            NetSupplement.ProcessHandler("TakeMailServerReturn", response);
        }
        /// <summary>
        /// 【32.6    一键可领取邮件内的物资】
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerOneKeyTakeMailRequest(ISFSObject response)
        {
            NetSupplement.ProcessHandler("OneKeyTakeMailServerReturn", response);
        }

        //聊天
        public static void HandleNewRealTimeMsg(ISFSObject response)
        {
            // Real-time chat messages are forwarded under the same name as this method.
            NetSupplement.ProcessHandler("HandleNewRealTimeMsg", response);
        }
        public static void HandlerMakeFriendApplyToReceiver(ISFSObject response)
        {
            // An incoming friend request is forwarded under "HandlerNewMakeFriendMsg". The
            // sender's own confirmation uses "SendMakeGameFriendApplyServerResponse".
            NetSupplement.ProcessHandler("HandlerNewMakeFriendMsg", response);
        }
        public static void HandlerNewFriendInfo(ISFSObject response)
        {
            // Only the nested "fris" object is forwarded, not the outer response.
            ISFSObject fris = response.GetSFSObject("fris");
            NetSupplement.ProcessHandler("HandlerNewFriendInfo", fris);
        }

        public static void SendMakeGameFriendApplyServerResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("SendMakeGameFriendApplyServerResponse", response);
        }
        public static void HandlerMakeFriendApplyResult(ISFSObject response)
        {
            // The reply to a friend request is forwarded under "ProcessMakeFriendMsg".
            NetSupplement.ProcessHandler("ProcessMakeFriendMsg", response);
        }
        public static void HandlePlayerDeleteFriend(ISFSObject response)
        {
            // The player's own deletion reply and the notice that another player removed them use
            // different keys, "DeleteFriend" and "FriendDeleteSelfMsg".
            NetSupplement.ProcessHandler("DeleteFriend", response);
        }

        public static void HandleFriendDeletSelfMsg(ISFSObject response)
        {
            NetSupplement.ProcessHandler("FriendDeleteSelfMsg", response);
        }


        public static void HandleGetOnLineFriendList(ISFSObject response)
        {
            // The online friend list is forwarded whole under "ServerReturnOnlineFriendList".
            NetSupplement.ProcessHandler("ServerReturnOnlineFriendList", response);
        }

        public static void HandlePresentBatteryTofriend(ISFSObject response)
        {
            // The battery gift reply is forwarded under "PresentBattery". The stored gift record
            // is only set from "preBatteryRe" in the login data.
            NetSupplement.ProcessHandler("PresentBattery", response);
        }




        /// <summary>
        /// 【25.玩家等级排行榜】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerUserLevelRank(ISFSObject response)
        {
            // RankBll.Start runs before the response is forwarded. All five rank handlers repeat
            // this pair in the same order, each with its own key.
            Singleton<RankBll>.Instance.Start();
            NetSupplement.ProcessHandler("GetPlayerUserLevelRankReturn", response);
        }
        /// <summary>
        /// 【25.玩家挑战爬塔排行榜】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetChallengeScoreLevelRank(ISFSObject response)
        {
            // Same Start-then-forward pattern as the level rank, under
            // "GetChallengeScoreRankReturn".
            Singleton<RankBll>.Instance.Start();
            NetSupplement.ProcessHandler("GetChallengeScoreRankReturn", response);
        }
        /// <summary>
        /// 【25.玩家Pvp排行榜】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPvpGradeScoreLevelRank(ISFSObject response)
        {
            // Same Start-then-forward pattern, under "GetPvpGradeScoreRankReturn".
            Singleton<RankBll>.Instance.Start();
            NetSupplement.ProcessHandler("GetPvpGradeScoreRankReturn", response);
        }
        /// <summary>
        /// 【25.玩家战斗力V排行榜】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerFightPowerRank(ISFSObject response)
        {
            // Same Start-then-forward pattern, under "GetPlayerFightPowerRankDataReturn".
            Singleton<RankBll>.Instance.Start();
            NetSupplement.ProcessHandler("GetPlayerFightPowerRankDataReturn", response);
        }
        /// <summary>
        /// 【25.玩家火力值排行榜】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerFirePowerRank(ISFSObject response)
        {
            // Same Start-then-forward pattern, under "GetPlayerFirePowerRankDataReturn".
            Singleton<RankBll>.Instance.Start();
            NetSupplement.ProcessHandler("GetPlayerFirePowerRankDataReturn", response);
        }

        /// <summary>
        /// 【82】 领取领取登陆天数
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerGetTotalLogin(ISFSObject response)
        {
            // The login-list flag on SevenDayNetManager is set first, then
            // PlayerTotalLoginActivityBll.Start runs, then the response is forwarded.
            SevenDayNetManager.Instance().RecvSucc_LoginList = true;
            Singleton<PlayerTotalLoginActivityBll>.Instance.Start();
            NetSupplement.ProcessHandler("HandlerGetTotalLoginDays", response);
        }

        /// <summary>
        /// 【83】 领取每日登陆签到
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerGetTotalLoginReward(ISFSObject response)
        {    
            // Same order as the login-days handler, but it sets the RecvSucc_LoginReward flag and
            // uses the reward key.
            SevenDayNetManager.Instance().RecvSucc_LoginReward = true;
            Singleton<PlayerTotalLoginActivityBll>.Instance.Start();
            NetSupplement.ProcessHandler("HandlerGetTotalLoginDaysReward", response);
        }


        /// <summary>
        /// [73]
        /// </summary>
        /// <param name="response"></param>
        public static void HandelRedeemKeyExchange(ISFSObject response)
        {
            // The redeem-code reply is forwarded whole under "GetRedeemKeyExchangeItem".
            NetSupplement.ProcessHandler("GetRedeemKeyExchangeItem", response);
        }
        /// <summary>
        /// 【13.五】请求领取首次通关奖励请求
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerTakePveStarNumAwardResponse(ISFSObject response)
        {
            // Forwarded under "PlayerTakePveStarNumAwardResponse". The star award state itself is
            // loaded from "psna" in the login data.
            NetSupplement.ProcessHandler("PlayerTakePveStarNumAwardResponse", response);
        }
        /// <summary>
        /// 【15.一获取任务列表】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerMissionListResponse(ISFSObject response)
        {
            // The mission list and mission reward replies use "GetPlayerMissionList" and
            // "PlayerCompleteMission".
            NetSupplement.ProcessHandler("GetPlayerMissionList", response);
        }
        /// <summary>
        /// 【15.四】玩家领取成就奖励
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerMissionRewardResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PlayerCompleteMission", response);
        }
        /// <summary>
        /// 【17.3玩家切换当前背包】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleSwitchCurrentBagResponse(ISFSObject response)
        {
            // Bag switch and bag weapon switch are separate messages with the keys
            // "SwitchCurrentBagResponse" and "SwitchCurrentBagWeaponResponse".
            NetSupplement.ProcessHandler("SwitchCurrentBagResponse", response);
        }

        public static void HandleSwitchCurrentWeaponResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("SwitchCurrentBagWeaponResponse", response);
        }
        /// <summary>
        /// 【18.2活动列表】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetCollWordActivityResponse(ISFSObject response)
        {
            // CollWordActivityBll.Start runs before each of the two collect-word replies is
            // forwarded, in the same way as the rank handlers.
            Singleton<CollWordActivityBll>.Instance.Start();
            NetSupplement.ProcessHandler("CollWordActivity", response);
        }
        /// <summary>
        /// 【18.5玩家完成收集字活动，领取活动奖励】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleTakeCollWordRewordResponse(ISFSObject response)
        {
            Singleton<CollWordActivityBll>.Instance.Start();
            NetSupplement.ProcessHandler("TakeCollWordReword", response);
        }
        /// <summary>
        /// 【19.1请求购买钻石】
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerDimondChargeResponse(ISFSObject response)
        {
            // The diamond purchase, charge list and VIP gift replies are each forwarded whole
            // under their own key, with no Start call first.
            NetSupplement.ProcessHandler("PlayerDimaondCharge", response);
        }
        /// <summary>
        /// 【19.3获取玩家钻石充值列表】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetVIPDiamondChargeListResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("GetVIPDiamondChargeList", response);
        }
        /// <summary>
        /// 【19.6请求获取vip礼包数据】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerVIPGiftListResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PlayerVIPGiftList", response);
        }

        /// <summary>
        /// 【19.9】领取vip礼包
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerVIPGiftBagResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("GetVIPGiftBag", response);
        }
        /// <summary>
        /// 【21.二】玩家客服相关信息请求
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetCustomerServiceInfoResponse(ISFSObject response)
        {
            // CustomerServerBll.Start runs before the customer-service reply is forwarded.
            Singleton<CustomerServerBll>.Instance.Start();
            NetSupplement.ProcessHandler("CustomerServiceInfo", response);
        }
        /// <summary>
        /// 【22.一】请求好友离线邀请
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetFriendPVPInviteResponse(ISFSObject response)
        {
            // PVPManager.Start runs before forwarding here and in
            // HandleRequestGetNewMemberJoinResponse. The other room handlers forward without it.
            Singleton<PVPManager>.Instance.Start();
            NetSupplement.ProcessHandler("GetFriendPVPInviteResponce", response);
        }

        /// <summary>
        /// 【22.7玩家房间内准备状态改变】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleReadyStatuschangeResponse(ISFSObject response)
        {
            // The room handlers from here on forward the whole response, each under its own key.
            NetSupplement.ProcessHandler("ReadyStatuschange", response);
        }
        /// <summary>
        /// 【22.9】玩家创建PVP房间
        /// </summary>
        /// <param name="response"></param>
        public static void HandleCreatePVPRoomResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("CreatePVPRoom", response);
        }
        /// <summary>
        /// 【22.12】请求邀请好友加入PVP多人房间
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestInviteFriendToPVPResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("InviteFriendToPVP", response);
        }
        /// <summary>
        /// 22.15 玩家拒绝组队邀请
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestRefuseInviteResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("RefuseInvite", response);
        }
        /// <summary>
        /// 22.18 玩家处理他人对自己的组队邀请。
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestProcessFriendInviteResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("ProcessFriendInvite", response);
        }
        /// <summary>
        /// 22.21 加入成功后，其他人收到该响应。
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetNewMemberJoinResponse(ISFSObject response)
        {
            // The new-member notice goes to the other room members. PVPManager.Start is called
            // first, as with the offline invite reply.
            Singleton<PVPManager>.Instance.Start();
            NetSupplement.ProcessHandler("GetNewMemberJoin", response);
        }
        /// <summary>
        /// 22.23房主开始游戏
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestPVPGameStartResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PVPGameStart", response);
        }
        /// <summary>
        /// 22.26退出房间消息响应（自己）
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestExitRoomResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PVPExitRoom", response);
        }

        /// <summary>
        /// 22.29 其他玩家退出房间消息响应（为组队失败）
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestOtherExitRoomResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("OtherExitRomm", response);
        }
        /// <summary>
        /// 22.32 请求踢出房间
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestKickOutRoomResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("KickOutRoom", response);
        }
        /// <summary>
        /// 22.37 玩家请求离线要发的请求
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetOffLineMsgResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("GetOffLineMsg", response);
        }
        /// <summary>
        /// 【23.五】军团管理员踢出军团成员请求
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestKickOutArmyResponse(ISFSObject response)
        {
            // This and the army-apply handler are the only legion handlers that call
            // LegionSystemManager.Start before forwarding. The key passed is a member of
            // LegionSystemManager rather than a string literal.
            Singleton<LegionSystemManager>.Instance.Start();
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.KickOutArmyGroup, response);
        }
        /// <summary>
        /// 【23.八】玩家申请军团或处理他人申请时，会返回该响应
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestArmyApplyPassResponse(ISFSObject response)
        {
            Singleton<LegionSystemManager>.Instance.Start();
            // Start is called again here before the ArmyApplyPass member is passed as the key.
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.ArmyApplyPass, response);
        }
        /// <summary>
        /// 请求军团列表
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetAllLegionListResponse(ISFSObject response)
        {
            // From here on, legion handlers pass a LegionSystemManager member as the key without
            // calling Start first.
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.GetAllLegionList, response);
        }
        /// <summary>
        /// 请求创建军团系统请求
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestCreateLegionResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.CreateLegion, response);
        }
        /// <summary>
        /// 申请加入军团请求
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestJoinLegionResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.JoinLegion, response);
        }
        /// <summary>
        /// 请求军团动态信息系统
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetLegionDynamicInfoResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.GetLegionDynamicInfo, response);
        }
        /// <summary>
        /// 请求加入军团申请列表
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetApplyForLegionListResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.GetApplyForLegionList, response);

        }
        /// <summary>
        /// 处理军团加入的列表
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestHandleApplyForLegionResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.HandleApplyForLegion, response);

        }
        /// <summary>
        /// 请求改变军团设置
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestChangeLegionSettingResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.ChangeLegionSetting, response);

        }
        /// <summary>
        /// 请求获取军团基本信息
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetLegionBaseInfoResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.GetLegionBaseInfo, response);

        }

        /// <summary>
        /// 请求获取军团成员列表
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetAllLegionMemberInfoResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.GetAllLegionMemberInfo, response);
        }
        /// <summary>
        /// The salute count, salute reward, salute, sign-in, member status and quit replies all
        /// follow the same member-as-key pattern.
        /// </summary>
        public static void HandleRequestGetAccSalutedRewardCountResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.GetAccSalutedRewardCount, response);
        }
        public static void HandleRequestGetAccSalutedRewardResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.GetAccSalutedReward, response);
        }
        public static void HandleRequestSaluteResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.Salute, response);
        }
        public static void HandleRequestSignInLegionResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.SignInLegion, response);
        }
        public static void HandleRequestChangeLegionMemberStatusResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.ChangeLegionMemberStatus, response);
        }
        public static void HandleRequestQuitLegionResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.QuitLegion, response);
        }
        /// <summary>
        /// 【28.二 请求军团排行】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetLegionRankDataResponse(ISFSObject response)
        {
            // The legion rank reply also uses a LegionSystemManager member as its key.
            NetSupplement.ProcessHandler(Singleton<LegionSystemManager>.Instance.GetLegionRankData, response);
        }
        /// <summary>
        /// 【29.一】机甲升级请求
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestMechaLevelUpGradeResponse(ISFSObject response)
        {
            // Each mecha upgrade reply (level, star, unit, cannon, skill) is forwarded whole under
            // its own key. The stored mecha data is only rebuilt from "pmd" at login.
            NetSupplement.ProcessHandler("MechaLevelUpGrade", response);
        }
        /// <summary>
        /// 【29.五请求机甲星级升级】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestMechaStarUpGradeResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("MechaStarUpGrade", response);
        }
        /// <summary>
        /// 【29.8 机甲组件升级】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestMechaUnitUpGradeResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("MechaUnitUpGrade", response);
        }
        /// <summary>
        /// 【29.11 机甲兵炮升级】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestMechaCannonUpGradeResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("MechaCannonUpGrade", response);
        }
        /// <summary>
        /// 【29.14 机甲技能升级】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestMechaSkillUpGradeResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("MechaSkillUpGrade", response);
        }
        /// <summary>
        /// 【29.16 请求选择使用机甲】
        /// </summary>
        /// <param name="response"></param>
        public static void RequestChangePlayerEquipMechaResponse(ISFSObject response)
        {
            // Equipping a mecha and choosing a cannon skin use the keys "ChangeEquipMecha" and
            // "ChangeCannonSkin".
            NetSupplement.ProcessHandler("ChangeEquipMecha", response);
        }
        /// <summary>
        /// 【29.18 请求选择兵炮皮肤】
        /// </summary>
        /// <param name="response"></param>
        public static void RequestChangePlayerCannonSkinResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("ChangeCannonSkin", response);
        }
        /// <summary>
        /// 玩家PVC进入
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerEnterIntoPVCResponse(ISFSObject response)
        {
            // PVC entry, clear and replay replies use "PlayerEnterIntoPVC", "PlayerPassPVC" and
            // "PVCReplay". The challenge record itself is only set from "pcrd" at login.
            NetSupplement.ProcessHandler("PlayerEnterIntoPVC", response);
        }
        /// <summary>
        /// 玩家PVC结束
        /// </summary>
        /// <param name="response"></param>
        public static void HandlePlayerPassPVCResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PlayerPassPVC", response);
        }

        public static void HandlePlayerReplayPVCResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("PVCReplay", response);
        }
        /// <summary>
        /// 【32.三 玩家请求获取随机活动】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetRandomGiftItemsResponse(ISFSObject response)
        {
            // The key here is a member of the RandomGiftBll singleton, the same member-as-key
            // style used by the legion handlers.
            NetSupplement.ProcessHandler(Singleton<RandomGiftBll>.Instance.GetRandomGiftItems, response);
        }
        /// <summary>
        /// 【33.4 请求变身超级赛亚人】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestTransFormSuperSaiYanResponse(ISFSObject response)
        {
            // Forwarded under "SuperSaiYan".
            NetSupplement.ProcessHandler("SuperSaiYan", response);
        }

        public static void HandleRequestCompleteRecruitPraticeResponse(ISFSObject response)
        {
            // Completing recruit practice and fetching its data use the lower-case keys
            // "completeRecruitPratice" and "getRecruitPratice".
            NetSupplement.ProcessHandler("completeRecruitPratice", response);
        }

        public static void HandleRequestGetRecruitPraticeDataResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("getRecruitPratice", response);
        }
        /// <summary>
        /// 【35.二】请求领取首充大礼
        /// </summary>
        /// <param name="response"></param>
        public static void HandleTakePlayerFirstChargeGiftResponse(ISFSObject response)
        {
            // The first-charge gift claim is forwarded under "takePlayerFirstChargeGift". The gift
            // state is loaded from "firstGift" at login.
            NetSupplement.ProcessHandler("takePlayerFirstChargeGift", response);
        }

        /// <summary>
        /// 【38.3 沙场点将领取碎片奖励】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestGetSPARewardResponse(ISFSObject response)
        {
            // Forwarded under "GetSPAReward". The SPA state is loaded from "spa" at login.
            NetSupplement.ProcessHandler("GetSPAReward", response);
        }

        /// <summary>
        /// 【34.二   GVE 战场获取系统时间服务器通知】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetSystemTimeResponse(ISFSObject response)
        {
            // The GVE system time notice is forwarded under "GetSystemTime". It does not call
            // SystemTimeManager directly.
            NetSupplement.ProcessHandler("GetSystemTime", response);
        }

        /// <summary>
        /// 【39.一   三大公告通知】
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRequestallnoticeResponse(ISFSObject response)
        {
            // Forwarded under "allnoticepmd".
            NetSupplement.ProcessHandler("allnoticepmd", response);
        }

        public static void HandlGVEStartOpponentResponse(ISFSObject response)
        {
            // The GVE opponent start message is forwarded under "GVEopponentEnd", and the exit
            // message under "ExitGVEOpponent".
            NetSupplement.ProcessHandler("GVEopponentEnd", response);
        }

        public static void HandleExitGVEOpponentResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("ExitGVEOpponent", response);
        }

        public static void HandleGVERelineResponse(ISFSObject response)
        {
            // Reconnect, revive and section-clear replies in GVE each use their own key.
            NetSupplement.ProcessHandler("GVEReline", response);
        }

        public static void HandleGVEReviveResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("GVERevive", response);
        }

        public static void HandleGVEExitGameResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler(string.Empty, response);
        }

        public static void HandleGVEPassSectionResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("GVEPassSection", response);
        }

        /// <summary>
        /// 【41】响应新增的测试响应
        /// </summary>
        /// <param name="response"></param>
        public static void HandleDHGCSResponse(ISFSObject response)
        {
            // Forwarded under "devtestresponse".
            NetSupplement.ProcessHandler("devtestresponse", response);
        }

        /// <summary>
        /// 【42.二】玩家请求添加黑名单
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetRecommentResponse(ISFSObject response)
        {
            // Forwarded under "getrecomment".
            NetSupplement.ProcessHandler("getrecomment", response);
        }

        /// <summary>
        /// 【42.四】玩家请求添加黑名单
        /// </summary>
        /// <param name="response"></param>
        public static void HandleSetBlackListResponse(ISFSObject response)
        {
            // Adding to and removing from the blacklist use "setblacklist" and "removeblacklist".
            // The stored blacklist is loaded from "bld" at login.
            NetSupplement.ProcessHandler("setblacklist", response);
        }

        /// <summary>
        /// 【42.八】玩家请求移除黑名单
        /// </summary>
        /// <param name="response"></param>
        public static void HandleRemoveBlackListResponse(ISFSObject response)
        {
            NetSupplement.ProcessHandler("removeblacklist", response);
        }

        /// <summary>
        /// 【42.十一】玩家请求获取其他的信息
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetOtherPlayerDataResponse(ISFSObject response)
        {
            // Forwarded under "getotherplayerdata".
            NetSupplement.ProcessHandler("getotherplayerdata", response);
        }

        /// <summary>
        /// 【43.二】玩家请求购买基金
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetPlayerBuyFund(ISFSObject response)
        {
            // Buying a fund and taking fund income use "GetPlayerBuyFund" and
            // "GetTakePlayerFundReward". The fund state is loaded from "pfd" at login.
            NetSupplement.ProcessHandler("GetPlayerBuyFund", response);
        }

        /// <summary>
        /// 【43.四】玩家请求领取基金收益
        /// </summary>
        /// <param name="response"></param>
        public static void HandleGetTakePlayerFundReward(ISFSObject response)
        {
            NetSupplement.ProcessHandler("GetTakePlayerFundReward", response);
        }
        #endregion
    }
}
