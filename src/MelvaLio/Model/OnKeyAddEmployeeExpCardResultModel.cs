/*
 * Packages the result of applying experience cards to a mercenary in one object: the starting
 * level, the reachable level, the card dictionary, the total card experience and the soft money
 * cost.
 */
using System.Collections.Generic;

namespace MelvaLio.Model
{
    /// <summary>
    /// 员工一键添加经验卡的结果
    /// </summary>
    public class OnKeyAddEmployeeExpCardResultModel
    {
        /// <summary>
        /// Only CurrentLevel is read from the two employee objects. The dictionary is stored as
        /// passed, so later changes the caller makes to it show through UsedExpCardDic.
        /// </summary>
        public OnKeyAddEmployeeExpCardResultModel(PlayerEmployeeModel firstEmployee, PlayerEmployeeModel afterEmployee,
            Dictionary<int, int> expCardDic, int usedCardExpVal, int totalSoftMoney)
        {
            InitLevel = firstEmployee.CurrentLevel;
            CanToUpgradeLevel = afterEmployee.CurrentLevel;
            UsedExpCardDic = expCardDic;
            UsedExpCardTotalExpVal = usedCardExpVal;
            TotalSoftMoneyCost = totalSoftMoney;
        }

        public int InitLevel { get; private set; }

        public int CanToUpgradeLevel { get; private set; }

        public Dictionary<int, int> UsedExpCardDic { get; private set; }

        public int UsedExpCardTotalExpVal { get; private set; }

        public int TotalSoftMoneyCost { get; private set; }
    }
}
