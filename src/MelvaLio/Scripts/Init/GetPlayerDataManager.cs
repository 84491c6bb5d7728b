// The start's second half: joins the chosen server if the client is not on it and gets the player's data.
using System;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript.Connection;
using UnityEngine;

namespace MelvaLio.Scripts.Init
{
    /// <summary>
    /// Runs the data step as a small state machine: Start chooses the path, OnJoined continues it
    /// after a connection, and Update polls DataControlCenter's flags once the request is sent.
    /// </summary>
    public class GetPlayerDataManager : MonoBehaviour
    {
        public enum GetPlayerDataStatusEnum
        {
            None = 0,
            NetworkFailt,
            Connecting,
            Connected,
            ConnectFault,
            GetPlayerData,
            GetPlayerDataError,
            PlayerDataReady,
        }

        /// <summary>
        /// Static, so listeners hear changes from any instance; SetStatus fires it only after
        /// currentStatus has been updated.
        /// </summary>
        public static Action<GetPlayerDataStatusEnum> PlayerLoginStatusEnumChangeAction;

        private GetPlayerDataStatusEnum currentStatus;

        /// <summary>
        /// There are three paths. With no network it ends at NetworkFailt and sends nothing. An
        /// Authorized client skips connecting and requests data at once. Any other client connects
        /// with the device identifier as user name and an empty password, then waits for OnJoined.
        /// </summary>
        void Start()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                SetStatus(GetPlayerDataStatusEnum.NetworkFailt);
                return;
            }
            if (VelteviaClient.Instance.GetCurrentClientState == ClientStateEnum.Authorized)
            {
                RequestPlayerData();
                return;
            }
            ServerListModel server = MonoSingleton<DataControlCenter>.Instance.ServerList.CurrentServer;
            SetStatus(GetPlayerDataStatusEnum.Connecting);
            // Attached before Connect so the join result reaches this object; OnJoined removes it
            // again.
            VelteviaClient.Instance.OnJoined += OnJoined;
            VelteviaClient.Instance.Connect(server.ServerIP, server.ServerPort, DeviceIdentifierManage.Instance.GetIdentifier(), string.Empty);
        }

        /// <summary>
        /// Covers the case where the object is destroyed before the join result arrives; removing a
        /// handler that is not attached does nothing.
        /// </summary>
        void OnDestroy()
        {
            VelteviaClient.Instance.OnJoined -= OnJoined;
        }

        private void OnJoined(bool success)
        {
            // Detaches first, so a later join of the same client does not call this object again.
            VelteviaClient.Instance.OnJoined -= OnJoined;
            if (!success)
            {
                SetStatus(GetPlayerDataStatusEnum.ConnectFault);
                return;
            }
            // Created before RequestPlayerData, which goes through NetMessageHandle.Instance.
            new NetMessageHandle(VelteviaClient.Instance.Connection);
            SetStatus(GetPlayerDataStatusEnum.Connected);
            RequestPlayerData();
        }

        private void RequestPlayerData()
        {
            DataControlCenter center = MonoSingleton<DataControlCenter>.Instance;
            // The flags are cleared first so Update cannot pick up a result left from an earlier
            // request and jump straight to ready or error.
            center.PlayerDataIsReady = false;
            center.GetPlayerDataIsError = false;
            center.errorMessage = string.Empty;
            SetStatus(GetPlayerDataStatusEnum.GetPlayerData);
            NetMessageHandle.Instance.RequestGetPlayerGameData();
        }

        /// <summary>
        /// Polls only while in GetPlayerData. Readiness wins if both flags are set, and once either
        /// status is set, polling stops because currentStatus has changed.
        /// </summary>
        void Update()
        {
            if (currentStatus != GetPlayerDataStatusEnum.GetPlayerData)
            {
                return;
            }
            if (MonoSingleton<DataControlCenter>.Instance.PlayerDataIsReady)
            {
                SetStatus(GetPlayerDataStatusEnum.PlayerDataReady);
            }
            else if (MonoSingleton<DataControlCenter>.Instance.GetPlayerDataIsError)
            {
                SetStatus(GetPlayerDataStatusEnum.GetPlayerDataError);
            }
        }

        private void SetStatus(GetPlayerDataStatusEnum status)
        {
            currentStatus = status;
            Debug.Log("GetPlayerDataManager: " + status);
            if (PlayerLoginStatusEnumChangeAction != null)
            {
                PlayerLoginStatusEnumChangeAction(status);
            }
        }
    }
}
