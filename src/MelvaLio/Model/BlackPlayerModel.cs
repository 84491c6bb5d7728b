/*
 * Holds one blacklist entry, reading only the blackId integer from a server object.
 */
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 黑名单中的玩家
    /// </summary>
    public class BlackPlayerModel
    {
        public BlackPlayerModel(ISFSObject sfsObj)
        {
            BlackId = sfsObj.GetInt("blackId");
        }

        public int BlackId { get; private set; }
    }
}
