/*
 * Loads the resource costs of upgrading weapon components, one resource id and amount per row, as
 * a DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 强化武器配件消耗资源配置表
    /// </summary>
    public class WeaponComUpgradeCostResourceDal : GameBaseDal
    {
        public WeaponComUpgradeCostResourceDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Sorted by level, then grade, then componentType, so each level's costs are grouped.
            var sql =
                "select componentType,grade,level,resourceId,resourceNum from weaponcomupgradecostresource order by level,grade,componentType;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
