/*
 * Extends the weapon fighting data with the mercenary's level, stored as a double under
 * "mercenaryLevel" in the param object after the base constructor has run, and sends hit checks to
 * RuleManager.
 */
using System.Collections.Generic;
using MelvaLio.Bll.MF;
using MelvaLio.Game.Rule;

namespace MelvaLio.Model
{
    public class EmployeeWeaponFightingDataModel : WeaponFightingDataModel
    {
        /// <summary>
        /// 俑等级Key
        /// </summary>
        private readonly string employeeLevelKey = "mercenaryLevel";

        public EmployeeWeaponFightingDataModel(PlayerWeaponModel playerWeapon, int employeeLevel, Dictionary<string, double> rolePropDic)
            : base(playerWeapon, rolePropDic)
        {
            param.PutDouble(employeeLevelKey, employeeLevel);
        }

        /// <summary>
        /// 验证是否敌方被击中
        /// </summary>
        /// <returns>True表示敌方被击中</returns>
        public override bool CheckHit()
        {
            // Reports no hit, without calling the rule, when CheckParamsIsNull returns true.
            if (CheckParamsIsNull())
            {
                return false;
            }
            return RuleManager.Instance.CheckHit(param);
        }
    }
}
