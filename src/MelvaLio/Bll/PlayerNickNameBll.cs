// The player's nick name and skin: random names, renaming with rename medals, setting the skin, from the modify replies
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class PlayerNickNameBll : Singleton<PlayerNickNameBll>
    {
        public readonly string ServerReturnModifyNickNameResult = "ServerReturnModifyNickNameResult";
        public readonly string ServerReturnModifySkinResult = "ServerReturnModifySkinResult";

        /// <summary>
        /// 创建角色时起名(不耗改名勋章)
        /// </summary>
        private const int CreateNameType = 1;
        /// <summary>
        /// 每次改名消耗的改名勋章
        /// </summary>
        private const int ModifyNameCost = 1;

        /// <summary>
        /// Shared by both picks in GetRandomNickName.
        /// </summary>
        private Random random = new Random();
        private List<PlayerNickNameLibModel> nickNameLib = new List<PlayerNickNameLibModel>();
        /// <summary>
        /// The three modifying fields keep the requested values until the reply arrives, and the
        /// handlers apply them only on success.
        /// </summary>
        private string modifyingNickName;
        private int modifyingType;
        private int modifyingSkinId;

        /// <summary>
        /// 玩家改名勋章数
        /// </summary>
        public int modifyNameCount;

        /// <summary>
        /// Fills the name library from every row of the nick name table when the singleton
        /// initializes.
        /// </summary>
        protected override void Initialize()
        {
            foreach (DataRow dr in PlayerNickNameLibDal.GetAllData().Rows)
            {
                nickNameLib.Add(new PlayerNickNameLibModel(dr));
            }
        }

        public int GetModifyNameCost()
        {
            return ModifyNameCost;
        }

        public string GetRandomNickName()
        {
            // The first and last name come from two independent random rows, so they may come from
            // the same row or from different ones.
            return nickNameLib[random.Next(nickNameLib.Count)].FirstName + nickNameLib[random.Next(nickNameLib.Count)].LastName;
        }

        public bool CheckNeedInitSetSkin()
        {
            // A skin id of 0 means no skin has been set yet.
            return Singleton<PlayerData>.Instance.BaseData.SkinId == 0;
        }

        public ResultActionModel ModifyNickName(string nickName, int type)
        {
            ResultActionModel result = new ResultActionModel();
            // The create-name type skips the medal check; any other type needs at least
            // ModifyNameCost medals. For example, 0 medals with type 2 returns the error without
            // sending anything.
            if (type != CreateNameType && modifyNameCount < ModifyNameCost)
            {
                result.SetErrorMsg("改名勋章不足");
                return result;
            }
            modifyingNickName = nickName;
            modifyingType = type;
            // Unregistering before registering leaves one handler even when the request is sent
            // again before a reply.
            NetSupplement.UnregisterHandler("ModifyNickNameServerReturn", HandleModifyNickName);
            NetSupplement.RegisterHandler("ModifyNickNameServerReturn", HandleModifyNickName);
            NetMessageHandle.Instance.RequestModifyNickName(nickName, type);
            result.IsSuccess = true;
            return result;
        }

        public ResultActionModel ModifyPlayerSkin(int skinId)
        {
            ResultActionModel result = new ResultActionModel();
            modifyingSkinId = skinId;
            NetSupplement.UnregisterHandler("ModifySkinServerReturn", HandleModifySkin);
            NetSupplement.RegisterHandler("ModifySkinServerReturn", HandleModifySkin);
            NetMessageHandle.Instance.RequestModifySkin(skinId);
            result.IsSuccess = true;
            return result;
        }

        private void HandleModifyNickName(object parameter)
        {
            // The handler removes itself, so each registration handles one reply.
            NetSupplement.UnregisterHandler("ModifyNickNameServerReturn", HandleModifyNickName);
            ISFSObject response = parameter as ISFSObject;
            ResultActionModel result = new ResultActionModel();
            result.IsSuccess = response.GetBool("success");
            if (result.IsSuccess)
            {
                Singleton<PlayerData>.Instance.BaseData.NickName = modifyingNickName;
                // Medals are deducted locally only after a successful reply, and never for the
                // create-name type.
                if (modifyingType != CreateNameType)
                {
                    modifyNameCount -= ModifyNameCost;
                }
            }
            else
            {
                result.ErrorCode = response.GetInt("errCode");
            }
            // Listeners get the full result, including errCode on failure.
            ProcessHandler(ServerReturnModifyNickNameResult, result);
        }

        private void HandleModifySkin(object parameter)
        {
            NetSupplement.UnregisterHandler("ModifySkinServerReturn", HandleModifySkin);
            bool success = (parameter as ISFSObject).GetBool("success");
            if (success)
            {
                Singleton<PlayerData>.Instance.BaseData.SkinId = modifyingSkinId;
            }
            // Listeners get only the success flag.
            ProcessHandler(ServerReturnModifySkinResult, success);
        }
    }
}
