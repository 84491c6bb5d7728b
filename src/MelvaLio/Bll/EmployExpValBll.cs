/*
 * Caches the employee experience table by grade and level and uses it to price level-ups. The
 * singleton constructor loads every row once into a grade -> level -> row map; when a grade and
 * level repeat, the first row wins. GetEmployExpValModel is the single lookup that the other three
 * methods call in a loop. One sums resource cost over a level range, one sums experience over a
 * range, and GetEmployUpgradeLevelByExpVal spends a pool of experience level by level until it
 * runs out or reaches the level cap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class EmployExpValBll
    {
        /// <summary>
        /// Grade -&gt; level -&gt; the row for that level; filled only by InitData.
        /// </summary>
        private static Dictionary<string, Dictionary<int, EmployExpValModel>> employExpValDic;//武将品阶对应等级经验所需文官数
        
        #region=====================构造等级含武将初始化========================

        private static EmployExpValBll instance;
        private EmployExpValBll()
        {
            InitData();
        }

        private static object lockObj = new object();
        public static EmployExpValBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new EmployExpValBll();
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
                data = EmployExpValDal.GetAllData();
            }
            catch (Exception ex)
            {
                // The load error is wrapped in InvalidOperationException with the original as
                // inner exception; instance stays null, so the next Instance read retries.
                throw new InvalidOperationException("EmployExpVal data load failed", ex);
            }
            employExpValDic = new Dictionary<string, Dictionary<int, EmployExpValModel>>();
            Dictionary<int, EmployExpValModel> gradeDic = null;
            EmployExpValModel model = null;
            foreach (DataRow row in data.Rows)
            {
                model = new EmployExpValModel(row);
                #region employExpValDic赋值【武将单次消耗升级材料数比值】
                if (employExpValDic.ContainsKey(model.Grade))
                {
                    // A later row with an already seen grade and level is ignored, so the first
                    // row in table order wins.
                    if (!employExpValDic[model.Grade].ContainsKey(model.Level))
                    {
                        employExpValDic[model.Grade].Add(model.Level, model);
                    }
                }
                else
                {
                    gradeDic = new Dictionary<int, EmployExpValModel>();
                    gradeDic.Add(model.Level, model);
                    employExpValDic.Add(model.Grade, gradeDic);
                }
                #endregion
            }
        }
        #endregion


        /// <summary>
        /// 获取某品阶武将某等级的单次消耗升级材料数
        /// </summary>
        /// <param name="level"></param>
        /// <param name="grade"></param>
        /// <returns></returns>
        public EmployExpValModel GetEmployExpValModel(int level, string grade)
        {
            // Returns null both when the table is empty and when the grade or level is unknown;
            // the looping callers skip or fail on either alike.
            if (employExpValDic == null || employExpValDic.Count == 0)
            {
                return null;
            }
            if (!employExpValDic.ContainsKey(grade))
            {
                return null;
            }
            if (!employExpValDic[grade].ContainsKey(level))
            {
                return null;
            }
            return employExpValDic[grade][level];
        }

        /// <summary>
        /// 求武将从当前到升级至指定级别消耗的资源与数量
        /// </summary>
        /// <param name="grade"></param>
        /// <param name="curLevel"></param>
        /// <param name="upgradeToLevel"></param>
        /// <returns></returns>
        public EmployExpValModel GetEmployeeCurLevelToUpgradeLevelResourceCost(string grade,int curLevel,int upgradeToLevel)
        {
            int totalExp = 0;
            ResourceTypeEnum resourceType=ResourceTypeEnum.SoftMoney;
            EmployExpValModel employExpValModel = null;
            // Charges levels curLevel + 1 through upgradeToLevel, so the row at a level holds the
            // cost of reaching it. For curLevel 2 and upgradeToLevel 4 this adds ResourceNum of
            // levels 3 and 4.
            for (int i = curLevel + 1; i <= upgradeToLevel; i++)
            {
                employExpValModel = GetEmployExpValModel(i,grade);
                if (employExpValModel == null)
                {
                    continue;
                }
                // The resource type comes from the last level that has a row. If none has one, the
                // SoftMoney default is kept with a total of 0.
                resourceType = employExpValModel.ResourceType;
                totalExp += employExpValModel.ResourceNum;
            }
            // The result is a new model built from 0, the resource type and the summed
            // ResourceNum, not a row from the table.
            return new EmployExpValModel(0,resourceType,totalExp);
        }

        /// <summary>
        /// 获取英雄从当前级别升级到指定级别共需要消耗的经验值.
        /// </summary>
        /// <param name="grade"></param>
        /// <param name="curLevel"></param>
        /// <param name="upgradeToLevel"></param>
        /// <returns>总共需求的经验值.</returns>
        public int GetGetEmployeeCurLevelToUpgradeLevelExpTotal(string grade,int curLevel,int upgradeToLevel)
        {
            int totalExp = 0;
            EmployExpValModel employExpValModel = null;
            // Here the range is curLevel through upgradeToLevel - 1, so the row at a level holds
            // the experience needed to leave it. For curLevel 3 and upgradeToLevel 5 this adds
            // ExpVal of levels 3 and 4.
            for (int i = curLevel; i < upgradeToLevel; i++)
            {
                employExpValModel= GetEmployExpValModel(i, grade);
                if (employExpValModel == null)
                {
                    continue;
                }
                totalExp += employExpValModel.ExpVal;
            }
            return totalExp;
        }

        /// <summary>
        ///根据玩家等级 武将等级 武将当前经验值 增加经验值 来计算最终武将的升级情况
        /// </summary>
        /// <param name="empCurLevel"></param>
        /// <param name="empCurExpVal"></param>
        /// <param name="addExpVal"></param>
        /// <param name="playerLevel"></param>
        /// <param name="empStarLeveMapLevelLimit"></param>
        public ResultActionDataModel<Dictionary<int,int>> GetEmployUpgradeLevelByExpVal(int empCurLevel,int empCurExpVal,int addExpVal,int playerLevel,int empStarLeveMapLevelLimit,string grade)
        {
            ResultActionDataModel<Dictionary<int,int>> resultModel = new ResultActionDataModel<Dictionary<int,int>>();
            int minVal = 0;//最终计算最小值
            bool isTopZone = false;//最终等级是否在顶级区间
            // The cap is the lower of the player level and the star level limit, and isTopZone is
            // true only when the player level is strictly lower. With playerLevel 10 and limit 8,
            // minVal is 8 and isTopZone is false.
            if (playerLevel < empStarLeveMapLevelLimit)
            {
                minVal = playerLevel;
                isTopZone = true;
            }
            else
            {
                minVal = empStarLeveMapLevelLimit;
            }
            
            #region  获取武将最终的等级和经验值

            Dictionary<int, int> empLevelExpDic = new Dictionary<int, int>();
            int initLevel = empCurLevel;
            // Current and added experience form one pool, which the loop spends level by level.
            int initExpVal = empCurExpVal + addExpVal;
            int needExpVal = 0;
            int leaderAddExp = initExpVal;
            EmployExpValModel modelE = null;
            do
            {
                modelE = GetEmployExpValModel(initLevel, grade);
                if (modelE == null)
                {
                    // Any level from the start up to the cap that has no row aborts the whole
                    // calculation with error code 10017.
                    resultModel.IsSuccess = false;
                    resultModel.ErrorCode = 10017;
                    return resultModel;
                }
                needExpVal = modelE.ExpVal;
                #region 数据循环处理

                // At the cap the pool is not spent further. Leftover below the level's requirement
                // is kept as is; otherwise experience is clamped to one below the requirement,
                // unless the star limit is strictly below the player level.
                if (initLevel == minVal)
                {
                    resultModel.IsSuccess = true;
                    if (leaderAddExp < needExpVal)
                    {
                        empLevelExpDic.Add(initLevel, leaderAddExp);
                    }
                    else
                    {
                        if (isTopZone)
                        {
                            empLevelExpDic.Add(initLevel, needExpVal - 1);
                        }
                        else
                        {
                            // Reached only when the star limit is the cap. A player level above
                            // the limit lets the employee step onto the next level with 0
                            // experience; a player level equal to the limit takes the clamp
                            // branch.
                            if (empStarLeveMapLevelLimit + 1 <= playerLevel)
                            {
                                empLevelExpDic.Add(initLevel + 1, 0);
                            }
                            else
                            {
                                empLevelExpDic.Add(initLevel, needExpVal - 1);
                            }
                        }

                    }
                    resultModel.ResultData = empLevelExpDic;
                    break;
                }
                else
                {
                    // Below the cap, a pool that exactly matches the requirement still levels up,
                    // since only a strictly greater requirement stops here. Starting at level 5
                    // with pool 120 and ExpVal 50, 60 and 80 at levels 5, 6 and 7, the pool drops
                    // to 70, then 10, and the loop stops with {7: 10}.
                    if (needExpVal > leaderAddExp)
                    {
                        resultModel.IsSuccess = true;
                        empLevelExpDic.Add(initLevel, leaderAddExp);
                        resultModel.ResultData = empLevelExpDic;
                        break;
                    }
                    else
                    {
                        leaderAddExp -= needExpVal;
                    }
                }
                #endregion
                initLevel++;
            } while (initLevel <= minVal);
            #endregion

            return resultModel;
        }
        
    }
}
