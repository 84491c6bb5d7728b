/*
 * Gives the experience value tied to a level and grade, together with the resource type and amount
 * paired with it. One constructor reads a DataRow. The other builds an entry directly from an
 * experience value and a resource, leaving Level at 0 and Grade null.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class EmployExpValModel
    {
        public EmployExpValModel(DataRow row)
        {
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["grade"] != null && row["grade"].ToString() != string.Empty)
            {
                Grade = row["grade"].ToString().Trim();
            }
            if (row["expVal"] != null && row["expVal"].ToString() != string.Empty)
            {
                // ExpVal is an int, so decimal text such as 1.5 makes int.Parse throw
                // FormatException.
                ExpVal = int.Parse(row["expVal"].ToString());
            }
            // The columns read here are reourceId and recourceNum, exactly as written. A table
            // that has neither name makes the indexer throw ArgumentException.
            if (row["reourceId"] != null && row["reourceId"].ToString() != string.Empty)
            {
                ResourceType = (ResourceTypeEnum)int.Parse(row["reourceId"].ToString());
            }
            if (row["recourceNum"] != null && row["recourceNum"].ToString() != string.Empty)
            {
                ResourceNum = int.Parse(row["recourceNum"].ToString());
            }
        }

        public EmployExpValModel(int expVal, ResourceTypeEnum resourceType, int resourceNum)
        {
            ExpVal = expVal;
            ResourceType = resourceType;
            ResourceNum = resourceNum;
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

        public int ExpVal
        {
            get;
            private set;
        }

        public ResourceTypeEnum ResourceType
        {
            get;
            private set;
        }

        public int ResourceNum
        {
            get;
            private set;
        }
    }
}
