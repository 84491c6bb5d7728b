/*
 * Loads the resource cost of each star level per grade as a DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    public class WeaponUpgradeStarCostDal : GameBaseDal
    {
        public WeaponUpgradeStarCostDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Sorting by grade, then starLevel, keeps each grade's costs in star order.
            var sql =
                "select starLevel,grade,needResourceId,needResourceVal from weaponupgradestarcost order by grade,starLevel;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
