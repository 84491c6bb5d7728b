/*
 * Copies four values from a cannon upgrade row into read-only stats and leaves four more stats
 * open for callers to fill. Those four stay 0 until a caller sets them.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 主炮当前等级的最终属性
    /// </summary>
    public class MechaCannonFinalDataModel
    {
        public MechaCannonFinalDataModel(MechaCannonUpGradeModel upGrade)
        {
            ATK = upGrade.DMG;
            reload = upGrade.reload;
            Area = upGrade.area;
            // The row's burst value becomes clip, so the cannon's clip size is read from its burst
            // count.
            clip = upGrade.burst;
        }

        public double ATK { get; private set; }
        public double reload { get; private set; }
        public double Area { get; private set; }
        public double clip { get; private set; }
        //主炮升级表不含以下属性
        public double Acc { get; set; }
        public double fireRate { get; set; }
        public double CRT { get; set; }
        public double pierce { get; set; }
    }
}
