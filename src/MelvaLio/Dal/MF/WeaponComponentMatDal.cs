/*
 * Returns every weapon component material definition row, in no set order.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class WeaponComponentMatDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,name,type,weaponType,colorLevel,descript,iconname,superimPosition from mfweaponcomponent;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
