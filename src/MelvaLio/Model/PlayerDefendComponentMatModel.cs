/*
 * Holds an armor component material id and the count the player owns. It is built from plain
 * values or from a server object with componentMatId and number keys. DefendComponentMatBaseInfo
 * fetches the matching record from DefendComponentBll on each read.
 */
using MelvaLio.Bll;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的防具配件材料
    /// </summary>
    public class PlayerDefendComponentMatModel : IPlayerItemModel
    {
        public PlayerDefendComponentMatModel(int id, int number)
        {
            ComponentMatId = id;
            Number = number;
        }

        public PlayerDefendComponentMatModel(ISFSObject sfsObj)
        {
            ComponentMatId = sfsObj.GetInt("componentMatId");
            Number = sfsObj.GetInt("number");
        }

        public int ComponentMatId { get; set; }

        public int Number { get; set; }

        public DefendComponentModel DefendComponentMatBaseInfo
        {
            get { return DefendComponentBll.Instance.GetDefendComponentInfo(ComponentMatId); }
        }
    }
}
