// A PVP player's weapon as the match result lists it: which hand, its base info and level.
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Bll.MF;

namespace MelvaLio.Game.PVP
{
    public class PVPWeapon
    {
        public WeaponOnHandTypeEnum OnhandType;
        public WeaponBaseInfoModel WeaonBaseInfo;
        public int Level;

        /// <summary>
        /// Reads the keys onHandType, weaponId and level; weaponId is resolved to its base info
        /// when the object is built.
        /// </summary>
        public PVPWeapon(Parameters pm)
        {
            OnhandType = (WeaponOnHandTypeEnum)pm.GetInt("onHandType");
            WeaonBaseInfo = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(pm.GetInt("weaponId"));
            Level = pm.GetInt("level");
        }
    }
}
