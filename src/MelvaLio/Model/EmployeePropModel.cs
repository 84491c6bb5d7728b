/*
 * Builds an employee definition from one DataRow, covering ids, names, weapon type, grade, skill
 * list, star and level bounds, purchase settings and image. Every column is read only when it is
 * present and non-empty. A missing column name makes the DataRow indexer throw, while a blank cell
 * leaves that property at its default. Integer columns go through int.Parse, and enum columns are
 * cast from that integer without any range check. After construction most values are read-only,
 * but Grade, DefaultWeapon, InitLevel and LevelLimit have public setters.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace MelvaLio.Model
{
    public class EmployeePropModel
    {
        /// <summary>
        /// Raw comma-separated skill id text, kept only as the source for skillIdList.
        /// </summary>
        private string skillIds;
        /// <summary>
        /// Created at declaration, so SkillIdList is an empty list and never null when the row has
        /// no skill ids.
        /// </summary>
        private List<int> skillIdList = new List<int>();
        public EmployeePropModel(DataRow row)
        {
            // A database null comes back as DBNull, whose ToString is empty, so this test skips
            // both empty strings and nulls.
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                EmployeeId = int.Parse(row["id"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                EmployeeName = row["name"].ToString().Trim();
            }
            if (row["descript"] != null && row["descript"].ToString() != string.Empty)
            {
                Descript = row["descript"].ToString().Trim();
            }
            if (row["weaponType"] != null && row["weaponType"].ToString() != string.Empty)
            {
                // The integer is cast straight to WeaponTypeEnum, so a number with no matching
                // member still becomes that value.
                WeaponType = (WeaponTypeEnum)(int.Parse(row["weaponType"].ToString()));
            }
            if (row["grade"] != null && row["grade"].ToString() != string.Empty)
            {
                Grade = row["grade"].ToString().Trim();
            }
            if (row["skillIds"] != null && row["skillIds"].ToString() != string.Empty)
            {
                skillIds = row["skillIds"].ToString().Trim();
                // "3,7,12" splits into 3, 7 and 12 in that order, and text without a comma is
                // parsed as a single id. int.Parse allows surrounding spaces, so "3, 7" also
                // works. An empty piece from a doubled or trailing comma throws FormatException.
                if (skillIds.IndexOf(',') > -1)
                {
                    string[] skillIdArr = skillIds.Split(',');
                    foreach (string id in skillIdArr)
                    {
                        skillIdList.Add(int.Parse(id));
                    }
                }
                else
                {
                    skillIdList.Add(int.Parse(skillIds));
                }
            }
            if (row["defaultWeapon"] != null && row["defaultWeapon"].ToString() != string.Empty)
            {
                DefaultWeapon = int.Parse(row["defaultWeapon"].ToString());
            }
            if (row["initStarLevel"] != null && row["initStarLevel"].ToString() != string.Empty)
            {
                InitStarLevel = (StarLevelEnum)(int.Parse(row["initStarLevel"].ToString()));
            }
            if (row["starLevelLimit"] != null && row["starLevelLimit"].ToString() != string.Empty)
            {
                StarLevelLimit = (StarLevelEnum)(int.Parse(row["starLevelLimit"].ToString()));
            }
            if (row["initLevel"] != null && row["initLevel"].ToString() != string.Empty)
            {
                InitLevel = int.Parse(row["initLevel"].ToString());
            }
            if (row["levelLimit"] != null && row["levelLimit"].ToString() != string.Empty)
            {
                LevelLimit = int.Parse(row["levelLimit"].ToString());
            }
            if (row["canBuy"] != null && row["canBuy"].ToString() != string.Empty)
            {
                // Only the value 1 gives true. 0 or any other integer gives false, and non-numeric
                // text throws.
                CanBuy = int.Parse(row["canBuy"].ToString()) == 1;
            }
            if (row["buyInitStarLevl"] != null && row["buyInitStarLevl"].ToString() != string.Empty)
            {
                BuyInitStarLevl = int.Parse(row["buyInitStarLevl"].ToString());
            }
            if (row["buyInitLevel"] != null && row["buyInitLevel"].ToString() != string.Empty)
            {
                BuyInitLevel = int.Parse(row["buyInitLevel"].ToString());
            }
            if (row["isNewPlayerDefault"] != null && row["isNewPlayerDefault"].ToString() != string.Empty)
            {
                // As with CanBuy, only 1 means true.
                IsNewPlayerDefault = int.Parse(row["isNewPlayerDefault"].ToString()) == 1;
            }
            if (row["image"] != null && row["image"].ToString() != string.Empty)
            {
                Image = row["image"].ToString().Trim();
            }
        }
        public int EmployeeId
        {
            get;
            private set;
        }
        public string EmployeeName
        {
            get;
            private set;
        }
        public string Descript
        {
            get;
            private set;
        }
        public WeaponTypeEnum WeaponType
        {
            get;
            private set;
        }
        public string Grade
        {
            get;
            set;
        }
        /// <summary>
        /// Returns the internal list itself, so any change a caller makes through it alters this
        /// model's skills.
        /// </summary>
        public List<int> SkillIdList
        {
            get { return skillIdList; }
        }
        public int DefaultWeapon
        {
            get;
            set;
        }
        public StarLevelEnum InitStarLevel
        {
            get;
            private set;
        }
        public StarLevelEnum StarLevelLimit
        {
            get;
            private set;
        }
        public int InitLevel
        {
            get;
            set;
        }
        public int LevelLimit
        {
            get;
            set;
        }
        public bool CanBuy
        {
            get;
            private set;
        }
        public int BuyInitStarLevl
        {
            get;
            private set;
        }
        public int BuyInitLevel
        {
            get;
            private set;
        }
        public bool IsNewPlayerDefault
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
