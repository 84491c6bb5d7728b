// Stands for SmartFoxServer 2X's Sfs2X.Core.SFSEvent: the names of the client's events.
namespace Sfs2X.Core
{
    /// <summary>
    /// Holds only nine of the event names that Sfs2X's SFSEvent defines.
    /// </summary>
    public class SFSEvent
    {
        public const string CONNECTION = "connection";
        public const string CONNECTION_LOST = "connectionLost";
        public const string LOGIN = "login";
        public const string LOGIN_ERROR = "loginError";
        public const string LOGOUT = "logout";
        public const string ROOM_JOIN = "roomJoin";
        public const string ROOM_JOIN_ERROR = "roomJoinError";
        public const string EXTENSION_RESPONSE = "extensionResponse";
        public const string SOCKET_ERROR = "socketError";
    }
}
