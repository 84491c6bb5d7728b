/*
 * Declares the response delegate and the action, error, auth, client and connection state enums
 * for the network layer.
 */
namespace MelvaLio.Scripts.NetScript
{
    /// <summary>
    /// The single argument is typed object, so handlers must cast it to whatever the response
    /// carries.
    /// </summary>
    public delegate void ResponseHandlerDelegate(object parameter);
}

namespace MelvaLio.Scripts.NetScript.Action
{
    public enum ActionState
    {
        /// <summary>
        /// States start at 1, so an unset ActionState is 0, which names none of them.
        /// </summary>
        CREATED = 1,
        STARTED = 2,
        FINISHED = 3,
        TERMINATED = 4,
    }

    public enum VelteviaActionErrorType
    {
        LogOut = 0,
        Error = 1,
        InValidParams = 2,
        IAPValidationFailed = 3,
        NetIsNotReachable = 4,
        EnvironmentNotFound = 5,
        MaintenanceMessageOn = 6,
        ServerTimeNotAvailable = 7,
        PVPThrottle = 8,
        DCPUnknownState = 9,
        DCPNotUpToDate = 10,
        DCPClientObsolete = 11,
        /// <summary>
        /// None is 12, the last value, so an unset error type defaults to LogOut (0), not None.
        /// </summary>
        None = 12,
    }
}

namespace MelvaLio.Scripts.NetScript.Connection
{
    public enum AuthTypeEnum
    {
        AuthenticatePlayer = 0,
        CreatePlayer = 1,
    }

    public enum ClientStateEnum
    {
        Awake = 0,
        Connecting = 1,
        Connected = 2,
        Logined = 3,
        Authorized = 4,
        AuthenticationFailed = 5,
        Disconnecting = 6,
        Disconnected = 7,
        Reconnecting = 8,
    }

    public enum ConnectionState
    {
        /// <summary>
        /// Uninitialized is 0 and thus the value of an unset ConnectionState.
        /// </summary>
        Uninitialized = 0,
        Initialized = 1,
        DistributorRequest = 2,
        DistributorResponse = 3,
        Connecting = 4,
        Connected = 5,
        Logining = 6,
        Logined = 7,
        Joinning = 8,
        Joined = 9,
        Disconnecting = 10,
        Disconnected = 11,
    }

    public enum DisconnectReasonEnum
    {
        NetWorkIdle = 0,
        ClientInitiated = 1,
        ServerDisconnected = 2,
        ConnectionLost = 3,
        NetworkError = 4,
    }
}
