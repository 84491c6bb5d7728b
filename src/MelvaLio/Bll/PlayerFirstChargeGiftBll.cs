/*
 * Holds the first-charge gift state: two flags and the reward list, filled from server data by
 * InitData. RequestTakePlayerFirstChargeGift registers a one-shot handler and sends the claim. On
 * success the handler marks the gift taken and adds giftList to storage. On failure it records the
 * errCode. Either way, listeners are notified through ProcessHandler under
 * "takePlayerFirstChargeGift".
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using Sfs2X.Entities.Data;
using MelvaLio.Scripts.NetScript.Connection;

namespace MelvaLio.Bll
{
    public class PlayerFirstChargeGiftBll : Singleton<PlayerFirstChargeGiftBll>
    {
        /// <summary>
        /// 是否可领取礼包
        /// </summary>
        private bool giftCanTake;
        public bool GiftCanTake { get { return giftCanTake; } set { giftCanTake = value; } }

        /// <summary>
        /// 是否已领取礼包
        /// </summary>
        private bool giftIsTaked;
        public bool GiftIsTaked { get { return giftIsTaked; } set { giftIsTaked = value; } }

        /// <summary>
        /// 充值礼包物品列表
        /// </summary>
        private List<CommonItemModel> giftList = new List<CommonItemModel>();
        /// <summary>
        /// Returns the same list instance that InitData refills, so held references see later
        /// updates.
        /// </summary>
        public List<CommonItemModel> GiftList { get { return giftList; } }

        /// <summary>
        /// 根据服务器数据初始化首充礼包信息
        /// </summary>
        /// <param name="obj"></param>
        public void InitData(ISFSObject obj)
        {
            // The rewards come as ';'-separated entries, each parsed by CommonItemModel's
            // dash-string constructor. For example, "1-100-2;3-5-10" gives two items. A null
            // "gift" updates the flags but keeps the old list.
            giftCanTake = obj.GetBool("canTake");
            giftIsTaked = obj.GetBool("taked");
            string content = obj.GetUtfString("gift");
            if (content == null) return;
            string[] strArray = content.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            giftList.Clear();
            for (int i = 0; i < strArray.Length; i++)
            {
                
                CommonItemModel model = new CommonItemModel(strArray[i]);
                giftList.Add(model);
            }
        }

        /// <summary>
        /// 领取礼包的返回处理
        /// </summary>
        /// <param name="parameter"></param>
        private void HandleRequstTakePlayerFirstChargeGift(object parameter)
        {
            // The handler removes itself first, so it runs once per request. A response that is
            // not an ISFSObject returns without notifying listeners.
            NetSupplement.UnregisterHandler("takePlayerFirstChargeGift", HandleRequstTakePlayerFirstChargeGift);
            ISFSObject sfsObj = parameter as ISFSObject;
            if (sfsObj == null)
            {
                return;
            }
            ResultActionModel resultActionModel = new ResultActionModel();
            resultActionModel.IsSuccess = sfsObj.GetBool("success");
            if (resultActionModel.IsSuccess)
            {
                giftIsTaked = true;
                // giftList is added as it stands, so InitData must have run with the current gift
                // data before the claim.
                Singleton<PlayerData>.Instance.AddItemListToStorage(giftList);
            }
            else
            {
                int errCode = sfsObj.GetInt("errCode");
                resultActionModel.ErrorCode = errCode;
            }
            ProcessHandler("takePlayerFirstChargeGift", resultActionModel);
        }

        /// <summary>
        /// 请求领取礼包
        /// </summary>
        /// <returns></returns>
        public ResultActionModel RequestTakePlayerFirstChargeGift()
        {
            // IsSuccess here only means the request was sent. The real result arrives later
            // through ProcessHandler.
            ResultActionModel resultActionModel = new ResultActionModel();
            NetSupplement.RegisterHandler("takePlayerFirstChargeGift", HandleRequstTakePlayerFirstChargeGift);
            NetMessageHandle.Instance.RequestTakePlayerFirstChargeGift();
            resultActionModel.IsSuccess = true;
            return resultActionModel;
        }
    }
}
