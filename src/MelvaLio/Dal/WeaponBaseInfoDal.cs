/*
 * Reads base weapon records and the property rows of top weapons, each as a DataTable from the
 * GameBaseDal database handle.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 武器属性表
    /// </summary>
    public class WeaponBaseInfoDal : GameBaseDal
    {
        public WeaponBaseInfoDal()
        {
        }

        public static DataTable GetAllData()
        {
            // This query has no ORDER BY, so rows follow the database's order.
            var sql = "select id,weaponCode, name,weaoneType,initLevel,levelLimit,initStarLevel,starLevelLimit,grade,descript,image from weaponbaseinfo;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }

        public static DataTable GetTopWeaponData()
        {
            // Ordering by weaponId keeps all property rows of one weapon adjacent.
            var sql = "select weaponId,propkey,propVal from topweaponprop order by weaponId;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
