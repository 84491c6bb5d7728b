/*
 * Holds a starting property value for one defend type, keyed by role type, defend id, grade and
 * property key. Each column is read only when its text is non-empty; string cells are trimmed and
 * numbers parsed. A blank cell leaves that property at its default.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class DefendPropInitValModel
    {
        public DefendPropInitValModel(DataRow row)
        {
            if (row["userType"] != null && row["userType"].ToString() != string.Empty)
            {
                UserType = (RoleTypeEnum)int.Parse(row["userType"].ToString());
            }
            if (row["defendId"] != null && row["defendId"].ToString() != string.Empty)
            {
                DefendId = (DefendTypeEnum)int.Parse(row["defendId"].ToString());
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
                // double.Parse uses the current culture, so a value such as 1.5 needs the data's
                // decimal separator to match it. Text it cannot read throws FormatException.
                PropVal = double.Parse(row["propVal"].ToString());
            }
        }

        public RoleTypeEnum UserType
        {
            get;
            private set;
        }

        public DefendTypeEnum DefendId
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
