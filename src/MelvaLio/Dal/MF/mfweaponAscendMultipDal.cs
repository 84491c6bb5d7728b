/*
 * Returns every column and row of the Advanced table as a DataTable, read through the GameBaseDal
 * database handle.
 */
using System.Data;

namespace MelvaLio.Dal.MF
{
    public class mfweaponAscendMultipDal : GameBaseDal
    {
        public mfweaponAscendMultipDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql = "SELECT * FROM Advanced;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
