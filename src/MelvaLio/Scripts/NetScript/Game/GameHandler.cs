// The game's handle on its session: whether it is cut off from the server, and the forced restart from the first scene.
using MelvaLio.Commom;
using MelvaLio.Scripts.NetScript.Connection;
using UnityEngine;

namespace MelvaLio.Scripts.NetScript.Game
{
    public class GameHandler : MonoSingleton<GameHandler>
    {
        public bool Disconnected
        {
            get { return VelteviaClient.Instance.GetCurrentClientState == ClientStateEnum.Disconnected; }
        }

        /// <summary>
        /// Clears any pending wait before reloading InitGame, so the new session does not start
        /// blocked.
        /// </summary>
        public static void ForceStart()
        {
            NetSupplement.ReStart();
            Application.LoadLevel("InitGame");
        }
    }
}
