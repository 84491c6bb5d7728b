// The player's role on one server, as the server list reply gives it.
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    public class PlayerAllServerInfoModel
    {
        public int ServerId;

        public PlayerAllServerInfoModel()
        {
        }

        public PlayerAllServerInfoModel(ISFSObject sfsObj)
        {
            // When the reply lacks "serverId", ServerId keeps its default of 0.
            if (sfsObj.ContainsKey("serverId"))
            {
                ServerId = sfsObj.GetInt("serverId");
            }
        }
    }
}
