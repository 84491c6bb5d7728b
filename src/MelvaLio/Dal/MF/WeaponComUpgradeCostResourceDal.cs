/*
 * Loads component upgrade resource costs, sorted by level, then starLevel, then componentType.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class WeaponComUpgradeCostResourceDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select componentType,starLevel,level,resourceId,resourceNum from mfweaponcomupgradecostresource order by level,starLevel,componentType;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
