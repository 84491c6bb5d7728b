/*
 * Holds the connection settings for one server entry: address, port and zone names for the game,
 * PvP, GvE and DA servers, plus status, tag and a resources address that the constructor sets to a
 * fixed default.
 */
using UnityEngine;
using MelvaLio.Model;
namespace MelvaLio.Model
{
    public class ServerListModel
    {
        //////////////////////////////////////////////////////////////////////////
        // game zone
        public int ServerId;
        public string ServerName;
        public string ServerIP;
        public int ServerPort;
        public string LoginZoneName;
        public string GameZoneName;
        //////////////////////////////////////////////////////////////////////////
        // pvp zone
        public string PVPIP;
        public int PVPPort;
        public string PVPZoneName;
        //////////////////////////////////////////////////////////////////////////
        // gve zone
        public string GVEIP;
        public int GVEPort;
        public string GVEZoneName;
        //////////////////////////////////////////////////////////////////////////
        // DA server
        public string DaIP;
        public int DaPort;
        public string DaZoneName;
        //////////////////////////////////////////////////////////////////////////
        public ServerStatusEnum Status;

        public ServerTagEnum Tag;

        public string ResourcesURL;
        /// <summary>
        /// 是否新区
        /// </summary>
		public bool IsNewServer
		{
			get
			{
                // A server counts as new only when its tag equals NewServer; every other tag gives
                // false.
                if (Tag == ServerTagEnum.NewServer)
                {
                    return true;
                }
                else
                {
                    return false;
                }
			}
		}

        public ServerListModel()
        {
            // Every new instance starts with this fixed resources address; the other fields keep
            // their default values until set.
            ResourcesURL = "http://cdn.example/android/res/subcontent";
        }
    }
}
