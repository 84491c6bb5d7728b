/*
 * Restarts the game through GameHandler.ForceStart. If no GameHandler exists or it is already
 * disconnected, Start forces the restart at once. If the client is Reconnecting or Disconnected,
 * Start only finishes. Otherwise Start disconnects first and restarts in the OnDisconnected
 * handler.
 */
using System;
using MelvaLio.Commom;
using MelvaLio.Scripts.Netscript;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Scripts.NetScript.Game;
using UnityEngine;

namespace MelvaLio.Scripts.NetScript.Action
{
    public class RestartGameAction : VelteviaActionDelay
    {
        private static float TIMEOUT = 1.0f;

        public RestartGameAction() : base(TIMEOUT)
        {
        }

        /// <summary>
        /// Unsubscribes itself first, so a later disconnect does not restart the game again.
        /// </summary>
        private void Handle_VelteviaClientInstanceOnDisconnect(DisconnectReasonEnum reason)
        {
            VelteviaClient.Instance.OnDisconnected -= Handle_VelteviaClientInstanceOnDisconnect;
            GameHandler.ForceStart();
            Finish();
        }

        public override void Start()
        {
            base.Start();

            if (!MonoSingleton<GameHandler>.Exists ||
                MonoSingleton<GameHandler>.Instance.Disconnected)
            {
                GameHandler.ForceStart();
                Finish();
            }
            else if (VelteviaClient.Instance.GetCurrentClientState == ClientStateEnum.Reconnecting ||
                VelteviaClient.Instance.GetCurrentClientState == ClientStateEnum.Disconnected)
            {
                Finish();
            }
            else
            {
                // The handler is attached before Disconnect, so a disconnect raised during that
                // call still reaches it.
                VelteviaClient.Instance.OnDisconnected += Handle_VelteviaClientInstanceOnDisconnect;
                VelteviaClient.Instance.Disconnect();
            }
        }
    }
}
