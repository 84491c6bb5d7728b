/*
 * Loads defend upgrade resource costs for each userType, defend type and level, sorted in that
 * order.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class DefendUpgradeCostResourceDal:GameBaseDal
    {
        public static DataTable getAllData()
        {
            string sql = "select userType,grade,defendTypeId,level,resourceId,resourceNum from defendupgradecostresource order by userType,defendTypeId,level;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
