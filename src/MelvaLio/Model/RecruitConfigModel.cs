/*
 * Builds one recruit training day's config from a database row: the day number, rewards parsed
 * from a semicolon-separated string into CommonItemModel entries, two task types and two
 * descriptions. A missing or empty column leaves the matching field at its default value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Commom;

namespace MelvaLio.Model
{
    public class RecruitConfigModel
    {
        public int Day { get; private set; }
        public string Reward { get; private set; }
        public string First_Des { get; private set; }
        public string Second_Des { get; private set; }

        public RecruitMissionType FirstType { get; private set; }
        public RecruitMissionType SecondType { get; private set; }

        private List<CommonItemModel> rewardList;
        public List<CommonItemModel> RewardList
        {
            get { return rewardList; }
        }

        public RecruitConfigModel()
        {
        }

        public RecruitConfigModel(DataRow row)
        {
            string taskStr = string.Empty;
            string desStr = string.Empty;
            // A DBNull value prints as an empty string, so the empty check also covers NULL
            // columns. A non-numeric day makes int.Parse throw.
            if (row["day"] != null && row["day"].ToString() != string.Empty)
            {
                Day = int.Parse(row["day"].ToString().Trim());
            }

            if (row["reward"] != null && row["reward"].ToString() != string.Empty)
            {
                Reward = row["reward"].ToString().Trim();
            }

            if (row["task"] != null && row["task"].ToString() != string.Empty)
            {
                taskStr = row["task"].ToString().Trim();
            }

            if (row["about"] != null && row["about"].ToString() != string.Empty)
            {
                desStr = row["about"].ToString().Trim();
            }

            // Empty entries are dropped, so "a;b;" gives two rewards and a missing reward column
            // gives an empty list.
            string[] rewardArr = (Reward ?? string.Empty).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
            rewardList = new List<CommonItemModel>();

            for (int i = 0; i < rewardArr.Length; i++)
            {
                CommonItemModel model = new CommonItemModel(rewardArr[i]);
                rewardList.Add(model);
            }

            // Only the text before the first comma of each of the first two entries is used, so
            // "pk,…;day,…" gives PK and LoginDay. With fewer than two entries, both types keep
            // their default value.
            string[] taskArr = taskStr.Split(new char[] { ';' });
            if (taskArr.Length >= 2)
            {
                string[] safirstTask = taskArr[0].Split(',');
                string[] saSecondTask = taskArr[1].Split(',');

                FirstType = GetType(safirstTask[0]);
                SecondType = GetType(saSecondTask[0]);
            }


            string[] desArr = desStr.Split(new char[] { ';' });
            // Descriptions need at least two entries; otherwise both stay null.
            if (desArr.Length >= 2)
            {
                First_Des = desArr[0];
                Second_Des = desArr[1];
            }
        }

        /// <summary>
        /// Matching is case-sensitive, and an unrecognised name maps to RecruitMissionType.None.
        /// </summary>
        private RecruitMissionType GetType(string s)
        {
            switch (s)
            {
                case "mission":
                    return RecruitMissionType.Mission;
                case "level":
                    return RecruitMissionType.Level;
                case "day":
                    return RecruitMissionType.LoginDay;
                case "challenge":
                    return RecruitMissionType.Challenge;
                case "cooperation":
                    return RecruitMissionType.Cooperation;
                case "pk":
                    return RecruitMissionType.PK;
                default:
                    return RecruitMissionType.None;
            }
        }
    }
}
