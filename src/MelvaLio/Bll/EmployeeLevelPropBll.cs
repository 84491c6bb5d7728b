/*
 * Holds employee property values per grade and level and hands out copies of them. The singleton
 * loads each row once into grade -> level -> property name -> value. When a property repeats for
 * the same grade and level, its first value is kept. GetEmployeeLevelPropModel is the only reader;
 * EmployeePropBll uses it for the level part of an employee's properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Commom;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 武将增加等级附带的属性
    /// </summary>
    public class EmployeeLevelPropBll
    {
        /// <summary>
        /// Grade -&gt; level -&gt; property name -&gt; value; filled only by InitData.
        /// </summary>
        private static Dictionary<string, Dictionary<int, Dictionary<string, double>>> employeeLevelPropDic;// 品阶等级属性对应值
        #region=====================构造等级含武将初始化========================

        private static EmployeeLevelPropBll instance;
        private EmployeeLevelPropBll()
        {
            InitData();
        }

        private static object lockObj = new object();
        public static EmployeeLevelPropBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new EmployeeLevelPropBll();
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
            DataTable data = null;
            try
            {
                data = EmployeeLevelPropDal.GetAllData();
            }
            catch (Exception ex)
            {

                throw;
            }
            employeeLevelPropDic = new Dictionary<string, Dictionary<int, Dictionary<string, double>>>();
            Dictionary<string, double> propListVal = null;
            Dictionary<int, Dictionary<string, double>> levelDic = null;
           
            EmployeeLevelPropModel model = null;
            foreach (DataRow row in data.Rows)
            {
                model = new EmployeeLevelPropModel(row);
                // Missing grade or level dictionaries are created on the way down, each starting
                // with the current row's property.
                if (employeeLevelPropDic.ContainsKey(model.Grade))
                {
                    if (employeeLevelPropDic[model.Grade].ContainsKey(model.Level))
                    {
                        // A property already set for this grade and level is not overwritten, so
                        // the first row in table order wins.
                        if (!employeeLevelPropDic[model.Grade][model.Level].ContainsKey(model.PropKey))
                        {
                            employeeLevelPropDic[model.Grade][model.Level].Add(model.PropKey, model.PropVal);
                        }
                    }
                    else
                    {
                        propListVal = new Dictionary<string, double>();
                        propListVal.Add(model.PropKey, model.PropVal);
                        employeeLevelPropDic[model.Grade].Add(model.Level, propListVal);
                    }
                }
                else
                {
                    propListVal = new Dictionary<string, double>();
                    propListVal.Add(model.PropKey, model.PropVal);
                    levelDic = new Dictionary<int, Dictionary<string, double>>();
                    levelDic.Add(model.Level, propListVal);
                    employeeLevelPropDic.Add(model.Grade, levelDic);
                }
            }
        }

        /// <summary>
        /// 根据级别与品级得到属性
        /// </summary>
        /// <param name="level"></param>
        /// <param name="grade"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetEmployeeLevelPropModel(int level, string grade)
        {
            // Returns null for an empty table, an unknown grade or an unknown level;
            // GetEmployeeSelfPropByLevel passes that null straight on.
            if (employeeLevelPropDic == null || employeeLevelPropDic.Count == 0)
            {
                return null;
            }
            if (!employeeLevelPropDic.ContainsKey(grade))
            {
                return null;
            }
            if (!employeeLevelPropDic[grade].ContainsKey(level))
            {
                return null;
            }
            // Copies the inner dictionary, so a caller that changes the result leaves the cached
            // table unchanged.
            Dictionary<string, double> tmpDic = new Dictionary<string, double>();
            foreach (string key in employeeLevelPropDic[grade][level].Keys)
            {
                tmpDic.Add(key, employeeLevelPropDic[grade][level][key]);
            }
            return tmpDic;
        }
        #endregion
    }
}
