/*
 * Loads the systemconfig key/value table into a dictionary keyed by strKey, using
 * SystemConfigModel to read each row.
 */
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;

namespace MelvaLio.Dal
{
    /// <summary>
    /// 系统配置
    /// </summary>
    public class SystemConfigDal : GameBaseDal
    {
        public SystemConfigDal()
        {
        }

        public static Dictionary<string, string> GetAllSystemConfig()
        {
            var sql = "select strKey,value from systemconfig;";
            DataTable dt = GetSqliteDatabase().ExecuteQuery(sql);
            Dictionary<string, string> kv = new Dictionary<string, string>();
            SystemConfigModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new SystemConfigModel(dr);
                // Dictionary.Add throws on a repeated key, so two rows with the same strKey make
                // the whole load fail.
                kv.Add(model.StrKey, model.Value);
            }

            return kv;
        }
    }
}
