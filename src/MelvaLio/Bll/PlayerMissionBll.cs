/*
 * Holds the player's current mission list from the server and answers questions about it. The list
 * is filled either by InitPlayerMissionData from a pushed SFS array or through
 * RequestGetPlayerMissionList. That method registers a one-shot handler for the
 * "GetPlayerMissionList" reply and then sends the request. The handler rebuilds the list,
 * refreshes the red-point state and passes a ResultActionModel to listeners through
 * ProcessHandler. Each entry is joined to static mission data through MissionInfo or
 * MissionInfoBll.GetMissionInfo, so that table must be loaded first. MissionComplete and
 * CheckMissionIsComplete mark entries done only locally.
 */
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
using UnityEngine;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;

namespace MelvaLio.Bll
{
    public class PlayerMissionBll : Singleton<PlayerMissionBll>
    {
        //获取玩家任务列表
        public readonly string GetPlayerMissionList = "GetPlayerMissionList";

        /// <summary>
        /// Kept in the order of the server array; the first-match lookups below depend on that
        /// order.
        /// </summary>
        public List<PlayerMissionModel> missionList = new List<PlayerMissionModel>();

        public void InitPlayerMissionData(object parameter)
        {
            // A parameter that is not an ISFSArray is ignored and the current list is left
            // untouched.
            ISFSArray result = parameter as ISFSArray;
            if (result == null) return;
            missionList.Clear();
            PlayerMissionModel model;
            for (int i = 0; i < result.Size(); ++i)
            {
                model = new PlayerMissionModel(result.GetSFSObject(i));
                missionList.Add(model);
            }
            //初始化任务小红点信息
            if (RedPointControl.Instance != null)
            {
                RedPointControl.Instance.MissionUpdate();
            }
        }

        /// <summary>
        /// 请求获得任务列表
        /// </summary>
        /// <param name="parameter"></param>
        void HandleRequstPlayerMissionList(object parameter)
        {
            // Unregistering first means each request gets at most one callback, so every new
            // request must register again.
            NetSupplement.UnregisterHandler(GetPlayerMissionList, HandleRequstPlayerMissionList);

            ISFSObject result = parameter as ISFSObject;
            if (result == null) return;
            ResultActionModel resultModel = new ResultActionModel();
            resultModel.IsSuccess = result.GetBool("success");
            ISFSArray resultArray = result.GetSFSArray("gptr");
            if (resultModel.IsSuccess)
            {
                missionList.Clear();
                PlayerMissionModel model;
                for (int i = 0; i < resultArray.Size(); ++i)
                {
                    model = new PlayerMissionModel(resultArray.GetSFSObject(i));
                    missionList.Add(model);
                }
                //初始化任务小红点信息
                RedPointControl.Instance.MissionUpdate();
                ProcessHandler(GetPlayerMissionList, resultModel);
            }
            else
            {
                // On failure the mission list is left unchanged, and listeners get IsSuccess false
                // with the server's errCode.
                int errCode = result.GetInt("errCode");
                resultModel.ErrorCode = errCode;
                ProcessHandler(GetPlayerMissionList, resultModel);
            }
        }

        /// <summary>
        /// 请求玩家任务列表
        /// </summary>
        /// <returns></returns>
        public ResultActionModel RequestGetPlayerMissionList()
        {
            // IsSuccess true here only means the request was sent; the real outcome arrives later
            // through the GetPlayerMissionList handler.
            ResultActionModel resultModel = new ResultActionModel();

            // The handler is registered before the request goes out so it is in place when the
            // reply is dispatched.
            NetSupplement.RegisterHandler(GetPlayerMissionList, HandleRequstPlayerMissionList);
            NetMessageHandle.Instance.RequestGetPlayerMissionList();

            resultModel.IsSuccess = true;
            return resultModel;
        }

        /// <summary>
        /// Linear search that returns the first entry with this id, or null.
        /// </summary>
        public PlayerMissionModel GetPlayerMissionByID(int id)
        {
            for (int i = 0; i < missionList.Count; ++i)
            {
                if (missionList[i].MissionID == id)
                {
                    return missionList[i];
                }
            }
            return null;
        }

        public PlayerMissionModel GetCurrentGameMissionInfo()
        {
            // Returns the first entry whose deep type belongs to the current game mode, whether or
            // not it is completed. For example, in PVC mode a PlayGVEGame entry is skipped and a
            // later KillingSpreeInPVC entry is returned.
            MainGameMode mode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;

            for (int i = 0; i < missionList.Count; ++i)
            {
                switch (missionList[i].MissionInfo.MissionDeepType)
                {
                    case MissionCompleteEnum.PlayGVEGame:
                    case MissionCompleteEnum.PassHardGVEGame:
                    case MissionCompleteEnum.KillBossInGVE:
                        if (mode == MainGameMode.GVE)
                        {
                            return missionList[i];
                        }
                        break;
                    case MissionCompleteEnum.PlayPVCGame:
                    case MissionCompleteEnum.UseItemInPVCGame:
                    case MissionCompleteEnum.KillingSpreeInPVC:
                        if (mode == MainGameMode.PVC)
                        {
                            return missionList[i];
                        }
                        break;
                    case MissionCompleteEnum.PlayPVPGame:
                    case MissionCompleteEnum.UseItemInPVPGame:
                    case MissionCompleteEnum.KillingInPVP:
                        if (mode == MainGameMode.PVP)
                        {
                            return missionList[i];
                        }
                        break;
                    default:
                        break;
                }
            }
            return null;
        }

        /// <summary>
        /// 完成了一个任务
        /// </summary>
        /// <param name="type"></param>
        public bool MissionComplete(MissionCompleteEnum type)
        {
            // Marks only the first entry of this type, even if it is already complete, and reports
            // whether any entry matched.
            bool flag = false;
            for (int i = 0; i < missionList.Count; ++i)
            {
                if (missionList[i].MissionInfo.MissionDeepType == type)
                {
                    missionList[i].SetMissionStatsus(true);
                    flag = true;
                    break;
                }
            }
            return flag;
        }

        /// <summary>
        /// 检查任务是否完成比较简单的数据到了，比如通关多少局，玩过多少局游戏
        /// </summary>
        /// <param name="type"></param>
        public bool CheckMissionListIsNeedUpdate(MissionCompleteEnum type)
        {
            // Skips completed entries and those missing from the static table. On the first open
            // entry of this type it sends a fresh list request and returns true without waiting
            // for the reply.
            for (int i = 0; i < missionList.Count; ++i)
            {
                if (!missionList[i].MissionStatus)
                {
                    MissionInfoModel model = MissionInfoBll.Instance.GetMissionInfo(missionList[i].MissionID);
                    if (model == null)
                    {
                        continue;
                    }
                    if (model.MissionDeepType == type)
                    {
                        RequestGetPlayerMissionList();
                        return true;
                    }
                }
            }
            return false;
        }

        public void CheckMissionIsComplete(MissionCompleteEnum type,int num)
        {
            for (int i = 0; i < missionList.Count; ++i)
            {
                if (!missionList[i].MissionStatus)
                {
                    MissionInfoModel model = MissionInfoBll.Instance.GetMissionInfo(missionList[i].MissionID);
                    if (model == null)
                    {
                        continue;
                    }
                    if (model.MissionDeepType == type)
                    {
                        // For example, with FinishNum 5, num 5 marks the entry complete and num 4
                        // does not. Unlike MissionComplete, every open entry of this type is
                        // checked.
                        if (num >= model.FinishNum)
                        {
                            missionList[i].SetMissionStatsus(true);
                        }
                    }
                }
            }
        }
    }
}
