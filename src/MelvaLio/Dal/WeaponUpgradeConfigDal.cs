/*
 * Empty data-access class over GameBaseDal; it adds no queries or state.
 */
using MelvaLio.Model;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 武器升级配置
    /// </summary>
    public class WeaponUpgradeConfigDal : GameBaseDal
    {
        public WeaponUpgradeConfigDal()
        {
        }
    }
}
