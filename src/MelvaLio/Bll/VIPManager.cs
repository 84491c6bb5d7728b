/*
 * Keeps the player's VIP state and the VIP tables behind a singleton. Per-level effect values are
 * loaded from the local SQLite VIPInfo table into VIPEffectDic. Charge tiers, gift bags and
 * diamond charges come from the server. Each request method registers a handler under a command
 * name, sends the request and returns success at once. The handler later parses the ISFSObject
 * reply and passes a ResultActionModel to ProcessHandler under the same name. Module 1's per-level
 * values act as diamond thresholds, and the level lookups compare against them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
namespace MelvaLio.Bll
{
    public class VIPManager : Singleton<VIPManager>
    {
        #region 充值相关
        /// <summary>
        /// ChargePrice, ChargeDiamond and ChargeType are written only by handleCharge and describe
        /// the most recent successful charge reply; ChargeDiamond is added to
        /// PlayerChargeDiamnondCount right after.
        /// </summary>
        public double ChargePrice //最新一次充值金额
        {
            get;
            private set;
        }
        public int ChargeDiamond //最新一次充值获得钻石数
        {
            get;
            private set;
        }
        public string ChargeType //最新一次充值类型
        { get; private set; }
        #endregion
        #region 玩家VIP数据
        /// <summary>
        /// Mirrors PlayerData.Instance.UserVipLevel, copied in Initialize and after each successful
        /// charge; the effect, gift-change and gift-claim checks use it as the current level.
        /// </summary>
        public int PlayerVIPLevel //当前玩家的VIP等级
        {
            get;
            private set;
        }
        /// <summary>
        /// Running diamond total, set by InitServerData and raised by each successful charge;
        /// GetPlayerVIPLevel derives the level from it.
        /// </summary>
        public int PlayerChargeDiamnondCount //当前玩家VIP充值钻石数,这是要和服务器相关的,不能单机.
        {
            get;
            private set;
        }
        #endregion
        #region 充值
        /// <summary>
        /// Filled by HandleRequestGetVIPDiamondChargeList, which appends without clearing, so
        /// InitVIPChargeList has to run before a repeated request or the same tiers appear twice.
        /// </summary>
        private List<ChargeLimitModel> chargeList = new List<ChargeLimitModel>();
        public List<ChargeLimitModel> ChargeList
        {
            get
            {
                return chargeList;
            }
        }
        public void InitVIPChargeList()
        {
            chargeList = new List<ChargeLimitModel>();
        }
        #endregion
        /// <summary>
        /// Static and keyed by module ID; stays null until InitData succeeds, which the lookups
        /// below check before reading.
        /// </summary>
        private static Dictionary<Int32, VIPModuleModel> VIPEffectDic; //VIP效果Dic
        /// <summary>
        /// Static and keyed by each entry's 0-based position in the server list, so the gift for
        /// VIP level L sits under key L-1.
        /// </summary>
        private static Dictionary<Int32, VIPGiftBagModel> VIPGiftDic = new Dictionary<Int32, VIPGiftBagModel>(); //VIP礼包数据
        #region 获取原始数据
        /// <summary>
        /// Each name is both the handler registration key and the key passed to ProcessHandler for
        /// listeners.
        /// </summary>
        public readonly String GetVIPDiamondChargeList = "GetVIPDiamondChargeList";
        public readonly String PlayerDimaondCharge = "PlayerDimaondCharge";
        public readonly String PlayerVIPGiftList = "PlayerVIPGiftList";
        public readonly String GetVIPGiftBag = "GetVIPGiftBag";
        /// <summary>
        /// 获取VIP数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetVIPInfoTable()
        {
            String tableSql = "select * from VIPInfo";
            return GameBaseDal.GetSqliteDatabase().ExecuteQuery(tableSql);
        }
        /// <summary>
        /// 获取VIP礼包数据
        /// </summary>
        /// <returns></returns>
        private DataTable GetVIPGiftBagList()
        {
            String tableSql = "select * from VIPGiftBag;";
            return GameBaseDal.GetSqliteDatabase().ExecuteQuery(tableSql);
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            // If the query throws, the method returns and VIPEffectDic keeps its previous value
            // (null on first run), so the float and bool lookups then return 0 and false.
            DataTable tempInfoTable = null;
            try
            {
                tempInfoTable = GetVIPInfoTable();
            }
            catch (Exception)
            {
                return;
            }
            VIPEffectDic = new Dictionary<Int32, VIPModuleModel>();
            VIPModuleModel tempInfo = null;
            foreach (DataRow item in tempInfoTable.Rows)
            {
                tempInfo = new VIPModuleModel(item);
                // Dictionary.Add throws on a repeated ModuleID, so VIPInfo must hold one row per
                // module.
                VIPEffectDic.Add(tempInfo.ModuleID, tempInfo);
            }
        }
        protected override void Initialize()
        {
            InitData();
            // Unlike the other handlers, the charge handler stays registered for the manager's
            // lifetime and is not removed after a reply.
            NetSupplement.RegisterHandler(PlayerDimaondCharge, HandleRequstPlayerDiamondChargeReward);
            PlayerVIPLevel = PlayerData.Instance.UserVipLevel;
        }
        public void InitServerData(int number)
        {
            this.PlayerChargeDiamnondCount = number;
        }
        /// <summary>
        /// 请求获取VIP充值档次表
        /// </summary>
        /// <returns></returns>
        public ResultActionModel RequestGetVIPDiamondChargeList()
        {
            ResultActionModel resultInfo = new ResultActionModel();
            NetSupplement.RegisterHandler(GetVIPDiamondChargeList, HandleRequestGetVIPDiamondChargeList);
            // IsSuccess here only means the request was sent; the tier list reaches listeners
            // through ProcessHandler once the reply is handled.
            NetMessageHandle.Instance.RequestGetVIPDiamondChargeList();
            resultInfo.IsSuccess = true;
            return resultInfo;
        }
        /// <summary>
        /// 处理请求获取充值档次表
        /// </summary>
        /// <param name="parameter"></param>
        private void HandleRequestGetVIPDiamondChargeList(Object parameter)
        {
            // Removed first so each request is served by one reply; a null message then returns
            // without calling ProcessHandler, so listeners hear nothing.
            NetSupplement.UnregisterHandler(GetVIPDiamondChargeList, HandleRequestGetVIPDiamondChargeList);
            ISFSObject message = parameter as ISFSObject;
            if (message == null)
            {
                return;
            }
            ResultActionModel resultInfo = new ResultActionModel();
            resultInfo.IsSuccess = message.GetBool("success");
            if (resultInfo.IsSuccess)
            {
                
                ISFSArray array = message.GetSFSArray("arr");
                // A missing "arr" array leaves the list unchanged but is still reported as
                // success.
                if(array!=null)
                for (int i=0; i<array.Size(); i++)
                {
                    ChargeLimitModel limitModel = new ChargeLimitModel(array.GetSFSObject(i));
                    chargeList.Add(limitModel);
                }
            }
            else
            {
                Int32 errorCode = message.GetInt("errCode");
                resultInfo.ErrorCode = errorCode;
            }
            ProcessHandler(GetVIPDiamondChargeList, resultInfo);
        }
        public void HandleRequstPlayerDiamondChargeReward(Object parameter)
        {
            ISFSObject message = parameter as ISFSObject;
            if (message == null)
            {
                return;
            }
            ResultActionModel resultInfo = new ResultActionModel();
            resultInfo.IsSuccess = message.GetBool("success");
            if (resultInfo.IsSuccess)
            {
                String result = message.GetUtfString("result");

                // Order matters: handleCharge must set ChargeDiamond before it is added to the
                // total, and the level is then recomputed from that new total. Example: with
                // thresholds 0,100,500, a total of 80 plus a 50-diamond charge gives 130, so
                // GetPlayerVIPLevel returns 1.
                this.handleCharge(result);
                PlayerChargeDiamnondCount += ChargeDiamond;
                PlayerData.Instance.UserVipLevel=GetPlayerVIPLevel();
                this.PlayerVIPLevel = PlayerData.Instance.UserVipLevel;
                PlayerResourceBll.AddPlayerResource(ResourceTypeEnum.HardMoney, ChargeDiamond);
                // Any successful charge makes the first-charge gift claimable unless it has
                // already been taken.
                if (!PlayerFirstChargeGiftBll.Instance.GiftIsTaked)
                {
                    PlayerFirstChargeGiftBll.Instance.GiftCanTake = true;
                }
                ProcessHandler(PlayerDimaondCharge, resultInfo);
            }
            else
            {
                Int32 errorCode = message.GetInt("errCode");
                resultInfo.ErrorCode = errorCode;
                ProcessHandler(PlayerDimaondCharge, resultInfo);
            }
        }
        /// <summary>
        /// 处理玩家获取VIP礼包列表
        /// </summary>
        /// <param name="parameter"></param>
        private void HandleRequstPlayerVIPGiftBagList(Object parameter)
        {
            NetSupplement.UnregisterHandler(PlayerVIPGiftList, HandleRequstPlayerVIPGiftBagList);
            ISFSObject message = parameter as ISFSObject;
            if (message == null)
            {
                return;
            }
            ResultActionModel resultInfo = new ResultActionModel();
            resultInfo.IsSuccess = message.GetBool("success");
            if (resultInfo.IsSuccess)
            {
                // The dictionary is rebuilt from the reply, so no old entry survives a successful
                // reply; a failed reply leaves the previous entries in place.
                VIPGiftDic.Clear();
                ISFSArray VIPGiftList = message.GetSFSArray("vlrl");
                for (int i = 0; i < VIPGiftList.Size(); i++)
                {
                    VIPGiftBagModel vipGiftBagModel = new VIPGiftBagModel(VIPGiftList.GetSFSObject(i));
                    VIPGiftDic.Add(i, vipGiftBagModel);

                }
                ProcessHandler(PlayerVIPGiftList, resultInfo);
            }
            else
            {
                Int32 errorCode = message.GetInt("errCode");
                resultInfo.ErrorCode = errorCode;
                ProcessHandler(PlayerVIPGiftList, resultInfo);
            }
        }
        /// <summary>
        /// 玩家请求添加领取VIP礼包信息
        /// </summary>
        /// <returns></returns>
        public ResultActionModel RequestPlayerVIPGiftBagList()
        {
            ResultActionModel resultInfo = new ResultActionModel();
            NetSupplement.RegisterHandler(PlayerVIPGiftList, HandleRequstPlayerVIPGiftBagList);
            NetMessageHandle.Instance.RequestPlayerVIPGiftBagList();
            resultInfo.IsSuccess = true;
            return resultInfo;
        }
        /// <summary>
        /// 处理玩家请求领取VIp礼包信息
        /// </summary>
        /// <param name="parameter"></param>
        private void HandleRequstGetPlayerVIPGift(Object parameter)
        {
            NetSupplement.UnregisterHandler(GetVIPGiftBag, HandleRequstGetPlayerVIPGift);
            ISFSObject message = parameter as ISFSObject;
            if (message == null)
            {
                return;
            }
            ResultActionModel resultInfo = new ResultActionModel();
            resultInfo.IsSuccess = message.GetBool("success");
            if (resultInfo.IsSuccess)
            {
                ProcessHandler(GetVIPGiftBag, resultInfo);
            }
            else
            {
                Int32 errorCode = message.GetInt("errCode");
                resultInfo.ErrorCode = errorCode;
                ProcessHandler(GetVIPGiftBag, resultInfo);
            }


        }
        /// <summary>
        /// 玩家请求领取VIP大礼包
        /// </summary>
        /// <param name="giftid"></param>
        /// <returns></returns>
        public ResultActionModel RequestGetPlayerVIPGift(Int32 giftid)
        {

            ResultActionModel resultInfo = new ResultActionModel();
            // Rejections are decided locally without contacting the server: 32001 when the gift's
            // level is above the player's VIP level, 32002 when isTaked is set or isTake is not.
            if (giftid > this.PlayerVIPLevel)
            {   //玩家未获得
                resultInfo.IsSuccess = false;
                resultInfo.ErrorCode = 32001;
                return resultInfo;
            }
            // giftid is a VIP level, so its entry sits at key giftid-1; the gift list must already
            // be loaded by RequestPlayerVIPGiftBagList.
            if (VIPGiftDic[giftid - 1].isTaked || !VIPGiftDic[giftid - 1].isTake)
            {   //玩家已领取过VIP礼包
                resultInfo.IsSuccess = false;
                resultInfo.ErrorCode = 32002;
                return resultInfo;
            }

            NetSupplement.RegisterHandler(GetVIPGiftBag, HandleRequstGetPlayerVIPGift);
            NetMessageHandle.Instance.RequestPlayerVIPGiftBag(giftid);
            resultInfo.IsSuccess = true;
            return resultInfo;
        }
        //充值之后需要处理的事情
        private void handleCharge(String result)
        {
            // The reply is a semicolon-separated string: field 0 is the charge type, 1 the price,
            // 2 the diamond count and 5 the unique charge ID passed to analytics; fields 3 and 4
            // are not read.
            String[] tempArray = result.Split(';');
            ChargeType = tempArray[0];
            ChargePrice = Double.Parse(tempArray[1]);
            ChargeDiamond = Int32.Parse(tempArray[2]);
            String chargeUniqueId = tempArray[5];
            TDGAVirtualCurrency.OnChargeSuccess(chargeUniqueId);
            DataMonitorManager.Instance.RecordReward(ChargeDiamond, "充值");
        }

        #endregion
        #region 方法
        /// <summary>
        /// 获取VIP充值部分模块VIP信息的好方法
        /// </summary>
        /// <returns></returns>
        public VIPModuleModel GetModuleInfo(Int32 moduleid)
        {
            // Returns null both when the table did not load and when the module ID is unknown.
            if (VIPEffectDic == null || VIPEffectDic.Count == 0)
            {
                return null;
            }
            if (!VIPEffectDic.ContainsKey(moduleid))
            {
                return null;
            }
            return VIPEffectDic[moduleid];
        }

        public Int32 GetVIPModuleCount()
        {
            return VIPEffectDic.Count;
        }
        public Int32 GetVIPLevelNeedDiamond(Int32 viplevel)
        {
            // The level is clamped to 0..10 before reading module 1, whose value at a level is the
            // diamond total that level requires.
            if (viplevel < 0)
            {
                viplevel = 0;
            }
            if (viplevel > 10)
            {
                viplevel = 10;
            }
            return (int)GetVIPEffectFloatByLevel((int)1, viplevel);
        }
        public Int32 GetPlayerVIPLevel()
        {
            // Returns the level just below the first threshold that exceeds the total. Example:
            // with thresholds 0,100,500, a total of 100 gives level 1, because a total equal to a
            // threshold counts as reached. Totals at or above the last threshold give the max
            // level.
            for (int i = 1; i < GetVIPMaxLevel()+1; i++)
            {
                if (GetVIPEffectFloatByLevel((int)1, i) > (float)PlayerChargeDiamnondCount)
                    return i - 1; 
            }
            return GetVIPMaxLevel();
        }
        /// <summary>
        /// 获取效果提升等级,用于提示界面获去下一级增加额度
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Int32 GetEffectChangeLevel(VIPModuleEnum type)
        {
            // Finds the next level at which this effect's value changes, starting from the
            // player's level. Example: values 0,0,5 for levels 0..2 with the player at level 0
            // give 2. If the value never changes, the max level is returned.
            for (int i = PlayerVIPLevel; i < GetVIPMaxLevel(); i++)
            {
                if (GetVIPEffectFloatByLevel((int)type, i) != GetVIPEffectFloatByLevel((int)type, i + 1))
                {
                    return i + 1;
                }
            }
            return GetVIPMaxLevel();
        }
        /// <summary>
        /// 获取效果提升等级,用于提示界面获去下一级增加额度
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Int32 GetEffectChangeLevel(VIPModuleEnum type,int viplevel)
        {
            // Same scan as the overload above, but it starts from the given level instead of
            // PlayerVIPLevel.
            for (int i = viplevel; i < GetVIPMaxLevel(); i++)
            {
                if (GetVIPEffectFloatByLevel((int)type, i) != GetVIPEffectFloatByLevel((int)type, i + 1))
                {
                    return i + 1;
                }
            }
            return GetVIPMaxLevel();
        }
        public float GetVIPEffectFloatByLevel(Int32 moduleid, Int32 level)
        {
            if (VIPEffectDic == null || VIPEffectDic.Count == 0)
            {
                return (0.0f);
            }
            if (!VIPEffectDic.ContainsKey(moduleid))
            {
                return (0.0f);
            }
            // Levels outside this module's own list read as 0, so a module with fewer filled level
            // columns reports 0 at its upper levels.
            if (level >= VIPEffectDic[moduleid].VIPLevelEffect.Count || level < 0)
            {
                return 0f;
            }
            return VIPEffectDic[moduleid].VIPLevelEffect[level];
        }
        public float GetVIPEffect(VIPModuleEnum moduletype)
        {
            return GetVIPEffectFloatByLevel((int)moduletype, PlayerVIPLevel);
        }
        public bool GetVIPEffectBoolByLevel(Int32 moduleid, Int32 level)
        {
            if (VIPEffectDic == null || VIPEffectDic.Count == 0)
            {
                return false;
            }
            if (!VIPEffectDic.ContainsKey(moduleid))
            {
                return false;
            }
            // The upper bound comes from module 1's level count through GetVIPMaxLevel; an effect
            // counts as on only when its value equals exactly 1.
            if (level > GetVIPMaxLevel() || level < 0)
            {
                return false;
            }
            return VIPEffectDic[moduleid].VIPLevelEffect[level].Equals(1f);
        }
        public bool VIPGiftBagInfoIsInit()
        {
            if (VIPGiftDic == null || VIPGiftDic.Count == 0)
            {
                return false;
            }
            return true;
        }
        public VIPGiftBagModel GetVIPGiftBagInfo(Int32 viplevel)
        {
            if (VIPGiftDic == null || VIPGiftDic.Count == 0)
            {
                return null;
            }
            // Levels at or below 1 map to key 0 and levels at or above 10 map to key 9; other
            // levels map to key level-1, or to null when that key is absent.
            if (viplevel <= 1)
            {
                return VIPGiftDic[0];
            }
            if (viplevel >= 10)
            {
                return VIPGiftDic[9];
            }
            if (!VIPGiftDic.ContainsKey(viplevel - 1))
            {
                return null;
            }
            return VIPGiftDic[viplevel - 1];
        }
        public Int32 GetVIPMaxLevel()
        {
            // The highest level is the last index of module 1's effect list; with all 11 level
            // columns filled this is 10.
            return VIPEffectDic[1].VIPLevelEffect.Count-1;
        }

        public Int32 GetEffectCount()
        {
            return VIPEffectDic.Count;
        }

        public void CloseVIPGift(int giftid)
        {
            // Replaces the entry with a new model that keeps the same item list and takes the
            // fixed flag values false and true, so the local copy changes without refetching the
            // list.
            VIPGiftBagModel vipGiftBagModel = new VIPGiftBagModel(false, true, VIPGiftDic[giftid-1].itemList);
            VIPGiftDic[giftid - 1] = vipGiftBagModel;
        }
        #endregion
    }
}
