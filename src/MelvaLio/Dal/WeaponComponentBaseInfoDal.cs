/*
 * Returns id, name, weapon type, initial level and type for every row of weaponcomponenttype as an
 * unsorted DataTable.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 配件类型
    /// </summary>
    public class WeaponComponentBaseInfoDal : GameBaseDal
    {
        public WeaponComponentBaseInfoDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql = "select id,name,weaponType,initLevel,type from weaponcomponenttype;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
