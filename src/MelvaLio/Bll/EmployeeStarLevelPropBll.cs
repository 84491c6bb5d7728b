/*
 * Loads employee star-level bonus rows once through EmployeeStarLevelPropDal and groups them into
 * a three-level static map: grade, then star level, then property key to value. The private
 * constructor builds the map when Instance is first read. GetEmployeeStarLevelProp walks the same
 * three keys to hand out the properties of one grade and star level. If the query throws, the map
 * stays null and every lookup returns null.
 */
using MelvaLio.Dal;
using MelvaLio.Model;
using System;
using System.Collections.Generic;
using System.Data;
namespace MelvaLio.Bll
{
    /// <summary>
    /// 员工星级属性加成业务逻辑
    /// </summary>
    public class EmployeeStarLevelPropBll
    {
        /// <summary>
        /// 员工星级属性数据 key-员工品级 val-Dictionary(key-员工星级 val-Dictionary(key-属性类型 val-属性值))
        /// </summary>
        private static Dictionary<string, Dictionary<StarLevelEnum, Dictionary<string, double>>> employeeStarLevelPropDic;
        /// <summary>
        /// 员工星级属性对象
        /// </summary>
        private static EmployeeStarLevelPropBll instance;
        /// <summary>
        /// 构造方法
        /// </summary>
        private EmployeeStarLevelPropBll()
        {
            InitData();
        }
        /// <summary>
        /// 锁定对象
        /// </summary>
        private static object lockObj = new object();
        /// <summary>
        /// 获取员工星级属性加成业务逻辑对象
        /// </summary>
        public static EmployeeStarLevelPropBll Instance
        {
            get
            {
                // The whole check-and-create runs under lockObj, so only one instance is built;
                // the nested lock re-enters the same monitor.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new EmployeeStarLevelPropBll();
                        }
                    }
                    return instance;
                }
            }
        }
        /// <summary>
        /// 初始化员工星级数据
        /// </summary>
        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = EmployeeStarLevelPropDal.GetAllData();
            }
            catch (Exception)
            {
                // The exception is dropped without logging, and the map stays null.
                return;
            }
            employeeStarLevelPropDic = new Dictionary<string, Dictionary<StarLevelEnum, Dictionary<string, double>>>();
            EmployeeStarLevelPropModel model = null;
            Dictionary<string, double> PropDic = null;
            Dictionary<StarLevelEnum, Dictionary<string, double>> StarLevelDic = null;
            // Each row lands in one of three branches, depending on which levels already exist.
            // Rows (A, S1, atk, 5), (A, S1, atk, 7), (A, S2, hp, 10) give A → {S1: {atk: 5}, S2:
            // {hp: 10}}: the second atk row is ignored, so the first value read for a key wins.
            foreach (DataRow dr in dt.Rows)
            {
                model = new EmployeeStarLevelPropModel(dr);
                //判断员工有没有对应品级的数据
                if (employeeStarLevelPropDic.ContainsKey(model.Grade))
                {
                    //判断此品级是否有对应星级的数据
                    if (employeeStarLevelPropDic[model.Grade].ContainsKey(model.StarLevel))
                    {
                        //判断首先是否存在该属性，为了避免同样的属性key多次重复出现
                        if (!employeeStarLevelPropDic[model.Grade][model.StarLevel].ContainsKey(model.PropKey))
                        {
                            //获取存在该品级该星级的数据 添加属性
                            employeeStarLevelPropDic[model.Grade][model.StarLevel].Add(model.PropKey, model.PropVal);
                        }
                    }
                    else
                    {
                        // A fresh inner dictionary for each new star level keeps star levels from
                        // sharing property sets.
                        PropDic = new Dictionary<string, double>();
                        PropDic.Add(model.PropKey, model.PropVal);
                        employeeStarLevelPropDic[model.Grade].Add(model.StarLevel, PropDic);
                    }
                }
                else
                {
                    // On the first row for this grade, both the star-level map and its property
                    // map are created here.
                    PropDic = new Dictionary<string, double>();
                    PropDic.Add(model.PropKey, model.PropVal);
                    StarLevelDic = new Dictionary<StarLevelEnum, Dictionary<string, double>>();
                    StarLevelDic.Add(model.StarLevel, PropDic);
                    employeeStarLevelPropDic.Add(model.Grade, StarLevelDic);
                }
            }
        }
        /// <summary>
        /// 获取员工星级属性
        /// </summary>
        /// <param name="grade">员工品级</param>
        /// <param name="starLevel">员工星级</param>
        /// <returns>员工星级属性列表</returns>
        public Dictionary<string, double> GetEmployeeStarLevelProp(string grade, StarLevelEnum starLevel)
        {
            if (employeeStarLevelPropDic == null || employeeStarLevelPropDic.Count == 0)
            {
                return null;
            }
            if (!employeeStarLevelPropDic.ContainsKey(grade))
            {
                return null;
            }
            if (!employeeStarLevelPropDic[grade].ContainsKey(starLevel))
            {
                return null;
            }
            // Copies the entries into a new dictionary so callers can change the result without
            // altering the cached map; no data, or a missing grade or star level, gives null
            // instead of an empty dictionary.
            Dictionary<string, double> dic = new Dictionary<string, double>();
            foreach (string key in employeeStarLevelPropDic[grade][starLevel].Keys)
            {
                dic.Add(key, employeeStarLevelPropDic[grade][starLevel][key]);
            }
            return dic;
        }
    }
}
