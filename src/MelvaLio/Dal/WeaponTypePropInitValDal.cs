/*
 * Returns the initial property key and value of each weapon type as a DataTable, with no ordering.
 */
using System.Data;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 武器类别属性初始值
    /// </summary>
    public class WeaponTypePropInitValDal : GameBaseDal
    {
        public WeaponTypePropInitValDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql = "select weaponType,propKey,propVal from weapontypepropinitval";

            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
