/*
 * Builds a defend component from one table row. Each column is copied only when its text is not
 * empty, and DBNull also gives empty text. Otherwise the property keeps its default: 0, null, or
 * the zero enum value. Strings are trimmed and numbers go through int.Parse, so non-integer text
 * throws. Setters are private, so the values are fixed once the constructor returns.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class DefendComponentModel
    {
        public DefendComponentModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                Name = row["name"].ToString().Trim();
            }
            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                Type = (DefendTypeEnum)int.Parse(row["type"].ToString());
            }
            if (row["qualityId"] != null && row["qualityId"].ToString() != string.Empty)
            {
                QualityId = int.Parse(row["qualityId"].ToString());
            }
            if (row["descript"] != null && row["descript"].ToString() != string.Empty)
            {
                Descript = row["descript"].ToString().Trim();
            }
            if (row["iconname"] != null && row["iconname"].ToString() != string.Empty)
            {
                IconName = row["iconname"].ToString().Trim();
            }
            if (row["superimPosition"] != null && row["superimPosition"].ToString() != string.Empty)
            {
                SuperimPosition = int.Parse(row["superimPosition"].ToString());
            }
        }

        public int Id
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public DefendTypeEnum Type
        {
            get;
            private set;
        }

        public int QualityId
        {
            get;
            private set;
        }

        /// <summary>
        /// Casts QualityId straight to the enum; an id with no named member still casts and yields
        /// an unnamed value.
        /// </summary>
        public QualityEnum Quality { get { return (QualityEnum)QualityId; } }

        public string Descript
        {
            get;
            private set;
        }

        public string IconName
        {
            get;
            private set;
        }

        public int SuperimPosition
        {
            get;
            private set;
        }
    }
}
