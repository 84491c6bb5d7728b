/*
 * Maps a level, star level and quality id to what that step needs: a count of employees of a given
 * star level and an amount of one resource. The constructor reads all seven values from a DataRow
 * and skips cells with empty text, which keep their defaults. EmployeeStarLevel and EmployeeCount
 * only return EmpStarLevel and EmpCount under other names, so each pair always agrees.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class EmployeeLevelMapStarModel
    {
        public EmployeeLevelMapStarModel(DataRow row)
        {
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                // The number is cast to StarLevelEnum without a range check, so a value with no
                // named member is stored unchanged.
                StarLevel = (StarLevelEnum)int.Parse(row["starLevel"].ToString());
            }
            if (row["qualityId"] != null && row["qualityId"].ToString() != string.Empty)
            {
                QualityId = int.Parse(row["qualityId"].ToString());
            }
            if (row["empStarLevel"] != null && row["empStarLevel"].ToString() != string.Empty)
            {
                EmpStarLevel = int.Parse(row["empStarLevel"].ToString());
            }
            if (row["empCount"] != null && row["empCount"].ToString() != string.Empty)
            {
                EmpCount = int.Parse(row["empCount"].ToString());
            }
            if (row["needResourceId"] != null && row["needResourceId"].ToString() != string.Empty)
            {
                NeedResourceId = (ResourceTypeEnum)int.Parse(row["needResourceId"].ToString());
            }
            if (row["needResourceNum"] != null && row["needResourceNum"].ToString() != string.Empty)
            {
                NeedResourceNum = int.Parse(row["needResourceNum"].ToString());
            }
        }

        public int Level
        {
            get;
            private set;
        }

        public StarLevelEnum StarLevel
        {
            get;
            private set;
        }

        public int QualityId
        {
            get;
            private set;
        }

        public int EmpStarLevel
        {
            get;
            private set;
        }

        public int EmpCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Read-only aliases with no storage of their own. They follow EmpStarLevel and EmpCount,
        /// which only the constructor sets.
        /// </summary>
        public int EmployeeStarLevel { get { return EmpStarLevel; } }

        public int EmployeeCount { get { return EmpCount; } }

        public ResourceTypeEnum NeedResourceId
        {
            get;
            private set;
        }

        public int NeedResourceNum
        {
            get;
            private set;
        }
    }
}
