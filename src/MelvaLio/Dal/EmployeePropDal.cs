/*
 * Returns every employee definition row with no ORDER BY, so callers must not depend on the order
 * of the rows.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal
{
    public class EmployeePropDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,name,descript,weaponType,grade,skillIds,defaultWeapon,initStarLevel,starLevelLimit,initLevel,levelLimit,canBuy,buyInitStarLevl,buyInitLevel,isNewPlayerDefault,image from employprop;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
