/*
 * Reads, appends and clears rows of mfweaponupgradeconfig, each giving the experience and resource
 * cost tied to a level. GetAllData returns the rows sorted, and InsertData and deleteAll write
 * through the same database handle, so replacing the table takes deleteAll followed by one
 * InsertData per row.
 */
using System.Data;
using System.Text;
using MelvaLio.Model.MF;

namespace MelvaLio.Dal.MF
{
    /// <summary>
    /// 武器升级配置
    /// </summary>
    public class WeaponUpgradeConfigDal : GameBaseDal
    {
        public WeaponUpgradeConfigDal()
        {
        }

        public static DataTable GetAllData()
        {
            var sql = "select level,starLevel,needExpVal,needResourceId,needResourceVal from mfweaponupgradeconfig order by starLevel,level;";
            return GetSqliteDatabase().ExecuteQuery(sql);
        }

        /// <summary>
        /// Builds the INSERT by formatting the model's four values straight into the SQL text,
        /// separated by commas.
        /// </summary>
        public static void InsertData(WeaponUpgradeConfigModel model)
        {
            StringBuilder sql = new StringBuilder();
            sql.Append("insert into mfweaponupgradeconfig(level,needExpVal,needResourceId,needResourceVal)values(");
            // Values are written without quotes, so each must format as a plain SQL literal.
            sql.AppendFormat("{0},", model.Level);
            sql.AppendFormat("{0},", model.NeedExpVal);
            sql.AppendFormat("{0},", model.NeedResourceId);
            sql.AppendFormat("{0}", model.NeedResourceVal);
            sql.Append(");");

            // ExecuteQuery also runs the write; the table it returns is discarded.
            GetSqliteDatabase().ExecuteQuery(sql.ToString());
        }

        public static void deleteAll()
        {
            var sql = "delete from mfweaponupgradeconfig;";
            GetSqliteDatabase().ExecuteQuery(sql);
        }
    }
}
