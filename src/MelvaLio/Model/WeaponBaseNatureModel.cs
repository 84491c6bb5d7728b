/*
 * Reads one base property of a weapon from a table row: the weapon id, a trimmed property key and
 * the property's value. Each row is one key-value pair for one weapon id. A blank cell leaves its
 * default.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class WeaponBaseNatureModel
    {
        public WeaponBaseNatureModel(DataRow row)
        {
            if (row["weaponId"] != null && row["weaponId"].ToString() != string.Empty)
            {
                WeaponId = int.Parse(row["weaponId"].ToString());
            }
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty)
            {
                PropKey = row["propKey"].ToString().Trim();
            }
            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty)
            {
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }

        public int WeaponId
        {
            get;
            private set;
        }

        public string PropKey
        {
            get;
            private set;
        }

        public double PropVal
        {
            get;
            private set;
        }
    }
}
