/*
 * Returns all defend component rows from the shared game database as one unsorted DataTable.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class DefendComponentDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,name,type,qualityId,descript,iconname,superimPosition from defendcomponent;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
