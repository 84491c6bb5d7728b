/*
 * Loads the protagonist's level-to-experience table once and answers how much experience one level
 * or a span of levels needs. The table is read from ProtagonistExpValDal by the private
 * constructor. That constructor runs on the first access to Instance. The dictionary is static, so
 * GetLeaderLevelExpVal only sees data after Instance has been created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class ProtagonistExpValBll
    {
        private static ProtagonistExpValBll instance;

        private static object lockObj = new object();

        private ProtagonistExpValBll()
        {
            InitData();
        }

        public static ProtagonistExpValBll Instance
        {
            get
            {
                // The lock makes the null check and the creation one step, so callers racing on
                // first access get a single instance and the table is loaded once.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new ProtagonistExpValBll();
                    }
                    return instance;
                }
            }
        }

        //等级 - 升到下一级所需经验
        private static Dictionary<int, int> levelExpValDic = new Dictionary<int, int>();

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = ProtagonistExpValDal.GetAllData();
            }
            catch (Exception)
            {
                // The exception is rethrown unchanged, so a load failure escapes the constructor,
                // instance stays null, and the next Instance access tries again.
                throw;
            }
            levelExpValDic = new Dictionary<int, int>();
            ProtagonistExpValModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new ProtagonistExpValModel(dr);
                // A level that appears in several rows keeps the value from the last of them.
                levelExpValDic[model.Level] = model.ExpVal;
            }
        }

        /// <summary>
        /// 某等级升级到下一等级所需经验
        /// </summary>
        public int GetLeaderLevelExpVal(int level)
        {
            // A level missing from the table yields 0, so callers get no requirement rather than
            // an exception.
            return levelExpValDic.ContainsKey(level) ? levelExpValDic[level] : 0;
        }

        /// <summary>
        /// 从当前等级升级到指定等级所需的总经验
        /// </summary>
        public int GetLeaderCurLevelToUpgradeLevelTotalExpVal(int curLevel, int upgradeToLevel)
        {
            int total = 0;
            // Sums the levels from curLevel up to but not including upgradeToLevel: from 3 to 5
            // gives exp(3) + exp(4); an upgradeToLevel at or below curLevel gives 0.
            for (int level = curLevel; level < upgradeToLevel; level++)
            {
                total += GetLeaderLevelExpVal(level);
            }
            return total;
        }
    }
}
