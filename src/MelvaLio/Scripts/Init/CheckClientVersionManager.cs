// The start's first half: network choice, server list, connection, version check, login and the player's servers.
using System;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using UnityEngine;

namespace MelvaLio.Scripts.Init
{
    public class CheckClientVersionManager : MonoBehaviour
    {
        public enum InitStatusEnum
        {
            None = 0,
            SELECT_NETWORK,
            CHECK_NETWORK_STATUS,
            NETWORK_FAIL,
            Connecting,
            Connected,
            ConnectFault,
            CheckVersion,
            CheckVersionFailt,
            VersionTooOld,
            UpdateResource,
            UpdateResourceFailt,
            WaitingLogin,
            Logining,
            LonginError,
            GetServerList,
            GetServerListError,
            CheckVersionEnd,
        }

        /// <summary>
        /// Receives every status change as the status name and its value; it is null when nothing
        /// listens.
        /// </summary>
        public static Action<string, InitStatusEnum> CheckClientVersionStatusChangeAction;
        /// <summary>
        /// Static, shared state that other code reads and can also write from outside, as a
        /// reconnection does.
        /// </summary>
        public static InitStatusEnum currentStatus;
        public static LoginErrorTypeEnum LoginErrorType;

        /// <summary>
        /// The last status this component acted on. Update compares it with currentStatus to notice
        /// writes made outside SetStatus.
        /// </summary>
        private InitStatusEnum handledStatus;
        /// <summary>
        /// True from the server-list request until its reply while in Logining. OnResponseError
        /// also uses it to tell that an error belongs to the list request.
        /// </summary>
        private bool gettingServerList;
        /// <summary>
        /// Seconds spent in the current waiting status; SetStatus resets it to zero.
        /// </summary>
        private float waitTimer;

        void Awake()
        {
            // Plain assignment replaces any handler already set on DataControlCenter. Only the
            // response-error event is added with +=, and OnDestroy removes it again.
            DataControlCenter.OnNetworkSelectedActino = OnNetworkSelected;
            DataControlCenter.OnLoginAction = OnLogin;
            DataControlCenter.OnOthrePlatformUserLoginAction = OnOthrePlatformUserLogin;
            DataControlCenter.OnLoginErrorAction = OnLoginError;
            NetMessageHandle.OnResponseErrorAction += OnResponseError;
        }

        void Start()
        {
            SetStatus(InitStatusEnum.SELECT_NETWORK);
        }

        void OnDestroy()
        {
            NetMessageHandle.OnResponseErrorAction -= OnResponseError;
        }

        public static void ReConnect()
        {
            VelteviaClient.Instance.Disconnect();
            LoadingGameManager.Instance.SelectServerOver();
        }

        /// <summary>
        /// This does the same reset as OnLogin. Clearing PlayerLoginSuccess and gettingServerList
        /// makes Update wait for this login's success before it asks for the server list.
        /// </summary>
        public void OnOthrePlatformUserLogin(string platform, string uid, string token)
        {
            SetStatus(InitStatusEnum.Logining);
            DataControlCenter.PlayerLoginSuccess = false;
            gettingServerList = false;
            NetMessageHandle.Instance.RequestSocialAccountLogin(uid, token, platform);
        }

        private void OnNetworkSelected(bool isOutSideNet)
        {
            SetStatus(InitStatusEnum.CHECK_NETWORK_STATUS);
            // Cleared before the download starts, so Update waits for this download and not an
            // earlier one.
            GameUpdateManager.IsUpdateOver = false;
            GameUpdateManager.Instance.DownServerList();
        }

        private void OnLogin(PlayerLoginTypeEnum type, string userName, string password)
        {
            SetStatus(InitStatusEnum.Logining);
            DataControlCenter.PlayerLoginSuccess = false;
            gettingServerList = false;
            switch (type)
            {
                case PlayerLoginTypeEnum.FastLogin:
                    NetMessageHandle.Instance.RequestUnRegisterPlayerLogin();
                    break;
                case PlayerLoginTypeEnum.RegisterLogin:
                    NetMessageHandle.Instance.RequestRegisterPlayerLogin(userName, password);
                    break;
                case PlayerLoginTypeEnum.Register:
                    NetMessageHandle.Instance.RequestPlayerRegister(userName, password);
                    break;
            }
        }

        private void OnLoginError(LoginErrorTypeEnum error)
        {
            LoginErrorType = error;
            SetStatus(InitStatusEnum.LonginError);
        }

        /// <summary>
        /// Only two phases react to an error: the version check, and the wait for the server list.
        /// Errors at any other time, including before login succeeds, are ignored here.
        /// </summary>
        private void OnResponseError()
        {
            if (currentStatus == InitStatusEnum.CheckVersion)
            {
                SetStatus(InitStatusEnum.CheckVersionFailt);
            }
            else if (currentStatus == InitStatusEnum.Logining && gettingServerList)
            {
                SetStatus(InitStatusEnum.GetServerListError);
            }
        }

        void Update()
        {
            // SetStatus keeps handledStatus equal to currentStatus, so this branch runs only when
            // currentStatus was written directly. Of those statuses, only Connecting starts any
            // work.
            if (currentStatus != handledStatus)
            {
                // a status set from outside (the reconnection) starts its step here
                handledStatus = currentStatus;
                if (currentStatus == InitStatusEnum.Connecting)
                {
                    Connect();
                }
            }
            switch (currentStatus)
            {
                case InitStatusEnum.CHECK_NETWORK_STATUS:
                    // Connects once IsUpdateOver turns true. If it stays false longer than
                    // SystemConfig.InitTimeout seconds, the status becomes NETWORK_FAIL.
                    if (GameUpdateManager.IsUpdateOver)
                    {
                        SetStatus(InitStatusEnum.Connecting);
                        Connect();
                    }
                    else
                    {
                        WaitTimeout(InitStatusEnum.NETWORK_FAIL);
                    }
                    break;
                case InitStatusEnum.CheckVersion:
                    // OnJoined clears Canchickvirsion before it sends the request, so only a flag
                    // set after that request moves the check on.
                    if (VelteviaClient.Instance.Canchickvirsion)
                    {
                        VersionChecked();
                    }
                    else
                    {
                        WaitTimeout(InitStatusEnum.CheckVersionFailt);
                    }
                    break;
                case InitStatusEnum.Logining:
                    // Two steps share this status. After login success, PlayerAllServerInfo is
                    // cleared and the list requested; then Update polls until the reply fills it.
                    // Clearing it first keeps an old list from being taken as the answer. This
                    // phase has no timeout.
                    if (DataControlCenter.PlayerLoginSuccess && !gettingServerList)
                    {
                        gettingServerList = true;
                        MonoSingleton<DataControlCenter>.Instance.GetPlayerDataCenter.PlayerAllServerInfo = null;
                        NetMessageHandle.Instance.RequestServerListByUniqueId();
                    }
                    else if (gettingServerList && MonoSingleton<DataControlCenter>.Instance.GetPlayerDataCenter.PlayerAllServerInfo != null)
                    {
                        gettingServerList = false;
                        ServerListGot();
                    }
                    break;
            }
        }

        private void WaitTimeout(InitStatusEnum failStatus)
        {
            // waitTimer adds each frame's time. With an InitTimeout of 10, the fail status is set
            // on the first frame past 10 s in the status. The waiting case stops running after
            // that, so the fail status is set only once.
            waitTimer += Time.deltaTime;
            if (waitTimer > SystemConfig.InitTimeout)
            {
                SetStatus(failStatus);
            }
        }

        private void Connect()
        {
            string ip = SystemConfig.GetServerListIP;
            int port = SystemConfig.GetServerListPort;
            if (MonoSingleton<DataControlCenter>.Instance.getUserOutSideNet())
            {
                ip = SystemConfig.GetServerListOutSideNetIP;
                port = SystemConfig.GetServerListOutSideNetPort;
            }
            // Removing the handler before adding it keeps a repeated Connect from subscribing
            // OnJoined twice.
            VelteviaClient.Instance.OnJoined -= OnJoined;
            VelteviaClient.Instance.OnJoined += OnJoined;
            VelteviaClient.Instance.Connect(ip, port, DeviceIdentifierManage.Instance.GetIdentifier(), string.Empty);
        }

        private void OnJoined(bool success)
        {
            // A one-shot handler: it unsubscribes itself, so a later join is handled here only if
            // Connect runs again.
            VelteviaClient.Instance.OnJoined -= OnJoined;
            if (!success)
            {
                SetStatus(InitStatusEnum.ConnectFault);
                return;
            }
            // A new NetMessageHandle over this connection is created before any request goes out
            // through NetMessageHandle.Instance.
            new NetMessageHandle(VelteviaClient.Instance.Connection);
            // Listeners see Connected, which CheckVersion replaces at once. Canchickvirsion is
            // cleared in between so that a flag left from an earlier check is not taken as this
            // reply.
            SetStatus(InitStatusEnum.Connected);
            VelteviaClient.Instance.Canchickvirsion = false;
            SetStatus(InitStatusEnum.CheckVersion);
            string[] version = MonoSingleton<DataControlCenter>.Instance.CurrentVersion.Split('.');
            // Only the first two parts are sent: "1.4.2" gives major 1 and minor 4. A version with
            // no dot throws IndexOutOfRangeException, and a non-numeric part throws
            // FormatException.
            NetMessageHandle.Instance.RequestCheckVersion(int.Parse(version[0]), int.Parse(version[1]));
        }

        private void VersionChecked()
        {
            VersionInfoManage version = MonoSingleton<DataControlCenter>.Instance.Version;
            if (!version.NeedUpgrade)
            {
                SetStatus(InitStatusEnum.WaitingLogin);
            }
            else if (version.SameSDK)
            {
                SetStatus(InitStatusEnum.UpdateResource);
            }
            else
            {
                SetStatus(InitStatusEnum.VersionTooOld);
            }
        }

        private void ServerListGot()
        {
            ServerListManage servers = MonoSingleton<DataControlCenter>.Instance.ServerList;
            // An empty list counts as a failure, so ServerList[0] below always exists.
            if (servers.ServerList.Count == 0)
            {
                SetStatus(InitStatusEnum.GetServerListError);
                return;
            }
            // a reconnection stays on the server the player was on; a first launch preselects the list's first server
            bool linking = ReConnection.Instance != null && ReConnection.Instance.IsLinking;
            ServerListModel current = linking && servers.CurrentServer != null ? servers.getServerById(servers.CurrentServer.ServerId) : null;
            servers.SetCurrentServer((current ?? servers.ServerList[0]).ServerId);
            // The two statuses are set in turn, so listeners, and a running reconnection, see
            // GetServerList before the final CheckVersionEnd.
            SetStatus(InitStatusEnum.GetServerList);
            SetStatus(InitStatusEnum.CheckVersionEnd);
        }

        private void SetStatus(InitStatusEnum status)
        {
            currentStatus = status;
            // Setting handledStatus as well marks the new status as handled, so Update's change
            // branch skips it. The timer also restarts for the new status.
            handledStatus = status;
            waitTimer = 0f;
            // Progress is the enum value divided by WaitingLogin's value of 12 and capped at 1.
            // CheckVersion (7) shows 0.58, NETWORK_FAIL (3) shows 0.25, and every status from
            // WaitingLogin on shows 1. Reordering the enum therefore changes the bar.
            DownLoadManager.SetProgress(Math.Min((float)status / (float)InitStatusEnum.WaitingLogin, 1f));
            Debug.Log("CheckClientVersionManager: " + status);
            if (ReConnection.Instance != null && ReConnection.Instance.IsLinking)
            {
                // the reconnection logs in with the saved account once the client waits for it, then enters the server again
                if (status == InitStatusEnum.WaitingLogin)
                {
                    ReConnection.Instance.loginStatus = ReConnection.LoginStatus.CheckLogin;
                }
                else if (status == InitStatusEnum.GetServerList)
                {
                    ReConnection.Instance.loginStatus = ReConnection.LoginStatus.ChooseServer;
                }
            }
            if (CheckClientVersionStatusChangeAction != null)
            {
                CheckClientVersionStatusChangeAction(status.ToString(), status);
            }
        }
    }
}
