// The game's client of its game server: connects, logs into the game zone, joins the game room and pumps the server's events every frame.
using System;
using MelvaLio.Commom;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace MelvaLio.Scripts.NetScript.Connection
{
    /// <summary>
    /// The state moves through Connecting, Connected, Logined and Authorized, and each step is
    /// started from the previous event's handler. Update's ProcessEvents is what delivers these
    /// events, so nothing advances on a frame where it does not run.
    /// </summary>
    public class VelteviaClient : MonoSingleton<VelteviaClient>
    {
        private NewSmartFoxNetConnection connection;
        private ClientStateEnum currentState = ClientStateEnum.Awake;
        private string userName;
        private string password;

        /// <summary>
        /// Set true only when the room is joined, and cleared by Disconnected.
        /// </summary>
        public bool wasAuthenticated;
        public bool Canchickvirsion;

        /// <summary>
        /// Raised with false on a failed connection, a login error or a room join error, and with
        /// true once the room is joined.
        /// </summary>
        public event Action<bool> OnJoined;
        public event Action<DisconnectReasonEnum> OnDisconnected;

        public ClientStateEnum GetCurrentClientState
        {
            get { return currentState; }
        }

        public NewSmartFoxNetConnection Connection
        {
            get { return connection; }
        }

        /// <summary>
        /// Listeners are attached only when the connection is first created, so later calls reuse
        /// the same SmartFox client without doubling its listeners. The name and password are
        /// stored for the login that OnConnection sends.
        /// </summary>
        public void Connect(string serverIp, int serverPort, string userName, string password)
        {
            if (connection == null)
            {
                connection = new NewSmartFoxNetConnection();
                connection.Client.AddEventListener(SFSEvent.CONNECTION, OnConnection);
                connection.Client.AddEventListener(SFSEvent.LOGIN, OnLogin);
                connection.Client.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
                connection.Client.AddEventListener(SFSEvent.ROOM_JOIN, OnRoomJoin);
                // Room join errors share the login error handler, so they too end in
                // AuthenticationFailed and Joined(false).
                connection.Client.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, OnLoginError);
                connection.Client.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
            }
            this.userName = userName;
            this.password = password;
            currentState = ClientStateEnum.Connecting;
            connection.Client.Connect(serverIp, serverPort);
        }

        /// <summary>
        /// With no live connection, the disconnect is reported at once as ClientInitiated.
        /// Otherwise the state becomes Disconnecting so that OnConnectionLost can tell this case
        /// from a drop.
        /// </summary>
        public void Disconnect()
        {
            if (connection != null && connection.Client.IsConnected)
            {
                currentState = ClientStateEnum.Disconnecting;
                connection.Client.Disconnect();
                return;
            }
            Disconnected(DisconnectReasonEnum.ClientInitiated);
        }

        private void Update()
        {
            if (connection != null)
            {
                connection.ProcessEvents();
            }
        }

        private void OnConnection(BaseEvent evt)
        {
            // A failed connect reports both a NetworkError disconnect and a failed join, so
            // disconnect listeners and join waiters each hear of it.
            if (!(bool)evt.Params["success"])
            {
                Disconnected(DisconnectReasonEnum.NetworkError);
                Joined(false);
                return;
            }
            currentState = ClientStateEnum.Connected;
            // Logs in with the name and password saved by Connect, the configured game zone and an
            // empty parameter object.
            connection.Client.Send(new LoginRequest(userName, password, SystemConfig.GameZoneName, new SFSObject()));
        }

        private void OnLogin(BaseEvent evt)
        {
            currentState = ClientStateEnum.Logined;
            connection.Client.Send(new JoinRoomRequest(SystemConfig.PlayerGameRoom));
        }

        private void OnLoginError(BaseEvent evt)
        {
            currentState = ClientStateEnum.AuthenticationFailed;
            Joined(false);
        }

        private void OnRoomJoin(BaseEvent evt)
        {
            currentState = ClientStateEnum.Authorized;
            wasAuthenticated = true;
            Joined(true);
        }

        private void OnConnectionLost(BaseEvent evt)
        {
            // Example: after Disconnect has set Disconnecting, a lost connection is reported as
            // ClientInitiated; in any other state, such as Authorized, it is reported as
            // ConnectionLost.
            Disconnected(currentState == ClientStateEnum.Disconnecting ? DisconnectReasonEnum.ClientInitiated : DisconnectReasonEnum.ConnectionLost);
        }

        private void Joined(bool success)
        {
            if (OnJoined != null)
            {
                OnJoined(success);
            }
        }

        /// <summary>
        /// State and wasAuthenticated are reset before listeners run, so they read the disconnected
        /// state.
        /// </summary>
        private void Disconnected(DisconnectReasonEnum reason)
        {
            currentState = ClientStateEnum.Disconnected;
            wasAuthenticated = false;
            if (OnDisconnected != null)
            {
                OnDisconnected(reason);
            }
        }
    }
}
