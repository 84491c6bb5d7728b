// The players the server recommends as friends, from the recommend reply
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class RecommentFriendBll : Singleton<RecommentFriendBll>
    {
        /// <summary>
        /// Event name raised after a new recommend list has been stored.
        /// </summary>
        public readonly string newdata = "newdata";

        /// <summary>
        /// Null until the first reply arrives, and GetRecommentFriendlist returns null until then.
        /// </summary>
        private List<RecommentFriendModel> recommentFriendList;

        public void GetData()
        {
            NetSupplement.UnregisterHandler("getrecomment", HandleGetRecomment);
            // The handler is registered before the request is sent so the reply cannot arrive
            // unhandled.
            NetSupplement.RegisterHandler("getrecomment", HandleGetRecomment);
            NetMessageHandle.Instance.ReqestGetRecomment();
        }

        public List<RecommentFriendModel> GetRecommentFriendlist()
        {
            return recommentFriendList;
        }

        private void HandleGetRecomment(object parameter)
        {
            // The handler removes itself, so each GetData call handles one reply and the next call
            // registers it again.
            NetSupplement.UnregisterHandler("getrecomment", HandleGetRecomment);
            ISFSArray friendArr = (parameter as ISFSObject).GetSFSArray("rf");
            // Each reply builds a new list in place of the old one.
            recommentFriendList = new List<RecommentFriendModel>();
            for (int i = 0; i < friendArr.Size(); i++)
            {
                recommentFriendList.Add(new RecommentFriendModel(friendArr.GetSFSObject(i)));
            }
            ProcessHandler(newdata, true);
        }
    }
}
