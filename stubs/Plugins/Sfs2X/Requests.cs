// Stands for SmartFoxServer 2X's Sfs2X.Requests: the requests the game sends (login, logout, room join, extension).
using Sfs2X.Entities.Data;

namespace Sfs2X.Requests
{
    public interface IRequest
    {
    }

    public class LoginRequest : IRequest
    {
        internal readonly string UserName;
        internal readonly string Password;
        internal readonly string ZoneName;
        internal readonly ISFSObject Params;

        public LoginRequest(string userName, string password, string zoneName, ISFSObject parameters)
        {
            UserName = userName;
            Password = password;
            ZoneName = zoneName;
            Params = parameters;
        }
    }

    public class LogoutRequest : IRequest
    {
    }

    public class JoinRoomRequest : IRequest
    {
        internal readonly string RoomName;
        internal readonly int RoomIdToLeave;

        public JoinRoomRequest(string roomName) : this(roomName, null, -1)
        {
        }

        /// <summary>
        /// The password is ignored in this stub, unlike the SmartFox client, which sends it with
        /// the join request for protected rooms.
        /// </summary>
        public JoinRoomRequest(string roomName, string password, int roomIdToLeave)
        {
            RoomName = roomName;
            RoomIdToLeave = roomIdToLeave;
        }
    }

    public class ExtensionRequest : IRequest
    {
        internal readonly string Command;
        internal readonly ISFSObject Params;

        public ExtensionRequest(string extCmd, ISFSObject parameters)
        {
            Command = extCmd;
            Params = parameters;
        }

        public bool IsEncrypted { get; set; }
    }
}
