/*
 * Holds a player's record for one PVE section, parsed from a SmartFox ISFSObject. The record
 * covers the section id, stars, finished tasks, daily challenge and purchase counts with their
 * times, chapter, section, type and difficulty. Setters for the id, task list, stars and counters
 * pass their values to DataMonitorManager. The challenge count resets lazily on read once its time
 * is on another day.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;

namespace MelvaLio.Model
{
    public class PlayerPveRecordModel
    {
        private int sectionServerId;
        /// <summary>
        /// Stays null unless the server sends a non-empty "taskIds" string.
        /// </summary>
        private List<int> overTaskIdList;

        private int starNum;

        private int challengeNum;

        private int buyCount;

        public PlayerPveRecordModel() { }

        /// <summary>
        /// Apart from the optional "taskIds", the keys are read without ContainsKey checks.
        /// </summary>
        public PlayerPveRecordModel(Sfs2X.Entities.Data.ISFSObject sfsObj)
        {
            this.SectionServerId = sfsObj.GetInt("sectionId");
            this.StarNum = sfsObj.GetInt("starNum");
            if (sfsObj.ContainsKey("taskIds"))
            {
                var taskStr = sfsObj.GetUtfString("taskIds");
                if (!string.IsNullOrEmpty(taskStr))
                {
                    // Splits on both the ASCII comma and the full-width comma, so "3,5，7" gives 3,
                    // 5 and 7. int.Parse throws on any empty or non-numeric piece, including one
                    // left by a trailing comma.
                    var ids = taskStr.Split(new char[] { ',', '，' });
                    this.OverTaskIdList = new List<int>();
                    foreach (var _id in ids)
                    {
                        this.OverTaskIdList.Add(int.Parse(_id));
                    }
                }
            }
            // Assigned to the field rather than the property, so the setter does not stamp the
            // current time; the server time read next is used instead.
            this.challengeNum = sfsObj.GetInt("challengeNum");
            var lastChallengeTime = sfsObj.GetLong("lastChallengeTime");
            // A time of 0 or less leaves LastChallengeTime null.
            if (lastChallengeTime > 0)
            {
                this.LastChallengeTime = MelvaLio.Commom.DateTimeUtils.GetJavalLongTimeToDateTime(lastChallengeTime);
            }
            // Also written to the field directly, so LastBuyTime comes only from "bTime".
            this.buyCount = sfsObj.GetInt("bNum");
            var lastBuyTime = sfsObj.GetLong("bTime");
            if (lastBuyTime > 0)
            {
                this.LastBuyTime = MelvaLio.Commom.DateTimeUtils.GetJavalLongTimeToDateTime(lastBuyTime);
            }
            this.Chapters = sfsObj.GetInt("chapters");
            this.Section = sfsObj.GetInt("section");
            // True only when sectionType is 1.
            this.IsSpecial = sfsObj.GetInt("sectionType") == 1; 
            //0-普通  1-第二套关卡  2-第三套关卡
            this.HardLevel = (PveSectionHardLevelEnum)sfsObj.GetInt("hardType");
        }

        /// <summary>
        /// 关卡ID
        /// </summary>
        public int SectionServerId
        { 
            get { return sectionServerId; } 
            set 
            { 
                sectionServerId = value;
                Singleton<DataMonitorManager>.Instance.Record("Pve.record.sectionServerId", sectionServerId);
            } 
        }
        /// <summary>
        /// 已经完成的任务id集合
        /// </summary>
        public List<int> OverTaskIdList
        {
            get { return overTaskIdList; }
            set 
            {
                overTaskIdList = value;
                Singleton<DataMonitorManager>.Instance.Record("Pve.record.overTaskIdList", new List<int>(overTaskIdList).ToString());
            }
        }
        /// <summary>
        /// 玩家关卡成绩
        /// </summary>
        public int StarNum 
        {
            get { return starNum; }
            set
            {
                starNum = value;
                Singleton<DataMonitorManager>.Instance.Record("Pve.record.starNum", starNum);
            }
        }
        /// <summary>
        /// 挑战次数
        /// </summary>
        public int ChallengeNum
        {
            get
            {
                // If the last challenge was on another day, the count is zeroed and the time
                // cleared before returning, so the reset happens on read.
                if (LastChallengeTime.HasValue)
                { 
                    if(!MelvaLio.Commom.DateTimeUtils.IsSameDay(LastChallengeTime.Value))
                    {
                        challengeNum = 0;
                        LastChallengeTime = null;
                    }
                }
                return challengeNum;
            }
            set 
            {
                challengeNum = value;
                // A positive count stamps the local current time, and 0 or less clears the time.
                if (value > 0)
                {
                    this.LastChallengeTime = DateTime.Now;
                }
                else
                {
                    this.LastChallengeTime = null;
                }
                Singleton<DataMonitorManager>.Instance.Record("Pve.record.challengeNum", challengeNum);
            }
        }
        /// <summary>
        /// 上一次挑战的时间
        /// </summary>
        public DateTime? LastChallengeTime { get; private set; }
        /// <summary>
        /// 购买过的次数
        /// </summary>
        public int BuyCount 
        {
            // Unlike ChallengeNum, this getter does not apply a daily reset; the stored count is
            // returned as is.
            get { return buyCount; }
            set 
            { 
                buyCount = value;
                if (value > 0)
                {
                    this.LastBuyTime = DateTime.Now;
                }
                else
                {
                    this.LastBuyTime = null;
                }
                Singleton<DataMonitorManager>.Instance.Record("Pve.record.buyCount", buyCount);
            }
        }
        /// <summary>
        /// 上一次购买的时间
        /// </summary>
        public DateTime? LastBuyTime { get; private set; }

        /// <summary>
        /// 章节
        /// </summary>
        public int Chapters { get; set; }

        public int Section { get; set; }

        public PveSectionHardLevelEnum HardLevel { get; set; }

        public bool IsSpecial { get; set; }

      
    }
}
