/*
 * Parses one material cost for raising a weapon's color level from an underscore-separated string.
 */
using System;

namespace MelvaLio.Model.MF
{
    //武器升阶材料,格式:材料类型_消耗武器阶级_序号_材料ID_数量
    public class WeaponColorLevelUpgradeCostModel
    {
        public WeaponColorLevelUpgradeCostModel(string content)
        {
            // Field 2 is skipped. For example, 1_3_0_1001_2 gives MatType 1, CostWeaponColorLevel
            // 3, MatId 1001 and MatNum 2. A string with fewer than five fields throws
            // IndexOutOfRangeException.
            string[] values = content.Split('_');
            MatType = int.Parse(values[0]);
            CostWeaponColorLevel = int.Parse(values[1]);
            MatId = int.Parse(values[3]);
            MatNum = int.Parse(values[4]);
        }

        public int MatType
        {
            get;
            private set;
        }

        public int CostWeaponColorLevel
        {
            get;
            private set;
        }

        public int MatId
        {
            get;
            private set;
        }

        public int MatNum
        {
            get;
            private set;
        }
    }
}
