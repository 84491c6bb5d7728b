/*
 * Returns the initial property values of weapon components, grouped by weaponId and then
 * componentId.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class WeaponComponentPropInitValDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select weaponId,componentId,propKey,propVal from mfweaponcomponentpropinitval order by weaponId,componentId;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
