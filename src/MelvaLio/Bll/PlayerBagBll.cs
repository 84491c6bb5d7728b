/*
 * Keeps the player's bags, each with a primary and a secondary weapon, keyed by bag id from 0 to
 * BagNumber minus 1. One InitData overload builds the bags from the server object; the other
 * builds empty bags and fills the current one with the leader's weapons. Weapon changes are
 * applied locally first and then sent to the server. Switching the current bag waits for the
 * server's reply.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Constant;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家装备栏（背包）业务：每个背包有主手、副手武器，可切换当前背包
    /// </summary>
    public class PlayerBagBll : Singleton<PlayerBagBll>
    {
        private Dictionary<int, PlayerBagModel> bagDic = new Dictionary<int, PlayerBagModel>();

        /// <summary>
        /// Holds the bag id of the pending switch request, read when the reply arrives; a second
        /// request before that reply overwrites it.
        /// </summary>
        private int requestBagId;

        public string SwitchCurrentBagResponse
        {
            get { return "SwitchCurrentBagResponse"; }
        }

        public int CurrentBagId
        {
            // Read from PlayerGameDataInfoBll each time; this class keeps no copy.
            get { return PlayerGameDataInfoBll.GetPlayerInfo().CurrentBagId; }
        }

        /// <summary>
        /// 服务端背包数据：键为背包Id，值为该背包的物品数组
        /// </summary>
        public void InitData(ISFSObject bagObj)
        {
            bagDic.Clear();
            for (int bagId = 0; bagId < PlayerGameDataInfoBll.GetPlayerInfo().BagNumber; bagId++)
            {
                string key = bagId.ToString();
                // Keys are bag ids as strings, so bag 0 is read from key "0". A missing key or an
                // empty array gives an empty bag, and keys at or above BagNumber are ignored.
                if (bagObj.ContainsKey(key) && bagObj.GetSFSArray(key).Size() > 0)
                {
                    PlayerBagModel bag = new PlayerBagModel(bagObj.GetSFSArray(key));
                    bag.BagId = bagId;
                    bagDic[bagId] = bag;
                }
                else
                {
                    bagDic[bagId] = new PlayerBagModel(bagId);
                }
            }
        }

        /// <summary>
        /// 服务端没有背包数据时，当前背包放主角手上的武器
        /// </summary>
        public void InitData()
        {
            bagDic.Clear();
            for (int bagId = 0; bagId < PlayerGameDataInfoBll.GetPlayerInfo().BagNumber; bagId++)
            {
                bagDic[bagId] = new PlayerBagModel(bagId);
            }
            // CurrentBagId must be below BagNumber, or this indexer throws KeyNotFoundException.
            PlayerBagModel currentBag = bagDic[CurrentBagId];
            PlayerWeaponModel primary = PlayerWeaponBll.GetLeaderPrimaryWeapon();
            PlayerWeaponModel secondary = PlayerWeaponBll.GetLeaderSecondaryWeapon();
            if (primary != null)
            {
                currentBag.ReplaceLeaderWeapon(primary.PlayerWeaponId, WeaponOnHandTypeEnum.Primary);
            }
            if (secondary != null)
            {
                currentBag.ReplaceLeaderWeapon(secondary.PlayerWeaponId, WeaponOnHandTypeEnum.Secondary);
            }
        }

        public Dictionary<WeaponOnHandTypeEnum, PlayerWeaponModel> GetWeaponList(int bagId)
        {
            if (!bagDic.ContainsKey(bagId))
            {
                return null;
            }
            return bagDic[bagId].GetWeaponList();
        }

        public ResultActionModel SetBagWeapon(int bagId, UICommonPageData.EquipMode equipMode, long playerWeaponId)
        {
            if (!bagDic.ContainsKey(bagId))
            {
                ResultActionModel r = new ResultActionModel();
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.ThisBagIsNull;
                return r;
            }
            // Bag_Main maps to the primary hand and every other mode to the secondary hand. The
            // server gets 0 for primary and 1 for secondary, and only after the local replace has
            // succeeded.
            WeaponOnHandTypeEnum onHandType = equipMode == UICommonPageData.EquipMode.Bag_Main ? WeaponOnHandTypeEnum.Primary : WeaponOnHandTypeEnum.Secondary;
            ResultActionModel result = bagDic[bagId].ReplaceLeaderWeapon(playerWeaponId, onHandType);
            if (result.IsSuccess)
            {
                NetMessageHandle.Instance.RequestSwitchCurrentWeapon(bagId, onHandType == WeaponOnHandTypeEnum.Primary ? 0 : 1, playerWeaponId);
            }
            return result;
        }

        public void RequestReplaceBag(int bagId)
        {
            requestBagId = bagId;
            // The handler is registered for each request and removes itself when the reply comes,
            // so each registration handles one reply.
            NetSupplement.RegisterHandler(SwitchCurrentBagResponse, HandleSwitchCurrentBagResponse);
            NetMessageHandle.Instance.RequestSwitchCurrentBag(bagId);
        }

        private void HandleSwitchCurrentBagResponse(object parameter)
        {
            NetSupplement.UnregisterHandler(SwitchCurrentBagResponse, HandleSwitchCurrentBagResponse);
            ISFSObject response = parameter as ISFSObject;
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = response.GetBool("success");
            if (result.IsSuccess)
            {
                // The current bag changes only after the server confirms it; on failure the error
                // code is passed on instead.
                PlayerGameDataInfoBll.SwitchCurrentBag(requestBagId);
            }
            else
            {
                result.ErrorCode = response.GetInt("errCode");
            }
            // The result goes out under the same key the handler was registered with.
            ProcessHandler(SwitchCurrentBagResponse, result);
        }
    }
}
