/*
 * Computes the bonuses a mecha gives the player. HP and defense add the base and level rows and
 * are fixed when the object is built. Crit, reload, item cooldown, move and damage reduction come
 * from the base row alone.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲给玩家的属性加成：基础表加上等级表
    /// </summary>
    public class PlayerMechaPlayerInfoModel
    {
        /// <summary>
        /// The base row is kept so that the Get methods read it on each call. levelData is not kept
        /// after the constructor.
        /// </summary>
        private MechaBaseDataModel baseData;

        public PlayerMechaPlayerInfoModel(MechaBaseDataModel baseData, MechaLevelUpGradeModel levelData)
        {
            this.baseData = baseData;
            pHP = baseData.pHP + levelData.pHP;
            pDEF = baseData.pDEF + levelData.pDEF;
        }

        public double pHP { get; private set; }
        public double pDEF { get; private set; }

        public double GetPCRT()
        {
            return baseData.pCRT;
        }

        public double GetPReload()
        {
            return baseData.pReload;
        }

        public double GetPItemCD()
        {
            return baseData.pItemCD;
        }

        public double GetPMove()
        {
            return baseData.pMove;
        }

        public double GetPDR()
        {
            return baseData.pDR;
        }
    }
}
