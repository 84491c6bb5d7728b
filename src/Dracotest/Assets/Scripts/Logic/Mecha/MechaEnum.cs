using UnityEngine;

public class MechaEnum
{   
    //机甲技能类型
    public enum MechaSkillType
    {
        /// <summary>
        /// Starts at 1, so an unset value 0 matches no skill type.
        /// </summary>
        MechaSkill = 1,
        CannonSkill
    }
    //机甲组件类型
    public enum MechaUnitType
    {
        /// <summary>
        /// Numbered 1 to 7; 0 is no unit type.
        /// </summary>
        EnergyCrystal = 1,        //能量晶石
        ElectromagnetismModel,    //电磁模块
        AttackComponent,    //攻击组件 
        CannonClip,    //弹匣
        PowerCore,     //动力核心
        LaserAiming,   //激光瞄准
        APDS        //穿甲弹
    }
}
