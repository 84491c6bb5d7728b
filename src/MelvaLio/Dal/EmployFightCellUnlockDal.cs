/*
 * Returns the user and VIP level each fight cell needs before it unlocks, sorted by fightCell.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class EmployFightCellUnlockDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
             string sql = "select fightCell,needUserLevel,needVIPLevel from employfightcellunlock order by fightCell;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
