/*
 * Loads component upgrade cost rows as a DataTable from the shared database handle.
 */
using System.Data;

namespace MelvaLio.Dal
{
    public class WeaponComponentUpgradeCostDal : GameBaseDal
    {
        public WeaponComponentUpgradeCostDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Only type and qualityId set the order, so grade and level order within a group is
            // not fixed.
            var sql =
                "select type,grade,level,qualityId,number from weaponcomponentupgradecost order by type,qualityId;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
