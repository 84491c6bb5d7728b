/*
 * Holds the PVE section tasks that act as star conditions and judges them against one match's
 * statistics. The tasks are loaded once from PveTaskDal by a lock-guarded, lazily created
 * singleton. CalculatePveTempStarNum picks a section's tasks by chapter, section and special flag.
 * It then asks IsTaskDone, which maps each task's DamageWay to one check on GameStatisticsData.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    /// <summary>
    /// PVE关卡任务(星级条件)
    /// </summary>
    public class PveTaskBll
    {
        private static PveTaskBll instance;

        private static object lockObj = new object();

        private PveTaskBll()
        {
            InitData();
        }

        public static PveTaskBll Instance
        {
            get
            {
                // The lock makes check and creation atomic, so the task list is loaded by a single
                // instance.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new PveTaskBll();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Static and filled by the constructor, so it holds nothing until Instance is first
        /// accessed.
        /// </summary>
        private static List<PveTaskModel> pveTaskList = new List<PveTaskModel>();

        private void InitData()
        {
            try
            {
                pveTaskList = PveTaskDal.GetAllData();
            }
            catch (Exception)
            {
                // A load failure is swallowed, and the list keeps its earlier contents, initially
                // empty, so later lookups simply find no tasks.
                return;
            }
        }

        public List<PveTaskModel> GetAllData()
        {
            // Returns the stored list itself, so a caller changing it changes what every later
            // lookup sees.
            return pveTaskList;
        }

        public List<PveTaskModel> GetPveSectionTaskInfo(int chapter, int section, bool isSpecial)
        {
            // Matches on chapter, section and special flag only; no hard level enters the filter.
            return pveTaskList.FindAll(p => p.Chapter == chapter && p.Section == section && p.IsSpecial == isSpecial);
        }

        /// <summary>
        /// 按本局统计计算关卡各任务(星)是否已达成:任务编号 - 是否达成
        /// </summary>
        public Dictionary<int, bool> CalculatePveTempStarNum(int chapter, int section, bool isSpecial, GameStatisticsData data)
        {
            Dictionary<int, bool> result = new Dictionary<int, bool>();
            foreach (PveTaskModel task in GetPveSectionTaskInfo(chapter, section, isSpecial))
            {
                // Keyed by TaskId, so two tasks sharing an id leave only the later result.
                result[task.TaskId] = IsTaskDone(task, data);
            }
            return result;
        }

        private bool IsTaskDone(PveTaskModel task, GameStatisticsData data)
        {
            switch ((PveTaskDamageWayEnum)task.DamageWay)
            {
                case PveTaskDamageWayEnum.KillAll:
                    return data.GameWin;
                case PveTaskDamageWayEnum.KillOrDestroyOrburst:
                    // TargetAiId wins when nonzero, else TargetEnemyId is used; with TargetAiId 0,
                    // TargetEnemyId 12 and Number 5, done needs KillAIDic[12] of at least 5.
                    int aiId = task.TargetAiId != 0 ? task.TargetAiId : task.TargetEnemyId;
                    return data.KillAIDic.ContainsKey(aiId) && data.KillAIDic[aiId] >= task.Number;
                case PveTaskDamageWayEnum.ContinueKill:
                    return data.MaxComboNumber >= task.Number;
                case PveTaskDamageWayEnum.BurstHead:
                    return data.HeadShotNumber >= task.Number;
                case PveTaskDamageWayEnum.LimitUseWeapon:
                    // A UseWeaponId of 1 passes when the second weapon was never used; any other
                    // value passes when the primary weapon was never used.
                    return task.UseWeaponId == 1 ? !data.SecondWeaponIsUse : !data.PremaryWeaponIsUse;
                case PveTaskDamageWayEnum.UseProp:
                    return data.UsePropDic.ContainsKey(task.UsePropId) && data.UsePropDic[task.UsePropId] >= task.Number;
                case PveTaskDamageWayEnum.DontUseProp:
                    // A UsePropId of 0 forbids every prop, so any use fails; otherwise only that
                    // one prop must be absent.
                    return task.UsePropId == 0 ? data.UsePropDic.Count == 0 : !data.UsePropDic.ContainsKey(task.UsePropId);
                case PveTaskDamageWayEnum.LimitTimePass:
                    // The match must be won within the time: with Number 90 and GameUseTimer 85
                    // this is true.
                    return data.GameWin && data.GameUseTimer <= task.Number;
                default:
                    // Any DamageWay value not listed counts as not done.
                    return false;
            }
        }
    }
}
