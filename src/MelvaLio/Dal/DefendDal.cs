/*
 * Returns every defend row with its initial and maximum level, sorted by id ascending.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class DefendDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,name,initLevel,levelLimit from defend order by id asc;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
