/*
 * Returns the employee property values for each level and grade, sorted by level ascending.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class EmployeeLevelPropDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select level,grade,propKey,propVal from employeelevelprop order by level asc;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
