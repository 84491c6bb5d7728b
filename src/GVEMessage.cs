/*
 * Supplies the behaviour behind the match manager's notification names. RegisterGveHandler
 * subscribes nine handlers by name, and UnregisterGveHandler removes the same nine. Some handlers
 * feed the state machine back through OnNotify: Initlization is answered with
 * InitlizationFinished, and the per-frame OnSceneLoading poll is answered with SceneLoadFinished
 * once the game reports it is waiting to begin. Others act on the game: LoadScene loads the InGame
 * scene, GameBegin starts play, and TimeOut or NetworkNotReachable show a high-level error notice.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Core;
using MelvaLio.Commom;
using MelvaLio.Bll;
using Sfs2X.Entities;
/// <summary>
/// GVE数据处理消息器.
/// </summary>
public class GVEMessage
{
    /// <summary>
    /// Initializes a new instance of the <see cref="GVEMessage"/> class.
    /// </summary>
    public GVEMessage()
    {

    }
    /// <summary>
    /// 注册Gve.
    /// </summary>
    public void RegisterGveHandler()
    {
        // Each name must match exactly the string the manager passes to OnNotify, because dispatch
        // is a dictionary lookup by that name.
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("MemberDisconnected", OnMemberDisconnectHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("ConnectionLost", OnConnectionLostHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("SpeedTestFinished", OnSpeedTestFinishedHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("LoadScene", OnLoadSceneHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("OnSceneLoading", OnSceneLoadingHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("TimeOut", OnTimeOutHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("GameBegin", OnGameBeginHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("NetworkNotReachable", OnNetworkNotReachableHandler);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("Initlization", OnInitlizationHandler);
    }
    /// <summary>
    /// 反注册Gve.
    /// </summary>
    public void UnregisterGveHandler()
    {
        if (MonoSingleton<GVEMatchManager>.Exists)
        {
            // A new delegate built from the same method on the same instance compares equal to the
            // registered one, which is what lets Delegate.Remove find it.
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("MemberDisconnected", OnMemberDisconnectHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("ConnectionLost", OnConnectionLostHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("SpeedTestFinished", OnSpeedTestFinishedHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("LoadScene", OnLoadSceneHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("OnSceneLoading", OnSceneLoadingHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("TimeOut", OnTimeOutHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("GameBegin", OnGameBeginHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("NetworkNotReachable", OnNetworkNotReachableHandler);
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("Initlization", OnInitlizationHandler);
        }
    }
    /// <summary>
    /// 当NET掉线.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnMemberDisconnectHandler(params object[] parameters)
    {
    }
    /// <summary>
    /// 当GVE连接遗失.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnConnectionLostHandler(params object[] parameters)
    {
    }
    /// <summary>
    /// 当速度测试结果.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnSpeedTestFinishedHandler(params object[] parameters)
    {
        // parameters[0] must be a boxed float; a boxed double or int would throw
        // InvalidCastException on this unboxing.
        float speed = (float)parameters[0];
    }
    /// <summary>
    /// 当加载场景.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnLoadSceneHandler(params object[] parameters)
    {
        // Loads by scene name. The manager has already switched to LOADING_GVE_SCENE, so its
        // polling begins on the next frame.
        Application.LoadLevel("InGame");
    }
    /// <summary>
    /// 当场景加载.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnSceneLoadingHandler(params object[] parameters)
    {
        // Runs every frame while the manager is loading. The answer moves the manager to
        // LOADING_OVER, so SceneLoadFinished is sent once per load.
        if (MainGameControl.Instance.gameStatus == MainGameControl.GameStatus.WAITTOBEGIN)
        {
            MonoSingleton<GVEMatchManager>.Instance.OnNotify("SceneLoadFinished");
        }
    }
    /// <summary>
    /// 当超时.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnTimeOutHandler(params object[] parameters)
    {
        if (ErrorNoticeControl.Instance)
        {
            // By the time this runs, the manager has already disconnected and returned to IDLE;
            // the notice only informs the player.
            ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.High_Error, "等待游戏开始超时，退出游戏!");
        }
    }
    /// <summary>
    /// 当游戏开始.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnGameBeginHandler(params object[] parameters)
    { 
        // Reached from the manager's OnMatch branch, before the manager enters GAMEING.
        MainGameControl.Instance.SetGameBegin();
    }
    /// <summary>
    /// 当游戏结束.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnGameOverHandler(params object[] parameters)
    {
        Debug.LogError("OnGameOverHandler");
    }
    private void OnGamePassSectionHandler(params object[] parameters)
    {
        Debug.LogError("GVEOnGamePassSectionHandler!!!! GVE小关卡结算  载入下一关场景");
    }
    /// <summary>
    /// 当网关遗失.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnNetworkNotReachableHandler(params object[] parameters)
    {
        Debug.LogError("断网了");
        // As with the timeout notice, the match has already ended, and no notice is shown when no
        // ErrorNoticeControl instance is present.
        if (ErrorNoticeControl.Instance)
        {

            ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.High_Error, "网络连接错误，请检查网络重进游戏！111");
        }
    }
    /// <summary>
    /// 当GVE初始化.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnInitlizationHandler(params object[] parameters)
    {

        int stance = GVEManagerBll.Instance.Stance;
        
        int playerId = PlayerData.Instance.BaseData.PlayerId;
        int currentGVEMode = InGameDataSingleton.Instance.GameDataMan.CurrentGVEMode;
        string skey = string.Empty;
        if (stance == SystemConfig.pvpMainTeamPosition)
        {
            skey = PlayerData.Instance.BaseData.PlayerId.ToString();
        }
        else
        {
            skey = GVEManagerBll.Instance.TheFirstTeammatesPlayerId.ToString();
        }
        long fight_id = 0;
        // The manager reads only the first value, taking stance as its team position; it takes the
        // login user and fight id from PlayerData and GVEManagerBll directly. This call
        // synchronously drives the manager to CONNECT.
        MonoSingleton<GVEMatchManager>.Instance.OnNotify("InitlizationFinished", stance, playerId,fight_id);
    }
}
