/*
 * Loads the rows that map each level to star, quality and resource requirements, sorted by level
 * ascending.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class EmployeeLevelMapStarDal:GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select level,starLevel,qualityId,empStarLevel,empCount,needResourceId,needResourceNum from employlevelmapstar order by level asc;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
