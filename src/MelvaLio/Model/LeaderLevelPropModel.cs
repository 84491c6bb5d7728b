/*
 * Stores one property value for a given level, read from a DataRow with level, key and value
 * columns. Each value is parsed only when its cell is not blank, and none can change after
 * construction.
 */
using System;
using System.Data;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class LeaderLevelPropModel
    {
        public LeaderLevelPropModel(DataRow row)
        {
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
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
