/*
 * Holds one level and star row of a weapon upgrade configuration: the experience needed, plus the
 * id and amount of a required resource. It can be filled from a DataRow, which skips blank cells,
 * or created empty and filled through its setters.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF
{
    public class WeaponUpgradeConfigModel
    {
        /// <summary>
        /// Leaves every property at 0 so that callers can assign the values by hand.
        /// </summary>
        public WeaponUpgradeConfigModel()
        {
        }

        public WeaponUpgradeConfigModel(DataRow row)
        {
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                StarLevel = int.Parse(row["starLevel"].ToString());
            }
            if (row["needExpVal"] != null && row["needExpVal"].ToString() != string.Empty)
            {
                NeedExpVal = int.Parse(row["needExpVal"].ToString());
            }
            if (row["needResourceId"] != null && row["needResourceId"].ToString() != string.Empty)
            {
                NeedResourceId = int.Parse(row["needResourceId"].ToString());
            }
            if (row["needResourceVal"] != null && row["needResourceVal"].ToString() != string.Empty)
            {
                NeedResourceVal = int.Parse(row["needResourceVal"].ToString());
            }
        }

        /// <summary>
        /// All five setters are public, so any holder of an instance can change it after loading.
        /// The row-based constructor is only a starting point.
        /// </summary>
        public int Level
        {
            get;
            set;
        }

        public int StarLevel
        {
            get;
            set;
        }

        public int NeedExpVal
        {
            get;
            set;
        }

        public int NeedResourceId
        {
            get;
            set;
        }

        public int NeedResourceVal
        {
            get;
            set;
        }
    }
}
