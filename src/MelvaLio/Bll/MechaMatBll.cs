/*
 * Loads every row of the mechamaterialconfig table into a static dictionary keyed by material id,
 * the first time the singleton is accessed, and serves lookups from it. A lookup logs an error and
 * returns null when the table failed to load, was empty, or lacks the id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelvaLio.Dal;
using System.Data;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class MechaMatBll
    {
        private static Dictionary<int, MechaMatBaseModel> mechaMatBaseDic;

        /// <summary>
        /// The constructor runs only through Instance, so the table is read when the single
        /// instance is first built.
        /// </summary>
        private MechaMatBll()
        {
            InitData();
        }

        private static MechaMatBll instance = null;
        private static object lockObj = new object();
        public static MechaMatBll Instance
        {
            get
            {
                // Locking before the null check means concurrent first callers build one instance;
                // every later call still takes the lock.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new MechaMatBll();
                        }
                    }
                    return instance;
                }
            }
        }

        private DataTable GetAllData()
        {
            string sql = "select * from mechamaterialconfig";

            return GameBaseDal.GetSqliteDatabase().ExecuteQuery(sql);
        }

        private void InitData()
        {
            DataTable dtb = null;
            try
            {
                dtb = GetAllData();
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e);
                // If the query fails, the dictionary stays null, and GetMechaMaterial then reports
                // the empty dictionary on every call.
                return;
            }

            mechaMatBaseDic = new Dictionary<int, MechaMatBaseModel>();

            MechaMatBaseModel model = null;
            foreach (DataRow row in dtb.Rows)
            {
                model = new MechaMatBaseModel(row);

                // Add throws on a duplicate MechaMatId, so ids in the table must be unique.
                mechaMatBaseDic.Add(model.MechaMatId, model);
            }
        }

        public MechaMatBaseModel GetMechaMaterial(int id)
        {
            if (null == mechaMatBaseDic || mechaMatBaseDic.Count == 0)
            {
                UnityEngine.Debug.LogError("MechaMatBll.mechaMatBaseDic 机甲材料字典为空!!!!!!!!!!!!!!!!!!");

                return null;
            }
            if (!mechaMatBaseDic.ContainsKey(id))
            {
                UnityEngine.Debug.LogError("MechaMatBll.mechaMatBaseDic 找不到Id为" + id + "的机甲材料");

                return null;
            }

            return mechaMatBaseDic[id];
        }
    }
}
