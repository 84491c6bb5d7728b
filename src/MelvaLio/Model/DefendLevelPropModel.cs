/*
 * Holds one defend property value, keyed by role type, level, grade, component type and property
 * key. The constructor reads each of these columns from a DataRow and sets a property only when
 * the cell's text is non-empty. Blank cells therefore leave 0, null or enum value 0, and no code
 * outside the class can change the values later.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class DefendLevelPropModel
    {
        /// <summary>
        /// A column missing from the row's table makes the indexer throw ArgumentException. A
        /// DBNull cell turns into empty text and is skipped.
        /// </summary>
        public DefendLevelPropModel(DataRow row)
        {
            if (row["userType"] != null && row["userType"].ToString() != string.Empty)
            {
                UserType = (RoleTypeEnum)int.Parse(row["userType"].ToString());
            }
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["grade"] != null && row["grade"].ToString() != string.Empty)
            {
                Grade = row["grade"].ToString().Trim();
            }
            if (row["componentType"] != null && row["componentType"].ToString() != string.Empty)
            {
                ComponentType = (DefendTypeEnum)int.Parse(row["componentType"].ToString());
            }
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty)
            {
                PropKey = row["propKey"].ToString().Trim();
            }
            if (row["propVal"] != null && row["propVal"].ToString() != string.Empty)
            {
                // Parsed with the current culture, so a value like 0.25 needs the decimal
                // separator that culture expects.
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }

        public RoleTypeEnum UserType
        {
            get;
            private set;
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

        public DefendTypeEnum ComponentType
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
