/*
 * Loads upgrade material counts. In the ORDER BY, desc applies only to defendTypeId, and the other
 * keys sort ascending.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class DefendUpgradeMaterialsDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select userType,grade,defendTypeId,level,qualityId,number from defendupgradematerials order by level,userType,grade,defendTypeId desc;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
