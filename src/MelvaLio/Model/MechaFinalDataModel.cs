/*
 * A mutable holder of weapon stats with no logic of its own. Every value starts at 0 until a
 * caller assigns it.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲当前等级的最终武器属性(计算战斗力用)
    /// </summary>
    public class MechaFinalDataModel
    {
        public double ATK { get; set; }
        public double Acc { get; set; }
        public double fireRate { get; set; }
        public double clip { get; set; }
        public double CRT { get; set; }
        public double pierce { get; set; }
        public double reload { get; set; }
    }
}
