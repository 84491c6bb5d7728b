/*
 * Loads the battery reward rows by level range once, on first access to Instance, and answers
 * which row covers a given level.
 */
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家升级奖励电池配置：等级区间对应奖励的电池数
    /// </summary>
    public class PlayerUpgradeRewardBatteryBll
    {
        private static PlayerUpgradeRewardBatteryBll instance;

        private static object lockObj = new object();

        private List<PlayerUpgradeRewardBatteryModel> rewardList = new List<PlayerUpgradeRewardBatteryModel>();

        private PlayerUpgradeRewardBatteryBll()
        {
            foreach (DataRow dr in PlayerUpgradeRewardBatteryDal.GetAllData().Rows)
            {
                rewardList.Add(new PlayerUpgradeRewardBatteryModel(dr));
            }
        }

        public static PlayerUpgradeRewardBatteryBll Instance
        {
            get
            {
                // The lock makes creation, and so the table load, happen once even when threads
                // race.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new PlayerUpgradeRewardBatteryBll();
                    }
                    return instance;
                }
            }
        }

        public PlayerUpgradeRewardBatteryModel GetRewardBatteryModel(int level)
        {
            // Both range ends are inclusive and the first covering row wins. For example, a row
            // with 10 to 19 matches level 19, and a level outside every row returns null.
            return rewardList.Find(model => model.BeginLevel <= level && level <= model.EndLevel);
        }
    }
}
