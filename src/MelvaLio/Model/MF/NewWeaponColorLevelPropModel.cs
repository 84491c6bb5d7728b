/*
 * Records a property key and value for a weapon id at a color level, read from one DataRow. Blank
 * or null cells leave the default 0 or null, and all properties are read-only after construction.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF 
{
    public class NewWeaponColorLevelPropModel
    {
        public NewWeaponColorLevelPropModel(DataRow row)
        {
            if (row["colorlv"] != null && row["colorlv"].ToString() != string.Empty)
            {
                // Must be whole-number text, so "2.0" throws FormatException.
                ColorLevel = int.Parse(row["colorlv"].ToString());
            }
            if (row["weaponid"] != null && row["weaponid"].ToString() != string.Empty)
            {
                WeaponId = int.Parse(row["weaponid"].ToString());
            }
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty)
            {
                PropKey = row["propKey"].ToString().Trim();
            }
            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty)
            {
                // Parsed with the current culture, and non-numeric text throws FormatException.
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }
        public int ColorLevel
        {
            get;
            private set;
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
