/*
 * Keeps the weapon shop's goods list, sent by the server, in static state and sells from it.
 * InitData replaces the list with the "weapon" array of a reply and passes the new list to
 * OnServerWeaponStoreDataReturnAction if one is set. GetAllStroeWeapon returns null and sends a
 * request while no list has arrived. BuyStroeWeapon checks the goods, the purchase limit and the
 * player's resources. It then takes the cost, counts the purchase and adds the weapon locally
 * before it sends the buy request to the server.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 武器商店：服务端下发的商品列表
    /// </summary>
    public class WeaponStoreBll
    {
        /// <summary>
        /// Null means no reply has arrived yet, which is not the same as an empty shop.
        /// </summary>
        private static List<WeaponStoreModel> storeList = null;

        /// <summary>
        /// A single delegate field, so assigning it replaces any earlier listener.
        /// </summary>
        public static Action<List<WeaponStoreModel>> OnServerWeaponStoreDataReturnAction = null;

        public static void InitData(ISFSObject response)
        {
            storeList = new List<WeaponStoreModel>();
            ISFSArray arr = response.GetSFSArray("weapon");
            for (int i = 0; i < arr.Size(); i++)
            {
                storeList.Add(new WeaponStoreModel(arr.GetSFSObject(i)));
            }
            if (OnServerWeaponStoreDataReturnAction != null)
            {
                OnServerWeaponStoreDataReturnAction(storeList);
            }
        }

        /// <summary>
        /// 还没有数据时向服务端请求，数据到了由OnServerWeaponStoreDataReturnAction通知
        /// </summary>
        public static List<WeaponStoreModel> GetAllStroeWeapon()
        {
            if (storeList == null)
            {
                NetMessageHandle.Instance.RequestGetWeaponInShop();
            }
            return storeList;
        }

        public static WeaponStoreModel GetStroeWeaponInfo(int goodsId)
        {
            // Returns null both before the list arrives and for an unknown goods id.
            if (storeList == null)
            {
                return null;
            }
            return storeList.Find(model => model.GoodsId == goodsId);
        }

        public static Dictionary<string, double> GetWeaponFullLevelProp(int weaponId)
        {
            return MF.WeaponBaseInfoBll.Instance.GetWeaonFullLevelPropDic(weaponId);
        }

        /// <summary>
        /// 买一件武器：检查限购与货币，扣钱，武器进仓库，通知服务端
        /// </summary>
        public static ResultActionDataModel<long> BuyStroeWeapon(int goodsId, int saleType)
        {
            ResultActionDataModel<long> r = new ResultActionDataModel<long>();
            WeaponStoreModel storeWeapon = GetStroeWeaponInfo(goodsId);
            if (storeWeapon == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = Constant.LocalizetionKeyConstant.CantFindWeaponInStore;
                return r;
            }
            // A PrePeriodCanBuyNum of 0 or less means no limit. Example: a limit of 3 with 3
            // already bought is refused.
            if (storeWeapon.PrePeriodCanBuyNum > 0 && storeWeapon.PlayerBuyNum >= storeWeapon.PrePeriodCanBuyNum)
            {
                r.IsSuccess = false;
                r.ErrorCode = Constant.LocalizetionKeyConstant.StoreWeaponBuyNumIsLimit;
                return r;
            }
            // Resources are checked before anything is removed, so a failed check changes nothing.
            ResultActionModel a = PlayerResourceBll.CheckPlayerResourceIsEnough(storeWeapon.ResourceId, storeWeapon.RealCost);
            if (!a.IsSuccess)
            {
                r.IsSuccess = false;
                r.ErrorCode = a.ErrorCode;
                return r;
            }
            PlayerResourceBll.RemovePlayerResource(storeWeapon.ResourceId, storeWeapon.RealCost);
            // The local count goes up at once, so the limit check above sees this purchase at the
            // next buy.
            storeWeapon.PlayerBuyNum++;
            // The hire branch uses the goods' own SaleType; the saleType argument is only
            // forwarded to the server. Hire and LimitHire weapons get HireWeaponUseDays and the
            // Hire take type, and others get 0 days and Buy.
            bool isHire = storeWeapon.SaleType == StoreWeaponBuyType.Hire || storeWeapon.SaleType == StoreWeaponBuyType.LimitHire;
            r.ResultData = PlayerWeaponBll.AddWeaponFromNewWay(storeWeapon.WeaponId, 0, storeWeapon.BuyInitColorLevel, 0,
                isHire ? storeWeapon.HireWeaponUseDays : 0, isHire ? WeaponTakeTypeEnum.Hire : WeaponTakeTypeEnum.Buy);
            NetMessageHandle.Instance.RequestBuyWeapon(goodsId, saleType);
            r.IsSuccess = true;
            return r;
        }
    }
}
