/*
 * Returns the component upgrade material counts, sorted by type and then matColorLevel.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class WeaponComponentUpgradeCostDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select type,starLevel,level,matColorLevel,number from mfweaponcomponentupgradecost order by type,matColorLevel;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
