/*
 * Keeps the client-side state for PVP matches and the PVP shops, filled by server responses and
 * read by battle and shop code. Initialize registers four response handlers. PVPMatchHandler
 * rebuilds the position-keyed teammatesInfoList, and the position getters and fighting-data
 * builders read that dictionary back. The shop handlers refill two goods lists in place, and the
 * buy methods change those lists and the player's resources locally before sending the request.
 * Until a match response has been handled, the position getters return null or empty results, and
 * ClearData returns them to that state.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Bll;
using MelvaLio.Bll.MF;

namespace MelvaLio.Game.PVP
{
	/// <summary>
	/// Most state lives in teammatesInfoList: each value is a Parameters bundle holding
	/// "weaponInfo" (a list of weapon Parameters), "playeInfo" (player Parameters with an added
	/// "stance"), and one balance entry per hand type, keyed by the enum name such as "Primary".
	/// </summary>
	public class PVPManager : Singleton<PVPManager>
	{
		/// <summary>
		/// 要连接的区域信息
		/// </summary>
        protected string zoneName = string.Empty; 
        /// <summary>
        /// Zone IP and port are kept as strings. PVPMatchHandler overwrites each one only when the
        /// response carries that key, so a missing key keeps the previous value.
        /// </summary>
        protected string zoneIP = string.Empty;
        protected string zonePort = string.Empty;
		/// <summary>
		/// PVP匹配的结果列表
		/// </summary>
		protected Dictionary<int, Parameters> teammatesInfoList = new Dictionary<int, Parameters>();
		/// <summary>
		/// 每日玩家交易市场的物品列表
		/// </summary>
		protected List<Parameters> everyDayShopGoodsList = new List<Parameters>();
		/// <summary>
		/// 玩家交易物品列表
		/// </summary>
		protected List<Parameters> shopGoodsList = new List<Parameters>();

		/// <summary>
		/// PVP匹配等待响应
		/// </summary>
		private bool isWaitResponse;

		/// <summary>
		/// PVP比赛中自己的队员队列,返回地0,1,2,3
		/// </summary>
		protected int stance;

		/// <summary>
		/// 对战开始时自己英雄的格斗技能消耗数量
		/// </summary>
		private int useConsumeNum;

		#region 属性
        /// <summary>
        /// 区域名
        /// </summary>
        public string ZoneName
        {
            get { return zoneName; }
            set { zoneName = value; }
        }

        /// <summary>
        /// 区域服务器IP
        /// </summary>
        public string ZoneIP
        {
            get { return zoneIP; }
            set { zoneIP = value; }
        }

        /// <summary>
        /// 区域服务器端口
        /// </summary>
        public string ZonePort
        {
            get { return zonePort; }
            set { zonePort = value; }
        }

        /// <summary>
        /// 是否电脑匹配
        /// </summary>
        public bool IsAIModel
        {
            // Every Enter* method sets this before sending its request: true for the teach and AI
            // entries, false for the rest. AbortPvpMatching leaves it unchanged.
            get;
            set;
        }

		/// <summary>
		/// PVP匹配等待响应
		/// </summary>
		public bool IsWaitResponse
		{
			// Only EnterPVPMatchAI sets this to true. PVPMatchHandler clears it first thing, even
			// when the response holds no match.
			get { return isWaitResponse; }
			set { isWaitResponse = value; }
		}

		/// <summary>
		/// 每日玩家交易市场的物品列表
		/// </summary>
		public List<Parameters> EveryDayShopGoodsList
        {
            // Returns the live list, not a copy. PvpEveryDayShopHandler clears and refills this
            // same instance, and BuyEveryDayShopGoods updates its entries, so a caller that keeps
            // the reference sees those changes.
            get { return everyDayShopGoodsList; }
        }

		/// <summary>
		/// 玩家交易物品列表
		/// </summary>
		public List<Parameters> ShopGoodsList
        {
            get { return shopGoodsList; }
        }

		/// <summary>
		/// PVP比赛中自己的队员队列
		/// </summary>
		public int Stance
		{
			// Filled from the "posi" field of the match response. It is this client's own position
			// key into teammatesInfoList.
			get { return stance; }
			set { stance = value; }
		}

		/// <summary>
		/// 对战开始时自己英雄的格斗技能消耗数量
		/// </summary>
		public int UseConsumeNum
		{
			// Reset to 0 by PVPMatchHandler and after a successful PvpMatchOver. PvpMatchOver and
			// PVPFihgtFail both send it to the server.
			get { return useConsumeNum; }
			set { useConsumeNum = value; }
		}

		/// <summary>
		/// 获得所有队友集合
		/// </summary>
		public List<Parameters> TeammatesInfo
		{
			get
			{
                // Builds a new list on each access, in the dictionary's enumeration order. Each
                // item is the whole per-position bundle, not just the player info.
                List<Parameters> list = new List<Parameters>();
                foreach (KeyValuePair<int, Parameters> kv in teammatesInfoList)
                {
                    list.Add(kv.Value);
                }

				return list;
			}
		}
        /// <summary>
        /// 获得所有PVP玩家信息
        /// </summary>
        public List<Parameters> PlayerInfoList
        {
            get
            {
                // Builds a new list on each read. It holds only the "playeInfo" part of each
                // position and skips positions that have none, so it can be shorter than
                // TeammatesInfo.
                List<Parameters> list = new List<Parameters>();
                foreach (KeyValuePair<int, Parameters> kv in teammatesInfoList)
                {
                    Parameters pm = GetPlayerInfo(kv.Key);
                    if (pm != null)
                        list.Add(pm);
                }

                return list;
            }
        }

		/// <summary>
		/// 获得主队位队友的玩家ID
		/// </summary>
		public int TheFirstTeammatesPlayerId
		{
			get
			{
				// The main position comes from SystemConfig.pvpMainTeamPosition. The getter
				// returns 0 when that position is absent or its player info has no "playerId".
				if(teammatesInfoList.ContainsKey(SystemConfig.pvpMainTeamPosition))
				{
                    // "playeInfo" must match the key used by PutParameters in PVPMatchHandler. The
                    // server object uses the different key "PlayeInfo".
                    Parameters playerInfo = teammatesInfoList[SystemConfig.pvpMainTeamPosition].GetParameters("playeInfo");
					if(playerInfo != null && playerInfo.ContainsKey("playerId"))
					{
						return playerInfo.GetInt("playerId");
					}
				}
                return 0;
			}
		}

		#endregion
		public PVPManager()
		{

		}
		/// <summary>
		/// Each handler casts its argument to ISFSObject, so these responses must carry an SFS
		/// object.
		/// </summary>
		protected override void Initialize()
		{
			//注册响应事件
			NetSupplement.RegisterHandler("PvpMatchResponse", PVPMatchHandler);
			NetSupplement.RegisterHandler("PvpOrPvcEveryDayShopResponse", PvpEveryDayShopHandler);
            NetSupplement.RegisterHandler("PvpOrPvcShopResponse", PvpShopHandler);
			NetSupplement.RegisterHandler("PvpMatchOverResponse", PVPMatchOverHandler);
		}

        /// <summary>
        /// 每日玩家交易市场的物品列表
        /// </summary>
        /// <param name="parameter"></param>
        public void PvpEveryDayShopHandler(System.Object parameter)
        {
            // A parameter that is not an ISFSObject makes this cast throw.
            ISFSObject result = (ISFSObject)parameter;
            int shopType = result.GetInt("shopType");
            // Only shopType 1 is accepted. Any other value leaves the list as it was and sends no
            // notification.
            if (shopType != 1)//类型错误
                return;

            // The list is cleared in place rather than replaced, so references handed out by
            // EveryDayShopGoodsList stay current.
            everyDayShopGoodsList.Clear();
            ISFSArray dayShopArray = result.GetSFSArray("dayShop");
            for (int i = 0; i < dayShopArray.Size(); i++)
            {
                Parameters pm = ISFSObjectCovertToModel.ConvertPvpOrPvcEveryDayShopData(dayShopArray.GetSFSObject(i));
                everyDayShopGoodsList.Add(pm);
            }

            // Listeners get the same list instance the manager keeps, not a snapshot.
            ProcessHandler("OnEveryDayShopResponse", everyDayShopGoodsList);
        }

		/// <summary>
		/// 玩家交易物品列表
		/// </summary>
		/// <param name="parameter"></param>
		public void PvpShopHandler(System.Object parameter)
		{
			ISFSObject result = (ISFSObject)parameter;
			int shopType = result.GetInt("shopType");
			if(shopType != 1)//类型错误
				return;
			
			// Reads the same "dayShop" array as the daily handler but uses a different converter,
			// and fills shopGoodsList instead.
			shopGoodsList.Clear();
			ISFSArray dayShopArray = result.GetSFSArray("dayShop");
			for(int i = 0; i < dayShopArray.Size(); i++)
			{
				Parameters pm = ISFSObjectCovertToModel.ConvertToPvpOrChallengeShopDic(dayShopArray.GetSFSObject(i));
				shopGoodsList.Add(pm);
			}

			// Listeners receive the live shopGoodsList instance.
			ProcessHandler("OnShopResponse", shopGoodsList);
		}

		/// <summary>
		/// 匹配成功后的返回
		/// </summary>
		/// <param name="parameter"></param>
		public void PVPMatchHandler(System.Object parameter)
		{
			// The resets below run before the response is checked. A response with no match still
			// zeroes the consumption count, empties the dictionary and clears the wait flag.
			ISFSObject result = (ISFSObject)parameter;

            useConsumeNum = 0;
			teammatesInfoList = null;
			teammatesInfoList = new Dictionary<int, Parameters>();
			isWaitResponse = false;
			
			Parameters pm;
			int position;

			//本人的站位
			stance = result.GetInt("posi");

			//更新区域服务器IP
			if(result.ContainsKey("zoneIP"))
				zoneIP = result.GetUtfString("zoneIP");

			//更新区域服务器Port
			if(result.ContainsKey("zonePort"))
				zonePort = result.GetUtfString("zonePort");

			//更新区域名
			if(result.ContainsKey("zoneName"))
				zoneName = result.GetUtfString("zoneName");

			// With no "result" array the method returns here. Zone info and stance are already
			// updated, but no analytics are recorded and OnPvpMatchResponse is never raised.
			ISFSArray array = result.GetSFSArray("result");
			if(array == null)//没有匹配到
				return;
			
			// If any element lacks "weaponInfo" or "PlayeInfo", the method returns at once.
			// Positions added earlier stay in the dictionary, and listeners are not notified.
			for(int i = 0; i < array.Size(); i++)
			{
				ISFSArray weaponArray = array.GetSFSObject(i).GetSFSArray("weaponInfo");
				if(weaponArray == null)
					return;
				
				List<Parameters> weaponInfoList = ISFSObjectCovertToModel.ConvertPVPWeaponDataList(weaponArray);
	
				position = array.GetSFSObject(i).GetInt("posi");
				ISFSObject playerInfo = array.GetSFSObject(i).GetSFSObject("PlayeInfo");
				if(playerInfo == null)
					return;
				Parameters playerInfoDic = ISFSObjectCovertToModel.ConverPVPTeammatesData(playerInfo);
				// The position is copied into the player info so code holding only that bundle,
				// such as PlayerInfoList results, still knows the stance.
				playerInfoDic.PutInt("stance",position);

                Parameters teammatesInfoDictionary = new Parameters();
				teammatesInfoDictionary.PutArray("weaponInfo", weaponInfoList);
				teammatesInfoDictionary.PutParameters("playeInfo", playerInfoDic);

                // Balance properties are computed per hand type from the converted player and
                // weapon data. They are stored under the enum name, for example "Primary", which
                // is the key GetPlayerPvpInfo and GetOtherPlayerPvpFightingData read back.
                Dictionary<WeaponOnHandTypeEnum, Parameters> pvpInfoDic = PvpBalanceBll.Instance.GetOtherPlayerBalancePropDic(playerInfoDic, weaponInfoList);
                foreach (WeaponOnHandTypeEnum onHandType in pvpInfoDic.Keys)
                {
                    teammatesInfoDictionary.PutParameters(onHandType.ToString(), pvpInfoDic[onHandType]);
                }

				// Dictionary.Add throws if two result elements share the same "posi".
				teammatesInfoList.Add(position, teammatesInfoDictionary);
			}

            // The analytics label maps the current mode: 2 gives "1V1", 3 "1V1好友", 4 "2V2", 5
            // "2V2好友". Any other value is recorded as "未知模式".
            int pvpMode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentPVPMode;
            string pvpType = "未知模式";
            switch (pvpMode)
            {
                case 2:
                    pvpType = "1V1";
                    break;
                case 3:
                    pvpType = "1V1好友";
                    break;
                case 4:
                    pvpType = "2V2";
                    break;
                case 5:
                    pvpType = "2V2好友";
                    break;
            }
            Singleton<DataAnalytics.DataMonitorManager>.Instance.RecordPVP(pvpType);
            // Raised only after every element was stored, with a boxed true as the argument.
            ProcessHandler("OnPvpMatchResponse", (object)true);
		}

		/// <summary>
		/// PVP比赛结束的心跳包的返回
		/// </summary>
		/// <param name="parameter"></param>
		public void PVPMatchOverHandler(System.Object parameter)
		{
			// The response is cast, which throws on a non-ISFSObject, but nothing else is done
			// with it.
			ISFSObject result = (ISFSObject)parameter;

		}

		/// <summary>
		/// 对应的战斗位队友信息，只有基础属性
		/// </summary>
		/// <param name="position">站位号</param>
		/// <returns>是武器配置的基础属性，相当于不带护盾,角色,科技</returns>
        public List<Parameters> GetWeaponInfo(int position)
		{
			if(teammatesInfoList.ContainsKey(position))
			{
				// The "as" cast gives null if the stored array is not a List<Parameters>. An
				// absent position also gives null.
				List<Parameters> parameters = teammatesInfoList[position].GetParametersArray("weaponInfo") as List<Parameters>;
				return parameters;
			}
			return null;
		}
        /// <summary>
        /// 对应的战斗位队友信息，只有基础属性
        /// </summary>
        /// <param name="position">站位号</param>
        /// <returns>是武器配置的基础属性，相当于不带护盾,角色,科技</returns>
        public List<PVPWeapon> GetPVPWeaponInfo(int position)
        {
            if (teammatesInfoList.ContainsKey(position))
            {
                // Wraps each stored weapon Parameters in a new PVPWeapon on every call, so changes
                // to the returned objects are not written back.
                List<Parameters> parameters = teammatesInfoList[position].GetParametersArray("weaponInfo") as List<Parameters>;
                List<PVPWeapon> weaponList = new List<PVPWeapon>();
                foreach (Parameters pm in parameters)
                {
                    PVPWeapon weapon = new PVPWeapon(pm);
                    weaponList.Add(weapon);
                }

                return weaponList;
            }
            return null;
        }
        /// <summary>
        /// 获取玩家主武器基础属性
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
        public PVPWeapon GetPVPMainWeaponInfo(int position)
        {
            if (teammatesInfoList.ContainsKey(position))
            {
                List<Parameters> parameters = teammatesInfoList[position].GetParametersArray("weaponInfo") as List<Parameters>;
                // Returns the first weapon whose OnhandType is Primary. It returns null when the
                // position is absent or none is Primary.
                foreach (Parameters pm in parameters)
                {
                    PVPWeapon weapon = new PVPWeapon(pm);
                    if (weapon.OnhandType == WeaponOnHandTypeEnum.Primary)
                        return weapon;
                }
            }
            return null;
        }
        /// <summary>
        /// 队友玩家信息，主要是四个要素的角色基础属性
        /// </summary>
        /// <param name="position">站位号</param>
        /// <returns>都是角色的基础属性，相当于不带护盾,角色，科技</returns>
        public Parameters GetPlayerInfo(int position)
		{
			if(teammatesInfoList.ContainsKey(position))
			{
                // This is the converted player info from PVPMatchHandler, including the "stance"
                // value added there.
                Parameters parameters = teammatesInfoList[position].GetParameters("playeInfo");
				return parameters;
			}
			return null;
		}
        /// <summary>
        /// 清空缓存数据
        /// </summary>
        public void ClearData()
        { 
            // Only the match dictionary is emptied. Stance, zone info, IsAIModel and both shop
            // lists are left as they are.
            teammatesInfoList.Clear();
        }

        /// <summary>
        /// 玩家PVP属性
        /// </summary>
        /// <param name="position"></param>
        /// <returns></returns>
		public Parameters GetPlayerPvpInfo(int position)
		{
			if(teammatesInfoList.ContainsKey(position))
            {
                // Returns only the Primary balance entry. It is null if the balance dictionary
                // built at match time had no Primary key.
                Parameters parameters = teammatesInfoList[position].GetParameters(WeaponOnHandTypeEnum.Primary.ToString());
                return parameters;
			}
			return null;
		}
		/// <summary>
		/// 获取当前玩家在PVPK中的属性加成
		/// </summary>
        /// <returns>返回玩家当前PVP对战属性值</returns>
        public Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel> GetCurrentPlayerPvpFightingPropData()
        {
            Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel> pvpFightingDic = new Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel>();

            // The local player's data comes from PvpBalanceBll, not from teammatesInfoList. A null
            // or empty result gives an empty dictionary, never null.
            Dictionary<WeaponOnHandTypeEnum, Parameters> currentPlayerPvpDic = PvpBalanceBll.Instance.GetCurrentPlayerBalancePropDic();
            if (currentPlayerPvpDic == null || currentPlayerPvpDic.Count == 0)
                return pvpFightingDic;

            PvpFightingDataModel pfdm = null;
            PlayerWeaponModel pwm = null;
            foreach (WeaponOnHandTypeEnum onHandType in currentPlayerPvpDic.Keys)
            {
                // Only Primary and Secondary produce entries, each paired with the leader's weapon
                // of that slot. Other hand types, or a slot with no weapon, are skipped.
                if (onHandType == WeaponOnHandTypeEnum.Primary)
                    pwm = PlayerWeaponBll.GetLeaderPrimaryWeapon();
                else if (onHandType == WeaponOnHandTypeEnum.Secondary)
                    pwm = PlayerWeaponBll.GetLeaderSecondaryWeapon();
                else
                    continue;

                if (pwm == null)
                    continue;

                pfdm = new PvpFightingDataModel(currentPlayerPvpDic[onHandType], pwm.WeaonBaseInfo, pwm.Level);
                pvpFightingDic.Add(onHandType, pfdm);
            }

            return pvpFightingDic;
        }

		/// <summary>
		/// 获取指定站位玩家的PVPK属性加成
		/// </summary>
		/// <returns></returns>
		public Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel> GetOtherPlayerPvpFightingData(int position)
		{
            Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel> pvpFightingDic = new Dictionary<WeaponOnHandTypeEnum, PvpFightingDataModel>();

			// Every early exit returns the empty dictionary, so callers can always iterate the
			// result.
			if (!teammatesInfoList.ContainsKey(position))
				return pvpFightingDic;
            
			Parameters pvpOtherPlayerInfoDic = teammatesInfoList[position];
            if (pvpOtherPlayerInfoDic == null)
				return pvpFightingDic;

			List<Parameters> otherWeaponInfoList = pvpOtherPlayerInfoDic.GetParametersArray("weaponInfo") as List<Parameters>;
			if (otherWeaponInfoList == null || otherWeaponInfoList.Count == 0)
				return pvpFightingDic;

			Parameters pvpFightDataDic = null;
			WeaponBaseInfoModel wbim = null;
			// A weapon is skipped when its id has no base info, its hand type is None, or the
			// bundle has no balance entry for that hand type. When two weapons share a hand type,
			// the first one wins.
			foreach (Parameters pm in otherWeaponInfoList)
			{
				WeaponOnHandTypeEnum onHandType = (WeaponOnHandTypeEnum)pm.GetInt("onHandType");
				int weaponId = pm.GetInt("weaponId");
				int weaponLevel = pm.GetInt("level");

				wbim = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(weaponId);
                if (wbim == null)
                    continue;

				if (onHandType == WeaponOnHandTypeEnum.None)
					continue;
				
                pvpFightDataDic = pvpOtherPlayerInfoDic.GetParameters(onHandType.ToString());
				if (pvpFightDataDic == null)
					continue;

				if (!pvpFightingDic.ContainsKey(onHandType))
					pvpFightingDic.Add(onHandType, new PvpFightingDataModel(pvpFightDataDic, wbim, weaponLevel));
			}

			return pvpFightingDic;
		}

		/// <summary>
		/// 购买PVP物品
		/// </summary>
		/// <param name="matType">物品类型</param>
		/// <param name="matId">物品ID</param>
		/// <param name="cell">位置索引</param>
		/// <returns>购买是否成功</returns>
		public bool BuyEveryDayShopGoods(int matType, int matId, int cell)
		{
			// A daily item must match on type, id and cell all together, and the first match is
			// used.
			Parameters shopParamter = null;
			foreach (Parameters pm in everyDayShopGoodsList)
			{
				if (pm.GetInt("matType") == matType && pm.GetInt("matId") == matId && pm.GetInt("cell") == cell)
				{
					shopParamter = pm;
					break;
				}
			}

			//错误判断
			if (shopParamter == null)
				return false;
			//限购数量不足
			if (shopParamter.GetInt("buynum") >= shopParamter.GetInt("amount"))
				return false;

			int price = shopParamter.GetInt("price");
            // The currency comes from the item's "resourceId", and the single-unit price is
            // checked before anything changes.
            if (!PlayerData.Instance.Check((ResourceTypeEnum)shopParamter.GetInt("resourceId"), price))
				return false;

			// The material info is used only for the item name in analytics.
			Parameters matInfo = PrimaryData.Instance.GetMaterialsInfo((MaterialsTypeEnum)matType, matId);
			// Purchases paid in ChallengeMoney, or in any currency not listed, are not recorded in
			// analytics.
			switch ((ResourceTypeEnum)shopParamter.GetInt("resourceId"))
			{
			case ResourceTypeEnum.HardMoney:
				Singleton<DataAnalytics.DataMonitorManager>.Instance.RecordJewelPurchase("PK商城", matInfo.GetUtfString("name"), price, 1, "PVP商城");
				break;
			case ResourceTypeEnum.SoftMoney:
				Singleton<DataAnalytics.DataMonitorManager>.Instance.RecordGoldPurchase("PK商城", matInfo.GetUtfString("name"), price, 1, "PVP商城");
				break;
			case ResourceTypeEnum.PK_Money:
				Singleton<DataAnalytics.DataMonitorManager>.Instance.RecordPKGoldPurchase("PK商城", matInfo.GetUtfString("name"), price, 1, "PVP商城");
				break;
			case ResourceTypeEnum.ChallengeMoney:
				break;
			}

			//记录已购次数
			shopParamter.Add("buynum", 1);

			// Resources are taken and one item is granted locally before the request is sent. This
			// method does not wait for a server reply.
			PlayerData.Instance.Dec((ResourceTypeEnum)shopParamter.GetInt("resourceId"), price);
			PlayerData.Instance.Add((MaterialsTypeEnum)matType, matId, 1);

			//封包
			NetMessageHandle.Instance.RequestPlayerBuyPvpDayShopMaterials(matType, matId, cell);

			return true;
		}

		/// <summary>
		/// 购买PVP物品
		/// </summary>
		/// <param name="matType">物品类型</param>
		/// <param name="matId">物品ID</param>
		/// <returns>购买是否成功</returns>
		public bool BuyShopGoods(int matType, int matId)
		{
			// Regular shop goods match on type and id only, and the first match is used. There is
			// no purchase-limit check here.
			Parameters shopParamter = null;
			foreach (Parameters pm in shopGoodsList)
			{
				if (pm.GetInt("matType") == matType && pm.GetInt("matId") == matId)
				{
					shopParamter = pm;
					break;
				}
			}

			//数据错误
			if (shopParamter == null)
				return false;

			//物品信息
			Parameters matInfo = PrimaryData.Instance.GetMaterialsInfo((MaterialsTypeEnum)matType, matId);

			int amount = shopParamter.GetInt("amount");
			// The whole "amount" is bought at once. For example, price 20 and amount 5 give 100,
			// which is checked and deducted, and 5 items are granted.
			int price = shopParamter.GetInt("price") * amount;

			if (!PlayerData.Instance.Check((ResourceTypeEnum)shopParamter.GetInt("resourceId"), price))
            {
				return false;
            }

			switch ((ResourceTypeEnum)shopParamter.GetInt("resourceId"))
			{
			case ResourceTypeEnum.HardMoney:
				Singleton<DataAnalytics.DataMonitorManager>.Instance.RecordJewelPurchase("PK商城", matInfo.GetUtfString("name"), price, amount, "PVP商城");
				break;
			case ResourceTypeEnum.SoftMoney:
				Singleton<DataAnalytics.DataMonitorManager>.Instance.RecordGoldPurchase("PK商城", matInfo.GetUtfString("name"), price, amount, "PVP商城");
				break;
			case ResourceTypeEnum.PK_Money:
				Singleton<DataAnalytics.DataMonitorManager>.Instance.RecordPKGoldPurchase("PK商城", matInfo.GetUtfString("name"), price, amount, "PVP商城");
				break;
			case ResourceTypeEnum.ChallengeMoney:
				break;
			}
			// As in the daily shop, local resources and items change before the request is sent.
			PlayerData.Instance.Dec((ResourceTypeEnum)shopParamter.GetInt("resourceId"), price);
			PlayerData.Instance.Add((MaterialsTypeEnum)matType, matId, amount);

			//封包
			NetMessageHandle.Instance.RequestPlayerBuyPvpShopMaterials(matType, matId, amount);

			return true;
		}

		/// <summary>
		/// 手动刷新每日商品
		/// </summary>
		public bool RefreshEveryDayStore()
		{
			// The cost currency and amount come from SystemConfigBll. The cost is deducted locally
			// before the request, and the goods list is not touched here; it changes only when
			// PvpEveryDayShopHandler runs.
			ResourceTypeEnum resourceType = (ResourceTypeEnum)SystemConfigBll.Instance.PVP_DAY_SHOP_MANUAL_REFRESH_NEED_RESOURCE_ID;
			int resourceNum = SystemConfigBll.Instance.PVP_DAY_SHOP_MANUAL_REFRESH_NEED_RESOURCE_NUM;
			
			if (!PlayerData.Instance.Check(resourceType, resourceNum))
				return false;
			
			PlayerData.Instance.Dec(resourceType, resourceNum);
			
			//封包
			NetMessageHandle.Instance.RequestPlayerRefershPvpDayShop();

			return true;
		}

		/// <summary>
		/// 计算玩家对战结果数据
		/// </summary>
		/// <param name="vipLevel">玩家VIP等级</param>
		/// <param name="rankLevel">玩家军衔等级等级</param>
		/// <param name="gradeLevel">玩家等级</param>
		/// <param name="killCount">获取击杀数</param>
		/// <param name="comboCount">获取连杀数</param>
		/// <returns>计算的对战结果数据</returns>
		public Parameters CalcResultData(int vipLevel, int rankLevel, int gradeLevel, int killCount, int comboCount)
		{
			Parameters gradeParamter = PvpDataBll.Instance.GetGradeData(gradeLevel);
			Parameters rankParamter = PvpDataBll.Instance.GetRankData(rankLevel);

			// Returns null when either the grade row or the rank row is missing. PvpMatchOver then
			// skips rewards and the server report.
			if (gradeParamter == null || rankParamter == null)
				return null;


			Parameters resultParamter = new Parameters();



            // Kills and combos both use pvpGradeScoreWhenKill. For example, baseValue 100, 3
            // kills, 1 combo and a per-kill value of 10 give 140.
            int gradeScore = (gradeParamter.GetInt("baseValue") + killCount * SystemConfig.pvpGradeScoreWhenKill + comboCount * SystemConfig.pvpGradeScoreWhenKill);// 玩家既得杀人胜利基础战功
            float vipAdditionFloat = VIPManager.Instance.GetVIPEffectFloatByLevel((int)VIPEffectTypeEnum.PvPShiLiJiaCheng, vipLevel);// 玩家VIP追加攻击加成
            float vipAdditionToRank = VIPManager.Instance.GetVIPEffectFloatByLevel((int)VIPEffectTypeEnum.PvPJunXianJiaCheng, vipLevel);//玩家VIP带来的军衔攻击加成
            float rankAdditionFloat = (float)rankParamter.GetDouble("gradeAdditional");// 玩家军衔级别带来的加成
            // The VIP and rank bonuses add together before multiplying. With 0.25 and 0.5, the
            // example gives 140 × 1.75 = 245.
            float realGradeScore = gradeScore * (1 + vipAdditionFloat + rankAdditionFloat);// 计算玩家最终得到的战功（增加加成）
			// The rank score uses kills only, with the separate VIP rank bonus. For example, 3
			// kills × 5 × 1.5 = 22.5, which truncates to 22.
			int rankScore = (int)( killCount * SystemConfig.pvpRankScoreWhenKill * (1 + vipAdditionToRank));// 计算玩家最终得到的军功（增加加成）
            // The cast applies to realGradeScore before the integer division, so 245 with a
            // divisor of 10 gives 24 PK coins.
            int pkCoins = (int)realGradeScore / SystemConfig.pvpGradeScoreToGold;// 计算玩家最终得的PK币

			resultParamter.PutInt("gradeScore", (int)realGradeScore);
			resultParamter.PutInt("rankScore", rankScore);
			resultParamter.PutInt("pkCoins", pkCoins);

			resultParamter.PutFloat("vipAddition", vipAdditionFloat);
			resultParamter.PutFloat("vipAdditionToRank", vipAdditionToRank);
			resultParamter.PutFloat("rankAddition", rankAdditionFloat);

			resultParamter.PutUtfString("gradeName", gradeParamter.GetUtfString("name"));

			// These two values are the raw per-kill parts before any bonus. They are stored for
			// display next to the final scores.
			resultParamter.PutInt("killScore", killCount * SystemConfig.pvpGradeScoreWhenKill);
			resultParamter.PutInt("comboKillScore", comboCount * SystemConfig.pvpGradeScoreWhenKill);

			return resultParamter;
		}

        /// <summary>
        /// 请求开始匹配
        /// </summary>
        /// <param name="pvpMode">PVP类型</param>
		public void EnterPvpMatch(int pvpMode)
		{
			// This goes through the singleton instance rather than this object.
			Singleton<PVPManager>.Instance.IsAIModel = false;
            NetMessageHandle.Instance.RequestSPvpMatch(pvpMode);
		}

		/// <summary>
		/// 进入模拟PVP匹配
		/// </summary>
		public void EnterTeachPvpMatch()
		{
			Singleton<PVPManager>.Instance.IsAIModel = true;

			NetMessageHandle.Instance.RequestTeachPVPMatch();
		}

		/// <summary>
		/// 进入指定房间匹配
		/// </summary>
		public void EnterPVPMatchWithType(int roomType, int roomId, Dictionary<int, MemberModel> memberDic)
		{
			Singleton<PVPManager>.Instance.IsAIModel = false;
			NetMessageHandle.Instance.RequestPVPMatchWithType(roomType, roomId, memberDic);
		}

		/// <summary>
		/// 进入AI
		/// </summary>
		public void EnterPVPMatchAI()
		{
			Singleton<PVPManager>.Instance.IsAIModel = true;
			
			NetMessageHandle.Instance.RequestAIPVEMatch();

			// EnterPVPMatchAI is the only entry point that marks the client as waiting. The flag
			// stays set until PVPMatchHandler clears it.
			isWaitResponse = true;
		}

		/// <summary>
		/// 进入和好友一起的匹配
		/// </summary>
		/// <param name="friendId"></param>
		public void EnterPvpMatchWithFriend(int friendId)
		{
			Singleton<PVPManager>.Instance.IsAIModel = false;
			NetMessageHandle.Instance.RequestPvp2To2HaveFriendMatch(friendId);
		}

		/// <summary>
		/// 中断匹配.
		/// </summary>
		public void AbortPvpMatching()
		{
            // Only the request is sent. The wait flag, IsAIModel and the stored match data are
            // left unchanged.
            NetMessageHandle.Instance.RequestExitPvpMatch();
		}

		/// <summary>
		/// PVP比赛结束,准备封包
		/// </summary>
		/// <param name="killCount"></param>
		/// <param name="comboCount"></param>
		/// <param name="roomType">0：单打  1：双打</param>
		public Parameters PvpMatchOver(int killCount, int comboCount, int roomType)
		{
			//玩家基础信息
			int vipLevel = PlayerData.Instance.BaseData.UserVIPLevel;
			// Level, rank and grade are read from the player's base data at the moment the match
			// ends.
			int rankLeve = PlayerData.Instance.BaseData.MilitaryRank;
			int gradeLevel = PlayerData.Instance.BaseData.Grade;

			// Each access to PlayerInfoList builds a new list. The array holds one "playerId" for
			// every stored position that has player info.
			int[] otherPlayerIdArray = new int[PlayerInfoList.Count];
            for (int i = 0; i < PlayerInfoList.Count; i++)
                otherPlayerIdArray[i] = PlayerInfoList[i].GetInt("playerId");
			
			//发信息给服务端
			Parameters resultInfo = CalcResultData(vipLevel, rankLeve, gradeLevel, killCount, comboCount);

			// When the result is null, no scores are added, no request is sent, and useConsumeNum
			// is not reset.
			if (resultInfo != null)
			{
                PlayerGameDataInfoBll.AddGradeScore(resultInfo.GetInt("gradeScore"));
				PlayerGameDataInfoBll.AddRankScore(resultInfo.GetInt("rankScore"));
				// Grade and rank scores are always added, but PK coins are granted only while the
				// exchange check allows it. Each grant also increments the exchange counter.
				if (PlayerGameDataInfoBll.CheckPlayerCanExchangePKMoney())
				{
					PlayerGameDataInfoBll.AddExchangePKMoneyNum();
					PlayerData.Instance.Add(ResourceTypeEnum.PK_Money, resultInfo.GetInt("pkCoins"));
				}

                // The final true marks this report; PVPFihgtFail sends false with zero scores.
                NetMessageHandle.Instance.RequestPvpOver(resultInfo.GetInt("gradeScore"), resultInfo.GetInt("rankScore"), killCount, otherPlayerIdArray, useConsumeNum, roomType, true);

				useConsumeNum = 0;
			}

			return resultInfo;
		}
		/// <summary>
		///  PVP战斗结束后将玩家PVP击杀数与胜利次数，保存到本地
		/// </summary>
		/// <param name="WinCount"></param>
		/// <param name="KillCount"></param>
		public void AddWinCountKillCount(int WinCount, int KillCount)
		{
            // Updates the local player info object only; no network request is made here.
            PlayerGameDataInfoBll.GetPlayerInfo().PvpWinNum += WinCount;
            PlayerGameDataInfoBll.GetPlayerInfo().PvpKillNum += KillCount;
		}

		/// <summary>
		///  当PVP战斗失败后时 服务端记录玩家战斗失败
		/// </summary>
		/// <param name="killCount"></param>
		/// <param name="roomType"></param>
		public void PVPFihgtFail(int killCount, int roomType)
		{
            // Builds the same player-id array as PvpMatchOver. It grants nothing locally and does
            // not reset useConsumeNum.
            int[] otherPlayerIdArray = new int[PlayerInfoList.Count];
            for (int i = 0; i < PlayerInfoList.Count; i++)
                otherPlayerIdArray[i] = PlayerInfoList[i].GetInt("playerId");

            NetMessageHandle.Instance.RequestPvpOver(0, 0, killCount, otherPlayerIdArray, useConsumeNum, roomType, false);
		}
	}
}
