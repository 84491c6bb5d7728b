/*
 * Reads one star-upgrade row: a star number and a cost string whose entries are separated by
 * semicolons. Each entry long enough to parse becomes a CommonItemModel in costItemList.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲升星数据模型
    /// </summary>
    public class MechaStarUpGradeModel
    {
        public MechaStarUpGradeModel(DataRow row)
        {
            if (row["star"] != null && row["star"].ToString() != string.Empty)
            {
                star = int.Parse(row["star"].ToString());
            }
            if (row["costItem"] != null && row["costItem"].ToString() != string.Empty)
            {
                costItem = row["costItem"].ToString();
            }
            // The list is created even when costItem is blank, so costItemList is empty rather
            // than null.
            costItemList = new List<CommonItemModel>();
            if (costItem != null)
            {
                string[] costStrList = costItem.Split(new char[] { ';' });
                for (int i = 0; i < costStrList.Length; i++)
                {
                    // Parsing stops at the first part shorter than 16 characters. An empty part
                    // left by a trailing ';' ends the loop, and any entries after a short part are
                    // dropped as well.
                    if (costStrList[i].Length < 16)
                    {
                        break;
                    }
                    costItemList.Add(new CommonItemModel(costStrList[i]));
                }
            }
        }
        public int star { get; private set; }
        public string costItem { get; private set; }

        public List<CommonItemModel> costItemList { get; private set; }
    }
}
