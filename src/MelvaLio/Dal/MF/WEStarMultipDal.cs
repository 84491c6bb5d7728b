/*
 * Reads every column and row of the coefficient table through the GameBaseDal database handle and
 * returns them as a DataTable.
 */
using System.Data;

namespace MelvaLio.Dal.MF
{
    /// <summary>
    /// 升星系数
    /// </summary>
    public class WEStarMultipDal : GameBaseDal
    {
        public WEStarMultipDal()
        {
        }

        public static DataTable GetAllData()
        {
            // SELECT * hands back columns in table order, so readers depend on the current table
            // layout.
            var sql = "SELECT * FROM coefficient;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
