/*
 * Turns raw mecha, cannon and player stats into displayable values and combat-power scores.
 * GetMechaPropPercent routes one stat, named by a short key, to the matching RuleManager formula.
 * The power methods take a weighted sum of stats, with weights from GamePropTypeBll keyed by the
 * same names. GetMechaPlayerPropDic packs a player model into such a key-to-value dictionary.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;

namespace MelvaLio.Game.Rule
{
    public class MechaRuleManager
    {
        private static Dictionary<string, int> pf;

        //机甲公式计算统一方法
        public static double GetMechaPropPercent(double propValue, string Key, Dictionary<string, double> WeaponPropInitVal)
        {
            // The raw value is stored under its own key so each RuleManager formula can read it
            // from the parameters; WeaponPropInitVal supplies the weapon's base values to the
            // formulas that take it.
            Parameters param = new Parameters();
            param.PutDouble(Key, propValue);
            switch (Key)
            {
                case "str":
                    propValue = RuleManager.Instance.CalculateRecoil_base(param, WeaponPropInitVal);
                    break;
                case "clip":
                    // The clip formula also needs the weapon's base bullet count in the
                    // parameters, and the indexer throws if WeaponPropInitVal lacks it.
                    param.PutDouble("bulletbasenum", WeaponPropInitVal["bulletbasenum"]);
                    propValue = RuleManager.Instance.GetClipSize(param);
                    break;
                case "res":
                    propValue = RuleManager.Instance.CalculateReloadTime(param, WeaponPropInitVal);
                    break;
                case "hit":
                    propValue = RuleManager.Instance.CalculateHIT(param, WeaponPropInitVal);
                    break;
                case "atk":
                    propValue = RuleManager.Instance.CalculateBulletDamage(param, WeaponPropInitVal);
                    break;
                case "speed":
                    propValue = RuleManager.Instance.Calculateshotrate(param, WeaponPropInitVal);
                    break;
                case "crit":
                    // The result is scaled by 100, so 0.25 becomes 25; the per case below is
                    // treated the same way.
                    propValue = RuleManager.Instance.CalculateCRIT(param) * 100;
                    break;
                case "per":
                    propValue = RuleManager.Instance.CalculatePERrate(param) * 100;
                    break;
                case "skillCd":
                    propValue = RuleManager.Instance.CalculateSkillcd(param);
                    break;
                case "mov":
                    propValue = RuleManager.Instance.CalculateMoveSpeed(param);
                    break;
                case "acc":
                    propValue = RuleManager.Instance.CalculateACC(param);
                    break;
                case "dod":
                    propValue = RuleManager.Instance.CalculateDODrate(param);
                    break;
                case "area":
                    // Unlike the other cases, area passes the raw value straight to its formula
                    // instead of the parameters.
                    propValue = RuleManager.Instance.CalculateMechaCannonArea(propValue);
                    break;
                default:
                    // An unrecognised key, including hp, def and skill, yields 0.
                    propValue = 0;
                    break;
            }
            return propValue;
        }

        //计算机甲战斗力
        public static int CalculateMechaFirePower(MechaFinalDataModel mechaInfo)
        {
            double ff = 0;
            Dictionary<string, double> pa = GamePropTypeBll.Instance.GetGameCalcPropVal();
            // Each weight is looked up by stat name and must exist in pa or the indexer throws;
            // for example, weights atk 2 and hit 1 with ATK 10, Acc 5 and the rest 0 give 25.
            ff = pa["atk"] * mechaInfo.ATK + pa["hit"] * mechaInfo.Acc + pa["speed"] * mechaInfo.fireRate + pa["clip"] * mechaInfo.clip +
                    pa["crit"] * mechaInfo.CRT + pa["per"] * mechaInfo.pierce  + pa["res"] * mechaInfo.reload;

            if (ff > 0)
            {
                // Adding 0.5 and then truncating rounds half up: 24.5 gives 25 and 24.4 gives 24,
                // while a sum of zero or less scores 0.
                return (int)(ff + 0.5);
            }
            return 0;
        }

        //计算玩家战斗力
        public static int CalculateMechaFightPower(MechaFinalPlayerDataModel mechaPlayerInfo)
        {
            double ff = 0;
            Dictionary<string, double> pa = GamePropTypeBll.Instance.GetGameCalcPropVal();
            // Player power weighs only HP, defence and crit, using the same weight table as weapon
            // power.
            ff = pa["hp"] * mechaPlayerInfo.pHP + pa["def"] * mechaPlayerInfo.pDEF + pa["crit"] *mechaPlayerInfo.pCRT;
            if (ff > 0)
            {
                return (int)(ff + 0.5);
            }
            return 0;
        }
        //计算机甲炮台战斗力
        public static int CalculateCannonFirePower(MechaCannonFinalDataModel cannonInfo)
        {
            double ff = 0;
            Dictionary<string, double> pa = GamePropTypeBll.Instance.GetGameCalcPropVal();
            // This uses the same weighted sum and rounding as CalculateMechaFirePower, applied to
            // the cannon's stats.
            ff = pa["atk"] * cannonInfo.ATK + pa["hit"] * cannonInfo.Acc + pa["speed"] * cannonInfo.fireRate + pa["clip"] * cannonInfo.clip +
                    pa["crit"] * cannonInfo.CRT + pa["per"] * cannonInfo.pierce + pa["res"] * cannonInfo.reload;

            if (ff > 0)
            {
                return (int)(ff + 0.5);
            }
            return 0;
        }
        //获取玩家属性信息
        public static Dictionary<string, double> GetMechaPlayerPropDic(MechaFinalPlayerDataModel model)
        {
            // Keys follow the names used by GetMechaPropPercent, but hp, def and skill have no
            // formula there.
            Dictionary<string, double> param = new Dictionary<string, double>();
            param.Add("crit", model.pCRT);
            param.Add("def", model.pDEF);
            param.Add("dod", model.pDR);
            param.Add("hp", model.pHP);
            param.Add("skillCd", model.pItemCD);
            param.Add("mov", model.pMove);
            param.Add("res", model.pReload);
            param.Add("skill", model.pSkill);
            return param;
        }
    }
}
