/*
 * Returns the starting property values of defends. The rows are sorted only by userType, so their
 * order within one userType is not fixed.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class DefendPropInitValDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select userType,defendId,grade,propKey,propVal from defendpropinitval order by userType;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
