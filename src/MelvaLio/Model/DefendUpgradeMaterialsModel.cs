/*
 * Holds one material requirement for upgrading a defend type: for a role type, grade, defend type
 * and level, the number of items of a quality id. The constructor maps the defendTypeId column to
 * DefendType and reads the other columns under their own names. Properties are set only there, so
 * an instance is fixed once built.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class DefendUpgradeMaterialsModel
    {
        public DefendUpgradeMaterialsModel(DataRow row)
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
            // QualityId stays a plain int, not an enum. As with the other columns, an empty cell
            // leaves it at 0, and a column missing from the table makes the DataRow indexer throw
            // ArgumentException.
            if (row["qualityId"] != null && row["qualityId"].ToString() != string.Empty)
            {
                QualityId = int.Parse(row["qualityId"].ToString());
            }
            if (row["number"] != null && row["number"].ToString() != string.Empty)
            {
                Number = int.Parse(row["number"].ToString());
            }
        }

        public RoleTypeEnum UserType
        {
            get;
            private set;
        }

        public string Grade
        {
            get;
            private set;
        }

        public DefendTypeEnum DefendType
        {
            get;
            private set;
        }

        public int Level
        {
            get;
            private set;
        }

        public int QualityId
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
