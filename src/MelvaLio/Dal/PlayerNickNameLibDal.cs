/*
 * Returns the first-name and last-name pool used for nicknames, sorted by id ascending.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class PlayerNickNameLibDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,firstName,lastName from playernicknamelib order by id asc;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
