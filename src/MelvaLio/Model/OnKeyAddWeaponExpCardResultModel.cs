/*
 * Summarizes a one-tap use of experience cards on a weapon: the weapon before and after, the cards
 * consumed, the experience needed and the soft currency spent. The used cards' total experience is
 * computed once in the constructor from per-card values in ConsumeBll, while the two level
 * properties read the stored weapons on each access.
 */
using System.Collections.Generic;
using MelvaLio.Bll;

namespace MelvaLio.Model
{/// <summary>
 /// 一键添加经验卡model
 /// </summary>
    public class OnKeyAddWeaponExpCardResultModel
    {
        private PlayerWeaponModel firstWeaponInfo;
        private PlayerWeaponModel addExpCardAfterWeaponInfo;

        /// <summary>
        /// 珍藏装备升满级自动使用经验卡
        /// </summary>
        /// <param name="firstWeapon">加载经验卡之前的武器信息</param>
        /// <param name="afterWeapon">加载经验卡之后的武器信息</param>
        /// <param name="expCardDic">已使用经验卡信息</param>
        public OnKeyAddWeaponExpCardResultModel(PlayerWeaponModel firstWeapon,
            PlayerWeaponModel afterWeapon, Dictionary<int, int> expCardDic, int totalLevelExp,int totalSoftMoney)
        {
            firstWeaponInfo = firstWeapon;
            addExpCardAfterWeaponInfo = afterWeapon;
            // The dictionary reference is kept as passed, so later changes by the caller show in
            // UsedExpCardDic but not in the total already computed.
            UsedExpCardDic = expCardDic;
            UpgradeNeedtotalExpVal = totalLevelExp;
            TotalSoftMoneyCost = totalSoftMoney;
            // Must come after UsedExpCardDic is assigned, because the calculation reads it.
            UsedExpCardTotalExpVal = CalcExpCardTotalExpVal();
        }
        /// <summary>
        /// 共计花费游戏抵用券数量
        /// </summary>
        public int TotalSoftMoneyCost { get; private set; }
        /// <summary>
        /// 消耗的经验卡信息
        /// key:经验卡Id  value：经验卡数量
        /// </summary>
        public Dictionary<int, int> UsedExpCardDic { get; private set; }
        /// <summary>
        /// 消耗经验卡总经验
        /// </summary>
        public int UsedExpCardTotalExpVal { get; private set; }
        /// <summary>
        /// 需要升级总经验
        /// </summary>
        public int UpgradeNeedtotalExpVal { get; private set; }
        /// <summary>
        /// 升级前总等级
        /// </summary>
        public int InitLevel { get
        {
            // Returns 0 when no weapon was passed in.
            if (firstWeaponInfo != null)
            {
                return firstWeaponInfo.Level;
            }
            return 0;
        } }
        /// <summary>
        /// 加载经验卡之后可以到的等级
        /// </summary>
        public int CanToUpgradeLevel { get
        {
            if (addExpCardAfterWeaponInfo != null)
            {
                return addExpCardAfterWeaponInfo.Level;
            }
            return 0;
        } }
      
        /// <summary>
        /// 计算经验卡经验信息
        /// </summary>
        /// <returns></returns>
        int CalcExpCardTotalExpVal()
        {
            int result =0;
            if (UsedExpCardDic == null || UsedExpCardDic.Count == 0)
            {
                return result;
            }
            foreach (int expCardId in UsedExpCardDic.Keys)
            {
                // Adds experience per card times count: card 101 worth 50 experience used 3 times
                // adds 150.
                result += ConsumeBll.Instance.GetConsumeContainsExpVal(expCardId) * UsedExpCardDic[expCardId];
            }
            return result;
        }
    }
}
