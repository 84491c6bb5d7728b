/*
 * Records how much of one resource a defend type costs to upgrade at a level, for a given role
 * type and grade. It is filled either from a DataRow, which maps the defendTypeId and resourceId
 * columns into DefendType and ResourceId, or from the empty constructor followed by the public
 * setters. Those setters let callers build or change a cost entry in code.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class DefendUpgradeCostResourceModel
    {
        /// <summary>
        /// Leaves every property at its default until the setters fill them: enum values 0, Level
        /// and ResourceNum 0, and Grade null.
        /// </summary>
        public DefendUpgradeCostResourceModel()
        {
        }

        public DefendUpgradeCostResourceModel(DataRow row)
        {
            if (row["userType"] != null && row["userType"].ToString() != string.Empty)
            {
                UserType = (RoleTypeEnum)int.Parse(row["userType"].ToString());
            }
            if (row["grade"] != null && row["grade"].ToString() != string.Empty)
            {
                Grade = row["grade"].ToString().Trim();
            }
            if (row["defendTypeId"] != null && row["defendTypeId"].ToString() != string.Empty)
            {
                DefendType = (DefendTypeEnum)int.Parse(row["defendTypeId"].ToString());
            }
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["resourceId"] != null && row["resourceId"].ToString() != string.Empty)
            {
                ResourceId = (ResourceTypeEnum)int.Parse(row["resourceId"].ToString());
            }
            if (row["resourceNum"] != null && row["resourceNum"].ToString() != string.Empty)
            {
                // Text beyond the int range makes int.Parse throw OverflowException; an empty cell
                // leaves ResourceNum at 0.
                ResourceNum = int.Parse(row["resourceNum"].ToString());
            }
        }

        public RoleTypeEnum UserType
        {
            get;
            set;
        }

        public string Grade
        {
            get;
            set;
        }

        public DefendTypeEnum DefendType
        {
            get;
            set;
        }

        public int Level
        {
            get;
            set;
        }

        public ResourceTypeEnum ResourceId
        {
            get;
            set;
        }

        public int ResourceNum
        {
            get;
            set;
        }
    }
}
