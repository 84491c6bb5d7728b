// The player's level fund: whether it is bought, its level rewards from the server, and taking one.
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class FundManager : Singleton<FundManager>
    {
        /// <summary>
        /// This string is the key for both the server reply handler registered in Initialize and
        /// the ProcessHandler call that passes the result on.
        /// </summary>
        public readonly String GetTakePlayerFundReward = "GetTakePlayerFundReward";

        private Dictionary<int, FundRewardModel> fundRewardDic = new Dictionary<int, FundRewardModel>();

        public bool GetPlayerIsBuyFund
        {
            get;
            private set;
        }

        public Dictionary<int, FundRewardModel> GetFundRewardDic
        {
            get { return fundRewardDic; }
        }

        protected override void Initialize()
        {
            NetSupplement.RegisterHandler(GetTakePlayerFundReward, HandleTakePlayerFundReward);
        }

        /// <summary>
        /// Replaces all fund state: the buy flag comes from isBuy, and the reward dictionary is
        /// cleared and rebuilt from list, keyed by FundID, with the last duplicate winning; a
        /// missing list leaves the dictionary empty.
        /// </summary>
        public void InitPlayerData(ISFSObject data)
        {
            GetPlayerIsBuyFund = data.GetBool("isBuy");
            fundRewardDic.Clear();
            ISFSArray array = data.GetSFSArray("list");
            if (array != null)
            {
                for (int i = 0; i < array.Size(); i++)
                {
                    var model = new FundRewardModel(array.GetSFSObject(i));
                    fundRewardDic[model.FundID] = model;
                }
            }
        }

        public void RequestTakePlayerFundReward(int fundId)
        {
            // This only sends the request; the outcome arrives in HandleTakePlayerFundReward.
            NetMessageHandle.Instance.RequestPlayerFundGiftBag(fundId);
        }

        private void HandleTakePlayerFundReward(Object parameter)
        {
            ISFSObject message = parameter as ISFSObject;
            if (message == null)
            {
                // A parameter that is not an ISFSObject is ignored, and no result is passed on.
                return;
            }
            ResultActionModel resultInfo = new ResultActionModel();
            resultInfo.IsSuccess = message.GetBool("success");
            if (!resultInfo.IsSuccess)
            {
                // errCode is read only on failure, so a successful result keeps its default
                // ErrorCode; neither the buy flag nor fundRewardDic changes here.
                resultInfo.ErrorCode = message.GetInt("errCode");
            }
            ProcessHandler(GetTakePlayerFundReward, resultInfo);
        }
    }
}
