/*
 * Runs a caller-supplied SQL string and wraps each result row in a Parameters object, returning
 * the list in row order.
 */
using System.Collections.Generic;
using System.Data;
using MelvaLio.Base.Utils;

namespace MelvaLio.Dal
{
    internal class PveDataDal : GameBaseDal
    {
        public PveDataDal()
        {
        }

        public static List<Parameters> GetData(string sql)
        {
            // The SQL is run exactly as given. An empty result gives an empty list, not null.
            DataTable dt = GetSqliteDatabase().ExecuteQuery(sql);
            List<Parameters> list = new List<Parameters>();
            foreach (DataRow dr in dt.Rows)
            {
                Parameters pars = new Parameters(dr);
                list.Add(pars);
            }

            return list;
        }
    }
}
