/*
 * Returns each weapon's property values for each color level, sorted by weaponid and then colorlv.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class NewWeaponColorLevelPropDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select weaponid,colorlv,propkey,propVal from newmfweaponcolorlevelprop order by weaponid,colorlv;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
