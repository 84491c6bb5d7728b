/*
 * Holds the value of one named property for a weapon component at a level and star level. It is
 * read from a DataRow whose blank cells are skipped, leaving those properties at their defaults.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF
{
    public class WeaponComponentLevelPropModel
    {
        public WeaponComponentLevelPropModel(DataRow row)
        {
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                StarLevel = int.Parse(row["starLevel"].ToString());
            }
            if (row["componentType"] != null && row["componentType"].ToString() != string.Empty)
            {
                // ComponentType is kept as a plain int here, not cast to WeaponComponentTypeEnum
                // as in the cost and material entries, so comparing it with that enum needs a
                // cast.
                ComponentType = int.Parse(row["componentType"].ToString());
            }
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty)
            {
                PropKey = row["propKey"].ToString().Trim();
            }
            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty)
            {
                // double.Parse follows the current culture's decimal separator.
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

        public int ComponentType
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
