/*
 * Turns one row of a per-level, per-star weapon property table into a key/value pair: PropKey
 * names the property and PropVal holds its amount. Blank cells are skipped and leave 0 or null.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF
{
    public class WeaponLevelPropModel
    {
        public WeaponLevelPropModel(DataRow row)
        {
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                StarLevel = int.Parse(row["starLevel"].ToString());
            }
            if (row["propkey"] != null && row["propkey"].ToString() != string.Empty)
            {
                PropKey = row["propkey"].ToString().Trim();
            }
            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty)
            {
                // double.Parse reads the text with the current culture's number format. A value
                // written as 0.5 parses as one half only where the decimal separator is a period.
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }

        public int Level
        {
            get;
            private set;
        }

        public int StarLevel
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
