/*
 * Loads the star-level table once through a singleton and answers which level cap goes with each
 * star level. Rows are keyed by StarLevel, so a repeated star level makes loading throw.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    public class EmployeeLevelMapStarBll
    {
        /// <summary>
        /// Star level -&gt; its row, whose Level is the cap for that star level.
        /// </summary>
        private static Dictionary<StarLevelEnum, EmployeeLevelMapStarModel> employeeLevelMapStarDic; //武将星级对应的等级

        #region=============================武将星级对应等级初始化======================================

        private static EmployeeLevelMapStarBll instance;
        /// <summary>
        /// 构造函数
        /// </summary>
        private EmployeeLevelMapStarBll()
        {
            InitData();
        }

        private static object lockObj = new object();
        /// <summary>
        /// Uses the same locking as the other table singletons: construction and loading happen
        /// under lockObj. A failed load leaves instance null, so the next read retries.
        /// </summary>
        public static EmployeeLevelMapStarBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new EmployeeLevelMapStarBll();
                        }
                    }
                    return instance;
                }
            }
        }

        private void InitData()
        {
            DataTable data = null;
            try
            {
                data = EmployeeLevelMapStarDal.GetAllData();
            }
            catch (Exception ex)
            {

                throw;
            }
            employeeLevelMapStarDic = new Dictionary<StarLevelEnum, EmployeeLevelMapStarModel>();
            EmployeeLevelMapStarModel model = null;
            foreach (DataRow row in data.Rows)
            {
                model = new EmployeeLevelMapStarModel(row);
                employeeLevelMapStarDic.Add(model.StarLevel, model);
            }
        }

        /// <summary>
        /// 获取武将某星级行下的等级限级
        /// </summary>
        /// <param name="starLevel"></param>
        /// <returns></returns>
        public EmployeeLevelMapStarModel GetEmployeeLevelMapStarModel(StarLevelEnum starLevel)
        {
            // Only null is checked here; an empty table falls through to the key check and also
            // returns null.
            if (employeeLevelMapStarDic == null)
            {
                return null;
            }
            if (!employeeLevelMapStarDic.ContainsKey(starLevel))
            {
                return null;
            }
            return employeeLevelMapStarDic[starLevel];
        }

        /// <summary>
        /// 获取武将某星级行下的等级限级
        /// </summary>
        /// <param name="starLevel"></param>
        /// <returns></returns>
        public int GetEmployeeStarLevelMapMaxLevel(StarLevelEnum starLevel)
        {
            EmployeeLevelMapStarModel model= GetEmployeeLevelMapStarModel(starLevel);
            if (model == null)
            {
                // 0 stands for no row for this star level, so callers get a cap of 0 rather than
                // an error.
                return 0;
            }
            return model.Level;
        }
        #endregion
    }
}
