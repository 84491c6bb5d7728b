/*
 * Wraps one row of a star-level property table: a star level cast to StarLevelEnum, a grade, a
 * property key and a double value. Columns that are blank or null keep their defaults, and the
 * enum cast accepts any integer, even one with no named member.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class EmployeeStarLevelPropModel
    {
        public EmployeeStarLevelPropModel(DataRow row)
        {
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                StarLevel = (StarLevelEnum)(int.Parse(row["starLevel"].ToString()));
            }
            if (row["grade"] != null && row["grade"].ToString() != string.Empty)
            {
                Grade = row["grade"].ToString().Trim();
            }
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty)
            {
                PropKey = row["propKey"].ToString().Trim();
            }
            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty)
            {
                // double.Parse uses the current culture, so the decimal separator is read
                // according to the device locale.
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }
        public StarLevelEnum StarLevel
        {
            get;
            private set;
        }
        public string Grade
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
