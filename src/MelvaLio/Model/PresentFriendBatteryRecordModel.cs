/*
 * Holds, for one friend, when the player may next present a battery. The server's Java long time
 * is converted to a DateTime during construction.
 */
using System;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 向好友赠送电池的记录
    /// </summary>
    public class PresentFriendBatteryRecordModel
    {
        public PresentFriendBatteryRecordModel(ISFSObject sfsObj)
        {
            FriendId = sfsObj.GetInt("friendId");
            NextCanPresentTime = DateTimeUtils.GetJavalLongTimeToDateTime(sfsObj.GetLong("nextCanPresentTime"));
        }

        public int FriendId { get; private set; }

        public DateTime NextCanPresentTime { get; set; }
    }
}
