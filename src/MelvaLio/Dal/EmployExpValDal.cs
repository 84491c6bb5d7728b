/*
 * Returns the experience and resource rows for each level, sorted by level ascending.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class EmployExpValDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select level,grade,expVal,reourceId,recourceNum from employexpval order by level asc;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
