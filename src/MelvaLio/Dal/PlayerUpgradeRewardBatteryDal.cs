/*
 * Returns the battery reward rows, each for a range from beginLevel to endLevel, with no sort
 * order.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class PlayerUpgradeRewardBatteryDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select beginLevel,endLevel,batteryVal from playerupgraderewardbattery;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
