/*
 * Sums the stat bonuses of a set of mecha units into one total per stat, once, when the object is
 * built. Each unit adds only to the stat that matches its type, because every other stat property
 * of the unit reads zero. An empty sequence leaves every total at zero.
 */
using System.Collections.Generic;

namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲全部组件的属性加成之和
    /// </summary>
    public class PlayerMechaUnitInfoModel
    {
        public PlayerMechaUnitInfoModel(IEnumerable<PlayerMechaUnitModel> units)
        {
            // A null sequence throws here, because foreach needs an enumerator.
            foreach (PlayerMechaUnitModel unit in units)
            {
                InitEnergy += unit.initEnergy;
                CRT += unit.CRT;
                ATK += unit.ATK;
                Reload += unit.reload;
                FireRate += unit.fireRate;
                Acc += unit.Acc;
                Pierce += unit.pierce;
            }
        }

        public int InitEnergy { get; private set; }
        public double CRT { get; private set; }
        public double ATK { get; private set; }
        public double Reload { get; private set; }
        public double FireRate { get; private set; }
        public double Acc { get; private set; }
        public double Pierce { get; private set; }
    }
}
