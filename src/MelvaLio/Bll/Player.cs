// The player's account across servers: the player's roles on every server.
using System.Collections.Generic;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class Player
    {
        /// <summary>
        /// Starts as an empty list, so readers need no null check unless the field is reassigned.
        /// </summary>
        public List<PlayerAllServerInfoModel> PlayerAllServerInfo = new List<PlayerAllServerInfoModel>();
    }
}
