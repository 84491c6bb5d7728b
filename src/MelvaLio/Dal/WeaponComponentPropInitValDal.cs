/*
 * Loads initial component property values per weapon, component and grade as a DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 武器基础属性初始值表
    /// </summary>
    public class WeaponComponentPropInitValDal : GameBaseDal
    {
        public WeaponComponentPropInitValDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Ordering by weaponId, componentId and grade keeps each weapon's component rows
            // contiguous.
            var sql =
                "select weaponId,componentId,grade,propKey,propVal from weaponcomponentpropinitval order by weaponId,componentId,grade;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
