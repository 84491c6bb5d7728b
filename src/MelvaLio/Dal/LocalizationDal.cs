/*
 * Reads, inserts and deletes localization rows by building SQL text, with every string value
 * passed through EscapeSql before it goes inside quotes.
 */
using System.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using MelvaLio.Base.Utils;
using MelvaLio.Model;

namespace MelvaLio.Dal
{
    public class LocalizationDal : GameBaseDal
    {
        public static Dictionary<int, string> GetDataByLanguage(string language)
        {
            // The language value is quoted in the SQL text, so its quotes are doubled first. For
            // example, zh'CN becomes 'zh''CN'.
            string sql = string.Format("select id,language,content from localization where language='{0}'", EscapeSql(language));

            DataTable table = GetSqliteDatabase().ExecuteQuery(sql);

            Dictionary<int, string> dict = new Dictionary<int, string>();

            LocalizationModel model = null;
            foreach (DataRow row in table.Rows)
            {
                model = new LocalizationModel(row);
                // Dictionary.Add throws if the chosen language has two rows with the same Id.
                dict.Add(model.Id, model.Content);
            }

            return dict;
        }

        public static void Insert(LocalizationModel model)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("insert into localization(id,language,content)values(");
            // Id goes in unquoted, as a number literal, while language and content go in as quoted
            // strings.
            sb.AppendFormat("{0},",model.Id);
            sb.AppendFormat("'{0}',",EscapeSql(model.Language));
            sb.AppendFormat("'{0}'",EscapeSql(model.Content));
            sb.Append(");");

            // ExecuteQuery is also used here for a statement that returns no rows.
            GetSqliteDatabase().ExecuteQuery(sb.ToString());
        }

        public static void Delete(LocalizationModel model)
        {
            string sql = string.Format("delete from localization where id={0} and language='{1}';", model.Id, EscapeSql(model.Language));

            GetSqliteDatabase().ExecuteQuery(sql);
        }

        /// <summary>
        /// Doubling each single quote keeps the value inside its SQL string literal. A null value
        /// stays null, and string.Format then writes it as an empty string, so the literal becomes
        /// ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
