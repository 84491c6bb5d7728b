/*
 * Reads one weapon component definition from a table row: id, trimmed name, weapon type, initial
 * level and component type. The two type columns are parsed as ints and cast to their enums, which
 * keeps numbers that name no member. A blank cell leaves its default, so a blank type column
 * yields the enum's 0 value.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class WeaponComponentBaseInfoModel
    {
        public WeaponComponentBaseInfoModel(DataRow row)
        {
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                Name = row["name"].ToString().Trim();
            }
            if (row["weaponType"] != null && row["weaponType"].ToString() != string.Empty)
            {
                WeaponType = (WeaponTypeEnum)int.Parse(row["weaponType"].ToString());
            }
            if (row["initLevel"] != null && row["initLevel"].ToString() != string.Empty)
            {
                // InitLevel stays 0 when the cell is blank.
                InitLevel = int.Parse(row["initLevel"].ToString());
            }
            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                Type = (WeaponComponentTypeEnum)int.Parse(row["type"].ToString());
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

        public WeaponComponentTypeEnum Type
        {
            get;
            private set;
        }
    }
}
