/*
 * Describes one weapon from a DataRow: id, code, name, weapon type, starting and maximum level,
 * starting and maximum color level, star level, description and image name. The constructor reads
 * eleven columns, trimming text values and parsing numeric ones. It skips any cell whose text is
 * empty, so that property keeps its default. All properties have private setters, so an instance
 * cannot change once built.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF
{
    public class WeaponBaseInfoModel
    {
        /// <summary>
        /// Each column must exist in the row's table or the indexer throws ArgumentException. A
        /// DBNull cell turns into empty text and is skipped. Text that is not a whole number in an
        /// int column makes int.Parse throw FormatException.
        /// </summary>
        public WeaponBaseInfoModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["weaponCode"] != null && row["weaponCode"].ToString() != string.Empty)
            {
                WeaponCode = row["weaponCode"].ToString().Trim();
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                Name = row["name"].ToString().Trim();
            }
            if (row["weaponType"] != null && row["weaponType"].ToString() != string.Empty)
            {
                // The parsed number is cast to WeaponTypeEnum without checking that it is a
                // defined member. An empty cell leaves WeaponType at 0.
                WeaponType = (WeaponTypeEnum)int.Parse(row["weaponType"].ToString());
            }
            if (row["initLevel"] != null && row["initLevel"].ToString() != string.Empty)
            {
                InitLevel = int.Parse(row["initLevel"].ToString());
            }
            if (row["levelLimit"] != null && row["levelLimit"].ToString() != string.Empty)
            {
                LevelLimit = int.Parse(row["levelLimit"].ToString());
            }
            if (row["initColorLevel"] != null && row["initColorLevel"].ToString() != string.Empty)
            {
                InitColorLevel = int.Parse(row["initColorLevel"].ToString());
            }
            if (row["colorLevelLimit"] != null && row["colorLevelLimit"].ToString() != string.Empty)
            {
                ColorLevelLimit = int.Parse(row["colorLevelLimit"].ToString());
            }
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                StarLevel = int.Parse(row["starLevel"].ToString());
            }
            // Descript and Image stay null when their cells are empty, so callers that use them as
            // text must allow for null.
            if (row["descript"] != null && row["descript"].ToString() != string.Empty)
            {
                Descript = row["descript"].ToString().Trim();
            }
            if (row["image"] != null && row["image"].ToString() != string.Empty)
            {
                Image = row["image"].ToString().Trim();
            }
        }

        public int Id
        {
            get;
            private set;
        }

        public string WeaponCode
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            private set;
        }

        public WeaponTypeEnum WeaponType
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

        public int InitColorLevel
        {
            get;
            private set;
        }

        public int ColorLevelLimit
        {
            get;
            private set;
        }

        public int StarLevel
        {
            get;
            private set;
        }

        public string Descript
        {
            get;
            private set;
        }

        public string Image
        {
            get;
            private set;
        }
    }
}
