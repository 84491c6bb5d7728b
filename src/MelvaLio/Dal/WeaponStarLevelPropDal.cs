/*
 * Loads weapon property values by star level and grade as a DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 武器星别影响属性表
    /// </summary>
    public class WeaponStarLevelPropDal : GameBaseDal
    {
        public WeaponStarLevelPropDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Sorting by grade, then starLevel, keeps each grade's rows in star order.
            var sql = "select starLevel,grade,propkey,propVal from weaponstarlevelprop order by grade,starLevel;";

            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
