/*
 * Loads component property values by level, grade and component type as a DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 武器配件级别影响属性表
    /// </summary>
    public class WeaponComponentLevelPropDal : GameBaseDal
    {
        public WeaponComponentLevelPropDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Sorted by componentType, grade and then level, so each type and grade pair reads in
            // level order.
            var sql =
                "select level,grade,componentType,propKey,propVal from weaponcomponentlevelprop order by componentType,grade,level;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
