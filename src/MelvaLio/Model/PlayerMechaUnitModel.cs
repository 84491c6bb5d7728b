/*
 * Holds one mecha unit of a player, built either from a server object or as a fresh unit of a
 * given type. The single bonus value unitVal is exposed through seven stat properties. Each
 * property returns unitVal only when the unit's type matches that stat and zero otherwise, so one
 * unit feeds exactly one stat.
 */
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家机甲的组件
    /// </summary>
    public class PlayerMechaUnitModel
    {
        public PlayerMechaUnitModel(ISFSObject sfsObj)
        {
            unitType = (MechaEnum.MechaUnitType)sfsObj.GetInt("unitType");
            unitLevel = sfsObj.GetInt("unitLevel");
            unitExp = sfsObj.GetInt("unitExp");
            // unitVal is optional in the server object; when it is absent it stays 0 and the unit
            // adds nothing to its stat.
            if (sfsObj.ContainsKey("unitVal"))
            {
                unitVal = sfsObj.GetDouble("unitVal");
            }
        }

        /// <summary>
        /// A new unit starts at level 1 with zero exp and a zero bonus.
        /// </summary>
        public PlayerMechaUnitModel(MechaEnum.MechaUnitType type)
        {
            unitType = type;
            unitLevel = 1;
        }

        public MechaEnum.MechaUnitType unitType;
        public int unitLevel;
        public int unitExp;
        /// <summary>
        /// 组件加成值：每种组件只加成它那一项属性
        /// </summary>
        public double unitVal;

        /// <summary>
        /// The energy bonus is truncated to an int: a unitVal of 2.9 gives 2.
        /// </summary>
        public int initEnergy { get { return unitType == MechaEnum.MechaUnitType.EnergyCrystal ? (int)unitVal : 0; } }
        public double CRT { get { return unitType == MechaEnum.MechaUnitType.ElectromagnetismModel ? unitVal : 0d; } }
        public double ATK { get { return unitType == MechaEnum.MechaUnitType.AttackComponent ? unitVal : 0d; } }
        public double reload { get { return unitType == MechaEnum.MechaUnitType.CannonClip ? unitVal : 0d; } }
        public double fireRate { get { return unitType == MechaEnum.MechaUnitType.PowerCore ? unitVal : 0d; } }
        public double Acc { get { return unitType == MechaEnum.MechaUnitType.LaserAiming ? unitVal : 0d; } }
        public double pierce { get { return unitType == MechaEnum.MechaUnitType.APDS ? unitVal : 0d; } }
    }
}
