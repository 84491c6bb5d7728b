/*
 * Returns every weapon fragment definition row, with the count of fragments and the weapon it
 * belongs to.
 */
using System.Data;
using System.Linq;

namespace MelvaLio.Dal.MF
{
    public class WeaponFragmentDal : GameBaseDal
    {
        public static DataTable GetAllData()
        {
            string sql = "select id,name,weaponId,number,colorLevel,descript,iconname,superimPosition from mfweaponfragment; ";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
