/*
 * Returns every weaponcomponent row as an unsorted DataTable, covering identity, type, quality,
 * icon and stacking data.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 配件材料
    /// </summary>
    public class WeaponComponentMatDal : GameBaseDal
    {
        public WeaponComponentMatDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql = "select id,name,type,weaponType,qualityId,descript,iconname,superimPosition from weaponcomponent;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
