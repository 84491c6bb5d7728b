// The game's SQLite access: runs SQL on its configuration database and returns the rows as a DataTable.
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

namespace MelvaLio.Dal
{
    /// <summary>
    /// Every call opens its own connection and disposes it before returning; with Pooling=False,
    /// disposing really closes the file handle.
    /// </summary>
    public class SqliteDatabase
    {
        //数据库建表脚本，随程序输出
        public const string SCHEMA_FILE = "game.sql";

        private string dbName;
        private string dbPath;

        public SqliteDatabase(string dbName)
        {
            this.dbName = dbName;
        }

        //数据库文件在沙盒目录下(见VersionUpdateManager)，首次使用时定下
        public string DbPath
        {
            // Computed on first read and then cached for the life of this instance.
            get { return dbPath ?? (dbPath = Path.Combine(Application.persistentDataPath, dbName)); }
        }

        public DataTable ExecuteQuery(string sql)
        {
            DataTable table = new DataTable();
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Columns are typed object, so each cell keeps the boxed type the reader gave,
                    // apart from the int conversion below.
                    table.Columns.Add(reader.GetName(i), typeof(object));
                }
                // One buffer is reused for every row; Rows.Add copies the values into the new row,
                // so the next GetValues can overwrite the buffer.
                object[] values = new object[reader.FieldCount];
                while (reader.Read())
                {
                    reader.GetValues(values);
                    //整数列按int给出(模型里有(int)row[...]的拆箱)
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Only longs that fit are converted: 42L becomes int 42, while 3000000000L
                        // stays a long.
                        if (values[i] is long && (long)values[i] >= int.MinValue && (long)values[i] <= int.MaxValue)
                        {
                            values[i] = (int)(long)values[i];
                        }
                    }
                    table.Rows.Add(values);
                }
            }
            return table;
        }

        public void ExecuteScript(string script)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = new SqliteCommand(script, conn))
            {
                // Runs the whole text as one command and returns no rows; use ExecuteQuery for
                // results.
                cmd.ExecuteNonQuery();
            }
        }

        //打开数据库，文件不存在时按建表脚本新建
        private SqliteConnection Open()
        {
            string path = DbPath;
            // Existence is checked before Open because opening creates an empty file when none
            // exists, and then the schema could no longer be detected as missing.
            bool create = !File.Exists(path);
            SqliteConnection conn = new SqliteConnection("Data Source=" + path + ";Pooling=False");
            conn.Open();
            if (create)
            {
                // The schema is read from game.sql beside the application binaries and run on this
                // same connection before it is returned; if that file is absent, the read throws.
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, SCHEMA_FILE)), conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            return conn;
        }
    }
}
