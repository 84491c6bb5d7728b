/*
 * Holds the player's per-day recruit training records and exchanges them with the server. Each
 * request method registers a one-shot handler with NetSupplement under a command name, sends the
 * request through NetMessageHandle and returns success at once. The handler unregisters itself,
 * fills a ResultActionModel from the success flag or errorCode, updates local state and passes the
 * result on through ProcessHandler under the same name. Completing a day stores that day in
 * currentTakeRewardDay so the response can mark the matching record finished.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Scripts.NetScript;
using UnityEngine;
using Sfs2X.Entities.Data;
using MelvaLio.Bll;
using MelvaLio.Dal;
using MelvaLio.Commom;

public class PlayerRecruitSpecialPracticeBll:Singleton<PlayerRecruitSpecialPracticeBll>
{
    #region 请求的回调
    /// <summary>
    /// These command names are used both for NetSupplement registration and for ProcessHandler
    /// notification.
    /// </summary>
    public const string CompleteRecruitPratice = "completeRecruitPratice";
    public const string GetRecruitPratice = "getRecruitPratice";
    #endregion

    /// <summary>
    /// k代表天数 v代表 每一填对应的新兵特训的数据
    /// </summary>
    private Dictionary<int, PlayerRecruitRecordModel> playerRecruitRecordDic;
    /// <summary>
    /// Null until Init first runs; GetRecruitModelByDays and GetRewardByDays treat null and empty
    /// alike.
    /// </summary>
    public Dictionary<int, PlayerRecruitRecordModel> PlayerRecruitRecordDic
    {
        get { return playerRecruitRecordDic; }
    }

    /// <summary>
    /// Set by RequestCompleteRecruitPratice and read when its response arrives; a second request
    /// sent before the reply overwrites it.
    /// </summary>
    private int currentTakeRewardDay;

    /// <summary>
    /// The server's sDays value, replaced on each Init.
    /// </summary>
    public int Today;

    /// <summary>
    /// Rebuilds the dictionary from scratch on each call, so days missing from the new data
    /// disappear. A repeated days value in arr makes Add throw.
    /// </summary>
    public void Init(ISFSObject sfsObj)
    {
        playerRecruitRecordDic = new Dictionary<int, PlayerRecruitRecordModel>();
        Today = sfsObj.GetInt("sDays");
        ISFSArray dataArr = sfsObj.GetSFSArray("arr");

        PlayerRecruitRecordModel model = null;

        for (int i = 0; i < dataArr.Count; i++)
        {
            model = new PlayerRecruitRecordModel(dataArr.GetSFSObject(i));
            playerRecruitRecordDic.Add(model.Days, model);
        }
    }

    public ResultActionModel RequestGetPlayerRecruitPraticeData()
    {
        ResultActionModel model = new ResultActionModel();
        // IsSuccess only reports that the request was sent; the server's answer arrives later
        // through the handler.
        model.IsSuccess = false;

        NetSupplement.RegisterHandler(GetRecruitPratice, HandleRequestGetPlayerRecruitPraticeData);
        NetMessageHandle.Instance.RequestGetPlayerRecruitPraticeData();
        model.IsSuccess = true;

        return model;
    }

    /// <summary>
    /// 请求之后的处理
    /// </summary>
    /// <param name="parameter"></param>
    private void HandleRequestGetPlayerRecruitPraticeData(object parameter)
    {
        NetSupplement.UnregisterHandler(GetRecruitPratice, HandleRequestGetPlayerRecruitPraticeData);
        ISFSObject objOut = parameter as ISFSObject;
        // A reply that is not an ISFSObject is dropped without notifying listeners.
        if (objOut == null)
        {
            return;
        }

        ResultActionModel resultData = new ResultActionModel();
        resultData.IsSuccess = objOut.GetBool("success");
        if (resultData.IsSuccess)
        {
            ISFSObject getRecruitPraticeObj = objOut.GetSFSObject("gprspd");
            // On success the whole record set is replaced with the gprspd payload.
            this.Init(getRecruitPraticeObj);
        }
        else
        {
            int errorCode = objOut.GetInt("errorCode");
            resultData.ErrorCode = errorCode;
        }

        // Listeners receive the result on both success and failure; ErrorCode is set only on
        // failure.
        ProcessHandler(GetRecruitPratice, resultData);
    }

    public ResultActionModel RequestCompleteRecruitPratice(int days)
    {
        ResultActionModel model = new ResultActionModel();
        currentTakeRewardDay = days;
        model.IsSuccess = false;
        NetSupplement.RegisterHandler(CompleteRecruitPratice, HandleRequestCompleteRecruitPratice);
        NetMessageHandle.Instance.RequestCompleteRecruitPratice(days);
        model.IsSuccess = true;

        return model;
    }

    private void HandleRequestCompleteRecruitPratice(object parameter)
    {
        NetSupplement.UnregisterHandler(CompleteRecruitPratice, HandleRequestCompleteRecruitPratice);
        ISFSObject objOut = parameter as ISFSObject;
        if (objOut == null)
        {
            return;
        }

        ResultActionModel resultData = new ResultActionModel();
        resultData.IsSuccess = objOut.GetBool("success");
        if (resultData.IsSuccess)
        {
            // Uses the stored day, not a value taken from the reply.
            GetRewardByDays(currentTakeRewardDay);
        }
        else
        {
            int errorCode = objOut.GetInt("errorCode");
            resultData.ErrorCode = errorCode;
        }

        ProcessHandler(CompleteRecruitPratice, resultData);
    }

    public PlayerRecruitRecordModel GetRecruitModelByDays(int days)
    {
        // Logs and returns null when the dictionary is null or empty, or when the day is unknown,
        // so callers must handle null.
        if (playerRecruitRecordDic == null || playerRecruitRecordDic.Count == 0)
        {
            Debug.LogError("PlayerRecruitSpecialPracticeBll.GetRecruitModelByDays playerRecruitRecordDic新兵特训的字典是空的");
            return null;
        }

        if (!playerRecruitRecordDic.ContainsKey(days))
        {
            Debug.LogError("PlayerRecruitSpecialPracticeBll.GetRecruitModelByDays playerRecruitRecordDic新兵特训中没有这一天的数据 day = " + days);
            return null;
        }

        return playerRecruitRecordDic[days];
    }

    public void GetRewardByDays(int days)
    {
        if (playerRecruitRecordDic == null || playerRecruitRecordDic.Count == 0)
        {
            Debug.LogError("PlayerRecruitSpecialPracticeBll.GetRecruitModelByDays playerRecruitRecordDic新兵特训的字典是空的");
            return;
        }

        if (!playerRecruitRecordDic.ContainsKey(days))
        {
            Debug.LogError("PlayerRecruitSpecialPracticeBll.GetRecruitModelByDays playerRecruitRecordDic新兵特训中没有这一天的数据 day = " + days);
            return;
        }

        // Only the local status changes to FINISHED; nothing is sent to the server here.
        playerRecruitRecordDic[days].ButtonStatus = (int)PlayerRecruitRecordStatusEnum.FINISHED;
    }
}
