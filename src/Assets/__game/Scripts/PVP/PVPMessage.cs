/*
 * Ties PVPMatchManager's notify strings to game-side reactions: loading the InGame scene,
 * reporting when it is ready, starting play, showing error notices and ending the match when a
 * player leaves. RegisterPvpHandler adds ten handlers through PVPMatchManager.Instance, and
 * UnregisterPvpHandler removes the same ones. Two handlers answer the manager with a further
 * notify, Initlization with InitlizationFinished and OnSceneLoading with SceneLoadFinished, and
 * this is how the manager's state machine gets past those stages.
 */
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.Bll;
using MelvaLio.Game.PVP;

public class PVPMessage 
{
    public PVPMessage()
    {

    }
    public void RegisterPvpHandler()
    {
        PVPMatchManager.Instance.AddMessageHandler("MemberDisconnected", new PVPMatchManager.MessageHandler(OnMemberDisconnectHandler));
        PVPMatchManager.Instance.AddMessageHandler("ConnectionLost", new PVPMatchManager.MessageHandler(OnConnectionLostHandler));
        PVPMatchManager.Instance.AddMessageHandler("SpeedTestFinished", new PVPMatchManager.MessageHandler(OnSpeedTestFinishedHandler));
        PVPMatchManager.Instance.AddMessageHandler("LoadScene", new PVPMatchManager.MessageHandler(OnLoadSceneHandler));
        PVPMatchManager.Instance.AddMessageHandler("OnSceneLoading", new PVPMatchManager.MessageHandler(OnSceneLoadingHandler));
        PVPMatchManager.Instance.AddMessageHandler("TimeOut", new PVPMatchManager.MessageHandler(OnTimeOutHandler));
        PVPMatchManager.Instance.AddMessageHandler("GameBegin", new PVPMatchManager.MessageHandler(OnGameBeginHandler));
        PVPMatchManager.Instance.AddMessageHandler("GameOver", new PVPMatchManager.MessageHandler(OnGameOverHandler));
        PVPMatchManager.Instance.AddMessageHandler("NetworkNotReachable", new PVPMatchManager.MessageHandler(OnNetworkNotReachableHandler));
        PVPMatchManager.Instance.AddMessageHandler("Initlization", new PVPMatchManager.MessageHandler(OnInitlizationHandler));
    }
    public void UnregisterPvpHandler()
    {
        // Skipped when no manager exists; the newly built delegates equal the registered ones
        // because they share target and method, so the subtraction removes them.
        if (PVPMatchManager.Exists)
        {
            PVPMatchManager.Instance.RemoveMessageHandler("MemberDisconnected", new PVPMatchManager.MessageHandler(OnMemberDisconnectHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("ConnectionLost", new PVPMatchManager.MessageHandler(OnConnectionLostHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("SpeedTestFinished", new PVPMatchManager.MessageHandler(OnSpeedTestFinishedHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("LoadScene", new PVPMatchManager.MessageHandler(OnLoadSceneHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("OnSceneLoading", new PVPMatchManager.MessageHandler(OnSceneLoadingHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("TimeOut", new PVPMatchManager.MessageHandler(OnTimeOutHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("GameBegin", new PVPMatchManager.MessageHandler(OnGameBeginHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("GameOver", new PVPMatchManager.MessageHandler(OnGameOverHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("NetworkNotReachable", new PVPMatchManager.MessageHandler(OnNetworkNotReachableHandler));
            PVPMatchManager.Instance.RemoveMessageHandler("Initlization", new PVPMatchManager.MessageHandler(OnInitlizationHandler));
        }
    }
    private void OnMemberDisconnectHandler(params object[] parameters)
    {
        // A player leaving after the game is ending or has ended changes nothing.
        if (MainGameControl.Instance.gameStatus == MainGameControl.GameStatus.READYTOEND || MainGameControl.Instance.gameStatus == MainGameControl.GameStatus.END)//游戏已经结束
        {
            return;
        }
        // The whole params array is cast to string[], so the sender must pass a string[] as the
        // params argument itself; any other array type throws InvalidCastException.
        var pl = (string[])parameters;
        foreach (var item in pl)
        {
            int personID = 0;
            // Entries that are not integers are skipped, and the local player's own id is ignored.
            if (int.TryParse(item, out personID))
            {
                if (personID == MelvaLio.Bll.PlayerData.Instance.BaseData.PlayerId)
                {
                    //自己不做任何处理
                }
                else
                {
                    if (MainGameControl.Instance)
                    {
                        bool res = GamePlayerManager.Instance.CheckIsInOwnTeam(personID);
                        // A teammate leaving makes the own team lose, and an enemy leaving makes
                        // it win; both statistics flags are set before SetGameOver receives the
                        // result.
                        if (res)
                        {
                            if (ErrorNoticeControl.Instance)
                            {
                                ErrorNoticeControl.Instance.SetFudongTips(string.Empty + "友军逃跑，战斗失败啦~");
                            }
                            InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.Win = false;
                            InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamEnemyData.Win = true;
                            MainGameControl.Instance.SetGameOver(false);
                        }
                        else
                        {
                            if (ErrorNoticeControl.Instance)
                            {
                                ErrorNoticeControl.Instance.SetFudongTips(string.Empty + "敌军逃跑，不战而胜了哟~");
                            }
                            InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamOwnData.Win = true;
                            InGameDataSingleton.Instance.GameStatisticsManager.StatisticsDataInPVP.TeamEnemyData.Win = false;
                            MainGameControl.Instance.SetGameOver(true);
                        }
                    }
                }
            }
        }
    }
    private void OnConnectionLostHandler(params object[] parameters)
    {
    }
    private void OnSpeedTestFinishedHandler(params object[] parameters)
    {
        // The unboxing needs a boxed float; a boxed double or int throws.
        var ms = (float)parameters[0];
    }
    private void OnLoadSceneHandler(params object[] parameters)
    {
        // Starts loading the InGame scene once, when the manager enters LOADING_PVP_SCENE; the
        // handler below then polls for readiness every frame.
        Application.LoadLevel("InGame");
    }
    private void OnSceneLoadingHandler(params object[] parameters)
    {
        // Runs each frame during scene loading; once the game controller reports WAITTOBEGIN, the
        // manager is told the scene is ready and moves to LOADING_OVER.
        if (MainGameControl.Instance.gameStatus == MainGameControl.GameStatus.WAITTOBEGIN)
        {
            PVPMatchManager.Instance.OnNotify("SceneLoadFinished");
        }
    }
    private void OnTimeOutHandler(params object[] parameters)
    {
        if (ErrorNoticeControl.Instance)
        {
            ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.High_Error, "等待游戏开始超时，退出游戏!");
        }
    }
    private void OnGameBeginHandler(params object[] parameters)
    {
        MainGameControl.Instance.SetGameBegin();
    }
    private void OnGameOverHandler(params object[] parameters)
    {
    }
    private void OnNetworkNotReachableHandler(params object[] parameters)
    {
        if (ErrorNoticeControl.Instance)
        {
            ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.High_Error, "网络连接错误，请检查网络重进游戏！");
        }
    }
    private void OnInitlizationHandler(params object[] parameters)
    {
        // The session key is the local player's id when the team value equals
        // SystemConfig.pvpMainTeamPosition, and otherwise the first teammate's id; for example, a
        // first teammate id of 1001 gives the key "1001".
        int teamType = PVPManager.Instance.Stance;
        int playId = PlayerData.Instance.BaseData.PlayerId;
        int pvpmode = InGameDataSingleton.Instance.GameDataMan.CurrentPVPMode;
        string sessionKey = string.Empty;
        if (teamType == SystemConfig.pvpMainTeamPosition)
        {
            sessionKey = MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId.ToString();
        }
        else
        {
            int playerid = PVPManager.Instance.TheFirstTeammatesPlayerId;
            sessionKey = playerid.ToString();
        }
        // The argument order must match the casts in the manager's InitlizationFinished branch;
        // this call moves the manager to CONNECT.
        PVPMatchManager.Instance.OnNotify("InitlizationFinished", teamType, playId, sessionKey, pvpmode);
    }
}
