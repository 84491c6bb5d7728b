/*
 * Loads random gift box configs from the local SQLite table into giftConfigDic when the singleton
 * initializes, and handles opening gifts. RequestGetRandomGiftItems checks locally that the player
 * owns enough gift items and opening keys, then remembers giftId and number, registers a one-shot
 * response handler and sends the request. On a successful reply the handler rebuilds GiftItemList,
 * adds the items to the player's storage and deducts the gift and keys. It then notifies the
 * listeners registered under GetRandomGiftItems with the result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
namespace MelvaLio.Bll
{
    public class RandomGiftBll : Singleton<RandomGiftBll>
    {
        /// <summary>
        /// Keyed by giftId. CheckGiftNumber, CheckGiftKey and RemoveItem index it directly, so an
        /// unknown giftId throws KeyNotFoundException.
        /// </summary>
        private Dictionary<int, RandomGiftConfigModel> giftConfigDic = new Dictionary<int, RandomGiftConfigModel>();
        /// <summary>
        /// Cleared and refilled on each successful reply; the page reads it through GiftItemList
        /// after the callback.
        /// </summary>
        private List<CommonDeepItemModel> giftItemList = new List<CommonDeepItemModel>();
        public List<CommonDeepItemModel> GiftItemList { get { return giftItemList; } }

        public readonly string GetRandomGiftItems = "GetRandomGiftItems";

        protected override void Initialize()
        {
            InitData();
        }

        private DataTable GetAllData()
        {
            const string strSql = "select * from RandomGiftBoxConfig;";
            return GameBaseDal.GetSqliteDatabase().ExecuteQuery(strSql);
        }

        public void InitData()
        {
            // If the query fails, the method returns early and the previous dictionary, which
            // starts out empty, stays in place.
            DataTable dataTable = null;
            try
            {
                dataTable = GetAllData();
            }
            catch (Exception)
            {
                return;
            }
            giftConfigDic = new Dictionary<int, RandomGiftConfigModel>();
            RandomGiftConfigModel model = null;
            foreach (DataRow row in dataTable.Rows)
            {
                model = new RandomGiftConfigModel(row);
                // A duplicate giftId in the table makes Add throw, which ends the load with a
                // partly filled dictionary.
                giftConfigDic.Add(model.giftId, model);
            }
        }

        /// <summary>
        /// Stored when the request is sent so the reply handler deducts the right gift and key
        /// counts; a second request sent before the reply replaces them.
        /// </summary>
        private int giftId;
        private int number;
        public ResultActionModel RequestGetRandomGiftItems(int giftId, int number)
        {
            ResultActionModel resultData = new ResultActionModel();

            // The gift count is checked before the key count, so the first failing check decides
            // the code: 55001 for gifts, 55002 for keys.
            if (!CheckGiftNumber(giftId, number))
            {
                resultData.ErrorCode = 55001;
                resultData.IsSuccess = false;
                return resultData;
            }
            if (!CheckGiftKey(giftId, number))
            {
                resultData.ErrorCode = 55002;
                resultData.IsSuccess = false;
                return resultData;
            }

            NetSupplement.RegisterHandler(GetRandomGiftItems, HandleGetRandomGiftItemsResponse);
            NetMessageHandle.Instance.RequestGetRandomGiftItems(giftId, number);
            this.giftId = giftId;
            this.number = number;
            resultData.IsSuccess = true;
            return resultData;
        }

        public void HandleGetRandomGiftItemsResponse(Object parameter)
        {
            NetSupplement.UnregisterHandler(GetRandomGiftItems, HandleGetRandomGiftItemsResponse);
            ISFSObject objOut = parameter as ISFSObject;
            if (objOut == null)
            {
                return;
            }

            ResultActionModel resultData = new ResultActionModel();
            resultData.IsSuccess = objOut.GetBool("success");
            if (resultData.IsSuccess)
            {
                ISFSObject itemsObj = objOut.GetSFSObject("items");
                ISFSArray itemArr = itemsObj.GetSFSArray("arr");
                giftItemList.Clear();
                CommonDeepItemModel m = new CommonDeepItemModel();
                for (int i = 0; i < itemArr.Size(); i++)
                {
                    m = new CommonDeepItemModel(itemArr.GetSFSObject(i));
                    giftItemList.Add(m);
                }
                // Items are added before the deduction, and both happen before listeners run, so a
                // listener that refreshes storage sees the final counts.
                AddItemsToStorage(giftItemList);
                RemoveItem(giftId,number);
            }
            else
            {
                int errorCode = objOut.GetInt("errorCode");
                resultData.ErrorCode = errorCode;
            }

            ProcessHandler(GetRandomGiftItems,resultData);
        }

        /// <summary>
        /// 检查播放礼物的次数是否足够
        /// </summary>
        /// <param name="giftId"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        private bool CheckGiftNumber(int giftId,int number)
        {
            RandomGiftConfigModel model = giftConfigDic[giftId];
            ResultActionModel re = PlayerConsumeBll.CheckPlayerConsumeIsEnough(model.consumeId, number);
            return re.IsSuccess;
        }

        /// <summary>
        ///检查开启礼物的钥匙是否足够
        /// </summary>
        /// <param name="giftId"></param>
        /// <param name="number"></param>
        /// <returns></returns>
        private bool CheckGiftKey(int giftId, int number)
        {
            RandomGiftConfigModel model = giftConfigDic[giftId];
            // The key cost scales with the count: giftCostItemNum 2 and number 3 require 6 keys.
            ResultActionModel re = PlayerConsumeBll.CheckPlayerConsumeIsEnough(model.giftCostItemId, model.giftCostItemNum * number);
            return re.IsSuccess;
        }

        /// <summary>
        /// 开启礼物之前移除已经使用的钥匙和开启次数
        /// </summary>
        /// <param name="giftId"></param>
        /// <param name="number"></param>
        private void RemoveItem(int giftId,int number)
        {
            RandomGiftConfigModel model = giftConfigDic[giftId];
            PlayerConsumeBll.DeductPlayerConsumeNum(model.consumeId, number);
            // A giftCostItemId of 0 skips the key deduction, so only the gift itself is removed.
            if (model.giftCostItemId!=0)
            {
                PlayerConsumeBll.DeductPlayerConsumeNum(model.giftCostItemId, model.giftCostItemNum*number);
            }
        }

        /// <summary>
        /// 把请求到的物品添加到仓库里面
        /// </summary>
        /// <param name="itemList"></param>
        private void AddItemsToStorage(List<CommonDeepItemModel> itemList)
        {
            for (int i = 0; i < itemList.Count; i++)
            {
                CommonDeepItemModel m = itemList[i];
                Parameters p = new Parameters();
                p.PutInt("matType", m.itemType);
                p.PutInt("matId", m.itemId);
                p.PutInt("matCount", m.number);
                // Weapons are created one by one with their level, properties and days, and wings
                // are skipped entirely. Every other type goes into materials through a Parameters
                // bag holding type, id and count.
                if (m.itemType == (int)PlayerConsumeTypeEnum.WEAPON)
                {
                    PlayerWeaponBll.AddWeaponFromNewWay(m.itemId, m.initLevel, m.initOtherProp, m.initPartProp, m.Days, WeaponTakeTypeEnum.Luck_Draw);
                }
                else if(m.itemType==(int)PlayerConsumeTypeEnum.WING)
                {
                    continue;
                }
                else
                {
                    PlayerData.Instance.AddMaterial(p);
                }
            }
        }

        /// <summary>
        /// 根据消耗物品ID拿到要开启出来的礼物的配置
        /// </summary>
        /// <param name="consumeId"></param>
        /// <returns></returns>
        public RandomGiftConfigModel GetGiftConfigByConsumeId(int consumeId)
        {
            // Probes keys 1 through Count in order, so it expects gift ids numbered consecutively
            // from 1: with three configs it checks ids 1, 2 and 3. Returns null when no config
            // uses consumeId.
            for (int i = 1; i < giftConfigDic.Count+1; i++)
            {
                if (giftConfigDic[i].consumeId==consumeId)
                {
                    return giftConfigDic[i];
                }
            }
            return null;
        }
    }
}
