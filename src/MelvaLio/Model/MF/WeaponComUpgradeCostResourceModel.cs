/*
 * Records the amount of one resource needed to upgrade a weapon component type at a star level and
 * level. An entry can be filled from a DataRow, or built empty and then filled through the public
 * setters that every property here has.
 */
using System;
using System.Data;

namespace MelvaLio.Model.MF
{
    public class WeaponComUpgradeCostResourceModel
    {
        /// <summary>
        /// Starts with every property at its default: enum values 0, and StarLevel, Level and
        /// ResourceNum 0.
        /// </summary>
        public WeaponComUpgradeCostResourceModel()
        {
        }

        public WeaponComUpgradeCostResourceModel(DataRow row)
        {
            if (row["componentType"] != null && row["componentType"].ToString() != string.Empty)
            {
                // The casts to WeaponComponentTypeEnum here and to ResourceTypeEnum below do not
                // check that the number names a defined member.
                ComponentType = (WeaponComponentTypeEnum)int.Parse(row["componentType"].ToString());
            }
            if (row["starLevel"] != null && row["starLevel"].ToString() != string.Empty)
            {
                StarLevel = int.Parse(row["starLevel"].ToString());
            }
            if (row["level"] != null && row["level"].ToString() != string.Empty)
            {
                Level = int.Parse(row["level"].ToString());
            }
            if (row["resourceId"] != null && row["resourceId"].ToString() != string.Empty)
            {
                ResourceId = (ResourceTypeEnum)int.Parse(row["resourceId"].ToString());
            }
            if (row["resourceNum"] != null && row["resourceNum"].ToString() != string.Empty)
            {
                ResourceNum = int.Parse(row["resourceNum"].ToString());
            }
        }

        public WeaponComponentTypeEnum ComponentType
        {
            get;
            set;
        }

        public int StarLevel
        {
            get;
            set;
        }

        public int Level
        {
            get;
            set;
        }

        public ResourceTypeEnum ResourceId
        {
            get;
            set;
        }

        public int ResourceNum
        {
            get;
            set;
        }
    }
}
