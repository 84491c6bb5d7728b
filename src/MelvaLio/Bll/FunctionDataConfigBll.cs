// The player's unlocked game functions (function id to its open status), from the login data
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class FunctionDataConfigBll : Singleton<FunctionDataConfigBll>
    {
        private Dictionary<int, int> functionStatusDic = new Dictionary<int, int>();

        public void HandlerServerData(ISFSArray functionArr)
        {
            // Each server array replaces all statuses; for a repeated id the last entry wins.
            functionStatusDic.Clear();
            for (int i = 0; i < functionArr.Size(); i++)
            {
                ISFSObject function = functionArr.GetSFSObject(i);
                // Both "id" and "st" are read as ints for every entry.
                functionStatusDic[function.GetInt("id")] = function.GetInt("st");
            }
        }
    }
}
