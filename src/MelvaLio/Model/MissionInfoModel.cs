/*
 * Builds one mission's static definition from a MissionInfo DataRow. Each column is copied only
 * when its text is non-empty, so missing values keep their defaults of 0, null or the enum's zero
 * value. The finish column is read twice: InitChapterSection takes difficulty, chapter and section
 * from it for PassSection missions, and a later block takes its second token as FinishNum. The
 * reward column is read in groups of eight tokens, and the first three tokens of each group fill
 * three parallel lists counted by MissionRewardCount.
 */
using UnityEngine;
using System.Data;
using System.Collections.Generic;
namespace MelvaLio.Model
{
    public class MissionInfoModel
    {
        public MissionInfoModel() { }

        public MissionInfoModel(DataRow row)
        {
            // A NULL column comes back as DBNull, whose ToString is empty, so the empty-string
            // check is what skips it. int.Parse throws FormatException on non-numeric text, and
            // that exception is not caught here.
            if (row["id"] != null && row["id"].ToString() != string.Empty)
            {
                this.MissionID = int.Parse(row["id"].ToString());
            }

            if (row["next_mission"] != null && row["next_mission"].ToString() != string.Empty)
            {
                this.NextMissionID = int.Parse(row["next_mission"].ToString());
            }
            if (row["name"] != null && row["name"].ToString() != string.Empty)
            {
                this.MissionName = row["name"].ToString().Trim();
            }
            if (row["request"] != null && row["request"].ToString() != string.Empty)
            {
                this.MissionRequest = row["request"].ToString().Trim();
            }
            // Deep type must be set before the finish column is handled, because
            // InitChapterSection checks it.
            if (row["deeptype"] != null && row["deeptype"].ToString() != string.Empty)
            {
                this.MissionDeepType = (MissionCompleteEnum)(int.Parse(row["deeptype"].ToString()));
            }

            if (row["finish"] != null && row["finish"].ToString() != string.Empty)
            {
                this.MissionFinish = row["finish"].ToString().Trim();
                // Runs outside the try block below, so a parse error inside it ends construction.
                InitChapterSection();
            }

            if (row["type"] != null && row["type"].ToString() != string.Empty)
            {
                this.MissionType = int.Parse(row["type"].ToString());
            }

            if (row["ptype"] != null && row["ptype"].ToString() != string.Empty)
            {
                this.MissionLoop = int.Parse(row["ptype"].ToString());
            }

            if (row["iconname"] != null && row["iconname"].ToString() != string.Empty)
            {
                this.MissionIcon = row["iconname"].ToString().Trim();
            }

            if (row["uipage"] != null && row["uipage"].ToString() != string.Empty)
            {
                this.UIPage = row["uipage"].ToString().Trim();
            }

            try
            {
                //解析完成条件信息
                if (row["finish"] != null && row["finish"].ToString() != string.Empty)
                {
                    var finish = row["finish"].ToString().Trim();
                    // For example, "1-5" splits to ["1","5"] and gives FinishNum 5. A value with
                    // fewer than two tokens throws, is caught and logged, and FinishNum stays 0.
                    string[] finishes = finish.Split(new char[] { ';', '-' }, System.StringSplitOptions.RemoveEmptyEntries);
                    this.FinishNum = int.Parse(finishes[1]);
                }
            }
            catch
            {
                Debug.LogError("任务完成条件解析失败,任务ID是:" + this.MissionID);
            }

            //解析奖励信息
            if (row["reward"] != null && row["reward"].ToString() != string.Empty)
            {
                // The lists exist only when the reward column is non-empty; otherwise they stay
                // null with MissionRewardCount 0, so callers should test the count before
                // indexing.
                this.RewardID = new List<int>();
                this.RewardNumber = new List<int>();
                this.RewardType = new List<int>();

                var reward = row["reward"].ToString().Trim();
                InitReward(reward);
            }
        }
        /// <summary>
        /// 初始化任务类型
        /// </summary>
        public int MissionType { get; private set; }
        /// <summary>
        /// 任务ID
        /// </summary>
        public int MissionID { get; private set; }
        /// <summary>
        /// 后续任务ID
        /// </summary>
        public int NextMissionID { get; private set; }
        /// <summary>
        /// 任务名称
        /// </summary>
        public string MissionName { get; private set; }
        /// <summary>
        /// 任务循环
        /// </summary>
        public int MissionLoop { get; private set; }
        /// <summary>
        /// 深层类别
        /// </summary>
        public MissionCompleteEnum MissionDeepType { get; private set; }
        /// <summary>
        /// 任务图片标识符
        /// </summary>
        public string MissionIcon { get; private set; }
        /// <summary>
        /// 任务完成条件描述
        /// </summary>
        public string MissionRequest { get; private set; }

        /// <summary>
        /// 任务完成条件
        /// </summary>
        public string MissionFinish { get; private set; }

        /// <summary>
        /// 任务完成状态
        /// </summary>
        public bool MissionStatus { get; private set; }

        /// <summary>
        /// 离线任务难度
        /// </summary>
        public int MissionDiffcult { get; private set; }
        /// <summary>
        /// 离线任务章节
        /// </summary>
        public int MissionChapter { get; private set; }
        /// <summary>
        /// 离线任务关卡
        /// </summary>
        public int MissionSection { get; private set; }
        /// <summary>
        /// 任务完成条件数量
        /// </summary>
        public int FinishNum { get; private set; }
        /// <summary>
        /// 任务奖励数量
        /// </summary>
        public int MissionRewardCount { get; private set; }
        /// <summary>
        /// 任务奖励物品类型
        /// </summary>
        public List<int> RewardType { get; private set; }
        /// <summary>
        /// 任务奖励物品ID
        /// </summary>
        public List<int> RewardID { get; private set; }
        /// <summary>
        /// 任务奖励物品数量
        /// </summary>
        public List<int> RewardNumber { get; private set; }
        /// <summary>
        /// UI页面
        /// </summary>
        public string UIPage { get; private set; }

        /// <summary>
        /// 解析奖励信息
        /// </summary>
        /// <param name="str"></param>
        void InitReward(string str)
        {
            string[] rewards = str.Split(new char[] { '-', ';' }, System.StringSplitOptions.RemoveEmptyEntries);
            // A new group starts while i*8 is below the token count, so 8 tokens give one reward
            // and 16 give two. Tokens 3 to 7 of each group are not read, and a last group with
            // fewer than three tokens makes the indexing throw.
            for (int i = 0; i * 8 < rewards.Length; i++)
            {
                //奖励类型、ID、数量
                this.RewardType.Add(int.Parse(rewards[8 * i]));
                this.RewardID.Add(int.Parse(rewards[8 * i + 1]));
                this.RewardNumber.Add(int.Parse(rewards[8 * i + 2]));
                
                this.MissionRewardCount++;
            }
        }

        void InitChapterSection()
        {
            if (this.MissionDeepType == MissionCompleteEnum.PassSection)
            {
                if (MissionFinish == null || MissionFinish == string.Empty) return;
                string[] finishs = MissionFinish.Split(new char[] { '-', ';' }, System.StringSplitOptions.RemoveEmptyEntries);

                // Reads single digits at character positions 0, 2 and 4 of the second token. For
                // example, characters '2', '3', '5' there give difficulty 2, chapter 3, section 5,
                // and multi-digit values are not supported.
                var chs = finishs[1].ToCharArray();

                this.MissionDiffcult = int.Parse (chs[0].ToString()) ;
                this.MissionChapter = int.Parse(chs[2].ToString());
                this.MissionSection = int.Parse(chs[4].ToString());
            }
        }
    }
}
