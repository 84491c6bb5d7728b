// In-process stand-in of the SmartFoxServer 2X game server: answers connection, login, logout and room joins, and hands extension requests to registered handlers.
using System;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

namespace Sfs2X
{
    public static class StandInServer
    {
        private static readonly Dictionary<string, Action<ExtensionCall>> handlers = new Dictionary<string, Action<ExtensionCall>>();
        private static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();

        // Setting: when true every connection attempt fails, so that the game's failure paths can be tried.
        public static bool ConnectionFails;

        // What a login answers with as its "data" (user, zone, login params -> data); none gives an empty object.
        public static Func<string, string, ISFSObject, ISFSObject> LoginHandler;

        // Every extension request received, in order.
        public static readonly List<ExtensionCall> Received = new List<ExtensionCall>();

        // Registers the handler of one extension command; a command with no handler gets no answer.
        public static void OnExtension(string command, Action<ExtensionCall> handler)
        {
            handlers[command] = handler;
        }

        public static void Reset()
        {
            handlers.Clear();
            rooms.Clear();
            Received.Clear();
            ConnectionFails = false;
            LoginHandler = null;
        }

        internal static void Connect(SmartFox client, string host, int port)
        {
            if (ConnectionFails)
            {
                client.DispatchEvent(SFSEvent.CONNECTION, "success", false, "errorMessage", "Connection refused: " + host + ":" + port);
                return;
            }
            client.IsConnected = true;
            client.DispatchEvent(SFSEvent.CONNECTION, "success", true);
        }

        internal static void Disconnect(SmartFox client)
        {
            client.IsConnected = false;
            client.LastJoinedRoom = null;
        }

        internal static void Serve(SmartFox client, IRequest request)
        {
            if (request is LoginRequest)
            {
                LoginRequest login = (LoginRequest)request;
                ISFSObject data = LoginHandler != null ? LoginHandler(login.UserName, login.ZoneName, login.Params) : null;
                client.DispatchEvent(SFSEvent.LOGIN, "data", data ?? new SFSObject());
            }
            else if (request is LogoutRequest)
            {
                client.LastJoinedRoom = null;
                client.DispatchEvent(SFSEvent.LOGOUT);
            }
            else if (request is JoinRoomRequest)
            {
                string name = ((JoinRoomRequest)request).RoomName;
                if (string.IsNullOrEmpty(name))
                {
                    client.DispatchEvent(SFSEvent.ROOM_JOIN_ERROR, "errorMessage", "No room name");
                    return;
                }
                Room room;
                if (!rooms.TryGetValue(name, out room))
                {
                    room = new Room(rooms.Count + 1, name);
                    rooms[name] = room;
                }
                client.LastJoinedRoom = room;
                client.DispatchEvent(SFSEvent.ROOM_JOIN, "room", room);
            }
            else if (request is ExtensionRequest)
            {
                ExtensionRequest ext = (ExtensionRequest)request;
                ExtensionCall call = new ExtensionCall(client, ext.Command, ext.Params, client.LastJoinedRoom);
                Received.Add(call);
                Action<ExtensionCall> handler;
                if (handlers.TryGetValue(ext.Command, out handler))
                {
                    handler(call);
                }
            }
        }
    }

    // One extension request as the stand-in server received it; Reply sends an extension response back to its sender.
    public class ExtensionCall
    {
        private readonly SmartFox sender;

        internal ExtensionCall(SmartFox sender, string command, ISFSObject parameters, Room room)
        {
            this.sender = sender;
            Command = command;
            Params = parameters;
            Room = room;
        }

        public string Command { get; private set; }

        public ISFSObject Params { get; private set; }

        // The room the sender had last joined, or null.
        public Room Room { get; private set; }

        public void Reply(string command, ISFSObject parameters)
        {
            sender.DispatchEvent(SFSEvent.EXTENSION_RESPONSE, "cmd", command, "params", parameters);
        }
    }
}
