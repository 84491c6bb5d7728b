/*
 * Turns the defend upgrade materials table into per-level material costs for leaders and
 * employees. The singleton constructor runs InitData once. InitData reads every row through
 * DefendUpgradeMaterialsDal and files it into one of two static nested maps, keyed by level, then
 * grade, then defend type, with a list of rows at the bottom. Each per-role lookup reads one
 * level's list and turns each row into a material id and count.
 * GetRoleDefendUpgradeNeedMaterialsNum calls those lookups level by level to total the cost of a
 * multi-level upgrade. The maps are filled only once Instance has been read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using MelvaLio.Dal;
using MelvaLio.Commom;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 武将保卫升级所需物资表
    /// </summary>
    public class DefendUpgradeMaterialsBll
    {
        /// <summary>
        /// Leader rows only: level -&gt; grade -&gt; defend type -&gt; the rows for that
        /// combination, in table order. A level present here need not have every grade or defend
        /// type under it.
        /// </summary>
        private static Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>>> leaderDefendLevelPropMap;
        /// <summary>
        /// Same shape as the leader map, filled only from rows whose UserType is Employee.
        /// </summary>
        private static Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>>> employeeDefendLevelPropMap;
        #region==============================初始化=======================================
        /// <summary>
        /// 初始化
        /// </summary>
        private static DefendUpgradeMaterialsBll instance;
        /// <summary>
        /// Private, so Instance is the only way to get an object; the table is loaded here once per
        /// successful construction.
        /// </summary>
        private DefendUpgradeMaterialsBll()
        {
            InitData();
        }

        /// <summary>
        /// Shared lock object for Instance; no other member takes it.
        /// </summary>
        private static object lockObj = new object();
        public static DefendUpgradeMaterialsBll Instance
        {
            get
            {
                // The null check and the assignment both run under this lock, so two threads
                // reading Instance at once cannot both construct and load. Monitor locks are
                // re-entrant, so the inner lock on the same object succeeds on the thread already
                // holding it.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            // If the constructor throws, instance stays null, so the next read of
                            // Instance attempts the load again.
                            instance = new DefendUpgradeMaterialsBll();
                        }
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Rebuilds both static maps from scratch; called only from the constructor.
        /// </summary>
        private void InitData()
        {
            DataTable data = null;
            try
            {
                data = DefendUpgradeMaterialsDal.GetAllData();
            }
            catch (Exception ex)
            {
                // The exception propagates unchanged, so neither map is reassigned when loading
                // fails and the constructor fails with it.
                throw;
            }
            leaderDefendLevelPropMap = new Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>>>();
            employeeDefendLevelPropMap = new Dictionary<int, Dictionary<string, Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>>>();
            DefendUpgradeMaterialsModel model = null;
            List<DefendUpgradeMaterialsModel> prpListVal = null;
            Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>> gradeDefendPropDic = null;
            Dictionary<string, Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>> levelDefendPropDic = null;
            // Each row goes to exactly one list, chosen by Level, then Grade, then DefendType,
            // creating any missing level, grade or type dictionary on the way down.
            foreach (DataRow row in data.Rows)
            {
                model = new DefendUpgradeMaterialsModel(row);
                // Rows whose UserType is neither Leader nor Employee fall through both branches
                // and are not stored.
                if (model.UserType == RoleTypeEnum.Leader)
                {
                    if (leaderDefendLevelPropMap.ContainsKey(model.Level))
                    {
                        if (leaderDefendLevelPropMap[model.Level].ContainsKey(model.Grade))
                        {
                            if (leaderDefendLevelPropMap[model.Level][model.Grade].ContainsKey(model.DefendType))
                            {
                                // Several rows can share a level, grade and defend type; they
                                // accumulate in one list, typically one row per material quality.
                                leaderDefendLevelPropMap[model.Level][model.Grade][model.DefendType].Add(model);
                            }
                            else
                            {
                                prpListVal = new List<DefendUpgradeMaterialsModel>();
                                prpListVal.Add(model);
                                leaderDefendLevelPropMap[model.Level][model.Grade].Add(model.DefendType, prpListVal);
                            }
                        }
                        else
                        {
                            prpListVal = new List<DefendUpgradeMaterialsModel>();
                            prpListVal.Add(model);
                            gradeDefendPropDic = new Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>();
                            gradeDefendPropDic.Add(model.DefendType, prpListVal);
                            leaderDefendLevelPropMap[model.Level].Add(model.Grade, gradeDefendPropDic);
                        }
                    }
                    else
                    {
                        // First row for this level: the whole chain is built from the grade
                        // dictionary down to a one-element list.
                        prpListVal = new List<DefendUpgradeMaterialsModel>();
                        prpListVal.Add(model);
                        gradeDefendPropDic = new Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>();
                        gradeDefendPropDic.Add(model.DefendType, prpListVal);
                        levelDefendPropDic = new Dictionary<string, Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>>();
                        levelDefendPropDic.Add(model.Grade, gradeDefendPropDic);
                        leaderDefendLevelPropMap.Add(model.Level, levelDefendPropDic);
                    }
                }
                else if (model.UserType == RoleTypeEnum.Employee)
                {
                    // Mirrors the leader branch step for step, writing into the employee map.
                    if (employeeDefendLevelPropMap.ContainsKey(model.Level))
                    {
                        if (employeeDefendLevelPropMap[model.Level].ContainsKey(model.Grade))
                        {
                            if (employeeDefendLevelPropMap[model.Level][model.Grade].ContainsKey(model.DefendType))
                            {
                                employeeDefendLevelPropMap[model.Level][model.Grade][model.DefendType].Add(model);
                            }
                            else
                            {
                                prpListVal = new List<DefendUpgradeMaterialsModel>();
                                prpListVal.Add(model);
                                employeeDefendLevelPropMap[model.Level][model.Grade].Add(model.DefendType, prpListVal);
                            }
                        }
                        else
                        {
                            prpListVal = new List<DefendUpgradeMaterialsModel>();
                            prpListVal.Add(model);
                            gradeDefendPropDic = new Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>();
                            gradeDefendPropDic.Add(model.DefendType, prpListVal);
                            employeeDefendLevelPropMap[model.Level].Add(model.Grade, gradeDefendPropDic);
                        }
                    }
                    else
                    {
                        prpListVal = new List<DefendUpgradeMaterialsModel>();
                        prpListVal.Add(model);
                        gradeDefendPropDic = new Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>();
                        gradeDefendPropDic.Add(model.DefendType, prpListVal);
                        levelDefendPropDic = new Dictionary<string, Dictionary<DefendTypeEnum, List<DefendUpgradeMaterialsModel>>>();
                        levelDefendPropDic.Add(model.Grade, gradeDefendPropDic);
                        employeeDefendLevelPropMap.Add(model.Level, levelDefendPropDic);
                    }
                }
            }
        }
                
        /// <summary>
        /// 获得主角的保卫升级到下一级所需顶替材料
        /// </summary>
        /// <param name="defendTypeId"></param>
        /// <param name="upgradeLevel"></param>
        /// <param name="grade"></param>
        /// <returns></returns>
        public Dictionary<int,int> GetLeaderDefendUpgradeNeedMaterialQualityNum(DefendTypeEnum defendTypeId, int upgradeLevel, string grade)
        {
            // Each guard returns null rather than an empty dictionary, so callers get null alike
            // for an unloaded table and an unknown level, grade or defend type.
            if (leaderDefendLevelPropMap == null || leaderDefendLevelPropMap.Count == 0)
            {
                return null;
            }
            if (!leaderDefendLevelPropMap.ContainsKey(upgradeLevel))
            {
                return null;
            }
            if (!leaderDefendLevelPropMap[upgradeLevel].ContainsKey(grade))
            {
                return null;
            }
            if (!leaderDefendLevelPropMap[upgradeLevel][grade].ContainsKey(defendTypeId))
            {
                return null;
            }
            // The list holds the rows for moving into upgradeLevel; no neighbouring level is
            // consulted.
            List<DefendUpgradeMaterialsModel> materialsList = leaderDefendLevelPropMap[upgradeLevel][grade][defendTypeId];
            Dictionary<int, int> qualityNumDic = new Dictionary<int, int>();
            foreach (DefendUpgradeMaterialsModel item in materialsList)
            {
                // The row's defend type and quality are combined into one material id by
                // MaterialsIdConvertUtils; the count comes straight from Number.
                int qualityMaterilsId = MaterialsIdConvertUtils.GetDefendMeatialsId((int)item.DefendType, item.QualityId);
                // Add, not assignment: if two rows in the list produce the same material id, this
                // throws ArgumentException instead of merging their counts.
                qualityNumDic.Add(qualityMaterilsId, item.Number);
            }
            return qualityNumDic;
        }

        /// <summary>
        /// 获得武将的保卫升级到下一级所需顶替材料
        /// </summary>
        /// <param name="defendTypeId"></param>
        /// <param name="upgradeLevel"></param>
        /// <param name="grade"></param>
        /// <returns></returns>
        public Dictionary<int, int> GetEmployeeDefendUpgradeNeedMaterialQualityNum(DefendTypeEnum defendTypeId, int upgradeLevel, string grade)
        {
            // Same null-returning guards as the leader lookup, applied to the employee map.
            if (employeeDefendLevelPropMap == null || employeeDefendLevelPropMap.Count == 0)
            {
                return null;
            }
            if (!employeeDefendLevelPropMap.ContainsKey(upgradeLevel))
            {
                return null;
            }
            if (!employeeDefendLevelPropMap[upgradeLevel].ContainsKey(grade))
            {
                return null;
            }
            if (!employeeDefendLevelPropMap[upgradeLevel][grade].ContainsKey(defendTypeId))
            {
                return null;
            }
            List<DefendUpgradeMaterialsModel> materialsList = employeeDefendLevelPropMap[upgradeLevel][grade][defendTypeId];
            Dictionary<int, int> qualityNumDic = new Dictionary<int, int>();
            foreach (DefendUpgradeMaterialsModel item in materialsList)
            {
                int qualityMaterilsId = MaterialsIdConvertUtils.GetDefendMeatialsId((int)item.DefendType, item.QualityId);
                // Same rule as the leader version: a repeated material id within one list throws
                // here.
                qualityNumDic.Add(qualityMaterilsId, item.Number);
            }
            return qualityNumDic;
        }

        /// <summary>
        /// 获取玩家或者武将某隐士从现有等级升级到指定等级所需的隐士升级物品的品阶与数量
        /// </summary>
        /// <param name="roleType"></param>
        /// <param name="defendType"></param>
        /// <param name="defendGrade"></param>
        /// <param name="initLevel"></param>
        /// <param name="upgradeToLevel"></param>
        /// <returns></returns>
        public Dictionary<int, int> GetRoleDefendUpgradeNeedMaterialsNum(RoleTypeEnum roleType, DefendTypeEnum defendType,
            string defendGrade, int initLevel, int upgradeToLevel)
        {
            // Starts empty and is returned as is when no level in the range has data, so this
            // method does not return null.
            Dictionary<int, int> upgradeMaterialsDic = new Dictionary<int, int>();
            Dictionary<int, int> tmpLevelTypeNumDic = null;
            // Covers levels initLevel + 1 through upgradeToLevel inclusive, so the starting
            // level's own row is never charged. For initLevel 3 and upgradeToLevel 5 it sums the
            // rows for levels 4 and 5; if upgradeToLevel is not above initLevel, the loop does not
            // run.
            for (int i = initLevel + 1; i <= upgradeToLevel; i++)
            {
                // Any role type other than Leader reads the employee table.
                if (roleType == RoleTypeEnum.Leader)
                {
                    tmpLevelTypeNumDic = GetLeaderDefendUpgradeNeedMaterialQualityNum(defendType, i, defendGrade);
                }
                else
                {
                    tmpLevelTypeNumDic = GetEmployeeDefendUpgradeNeedMaterialQualityNum(defendType, i, defendGrade);
                }
                // A level with no matching row contributes nothing, and the loop moves on without
                // reporting it.
                if (tmpLevelTypeNumDic == null || tmpLevelTypeNumDic.Count == 0)
                {
                    continue;
                }
                foreach (int key in tmpLevelTypeNumDic.Keys)
                {
                    // Counts for the same material id add up across levels. If level 4 needs 10 of
                    // some id and level 5 needs 15 of it, the total is 25.
                    if (upgradeMaterialsDic.ContainsKey(key))
                    {
                        upgradeMaterialsDic[key] += tmpLevelTypeNumDic[key];
                    }
                    else
                    {
                        upgradeMaterialsDic.Add(key, tmpLevelTypeNumDic[key]);
                    }
                }
            }

            return upgradeMaterialsDic;
        }
        #endregion
    }
}
