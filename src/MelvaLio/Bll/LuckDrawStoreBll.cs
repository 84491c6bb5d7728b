// The shop's treasure boxes (luck draws) from the store reply, and the goods a draw gave from the draw reply.
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Constant;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 抽奖商店：服务端下发的宝箱列表与抽到的物品
    /// </summary>
    public class LuckDrawStoreBll
    {
        /// <summary>
        /// This is null until the server's store reply reaches InitData. BuyLuckDrawStroeMaterials
        /// finds boxes here and changes PlayerBuyNum on these cached models.
        /// </summary>
        private static List<LuckDrawStoreModel> storeList = null;

        public static Action<List<LuckDrawStoreModel>> OnServerLuckDrawStoreDataReturnAction = null;

        public static Action OnLuckDrawInitData = null;

        public static Action<List<LuckDrawRandomMatModel>> OnServerLuckDrawRandomMatReturnAction = null;

        /// <summary>
        /// Replaces the whole list with the server's boxes, then calls the list callback and, after
        /// it, the argument-free OnLuckDrawInitData.
        /// </summary>
        public static void InitData(ISFSArray arr)
        {
            storeList = new List<LuckDrawStoreModel>();
            for (int i = 0; i < arr.Size(); i++)
            {
                storeList.Add(new LuckDrawStoreModel(arr.GetSFSObject(i)));
            }
            if (OnServerLuckDrawStoreDataReturnAction != null)
            {
                OnServerLuckDrawStoreDataReturnAction(storeList);
            }
            if (OnLuckDrawInitData != null)
            {
                OnLuckDrawInitData();
            }
        }

        /// <summary>
        /// 还没有数据时向服务端请求，数据到了由OnServerLuckDrawStoreDataReturnAction通知
        /// </summary>
        public static List<LuckDrawStoreModel> GetAllStroeData()
        {
            if (storeList == null)
            {
                // While the list is null, every call sends a request and returns null.
                NetMessageHandle.Instance.RequestGetLuckDrawInShop();
            }
            return storeList;
        }

        /// <summary>
        /// 本周期还有免费次数且已到下次免费时间
        /// </summary>
        public static bool LuckDrawIsFree(LuckDrawStoreModel model)
        {
            // NextFreeDrawTime is compared with local time. With PrePeriodFreeNum 1, PlayerBuyNum
            // 0 and no next time set, the draw is free; after one free draw PlayerBuyNum is 1, so
            // later draws are paid.
            return model.PlayerBuyNum < model.PrePeriodFreeNum
                && (model.NextFreeDrawTime == null || model.NextFreeDrawTime.Value <= DateTime.Now);
        }

        /// <summary>
        /// 抽一次：免费则用掉免费次数，否则扣钱，再通知服务端
        /// </summary>
        public static ResultActionModel BuyLuckDrawStroeMaterials(LuckDrawTypeEnum luckDrawType)
        {
            LuckDrawStoreModel model = storeList == null ? null : storeList.Find(m => m.LuckDrawType == luckDrawType);
            // Having no list yet, or no box of this type, gives a failed result carrying the
            // DontFindLuckDrawInfo key.
            if (model == null)
            {
                return new ResultActionModel(LocalizetionKeyConstant.DontFindLuckDrawInfo);
            }
            bool isFree = LuckDrawIsFree(model);
            if (isFree)
            {
                // The free use is counted locally before the server is told, so LuckDrawIsFree
                // reflects the new count right away.
                model.PlayerBuyNum++;
            }
            else
            {
                // A paid draw needs enough of the box's resource to cover RealCost; if there is
                // not enough, the check's failed result is returned and nothing is deducted or
                // sent.
                ResultActionModel check = PlayerResourceBll.CheckPlayerResourceIsEnough(model.ResourceId, model.RealCost);
                if (!check.IsSuccess)
                {
                    return check;
                }
                // The cost is deducted locally before the request goes out.
                PlayerResourceBll.RemovePlayerResource(model.ResourceId, model.RealCost);
            }
            // The isFree flag tells the server how the draw was paid. Success here means only that
            // the request went out; the goods arrive later through LuckDrawResultReturn.
            NetMessageHandle.Instance.RequestPlayerFreeLuckDrawInShop((int)luckDrawType, isFree);
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// 新手引导里的第一次钻石单抽，免费
        /// </summary>
        public static ResultActionModel TeachTaskBuyLuckDrawStroeMaterials()
        {
            // Skips the store lookup, the resource check and the free counter, and always reports
            // success.
            NetMessageHandle.Instance.RuestPlayerTeachTaskLuckDrawInShow((int)LuckDrawTypeEnum.Diamond_One, true);
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = true;
            return result;
        }

        /// <summary>
        /// 抽到的物品进仓库，并通知页面
        /// </summary>
        public static void LuckDrawResultReturn(ISFSArray arr)
        {
            List<LuckDrawRandomMatModel> matList = new List<LuckDrawRandomMatModel>();
            for (int i = 0; i < arr.Size(); i++)
            {
                LuckDrawRandomMatModel mat = new LuckDrawRandomMatModel(arr.GetSFSObject(i));
                matList.Add(mat);
                // Each good is added to storage while the reply is parsed, before the page
                // callback sees the list; MaterialType is passed as its int value.
                Singleton<PlayerData>.Instance.AddItemToStorage(new CommonItemModel((int)mat.MaterialType, mat.MaterialId, mat.MaterialNum, mat.ColorLevel));
            }
            if (OnServerLuckDrawRandomMatReturnAction != null)
            {
                OnServerLuckDrawRandomMatReturnAction(matList);
            }
        }
    }
}
