/*
 * Returns the key and value pairs the fight calculation uses as its base values.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class FightCalculateFormulaBaseDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select propKey,propVal from fightcalcbase;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
