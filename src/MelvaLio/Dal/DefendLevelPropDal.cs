/*
 * Loads defend level properties, and the propVal>0 filter drops rows whose value is zero or
 * negative before sorting.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class DefendLevelPropDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select userType,level,grade,componentType,propKey,propVal from defendlevelprop where propVal>0 order by userType,level,grade,componentType;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    
    }
}
