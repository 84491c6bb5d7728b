/*
 * Connects the client to a given server and completes once the join reports success or failure.
 * Start first finishes early if the network is unreachable, finishes with no error if the client
 * is already authenticated, and sets an error unless the client state is Reconnecting or
 * Disconnected. Otherwise Start subscribes Handle_AuthenticatePlayer to OnJoined, and Authenticate
 * calls Connect with the device identifier. The handler clears the in-progress flag, unsubscribes
 * itself, and sets a LogOut error on failure before finishing. The authenticationInProgress flag
 * makes a repeated Start return without connecting again.
 */
using System;
using System.Timers;
using MelvaLio.Commom;
using UnityEngine;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Scripts.Netscript;

namespace MelvaLio.Scripts.NetScript.Action
{
    public class NewAuthenticatePlayerAction : VelteviaActionDelay
    {
        private static float TIMEOUT = 1.0f;

        private readonly bool _checkAuthenticated = false;
		string serverIp;
		int serverPort;
		bool authenticationInProgress;

		/// <summary>
		/// Leaves serverIp null and serverPort zero, and these values are passed to Connect
		/// unchanged.
		/// </summary>
		public NewAuthenticatePlayerAction() : base (TIMEOUT)
		{
		}

		public NewAuthenticatePlayerAction(string serverIp, int serverPort) : base (TIMEOUT)
		{
			this.serverIp = serverIp;
			this.serverPort = serverPort;
		}

        private void Handle_AuthenticatePlayer(bool success)
        {
			authenticationInProgress = false;
			VelteviaClient.Instance.OnJoined -= Handle_AuthenticatePlayer;

			if (success == false)
			{
				Result.SetError(VelteviaActionErrorType.LogOut);
			}
			Finish();
        }

        private bool IsAuthenticated()
        {
            return VelteviaClient.Instance.wasAuthenticated;
        }

        public bool NetworkNotReachable()
        {
            return Application.internetReachability == NetworkReachability.NotReachable;
        }

        public override void Start()
        {
            base.Start();

            if (NetworkNotReachable())
            {
                Result.SetError(VelteviaActionErrorType.NetIsNotReachable);
                Finish();
                return;
            }

            if (IsAuthenticated())
            {
                Finish();
                return;
            }
			
			if (authenticationInProgress)
			{
				return;
			}
			
            if (VelteviaClient.Instance.GetCurrentClientState != ClientStateEnum.Reconnecting && 
                VelteviaClient.Instance.GetCurrentClientState != ClientStateEnum.Disconnected)
            {
                Result.SetError(VelteviaActionErrorType.Error);
                Finish();
                return;

            }

			// Removing before adding keeps exactly one subscription, so one join cannot run the
			// handler twice.
			VelteviaClient.Instance.OnJoined -= Handle_AuthenticatePlayer;
			VelteviaClient.Instance.OnJoined += Handle_AuthenticatePlayer;
			Authenticate();
        }
		
		public void Authenticate()
        {
			authenticationInProgress = true;
			VelteviaClient.Instance.Connect(serverIp, serverPort, DeviceIdentifierManage.Instance.GetIdentifier(), string.Empty);
        }
    }
}
