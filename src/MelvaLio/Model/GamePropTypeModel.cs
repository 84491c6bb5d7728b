/*
 * Describes one game property type: its key, display name, target object code and a base value.
 * The parameterless constructor leaves everything null or 0 for callers to set through the public
 * setters. The DataRow constructor fills only the columns that are not blank.
 */
using System;
using System.Data;

namespace MelvaLio.Model
{
    public class GamePropTypeModel
    {
        public GamePropTypeModel()
        { }
        public GamePropTypeModel(DataRow row)
        {
            if (row["propKey"] != null && row["propKey"].ToString() != string.Empty)
            {
                PropKey = row["propKey"].ToString().Trim();
            }
            if (row["propName"] != null && row["propName"].ToString() != string.Empty)
            {
                PropName = row["propName"].ToString().Trim();
            }
            if (row["targetObject"] != null && row["targetObject"].ToString() != string.Empty)
            {
                // The code is stored as a plain int, so values outside the documented 0 to 3 are
                // kept unchanged.
                TargetObject = int.Parse(row["targetObject"].ToString());
            }
            if (row["calcBaseVal"] != null && row["calcBaseVal"].ToString() != string.Empty)
            {
                CalcBaseVal = double.Parse(row["calcBaseVal"].ToString());
            }
        }
        public string PropKey
        {
            get;
            set;
        }
        public string PropName
        {
            get;
            set;
        }
        /// <summary>
        /// 0-角色，1-团队，2-机甲，3-角色或机甲
        /// </summary>
        public int TargetObject
        {
            get;
            set;
        }
        public double CalcBaseVal
        {
            get;
            set;
        }
    }
}
