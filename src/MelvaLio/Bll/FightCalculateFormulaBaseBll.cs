/*
 * Loads fight-calculation base values once through FightCalculateFormulaBaseDal into a static map
 * from property key to number. The private constructor builds the map on first Instance access.
 * Unlike the other loaders, a query failure is rethrown rather than swallowed, so it surfaces to
 * whoever first reads Instance, and instance stays null for a retry.
 */
using MelvaLio.Dal;
using MelvaLio.Model;
using System;
using System.Collections.Generic;
using System.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 战斗计算公式业务逻辑
    /// </summary>
    public class FightCalculateFormulaBaseBll
    {
        /// <summary>
        /// 战斗计算公式对象
        /// </summary>
        private static FightCalculateFormulaBaseBll instance;
        /// <summary>
        /// 战斗计算公式初始化数据
        /// </summary>
        private FightCalculateFormulaBaseBll()
        {
            InitData();
        }
        /// <summary>
        /// 锁定对象
        /// </summary>
        private static object lockObj = new object();
        //战斗计算公式数据
        private static Dictionary<string, double> formulaBaseValDic = null;
        /// <summary>
        /// 获取战斗计算公式对象
        /// </summary>
        public static FightCalculateFormulaBaseBll Instance
        {
            get
            {
                // Holding lockObj across the check and the constructor means only one thread ever
                // builds the instance.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new FightCalculateFormulaBaseBll();
                        }
                    }
                    return instance;
                }
            }
        }
        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = FightCalculateFormulaBaseDal.GetAllData();
            }
            catch (Exception)
            {
                // Rethrowing with a bare throw keeps the original stack trace.
                throw;
            }
             formulaBaseValDic = new Dictionary<string, double>();
            FightCalculateFormulaBaseModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new FightCalculateFormulaBaseModel(dr);
                // A repeated PropKey makes Add throw, and that exception escapes the constructor,
                // leaving a partly filled map and a null instance.
                formulaBaseValDic.Add(model.PropKey, model.PropVal);
            }
        }
        /// <summary>
        /// 获取战斗计算公式数据字典
        /// </summary>
        /// <returns>战斗计算公式数据字典</returns>
        public Dictionary<string, double> GetFightCalculateFormulaBaseDic( )
        {
            if (formulaBaseValDic == null || formulaBaseValDic.Count == 0)
            {
                return null;
            }
            // Returns the shared map, not a copy; an empty map is reported as null.
            return formulaBaseValDic;
        }

        /// <summary>
        /// 根据键获取对应的值
        /// </summary>
        /// <param name="key">键</param>
        /// <returns>对应的值</returns>
        public double GetValueByKey(string key)
        {
            if (formulaBaseValDic == null || formulaBaseValDic.Count == 0)
            {
                // Missing data or a missing key returns 0, which callers cannot tell apart from a
                // stored 0.
                return 0;
            }
            if (!formulaBaseValDic.ContainsKey(key))
            {
                return 0;
            }
            return formulaBaseValDic[key];
        }
    }
}
