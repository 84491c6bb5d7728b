/*
 * Reads one skill property row: the skill it belongs to, a property key and that property's value,
 * each left at its default when the cell is blank.
 */
using System.Data;

namespace MelvaLio.Model {
    public class EmpoyeeSkillPropModel {
        public EmpoyeeSkillPropModel(DataRow row) {
            if (row["skillId"] != null && row["skillId"].ToString() != string.Empty) {
                SkillId = int.Parse(row["skillId"].ToString());
            }
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty) {
                PropKey = row["propKey"].ToString().Trim();
            }
            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty) {
                // Parsed with the current culture, unlike the invariant parsing used in
                // EmployeeLevelPropModel and EmployeeSkillModel2.
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }

        public int SkillId { get; private set; }
        public string PropKey { get; private set; }
        public double PropVal { get; private set; }
    }
}
