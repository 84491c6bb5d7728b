/*
 * Turns one DataRow of a level property table into a read-only record holding a level, a grade
 * string, a property key and its numeric value. Each column is read only when it is present and
 * not empty, so a blank cell leaves that property at its default of 0 or null.
 */
using System;
using System.Data;
using System.Globalization;

namespace MelvaLio.Model
{
    public class EmployeeLevelPropModel
    {
        public EmployeeLevelPropModel(DataRow row)
        {
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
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
                // Parsing with the invariant culture reads "1.5" as 1.5 whatever the machine's
                // locale is.
                PropVal = Convert.ToDouble(row["propVal"], CultureInfo.InvariantCulture);
            }
        }
        public int Level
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
