/*
 * Returns the weapon color-level properties, sorted by starLevel first and then by colorLevel.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class WeaponColorLevelPropDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select colorLevel,starLevel,propkey,propVal from mfweaponcolorlevelprop order by starLevel,colorLevel;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
