/*
 * Returns the experience value for each protagonist level, sorted by level.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class ProtagonistExpValDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select level,expVal from protagonistexpval order by level;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
