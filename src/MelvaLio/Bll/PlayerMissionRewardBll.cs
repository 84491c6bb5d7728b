/*
 * Sends a claim for a finished mission's reward and passes on the server's answer.
 * RequestComletePlayerMission registers a one-shot handler for "PlayerCompleteMission", sends the
 * request and records the mission id in CurrentMissionID. The handler unregisters itself and gives
 * listeners a ResultActionModel through ProcessHandler, with the error code filled in on failure.
 */
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using UnityEngine;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class PlayerMissionRewardBll : Singleton<PlayerMissionRewardBll>
    {
        //完成任务请求领取通知监听
        public readonly string PlayerCompleteMission = "PlayerCompleteMission";

        public List<CommonItemModel> rewardList = new List<CommonItemModel>();

        public int CurrentMissionID { get; private set; }

        /// <summary>
        /// 完成任务请求领取通知监听
        /// </summary>
        /// <param name="parameter"></param>
        void HandleRequstMissionCompleteReward(object parameter)
        {
            NetSupplement.UnregisterHandler("PlayerCompleteMission", HandleRequstMissionCompleteReward);

            ISFSObject result = parameter as ISFSObject;
            // A reply that is not an ISFSObject is dropped with no notification, and the handler
            // is already unregistered by then.
            if (result == null) return;
            ResultActionModel resultModel = new ResultActionModel();
            resultModel.IsSuccess = result.GetBool("success");
            if (resultModel.IsSuccess)
            {
                ProcessHandler(PlayerCompleteMission, resultModel);
            }
            else
            {
                // The failure code is read from the "errorCode" key.
                int errCode = result.GetInt("errorCode");
                resultModel.ErrorCode = errCode;
                ProcessHandler(PlayerCompleteMission, resultModel);
            }
        }

        /// <summary>
        /// 请求 ：完成任务请求领取通知监听通知
        /// </summary>
        /// <param name="missionid"></param>
        public ResultActionModel RequestComletePlayerMission(int missionid)
        {
            ResultActionModel resultModel = new ResultActionModel();
            NetSupplement.RegisterHandler("PlayerCompleteMission", HandleRequstMissionCompleteReward);
            NetMessageHandle.Instance.RequestGetPlayerMissionReward(missionid);
            
            // Set after the request is sent and overwritten by each new claim, so it always names
            // the most recent one.
            CurrentMissionID = missionid;

            resultModel.IsSuccess = true;
            return resultModel;
        }
    }
}
