/*
 * Holds the single SqliteDatabase over game.db that all the Dal classes share, and turns query
 * results into Parameters lists.
 */
using System.Data;
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Model;

namespace MelvaLio.Dal 
{
    public class GameBaseDal 
    {
        //数据配置文件名称
        static SqliteDatabase sqlDB = new SqliteDatabase("game.db");

        public static SqliteDatabase GetSqliteDatabase()
        {
            return sqlDB;
        }

        /// <summary>
        /// Each row becomes one Parameters keyed by column name, and an empty result gives an empty
        /// list.
        /// </summary>
        public static List<Parameters> GetData(string sql)
        {
            DataTable table = GetSqliteDatabase().ExecuteQuery(sql);
            List<Parameters> pmlist = new List<Parameters>();

            foreach(DataRow row in table.Rows)
            {
                Parameters pm = new Parameters(row);

                pmlist.Add(pm);
            }
            return pmlist;
        }

    }
}
