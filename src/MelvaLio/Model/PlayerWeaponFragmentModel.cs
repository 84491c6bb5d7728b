/*
 * Records how many of one weapon fragment the player owns, from a server object or from explicit
 * values. The fragment's base info is looked up by FragmentId on every read rather than kept.
 */
using MelvaLio.Bll.MF;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的武器碎片
    /// </summary>
    public class PlayerWeaponFragmentModel : IPlayerItemModel
    {
        public PlayerWeaponFragmentModel(int id, int number)
        {
            FragmentId = id;
            Number = number;
        }

        public PlayerWeaponFragmentModel(ISFSObject sfsObj)
        {
            FragmentId = sfsObj.GetInt("fragmentId");
            Number = sfsObj.GetInt("number");
        }

        public int FragmentId { get; set; }

        public int Number { get; set; }

        public MF.WeaponFragmentModel FragmentBaseInfo
        {
            get { return WeaponFragmentBll.Instance.GetWeaponFragmentBaseInfo(FragmentId); }
        }
    }
}
