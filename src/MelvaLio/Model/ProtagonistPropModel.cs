/*
 * Describes the protagonist's starting data from one DataRow: id, name, description, initial and
 * maximum level, initial rank values, initial battery, a grade string and an image name. Each
 * column is read only when it is present and not blank. Text is trimmed, and numbers go through
 * int.Parse. Grade and Image can only be set by the constructor, while every other property has a
 * public setter.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class ProtagonistPropModel
    {
        public ProtagonistPropModel(DataRow row)
        {
            // A missing column name makes the DataRow indexer throw ArgumentException before the
            // null check runs. A database null gives empty text and is skipped.
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                Id = int.Parse(row["id"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                Name = row["name"].ToString().Trim();
            }
            if (row["descript"] != null && row["descript"].ToString() != string.Empty)
            {
                Descript = row["descript"].ToString().Trim();
            }
            if (row["initLevel"] != null && row["initLevel"].ToString() != string.Empty)
            {
                // Nothing here checks that InitLevel does not exceed LevelLimit; both are copied
                // as given.
                InitLevel = int.Parse(row["initLevel"].ToString());
            }
            if (row["levelLimit"] != null && row["levelLimit"].ToString() != string.Empty)
            {
                LevelLimit = int.Parse(row["levelLimit"].ToString());
            }
            // The initMilitaryRank and initGrade columns both hold integers, while the separate
            // grade column below holds text.
            if (row["initMilitaryRank"] != null && row["initMilitaryRank"].ToString() != string.Empty)
            {
                InitMilitaryRank = int.Parse(row["initMilitaryRank"].ToString());
            }
            if (row["initGrade"] != null && row["initGrade"].ToString() != string.Empty)
            {
                InitGrade = int.Parse(row["initGrade"].ToString());
            }
            if (row["initBattery"] != null && row["initBattery"].ToString() != string.Empty)
            {
                // Read from initBattery as a whole number, and 0 when the cell is blank.
                InitBattery = int.Parse(row["initBattery"].ToString());
            }
            if (row["grade"] != null && row["grade"].ToString() != string.Empty)
            {
                Grade = row["grade"].ToString().Trim();
            }
            // Image holds the trimmed text of the cell and stays null when the cell is blank.
            if (row["image"] != null && row["image"].ToString() != string.Empty)
            {
                Image = row["image"].ToString().Trim();
            }




        }
        /// <summary>
        /// 主角的ID
        /// </summary>
        public int Id
        {
            get;
            set;
        }
        /// <summary>
        /// 主角的名字
        /// </summary>
        public string Name
        {
            get;
            set;
        }
        public string Descript
        {
            get;
            set;
        }
        /// <summary>
        /// 初始等级
        /// </summary>
        public int InitLevel
        {
            get;
            set;
        }
        /// <summary>
        /// 最高等级
        /// </summary>
        public int LevelLimit
        {
            get;
            set;
        }
        /// <summary>
        /// 初始品级
        /// </summary>
        public int InitMilitaryRank
        {
            get;
            set;
        }
        /// <summary>
        /// 督导官初始军衔等级
        /// </summary>
        public int InitGrade
        {
            get;
            set;
        }

        public int InitBattery
        {
            get;
            set;
        }
        /// <summary>
        /// 数据
        /// </summary>
        public string Grade
        {
            get;
            private set;
        }
        /// <summary>
        /// 图片
        /// </summary>
        public string Image
        {
            get;
            private set;
        }
    }
}
