/*
 * Reads one row of the unit chip upgrade table: a unit type, a level and the EXP value for that
 * level. Blank cells leave 0.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 机体芯片升级数据模型
    /// </summary>
    public class MechaUnitUpGradeModel
    {
        public MechaUnitUpGradeModel(DataRow row)
        {
            if (row["unitType"] != null && row["unitType"].ToString() != string.Empty)
            {
                // unitType is kept as a raw int here, while PlayerMechaModel keys its units by
                // MechaEnum.MechaUnitType.
                unitType = int.Parse(row["unitType"].ToString());
            }
            if (row["Lv"] != null && row["Lv"].ToString() != string.Empty)
            {
                Lv = int.Parse(row["Lv"].ToString());
            }
            if (row["EXP"] != null && row["EXP"].ToString() != string.Empty)
            {
                EXP = int.Parse(row["EXP"].ToString());
            }
        }
        public int unitType { get; private set; }
        public int Lv { get; private set; }
        public int EXP { get; private set; }
    }
}
