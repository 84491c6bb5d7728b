/*
 * Returns the battery gift settings, each with the hour window from startHour to endHour in which
 * it applies.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class SystemPresentBatteryConfigDal:GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,descript,startHour,endHour,batteryVal from systempresentbatteryconfig;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
