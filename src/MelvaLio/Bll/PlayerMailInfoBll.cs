// The player's mails as the login data sends them.
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class PlayerMailInfoBll : Singleton<PlayerMailInfoBll>
    {
        private List<ISFSObject> playerMailList = new List<ISFSObject>();

        /// <summary>
        /// Replaces the whole list with the array's raw objects, in array order, without parsing
        /// them.
        /// </summary>
        public void InitPlayerMailList(ISFSArray arr)
        {
            playerMailList.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                playerMailList.Add(arr.GetSFSObject(i));
            }
        }
    }
}
