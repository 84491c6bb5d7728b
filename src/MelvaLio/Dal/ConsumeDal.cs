/*
 * Loads consumable item definitions, and separately their property rows sorted by consumeId so
 * that each item's properties come out next to each other.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class ConsumeDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,name,type,descript,iconname,superimPosition,colorlv from consume;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }

        public static DataTable GetConsumePropData()
        {
            string sql = "select consumeId,propId,propValue from consumeprop order by consumeId asc;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
