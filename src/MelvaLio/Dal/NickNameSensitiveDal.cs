/*
 * Returns the word column of every nicknamesensitive row as a DataTable, with no filtering or
 * ordering, so rows come in database order.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 昵称敏感词
    /// </summary>
    public class NickNameSensitiveDal : GameBaseDal
    {
        public NickNameSensitiveDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql = "select word from nicknamesensitive;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
