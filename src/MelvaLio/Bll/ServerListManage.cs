// The servers the player can choose from, the one chosen, and the servers' notices.
using System.Collections.Generic;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class ServerListManage
    {
        public List<ServerListModel> ServerList = new List<ServerListModel>();
        public List<NoticeModel> ServerNoticeList = new List<NoticeModel>();
        /// <summary>
        /// Either SetCurrentServer overload sets this to null when no server matches, since
        /// List.Find then returns null.
        /// </summary>
        private ServerListModel currentServer;

        public ServerListModel CurrentServer
        {
            get { return currentServer; }
        }

        public void CleanData()
        {
            // currentServer is not reset here and still refers to the object it held.
            ServerList.Clear();
            ServerNoticeList.Clear();
        }

        public ServerListModel getServerById(int serverId)
        {
            return ServerList.Find(s => s.ServerId == serverId);
        }

        public void SetCurrentServer(int serverId)
        {
            currentServer = getServerById(serverId);
        }

        public void SetCurrentServer(string serverName)
        {
            currentServer = ServerList.Find(s => s.ServerName == serverName);
        }

        public bool IsCurrentServerTheSameWithDefaultServer()
        {
            // The first entry counts as the default server. The objects are compared by reference,
            // and an empty list gives false.
            return ServerList.Count > 0 && currentServer == ServerList[0];
        }
    }
}
