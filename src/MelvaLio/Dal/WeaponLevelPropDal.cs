/*
 * Loads weapon property values by level and grade as a DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 武器级别影响属性表
    /// </summary>
    public class WeaponLevelPropDal : GameBaseDal
    {
        public WeaponLevelPropDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Sorting by grade, then level, keeps each grade's rows together, lowest level first.
            var sql = "select level,grade,propkey,propVal from weaponlevelprop order by grade,level;";

            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
