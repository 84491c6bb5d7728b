/*
 * Represents one consumable stack a player owns: an id and a count, read from a server object or
 * set directly. ConsumeBaseInfo asks ConsumeBll for the matching record by id on every read
 * instead of caching it.
 */
using MelvaLio.Bll;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的消耗品
    /// </summary>
    public class PlayerConsumeModel : IPlayerItemModel
    {
        public PlayerConsumeModel()
        {
        }

        public PlayerConsumeModel(ISFSObject sfsObj)
        {
            ConsumeId = sfsObj.GetInt("consumeId");
            Number = sfsObj.GetInt("number");
        }

        public int ConsumeId { get; set; }

        public int Number { get; set; }

        public ConsumeModel ConsumeBaseInfo
        {
            get { return ConsumeBll.Instance.GetConsumeInfo(ConsumeId); }
        }
    }
}
