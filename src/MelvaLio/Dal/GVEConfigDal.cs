// Reads the GVE tables: big sections, their small sections, and the score-ranged box and gold rewards.
using System.Collections.Generic;
using System.Data;
using MelvaLio.Base.Utils;

namespace MelvaLio.Dal
{
    public class GVEConfigDal : GameBaseDal
    {
        /// <summary>
        /// The table name goes into the SQL text unchanged, so it must be an exact table name. Each
        /// row becomes one Parameters, in query order.
        /// </summary>
        public static List<Parameters> GetAllData(string table)
        {
            List<Parameters> list = new List<Parameters>();
            DataTable dt = GetSqliteDatabase().ExecuteQuery("select * from " + table + ";");
            foreach (DataRow row in dt.Rows)
            {
                list.Add(new Parameters(row));
            }
            return list;
        }
    }
}
