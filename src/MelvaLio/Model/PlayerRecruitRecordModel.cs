/*
 * Holds one day's recruit training record parsed from a server object: its start and end times,
 * its two task values and its button state. BaseData looks up the matching static config by Days
 * on every access instead of caching it.
 */
using System;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    public class PlayerRecruitRecordModel
    {
        public int Days { get; private set; }
        public DateTime OverTime { get; private set; }
        public DateTime StartTime { get; private set; }
        public int FirstTask { get; set; }   //这个属性与 mission的类型对应  
        public int SecondTask { get; set; }
        public int ButtonStatus { get; set; }

        public RecruitConfigModel BaseData
        {
            get { return Singleton<RecruitSpecialPracticeConfigBll>.Instance.GetRecruitPracticeByDays(Days); }
        }

        public PlayerRecruitRecordModel()
        {
        }

        public PlayerRecruitRecordModel(ISFSObject sfsObj)
        {
            Days = sfsObj.GetInt("days");
            long endTime = sfsObj.GetLong("overTime");
            // 86,400,000 is the number of milliseconds in a day, so StartTime is exactly 24 hours
            // before OverTime.
            long startTime = endTime - 86400000L;
            FirstTask = sfsObj.GetInt("firstTask");
            SecondTask = sfsObj.GetInt("secondTask");
            ButtonStatus = sfsObj.GetInt("buttonStatus");
            OverTime = DateTimeUtils.GetJavalLongTimeToDateTime(endTime);
            StartTime = DateTimeUtils.GetJavalLongTimeToDateTime(startTime);
        }
    }
}
