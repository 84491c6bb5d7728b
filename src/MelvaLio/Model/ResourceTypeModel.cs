/*
 * Reads one resource type definition from a table row: id, name, description, quality, icon name
 * and code. Each column is taken only when its text is not empty, so a blank cell leaves the
 * default. Every text column is trimmed.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class ResourceTypeModel
    {
        public ResourceTypeModel(DataRow row)
        {
            // A missing column throws, while a DBNull cell reads as empty text and is skipped.
            if (row["resourceId"] != null && row["resourceId"].ToString() != string.Empty)
            {
                ResourceId = int.Parse(row["resourceId"].ToString());
            }
            if (row["resourceName"] != null && row["resourceName"].ToString() != string.Empty)
            {
                ResourceName = row["resourceName"].ToString().Trim();
            }
            if (row["descript"] != null && row["descript"].ToString() != string.Empty)
            {
                Descript = row["descript"].ToString().Trim();
            }
            if (row["quality"] != null && row["quality"].ToString() != string.Empty)
            {
                // Quality stays 0 when the cell is blank; non-numeric text throws FormatException.
                Quality = int.Parse(row["quality"].ToString());
            }
            if (row["iconname"] != null && row["iconname"].ToString() != string.Empty)
            {
                IconName = row["iconname"].ToString().Trim();
            }
            if (row["resourceCode"] != null && row["resourceCode"].ToString() != string.Empty)
            {
                ResourceCode = row["resourceCode"].ToString().Trim();
            }
        }

        public int ResourceId
        {
            get;
            private set;
        }

        public string ResourceName
        {
            get;
            private set;
        }

        public string Descript
        {
            get;
            private set;
        }

        public int Quality
        {
            get;
            private set;
        }

        public string IconName
        {
            get;
            private set;
        }

        public string ResourceCode
        {
            get;
            private set;
        }
    }
}
