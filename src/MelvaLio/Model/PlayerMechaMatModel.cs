/*
 * Represents one mecha material stack a player holds. The count changes only through SetNumber.
 * MechaMatBaseInfo fetches the material's table row from MechaMatBll by id on each read.
 */
using MelvaLio.Bll;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的机甲材料
    /// </summary>
    public class PlayerMechaMatModel
    {
        public PlayerMechaMatModel(int id, int number)
        {
            MechaMatId = id;
            Number = number;
        }

        public PlayerMechaMatModel(ISFSObject sfsObj)
        {
            MechaMatId = sfsObj.GetInt("mechaMatId");
            Number = sfsObj.GetInt("number");
        }

        public int MechaMatId { get; private set; }

        public int Number { get; private set; }

        public MechaMatBaseModel MechaMatBaseInfo
        {
            get { return MechaMatBll.Instance.GetMechaMaterial(MechaMatId); }
        }

        /// <summary>
        /// Replaces the count rather than adding to it.
        /// </summary>
        public void SetNumber(int number)
        {
            Number = number;
        }
    }
}
