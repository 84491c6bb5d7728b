/*
 * Returns the star-level property values, sorted by grade first and then by starLevel.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class EmployeeStarLevelPropDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select starLevel,grade,propKey,propVal from employeestarlevelprop order by grade,starLevel;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
