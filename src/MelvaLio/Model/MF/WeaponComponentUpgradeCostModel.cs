/*
 * Turns one row of a weapon component upgrade cost table into an object whose values cannot be
 * changed afterwards. It reads five columns: type, star level, level, material color level and
 * number. A column is parsed only when its text is non-empty, so a blank cell leaves its property
 * at the default.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF
{
    public class WeaponComponentUpgradeCostModel
    {
        public WeaponComponentUpgradeCostModel(DataRow row)
        {
            // A DBNull cell's ToString() gives an empty string, so this check also skips database
            // nulls, and the property keeps 0.
            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                // Casting the parsed int to the enum does not check that a member with that value
                // exists. An undefined number such as 99 is stored as it is.
                Type = (WeaponComponentTypeEnum)int.Parse(row["type"].ToString());
            }
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                StarLevel = int.Parse(row["starLevel"].ToString());
            }
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["matColorLevel"] != null && row["matColorLevel"].ToString() != string.Empty)
            {
                MatColorLevel = int.Parse(row["matColorLevel"].ToString());
            }
            if (row["number"] != null && row["number"].ToString() != string.Empty)
            {
                Number = int.Parse(row["number"].ToString());
            }
        }

        public WeaponComponentTypeEnum Type
        {
            get;
            private set;
        }

        public int StarLevel
        {
            get;
            private set;
        }

        public int Level
        {
            get;
            private set;
        }

        public int MatColorLevel
        {
            get;
            private set;
        }

        public int Number
        {
            get;
            private set;
        }
    }
}
