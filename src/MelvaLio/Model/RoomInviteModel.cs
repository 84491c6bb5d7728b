/*
 * Parses a room invitation from the server into read-only fields and records the local time at
 * which it was received.
 */
using Sfs2X.Entities.Data;
using UnityEngine;
namespace MelvaLio.Model
{
    public class RoomInviteModel
    {
        public RoomInviteModel(ISFSObject response)
        {
            // roomId is optional and stays 0 when absent; the msg sub-object carries everything
            // else.
            if (response.ContainsKey("roomId"))
            {
                RoomID = response.GetInt("roomId");
            }
            ISFSObject msg = response.GetSFSObject("msg");
            FriendName = msg.GetUtfString("sName");
            FriendID = msg.GetInt("sId");
            PVPType = msg.GetInt("ft");
            Icon_Hero = msg.GetInt("skin");
            // Fight power is sent as an int and stored as a double.
            FightPower = msg.GetInt("fp");
            // Time.time is the number of seconds since the game started, so an invite's age is the
            // current Time.time minus StartTime.
            StartTime = Time.time;
        }

        public string FriendName { get; private set; }

        public int RoomID { get; private set; }

        public int FriendID { get; private set; }

        public int PVPType { get; private set; }

        public int Icon_Hero { get; private set; }

        public double FightPower { get; private set; }

        public float StartTime { get; private set; }
    }
}
