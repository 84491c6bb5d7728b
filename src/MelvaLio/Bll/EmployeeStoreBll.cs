/*
 * Caches the employee store goods the server sends. GetAllStroeEmployee sends a request while the
 * cache is empty. InitData replaces the cache and hands the same list to the subscribed callback.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 员工商店：服务端下发的商品列表
    /// </summary>
    public class EmployeeStoreBll
    {
        private static List<EmployeeStoreModel> storeList = null;

        public static Action<List<EmployeeStoreModel>> OnServerEmployeeStoreDataReturnAction = null;

        public static void InitData(ISFSArray arr)
        {
            storeList = new List<EmployeeStoreModel>();
            for (int i = 0; i < arr.Size(); i++)
            {
                storeList.Add(new EmployeeStoreModel(arr.GetSFSObject(i)));
            }
            if (OnServerEmployeeStoreDataReturnAction != null)
            {
                OnServerEmployeeStoreDataReturnAction(storeList);
            }
        }

        /// <summary>
        /// 还没有数据时向服务端请求，数据到了由OnServerEmployeeStoreDataReturnAction通知
        /// </summary>
        public static List<EmployeeStoreModel> GetAllStroeEmployee()
        {
            // Every call made while storeList is null sends another request and returns null;
            // after InitData has run, the cached list is returned without a request.
            if (storeList == null)
            {
                NetMessageHandle.Instance.RequestGetEmpInShop();
            }
            return storeList;
        }
    }
}
