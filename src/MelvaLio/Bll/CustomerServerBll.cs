// The customer service lines the GM page shows, from the customer service reply
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class CustomerServerBll : Singleton<CustomerServerBll>
    {
        public const string CustomerServiceInfo = "CustomerServiceInfo";

        /// <summary>
        /// This stays null until the server replies, and GetInfoList uses null to decide whether to
        /// ask.
        /// </summary>
        private List<string> infoList;

        public override void Start()
        {
            // Unregistering first keeps a repeated Start from registering the same handler a
            // second time.
            NetSupplement.UnregisterHandler(CustomerServiceInfo, HandleCustomerServiceInfo);
            NetSupplement.RegisterHandler(CustomerServiceInfo, HandleCustomerServiceInfo);
        }

        /// <summary>
        /// 客服信息,未取到时向服务器请求并返回null
        /// </summary>
        public List<string> GetInfoList()
        {
            if (infoList == null)
            {
                // Every call made before the reply arrives sends another request.
                NetMessageHandle.Instance.RequestCustomerServiceInfo();
            }
            return infoList;
        }

        private void HandleCustomerServiceInfo(object parameter)
        {
            // The info array is copied into a new list. The CustomerServiceInfo event then tells
            // callers that got null to read again.
            infoList = new List<string>((parameter as ISFSObject).GetUtfStringArray("info"));
            ProcessHandler(CustomerServiceInfo, true);
        }
    }
}
