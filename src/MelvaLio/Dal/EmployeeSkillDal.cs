/*
 * Reads the employee skill table, and separately the skill property rows. The first query selects
 * *, so its columns follow whatever the table schema holds.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class EmployeeSkillDal:GameBaseDal
    {
        public static DataTable GetEmployeeSkillData()
        {
            string sql = "select * from empoyeeskill;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }

        public static DataTable GetEmployeeSkillPropData()
        {
            string sql = "select skillId,propKey,propVal from empoyeeskillprop;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
