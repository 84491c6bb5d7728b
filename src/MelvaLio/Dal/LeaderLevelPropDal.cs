using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class LeaderLevelPropDal:GameBaseDal
    {
        public static DataTable GetAllData()
        {
            // Rows come from leadupgradereward, sorted by level.
            string sql = "select level,propKey,propVal from leadupgradereward order by level;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
