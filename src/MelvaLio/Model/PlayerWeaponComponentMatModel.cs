/*
 * Records how many of one weapon component material the player owns, from a server object or from
 * explicit values. The material's base info is not stored; it is looked up by ComponentMatId on
 * every read.
 */
using MelvaLio.Bll.MF;
using MelvaLio.Model.MF;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的武器配件材料
    /// </summary>
    public class PlayerWeaponComponentMatModel : IPlayerItemModel
    {
        public PlayerWeaponComponentMatModel(int id, int number)
        {
            ComponentMatId = id;
            Number = number;
        }

        public PlayerWeaponComponentMatModel(ISFSObject sfsObj)
        {
            ComponentMatId = sfsObj.GetInt("componentMatId");
            Number = sfsObj.GetInt("number");
        }

        public int ComponentMatId { get; set; }

        public int Number { get; set; }

        public WeaponComponentMatModel WeaponComponentMatBaseInfo
        {
            // Each read queries the BLL again, so a changed ComponentMatId takes effect at once.
            get { return WeaponComponentMatBll.Instance.GetWeaponComponentInfo(ComponentMatId); }
        }
    }
}
