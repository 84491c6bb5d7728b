/*
 * Loads weapon property rows keyed by level and star level as a DataTable from the shared database
 * handle.
 */
using System.Data;

namespace MelvaLio.Dal.MF
{
    /// <summary>
    /// 武器等级和评分列表
    /// </summary>
    public class WeaponLevelPropDal : GameBaseDal
    {
        public WeaponLevelPropDal()
        {
        }

        public static DataTable GetAllData()
        {
            // Sorting by starLevel, then level, keeps each star tier's rows together, lowest level
            // first.
            var sql = "select level,starLevel,propkey,propVal from mfweaponlevelprop order by starLevel,level;";

            return GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
