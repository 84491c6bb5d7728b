/*
 * Computes employee properties and fight power from several cached tables. The singleton loads the
 * base employee rows keyed by EmployeeId. GetEmpProp merges the level, star and per-defend-type
 * properties from EmployeeLevelPropBll, EmployeeStarLevelPropBll and DefendLevelPropBll into one
 * dictionary and scales hp and def by two multipliers. GetEmployeeFullLevelPropDic runs GetEmpProp
 * with the cap values and caches the result per employee. CalcEmployeeFightPower turns any
 * property dictionary into one weighted, rounded score.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Commom;
using MelvaLio.Bll.MF;

namespace MelvaLio.Bll
{
    public class EmployeePropBll
    {
        /// <summary>
        /// EmployeeId -&gt; base row (grade, initial and limit levels, star levels); duplicate ids
        /// make loading throw.
        /// </summary>
        private static Dictionary<int, EmployeePropModel> employeePropDic;//成长属性

        #region====初始化==================
        private static EmployeePropBll instance;
        /// <summary>
        /// Cache of max-level properties per employee id, built on first request; entries are added
        /// and never removed.
        /// </summary>
        private static Dictionary<int, Dictionary<string, double>> empFullLevelPropDic = null;
        private EmployeePropBll()
        {
            InitEmployeeProp();
        }

        private static object lockObj = new object();
        public static EmployeePropBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new EmployeePropBll();
                        }
                    }
                    return instance;
                }
            }
        }

        private void InitEmployeeProp()
        {
            DataTable data = null;
            try
            {
                data = EmployeePropDal.GetAllData();
            }
            catch (Exception ex)
            {
              
                throw;
            }
            employeePropDic = new Dictionary<int, EmployeePropModel>();
            EmployeePropModel model = null;
            foreach (DataRow row in data.Rows)
            {
                model = new EmployeePropModel(row);

                employeePropDic.Add(model.EmployeeId, model);
            }
        }

        /// <summary>
        /// 获取所有武将类型
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, EmployeePropModel> GetAllEmployee()
        {
            // Returns the cached dictionary itself, so a caller that changes it changes what every
            // later lookup sees.
            if (employeePropDic == null || employeePropDic.Count == 0)
            {
                return null;
            }
            return employeePropDic;
        }

        /// <summary>
        /// 获取武将基础信息
        /// </summary>
        /// <param name="empId"></param>
        /// <returns></returns>
        public EmployeePropModel GetEmployeePropModel(int empId)
        {
            if (employeePropDic == null || employeePropDic.Count == 0)
            {
                return null;
            }
            if (!employeePropDic.ContainsKey(empId))
            {
                return null;
            }
            return employeePropDic[empId];
        }
        #endregion

        #region  计算武将武将属性

        /// <summary>
        /// 获取武将某等级及保卫区域属性
        /// </summary>
        /// <param name="employeeId">武将id</param>
        /// <param name="level">武将等级</param>
        /// <param name="defendLevel">武将保卫等级</param>
        /// <param name="starLevel"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetEmployeeProp(int employeeId, int level, int defendLevel, StarLevelEnum starLevel)
        {

            // Null for an unknown id is passed straight back to the caller.
            EmployeePropModel empBaseInfo = GetEmployeePropModel(employeeId);//武将基础信息
            if (empBaseInfo == null)
            {
                return null;//武将属性数据有问题
            }
            return GetEmpProp(empBaseInfo, level, defendLevel, starLevel);
        }


        /// <summary>
        /// 获取武将某等级及保卫区域属性
        /// </summary>
        /// <param name="empBaseInfo">武将基础信息</param>
        /// <param name="level">武将等级</param>
        /// <param name="defendLevel">武将保卫等级</param>
        /// <param name="starLevel"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetEmpProp(EmployeePropModel empBaseInfo, int level, int defendLevel, StarLevelEnum starLevel)
        {
            Dictionary<string, double> rsDic = new Dictionary<string, double>();
            //分别得到武将自身等级属性 星级属性 保卫属性
            int empLevel = level;
            int unitLevel = defendLevel;
            StarLevelEnum empStarLevel = starLevel;
            // Zero or negative levels mean use the default: both the employee level and the defend
            // level fall back to InitLevel.
            if (empLevel <= 0)
            {
                empLevel = empBaseInfo.InitLevel;
            }
            if (unitLevel <= 0)
            {
                unitLevel = empBaseInfo.InitLevel;
            }
            // StarLevelEnum.None likewise falls back to the row's InitStarLevel.
            if (empStarLevel == StarLevelEnum.None)
            {
                empStarLevel = empBaseInfo.InitStarLevel;
            }
            //获取自身属性
            PlayerBuildIdUtils.CombinePropDic(rsDic, GetEmployeeSelfPropByLevel(empBaseInfo.EmployeeId, empLevel));//获取自身属性
            //获取星级属性
            PlayerBuildIdUtils.CombinePropDic(rsDic, GetEmployeeStarLevelPropByStarLevel(empBaseInfo.EmployeeId, empStarLevel));
            //获取保卫属性
            Dictionary<DefendTypeEnum, DefendModel> defendTypeDic = DefendBll.Instance.GetDefendDic();
            // With no defend types the method returns here, so hp and def are not scaled by the
            // multipliers below.
            if (defendTypeDic == null || defendTypeDic.Count == 0)
            {
                return rsDic;
            }
            // Every defend type uses the same defend level, unitLevel, looked up under the
            // employee's grade.
            foreach (DefendTypeEnum type in defendTypeDic.Keys)
            {
                PlayerBuildIdUtils.CombinePropDic(rsDic, (DefendLevelPropBll.Instance.GetEmployeeDefendPropLevelValue(unitLevel, type, empBaseInfo.Grade)));
            }
            // The two factors multiply. With multip 1.2 and colorMultip 1.5, hp 1000 becomes
            // (int)(1800 + 0.5) = 1800, and def 333 becomes (int)(599.4 + 0.5) = 599.
            double multip = WEStarMultipBll.Instance.GetMultipByTypeGradeStar(1, "E", 0);
            double colorMultip = mfweaponAscendMultipBll.Instance.GetEmployeeColorLevelMultip((int)empStarLevel);
            double allMultip = (multip * colorMultip);
            // rsDic must hold both hp and def by now, or the indexer throws KeyNotFoundException.
            // Adding 0.5 before the cast rounds non-negative values to the nearest whole number.
            int calcVal = (int)(rsDic["hp"] * allMultip + 0.5);
            rsDic["hp"] = calcVal;
            calcVal = (int)(rsDic["def"] * allMultip + 0.5);
            rsDic["def"] = calcVal;
            return rsDic;
        }

        /// <summary>
        /// 获取武将达到最大等级属性字典
        /// </summary>
        /// <param name="employeeId"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetEmployeeFullLevelPropDic(int employeeId)
        {
            // The cache is created on first use rather than by the loader.
            if (empFullLevelPropDic == null)
            {
                empFullLevelPropDic = new Dictionary<int, Dictionary<string, double>>();
            }
            // A cached result is returned as the same dictionary instance, so a caller changing it
            // changes later results for that employee.
            if (empFullLevelPropDic.ContainsKey(employeeId))
            {
                return empFullLevelPropDic[employeeId];
            }
            EmployeePropModel  empBaseInfo = GetEmployeePropModel(employeeId);//武将基础信息
            if (empBaseInfo == null)
            {
                return null;
            }
            // Uses LevelLimit for both the employee level and the defend level, and StarLevelLimit
            // for stars.
            Dictionary<string, double> tmp = GetEmpProp(empBaseInfo, empBaseInfo.LevelLimit, empBaseInfo.LevelLimit, empBaseInfo.StarLevelLimit);
            // The cast truncates any fraction, so 1234.7 becomes 1234; this matters when
            // GetEmpProp returned before rounding.
            int calcVal = (int)tmp["hp"];
            tmp["hp"] = calcVal;
            calcVal = (int)tmp["def"];
            tmp["def"] = calcVal;
            // Only non-empty results are cached, so an empty result is recomputed on the next
            // call.
            if (tmp != null && tmp.Count > 0)
            {
                empFullLevelPropDic.Add(employeeId, tmp);
            }
            return tmp;
        }
        #endregion
        #region  计算武将武将属性

        /// <summary>
        /// 获取武将自身等级属性
        /// </summary>
        /// <param name="employeeId">武将id</param>
        /// <param name="level">级别</param>
        /// <returns></returns>
        public Dictionary<string, double> GetEmployeeSelfPropByLevel(int employeeId, int level)
        {
            EmployeePropModel empBaseInfo = GetEmployeePropModel(employeeId);//武将基础信息
            if (empBaseInfo == null)
            {
                return null;//武将属性数据有问题
            }
            // Level properties depend only on grade and level; the employee id is used just to
            // find the grade.
            Dictionary<string, double> rsDic = EmployeeLevelPropBll.Instance.GetEmployeeLevelPropModel(level, empBaseInfo.Grade);
            return rsDic;
        }

        /// <summary>
        /// 获取武将某星级的属性
        /// </summary>
        /// <param name="employeeId"></param>
        /// <param name="starLevel"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetEmployeeStarLevelPropByStarLevel(int employeeId, StarLevelEnum starLevel)
        {
            EmployeePropModel empBaseInfo = GetEmployeePropModel(employeeId);//武将基础信息
            if (empBaseInfo == null)
            {
                return null;//武将属性数据有问题
            }
            // Star properties are likewise shared by all employees of the same grade.
            return EmployeeStarLevelPropBll.Instance.GetEmployeeStarLevelProp(empBaseInfo.Grade, starLevel);
        }

        /// <summary>
        /// 获取武将保卫某等级的属性值
        /// </summary>
        /// <param name="employeeId">武将id</param>
        /// <param name="defendType">保卫id</param>
        /// <param name="defendLevel">保卫级别</param>
        /// <returns></returns>
        public Dictionary<string, double> GetEmployeeDefendPropByLevel(int employeeId, DefendTypeEnum defendType, int defendLevel)
        {
            EmployeePropModel empBaseInfo = GetEmployeePropModel(employeeId);//武将基础信息
            if (empBaseInfo == null)
            {
                return null;//武将属性数据有问题
            }
            // Unlike GetEmpProp, this returns a single defend type's properties and applies no
            // defaults or multipliers.
            return DefendLevelPropBll.Instance.GetEmployeeDefendPropLevelValue(defendLevel, defendType, empBaseInfo.Grade);
        }

        /// <summary>
        /// 根据属性字典计算战斗力
        /// </summary>
        /// <param name="empAllPropDic"></param>
        /// <returns></returns>
        public double CalcEmployeeFightPower(Dictionary<string, double> empAllPropDic)
        {
            double fightValue = 0;//战斗力
            if (empAllPropDic == null || empAllPropDic.Count == 0)
            {
                return fightValue;
            }
            //获取属性对应战斗力
            Dictionary<string, double> gamePropValueDic = GamePropTypeBll.Instance.GetGameCalcPropVal();
            if (gamePropValueDic == null || gamePropValueDic.Count == 0)
            {
                return fightValue;
            }
            // Properties with a weight add value times weight; properties without one add their
            // raw value. Hp 1000 weighted 0.1 plus an unweighted 33.7 gives 133.7, returned as
            // 134.
            foreach (string keyName in empAllPropDic.Keys)
            {
                if (gamePropValueDic.ContainsKey(keyName))
                {
                    fightValue += empAllPropDic[keyName] * gamePropValueDic[keyName];
                }
                else
                {
                    fightValue += empAllPropDic[keyName];
                }
            }
            // Only positive totals are rounded to a whole number; zero and negative totals come
            // back unrounded.
            if (fightValue > 0)
            {
                return (int)(fightValue + 0.5);
            }
            return fightValue;
        }

        /// <summary>
        /// 获取武将最大等级相关属性及战斗力
        /// </summary>
        /// <param name="EmployeeId"></param>
        /// <returns></returns>
        public double GetEmployeeFullLevelFightPower(int EmployeeId)
        {
            Dictionary<string, double> empFullLevelProDic= GetEmployeeFullLevelPropDic(EmployeeId);
            if (empFullLevelProDic == null || empFullLevelProDic.Count == 0)
            {
                // 0 means the employee or its max-level properties could not be found.
                return 0;//角色数据有问题
            }
            return CalcEmployeeFightPower(empFullLevelProDic);
        }

        #endregion
    }
}
