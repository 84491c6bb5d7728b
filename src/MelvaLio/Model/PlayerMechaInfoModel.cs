/*
 * Combines a mecha's base row with its level row. Damage and clip are summed, while crit, fire
 * rate, pierce, accuracy and reload come from the base row only. For base DMG 100 and level DMG
 * 20, ATK is 120.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲自身的战斗属性：基础表加上等级表
    /// </summary>
    public class PlayerMechaInfoModel
    {
        public PlayerMechaInfoModel(MechaBaseDataModel baseData, MechaLevelUpGradeModel levelData)
        {
            ATK = baseData.DMG + levelData.DMG;
            CRT = baseData.CRT;
            fireRate = baseData.fireRate;
            pierce = baseData.pierce;
            clip = baseData.clip + levelData.clip;
            Acc = baseData.Acc;
            reload = baseData.reload;
        }

        public double ATK { get; private set; }
        public double CRT { get; private set; }
        public double fireRate { get; private set; }
        public double pierce { get; private set; }
        public double clip { get; private set; }
        public double Acc { get; private set; }
        public double reload { get; private set; }
    }
}
