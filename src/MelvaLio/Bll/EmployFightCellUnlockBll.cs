/*
 * Keeps the fight-cell unlock table in memory and decides how many cells a player has open. The
 * singleton constructor loads each row into a map keyed by cell number while tracking the highest
 * cell, then flags that cell's model through SetIsAnd(true). GePlayerCurrentUnlockCellNum counts
 * the cells whose level or VIP condition is met; the highest cell needs both.
 * CheckFightCellIsUnLock compares a cell number against that count.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 员工卡槽解锁业务逻辑
    /// </summary>
    public class EmployFightCellUnlockBll
    {
        /// <summary>
        /// Cell number -&gt; its unlock requirements; a duplicate cell number in the table makes
        /// Add throw during loading.
        /// </summary>
        private static Dictionary<int, EmployFightCellUnlockModel> employFightCellUnlockDic;
        /// <summary>
        /// Highest cell number seen while loading. It starts at 0 and only grows, so after loading
        /// it holds the table's maximum when that is positive.
        /// </summary>
        private static int currentMaxFightCell = 0;//当前最大出战位置
        #region=====================构造等级含武将初始化========================

        private static EmployFightCellUnlockBll instance;
        private EmployFightCellUnlockBll()
        {
            InitData();
        }

        private static object lockObj = new object();
        public static EmployFightCellUnlockBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new EmployFightCellUnlockBll();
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
                data = EmployFightCellUnlockDal.GetAllData();
            }
            catch (Exception ex)
            {
               
                throw;
            }
            employFightCellUnlockDic = new Dictionary<int, EmployFightCellUnlockModel>();
            EmployFightCellUnlockModel model = null;
            foreach (DataRow row in data.Rows)
            {
                model = new EmployFightCellUnlockModel(row);
                if (model.FightCell > currentMaxFightCell)
                {
                    currentMaxFightCell = model.FightCell;
                }
                employFightCellUnlockDic.Add(model.FightCell, model);
            }
            //设置最大解锁出战位需达到的条件【vip与等级的关系】
            employFightCellUnlockDic[currentMaxFightCell].SetIsAnd(true);
        }

        #endregion

        /// <summary>
        /// 获取武将某出战位解锁需达到的条件等级和vip等级
        /// </summary>
        /// <param name="fightCellNum">武将出战位置id</param>
        /// <returns></returns>
        public EmployFightCellUnlockModel GetEmployeeFightCellUnlockCondition(int fightCellNum)
        {
            // Null means the cell has no row in the table; it does not say whether the cell is
            // locked.
            if (employFightCellUnlockDic == null || employFightCellUnlockDic.Count == 0)
            {
                return null;
            }
            if (!employFightCellUnlockDic.ContainsKey(fightCellNum))
            {
                return null;
            }
            return employFightCellUnlockDic[fightCellNum];
        }

        /// <summary>
        /// 当前玩家可解锁的最大出站槽数量
        /// </summary>
        /// <param name="userLevel"></param>
        /// <param name="userVipLevel"></param>
        /// <returns></returns>
        public int GePlayerCurrentUnlockCellNum(int userLevel, int userVipLevel)
        {
            // The result is a count of cells that pass, not the highest cell number that passes.
            int currentMaxNum = 0;
            if (employFightCellUnlockDic == null || employFightCellUnlockDic.Count == 0)
            {
                return currentMaxNum;
            }
            // Cells below the maximum need either the user level or the VIP level; the maximum
            // cell needs both. A cell needing level 30 or VIP 2 therefore opens at level 12 with
            // VIP 3.
            foreach (int cellNum in employFightCellUnlockDic.Keys)
            {
                //最高级位置解锁需要同时满足等级与vip条件，其他位置满足其一即可
                if (cellNum < currentMaxFightCell)
                {
                    if (userLevel >= employFightCellUnlockDic[cellNum].NeedUserLevel
                        || userVipLevel >= employFightCellUnlockDic[cellNum].NeedVIPLevel)
                    {
                        currentMaxNum++;
                    }
                }
                else
                {
                    if (userLevel >= employFightCellUnlockDic[cellNum].NeedUserLevel
                       && userVipLevel >= employFightCellUnlockDic[cellNum].NeedVIPLevel)
                    {
                        currentMaxNum++;
                    }
                }
                
            }
            return currentMaxNum;
        }
        /// <summary>
        /// 检查玩家某个出战位是否已解锁
        /// </summary>
        /// <param name="userLevel"></param>
        /// <param name="userVipLevel"></param>
        /// <param name="fightCell"></param>
        /// <returns></returns>
        public bool CheckFightCellIsUnLock(int userLevel, int userVipLevel,int fightCell)
        {
            // Treats the count as the highest open position, which holds when cells are numbered
            // from 1 and open in order. With cells 1 to 4 and a count of 3, cell 3 reports open
            // and cell 4 does not.
            int palyerUnLockCellNum = GePlayerCurrentUnlockCellNum(userLevel, userVipLevel);
            return palyerUnLockCellNum >= fightCell;
        }
    }
}
