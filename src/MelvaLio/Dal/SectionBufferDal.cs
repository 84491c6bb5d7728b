/*
 * Loads section buffer definitions, and separately their property rows sorted by id and propId so
 * that each buffer's properties stay together.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class SectionBufferDal:GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,name,buyLimit,descript,iconname,superimPosition from sectionbuffer;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }

        public static DataTable GetPropData()
        {
            string sql = "select id,propId,propDesc,target,propKey,percent from sectionbufferprop order by id,propId;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
