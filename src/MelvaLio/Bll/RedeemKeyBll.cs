/*
 * Exchanges a redeem code for items. GetActiveKeyItem checks the code locally, registers a
 * one-shot handler and sends the request. HandleRedeemKey reads the "prem" array into
 * commonItemList on success, or the errCode on failure. It then notifies listeners under
 * GetRedeemKeyExchangeItem. requestIsSend blocks a second request until a response comes back.
 */
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using Sfs2X.Entities.Data;
using MelvaLio.Scripts.NetScript.Connection;

namespace MelvaLio.Bll
{
    public class RedeemKeyBll : Singleton<RedeemKeyBll>
    {
        /// <summary>
        /// Set after sending, and cleared in both the success and failure branches. A response that
        /// is not an ISFSObject returns before clearing it, so later calls keep returning null.
        /// </summary>
        private bool requestIsSend = false;// 发送协议的包

        public readonly string GetRedeemKeyExchangeItem = "GetRedeemKeyExchangeItem";//获取激活码的协议回应


        /// <summary>
        /// Replaced only on success. A failed exchange leaves the previous items in place for
        /// ShowRedeemItemPageControl.
        /// </summary>
        public List<CommonItemModel> commonItemList = new List<CommonItemModel>();


        //获取物品列表的返回信息
        private void HandleRedeemKey(object parameter)
        {
            // The handler removes itself before anything else, so each sent request is handled
            // once.
            NetSupplement.UnregisterHandler("GetRedeemKeyExchangeItem", HandleRedeemKey);
            ISFSObject sfsObj = parameter as ISFSObject;
            if (sfsObj == null)
            {
                return;
            }
            ResultActionModel resultActionModel = new ResultActionModel();
            bool isSuccess = sfsObj.GetBool("success");
            // The array is read before the success check but is only walked in the success branch.
            // Three entries produce three CommonItemModel items in order.
            ISFSArray gifts = sfsObj.GetSFSArray("prem");
            resultActionModel.IsSuccess = isSuccess;
            if (isSuccess)
            {
                commonItemList.Clear();
                requestIsSend = false;
                for (int i = 0; i < gifts.Size(); i++)
                {
                    CommonItemModel commonItemModel = new CommonItemModel(gifts.GetSFSObject(i));
                    commonItemList.Add(commonItemModel);
                }
                ProcessHandler(GetRedeemKeyExchangeItem, resultActionModel);
            }
            else
            {
                int errCode = sfsObj.GetInt("errCode");//错误码
                resultActionModel.ErrorCode = errCode;
                requestIsSend = false;
                ProcessHandler(GetRedeemKeyExchangeItem, resultActionModel);
            }
        }

        /// <summary>
        /// Returns null while a request is pending, so callers must check for null before reading
        /// the result. A null code gives error 28009. A code under 6 characters gives 28010:
        /// "12345" fails and "123456" is sent. The handler is registered before sending so the
        /// response cannot arrive unhandled.
        /// </summary>
        public ResultActionModel GetActiveKeyItem(string code)
        {
            ResultActionModel resultActionModel = new ResultActionModel();
            if (requestIsSend)
            {
                return null;
            }
            if (code == null)
            {
                resultActionModel.IsSuccess = false;
                resultActionModel.ErrorCode = 28009;
                return resultActionModel;
            }
            if (code.Length < 6)
            {
                resultActionModel.IsSuccess = false;
                resultActionModel.ErrorCode = 28010;
                return resultActionModel;
            }
            NetSupplement.RegisterHandler("GetRedeemKeyExchangeItem", HandleRedeemKey);
            NetMessageHandle.Instance.RequestPlayerRedeemcodeExchangeMaterials(code);
            requestIsSend = true;
            resultActionModel.IsSuccess = true;
            return resultActionModel;
        }
    }
}
