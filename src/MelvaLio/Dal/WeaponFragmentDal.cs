/*
 * Returns every weaponfragment row as an unsorted DataTable, including the weapon it belongs to,
 * count, star level and icon data.
 */
using System.Data;
using MelvaLio.Model;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 装备碎片
    /// </summary>
    public class WeaponFragmentDal : GameBaseDal
    {
        public WeaponFragmentDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql =
                "select id,name,weaponId,number,starLevel,descript,iconname,superimPosition from weaponfragment; ";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
