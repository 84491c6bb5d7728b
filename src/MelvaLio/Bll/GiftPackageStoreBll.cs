/*
 * Caches the gift package store goods sent by the server. GetAllGiftPackageStroe requests them
 * while the cache is empty. InitData replaces the cache and passes the new list to the subscribed
 * callback.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 礼包商店：服务端下发的商品列表
    /// </summary>
    public class GiftPackageStoreBll
    {
        private static List<GiftPackageStoreModel> storeList = null;

        public static Action<List<GiftPackageStoreModel>> OnServerGiftPackageStroeDataReturnAction = null;

        public static void InitData(ISFSArray arr)
        {
            storeList = new List<GiftPackageStoreModel>();
            for (int i = 0; i < arr.Size(); i++)
            {
                storeList.Add(new GiftPackageStoreModel(arr.GetSFSObject(i)));
            }
            if (OnServerGiftPackageStroeDataReturnAction != null)
            {
                OnServerGiftPackageStroeDataReturnAction(storeList);
            }
        }

        /// <summary>
        /// 还没有数据时向服务端请求，数据到了由OnServerGiftPackageStroeDataReturnAction通知
        /// </summary>
        public static List<GiftPackageStoreModel> GetAllGiftPackageStroe()
        {
            // Until InitData runs, each call returns null and sends a fresh request, so callers
            // must handle null and wait for the callback.
            if (storeList == null)
            {
                NetMessageHandle.Instance.RequestGetShopGiftPackageInShop();
            }
            return storeList;
        }
    }
}
