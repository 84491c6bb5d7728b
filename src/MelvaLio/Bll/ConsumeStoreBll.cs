/*
 * Keeps the shop's consumable list from the server in a static field. GetAllStroeConsume returns
 * that list, or returns null and asks the server when nothing has arrived yet. When the reply
 * comes, InitData fills the list and passes it to OnServerConsumeStoreDataReturnAction if a
 * listener is set.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 消耗品商店：服务端下发的商品列表
    /// </summary>
    public class ConsumeStoreBll
    {
        /// <summary>
        /// This is null until the first server list arrives, and null is how GetAllStroeConsume
        /// knows to ask for it.
        /// </summary>
        private static List<ConsumeStoreModel> storeList = null;

        public static Action<List<ConsumeStoreModel>> OnServerConsumeStoreDataReturnAction = null;

        public static void InitData(ISFSArray arr)
        {
            // Each server list replaces the previous one.
            storeList = new List<ConsumeStoreModel>();
            for (int i = 0; i < arr.Size(); i++)
            {
                storeList.Add(new ConsumeStoreModel(arr.GetSFSObject(i)));
            }
            if (OnServerConsumeStoreDataReturnAction != null)
            {
                OnServerConsumeStoreDataReturnAction(storeList);
            }
        }

        /// <summary>
        /// 还没有数据时向服务端请求，数据到了由OnServerConsumeStoreDataReturnAction通知
        /// </summary>
        public static List<ConsumeStoreModel> GetAllStroeConsume()
        {
            if (storeList == null)
            {
                // Every call made while the list is still null sends another request.
                NetMessageHandle.Instance.RequestGetConsumeInShop();
            }
            return storeList;
        }
    }
}
