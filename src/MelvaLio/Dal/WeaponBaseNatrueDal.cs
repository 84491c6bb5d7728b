/*
 * Returns every column and row of mfweaponpropinitval as a DataTable, read through the GameBaseDal
 * database handle.
 */
using System.Data;

namespace MelvaLio.Dal
{
    public class WeaponBaseNatrueDal : GameBaseDal
    {
        public WeaponBaseNatrueDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql = "SELECT * FROM mfweaponpropinitval;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
