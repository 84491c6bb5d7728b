/*
 * Plain container for the bonuses a mecha gives the player. PlayerMechaModel.BuildMechaPlayerProp
 * fills all of them except pSkill, which stays 0 unless a caller sets it.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲给玩家的最终属性加成(计算战斗力用)
    /// </summary>
    public class MechaFinalPlayerDataModel
    {
        public double pHP { get; set; }
        public double pDEF { get; set; }
        public double pCRT { get; set; }
        public double pDR { get; set; }
        public double pItemCD { get; set; }
        public double pMove { get; set; }
        public double pReload { get; set; }
        public double pSkill { get; set; }
    }
}
