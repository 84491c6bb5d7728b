/*
 * Holds one recommended friend as read from a server object: player id, name, level, skin id and
 * two integer values named fight and fire. All fields are public and writable.
 */
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 推荐好友
    /// </summary>
    public class RecommentFriendModel
    {
        public RecommentFriendModel(ISFSObject sfsObj)
        {
            playerId = sfsObj.GetInt("playerId");
            name = sfsObj.GetUtfString("name");
            level = sfsObj.GetInt("level");
            skinId = sfsObj.GetInt("skinId");
            fight = sfsObj.GetInt("fight");
            fire = sfsObj.GetInt("fire");
        }

        public int playerId;
        public string name;
        public int level;
        public int skinId;
        public int fight;
        public int fire;
    }
}
