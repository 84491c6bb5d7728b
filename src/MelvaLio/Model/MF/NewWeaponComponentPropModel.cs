/*
 * Records a property key and value for one component of one weapon, read from a DataRow. The empty
 * constructor leaves all four at their defaults, and because the setters are private they cannot
 * then be changed from outside.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF {
    public class NewWeaponComponentPropModel {
        public NewWeaponComponentPropModel() {
        }

        public NewWeaponComponentPropModel(DataRow row) {
            if (row["weaponId"] != null && row["weaponId"].ToString() != string.Empty) {
                // The text is trimmed before parsing, although int.Parse would accept surrounding
                // spaces anyway.
                WeaponId = int.Parse(row["weaponId"].ToString().Trim());
            }

            if (row["componentId"] != null && row["componentId"].ToString() != string.Empty) {
                ComponentId = int.Parse(row["componentId"].ToString().Trim());
            }

            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty) {
                PropKey = row["propKey"].ToString().Trim();
            }

            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty) {
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }

        public int WeaponId { get; private set; }

        public int ComponentId { get; private set; }

        public string PropKey { get; private set; }

        public double PropVal { get; private set; }
    }
}
