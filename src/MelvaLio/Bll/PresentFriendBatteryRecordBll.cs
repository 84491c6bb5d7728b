// The player's records of battery presents to friends (when each friend can be given one again), from the login data and present replies
using System.Collections.Generic;
using MelvaLio.Model;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    public class PresentFriendBatteryRecordBll
    {
        private static Dictionary<int, PresentFriendBatteryRecordModel> recordDic = new Dictionary<int, PresentFriendBatteryRecordModel>();

        public static void InitData(ISFSArray recordArr)
        {
            // Cleared before the null check, so a null array also drops the old records.
            recordDic.Clear();
            if (recordArr == null)
            {
                return;
            }
            for (int i = 0; i < recordArr.Size(); i++)
            {
                SetRecord(recordArr.GetSFSObject(i));
            }
        }

        public static void SetRecord(ISFSObject recordObj)
        {
            PresentFriendBatteryRecordModel record = new PresentFriendBatteryRecordModel(recordObj);
            // One record per friend. A later record for the same friend replaces the earlier one.
            recordDic[record.FriendId] = record;
        }

        public static PresentFriendBatteryRecordModel GetPlayerPresentBatteryToFriendRecord(int friendId)
        {
            PresentFriendBatteryRecordModel record;
            // Leaves record null when that friend has no entry, so callers get null.
            recordDic.TryGetValue(friendId, out record);
            return record;
        }
    }
}
