using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class GradeConfigDal:GameBaseDal
    {
        public static DataTable GetAllData()
        {
            // The highest orderIndex comes first.
            string sql = "select grade,orderIndex from gradeconfig order by orderIndex desc;";

            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
