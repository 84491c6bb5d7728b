/*
 * Holds one level band and a battery amount from a DataRow: a begin level, an end level and an
 * integer value. The values are copied as given, with no check that the begin level is at most the
 * end level, and all three can be set later.
 */
using System.Data;

namespace MelvaLio.Model
{
    public class PlayerUpgradeRewardBatteryModel
    {
        public PlayerUpgradeRewardBatteryModel(DataRow row)
        {
            if (row["beginLevel"] != null && row["beginLevel"].ToString() != string.Empty)
            {
                BeginLevel = int.Parse(row["beginLevel"].ToString());
            }
            if (row["endLevel"] != null && row["endLevel"].ToString() != string.Empty)
            {
                EndLevel = int.Parse(row["endLevel"].ToString());
            }
            if (row["batteryVal"] != null && row["batteryVal"].ToString() != string.Empty)
            {
                BatteryVal = int.Parse(row["batteryVal"].ToString());
            }
        }
        public int BeginLevel
        {
            get;
            set;
        }
        public int EndLevel
        {
            get;
            set;
        }
        public int BatteryVal
        {
            get;
            set;
        }
    }
}
