/*
 * Loads component level properties sorted by type, star and level. GetAllDataOther reads the
 * initial component values from mfweaponcomponentpropinitval without any sort order.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class WeaponComponentLevelPropDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select level,starLevel,componentType,propKey,propVal from mfweaponcomponentlevelprop order by componentType,starLevel,level;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }

        public static DataTable GetAllDataOther()
        {
            string sql = "select weaponId,componentId,propKey,propVal from mfweaponcomponentpropinitval;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
