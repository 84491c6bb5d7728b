/*
 * Describes one defend type from a DataRow: its id as a DefendTypeEnum, a trimmed name, its
 * starting level and its level cap. Empty cells are skipped, so such a property keeps its default
 * of 0 or null.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class DefendModel
    {
        public DefendModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                // The cast does not check the number against DefendTypeEnum, so an undefined id is
                // kept as it is.
                Id = (DefendTypeEnum)int.Parse(row["id"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                Name = row["name"].ToString().Trim();
            }
            if (row["initLevel"] != null && row["initLevel"].ToString() != string.Empty)
            {
                InitLevel = int.Parse(row["initLevel"].ToString());
            }
            if (row["levelLimit"] != null && row["levelLimit"].ToString() != string.Empty)
            {
                LevelLimit = int.Parse(row["levelLimit"].ToString());
            }
        }

        public DefendTypeEnum Id
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public int InitLevel
        {
            get;
            private set;
        }

        public int LevelLimit
        {
            get;
            private set;
        }
    }
}
