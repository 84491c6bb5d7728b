/*
 * Loads base weapon definitions with no ORDER BY, and separately the top-weapon property rows,
 * which are sorted by weaponId.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class WeaponBaseInfoDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,weaponCode, name,weaponType,initLevel,levelLimit,initColorLevel,colorLevelLimit,starLevel,descript,image from mfweaponbaseinfo;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }

        public static DataTable GetTopWeaponData()
        {
            string sql = "select weaponId,propkey,propVal from topweaponprop order by weaponId;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
