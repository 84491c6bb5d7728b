// The PVC challenge: its big sections and their little sections from the config, the player's record, and a run's progress through the server.
using System;
using System.Collections.Generic;
using System.Data;
using Assets.Scripts.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Game.PVC
{
    /// <summary>
    /// A singleton holding the PVC config tables, the player's challenge record and one run's
    /// state. Server replies arrive through registered handlers, which update state and then raise
    /// ProcessHandler with one of the event names below.
    /// </summary>
    public class PVCManager : Singleton<PVCManager>
    {
        /// <summary>
        /// ProcessHandler payloads: PlayInPVC carries the enter result, PlayPassLittleSetion one
        /// section's rewards, PlayPassBigSetion all rewards of the run, PlayerReplayResult a
        /// ResultActionModel, and PlayPVCError the failed reply, which may be null.
        /// </summary>
        public readonly String PlayInPVC = "PlayInPVC";
        public readonly String PlayPassLittleSetion = "PlayPassLittleSetion";
        public readonly String PlayPassBigSetion = "PlayPassBigSetion";
        public readonly String PlayerReplayResult = "PlayerReplayResult";
        public readonly String PlayPVCError = "PlayPVCError";

        /// <summary>
        /// Listed best grade first; GetNowGradeReward builds its map in this order.
        /// </summary>
        private static readonly string[] Grades = { "SSS", "SS", "S", "A", "B", "C", "D" };
        private const string NotPassed = "尚未成功通关";

        //玩家记录
        private static int challengeCount;
        private static long highestScore;
        private static int maxSectionId;
        private static int maxSectionTime;

        /// <summary>
        /// Loaded once in Initialize; grades is sorted by MaxTime ascending, which GradeOf depends
        /// on.
        /// </summary>
        private DataTable bigSections;
        private DataTable sections;
        private DataTable rewards;
        private DataTable grades;

        /// <summary>
        /// bigIndex is a row position in bigSections, not a big-section Id; BigId converts one to
        /// the other.
        /// </summary>
        private int bigIndex;
        private int littleSectionId;
        /// <summary>
        /// Saved by PassLittleSetion so HandlePassPVC knows which section the reply is for and
        /// whether its boss jump applies.
        /// </summary>
        private int oldSectionId;
        private bool oldCanJump;
        /// <summary>
        /// Total seconds of the run so far, summed over its little sections; it decides both the
        /// grade and the record.
        /// </summary>
        private int leijiTime;
        private int killNum;
        private int replayCount;
        private int bigExp;
        private int totalCoin;
        private bool breakRecord;
        private List<MaterialsItem> nowLittleReward = new List<MaterialsItem>();

        public PVCLevelInfo CurrentLevel = new PVCLevelInfo();
        public Dictionary<int, List<Parameters>> AllRewardList = new Dictionary<int, List<Parameters>>();
        public PVC_RUNTIME_STATUS RuntimeStatus;

        public long HighestScore
        {
            get { return highestScore; }
        }

        public static void InitPlayerChanllengeData(ISFSObject data)
        {
            challengeCount = data.GetInt("cc");
            highestScore = data.GetLong("hs");
            maxSectionId = data.GetInt("ms");
            maxSectionTime = data.GetInt("mt");
        }

        /// <summary>
        /// Loads the four config tables and registers the three reply handlers; the Run methods
        /// below need both.
        /// </summary>
        protected override void Initialize()
        {
            var db = GameBaseDal.GetSqliteDatabase();
            bigSections = db.ExecuteQuery("select Id,Name,OpenLevel,CostPower,ReplayCount,ReplayCost from PVCBigSection order by Id;");
            sections = db.ExecuteQuery("select Id,BigId,BossTime,JumpId from PVCSection order by Id;");
            rewards = db.ExecuteQuery("select SectionId,Grade,MatType,MatId,MatNum,Quality from PVCReward;");
            grades = db.ExecuteQuery("select BigId,Grade,MaxTime from PVCGrade order by MaxTime;");
            NetSupplement.RegisterHandler("PlayerEnterIntoPVC", HandleEnterPVC);
            NetSupplement.RegisterHandler("PlayerPassPVC", HandlePassPVC);
            NetSupplement.RegisterHandler("PVCReplay", HandleReplay);
        }

        #region Config

        /// <summary>
        /// Returns null for an out-of-range index, so callers that index the result need a valid
        /// index.
        /// </summary>
        private DataRow BigRow(int index)
        {
            return index >= 0 && index < bigSections.Rows.Count ? bigSections.Rows[index] : null;
        }

        private int BigId(int index)
        {
            return Convert.ToInt32(BigRow(index)["Id"]);
        }

        /// <summary>
        /// A section Id carries its big-section Id in the hundreds: 305 / 100 = 3, so section 305
        /// belongs to the big section with Id 3. Returns -1 when no big section matches.
        /// </summary>
        private int BigIndexOfSection(int sectionId)
        {
            for (int i = 0; i < bigSections.Rows.Count; i++)
            {
                if (BigId(i) == sectionId / 100)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Rows come in Id order because the sections query sorts by Id; RedeyPlayPVC and
        /// HandlePassPVC take the first and the next section from this order.
        /// </summary>
        private List<DataRow> LittleRows(int index)
        {
            var re = new List<DataRow>();
            foreach (DataRow row in sections.Rows)
            {
                if (Convert.ToInt32(row["BigId"]) == BigId(index))
                {
                    re.Add(row);
                }
            }
            return re;
        }

        private DataRow SectionRow(int id)
        {
            foreach (DataRow row in sections.Rows)
            {
                if (Convert.ToInt32(row["Id"]) == id)
                {
                    return row;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on both SectionId and Grade. Per-section rewards use an empty Grade, while grade
        /// rewards are stored with the big-section Id in SectionId, which is how GetNowGradeReward
        /// and getGradeReward query them.
        /// </summary>
        private List<MaterialsItem> Rewards(int sectionId, string grade)
        {
            var re = new List<MaterialsItem>();
            foreach (DataRow row in rewards.Rows)
            {
                if (Convert.ToInt32(row["SectionId"]) == sectionId && Convert.ToString(row["Grade"]) == grade)
                {
                    re.Add(new MaterialsItem(Convert.ToInt32(row["MatId"]), Convert.ToInt32(row["MatType"]), Convert.ToInt32(row["MatNum"]), Convert.ToInt32(row["Quality"])));
                }
            }
            return re;
        }

        /// <summary>
        /// Takes the first row of this big section whose MaxTime is at least seconds. Because
        /// grades is sorted by MaxTime, rows S 300 and A 450 give A for 320 seconds; a time slower
        /// than every row gives D.
        /// </summary>
        private string GradeOf(int index, int seconds)
        {
            foreach (DataRow row in grades.Rows)
            {
                if (Convert.ToInt32(row["BigId"]) == BigId(index) && seconds <= Convert.ToInt32(row["MaxTime"]))
                {
                    return Convert.ToString(row["Grade"]);
                }
            }
            return "D";
        }

        public List<PVCConfigModel> GetBigPvcSetionInfo()
        {
            var re = new List<PVCConfigModel>();
            foreach (DataRow row in bigSections.Rows)
            {
                re.Add(new PVCConfigModel { name = Convert.ToString(row["Name"]), open_lv = Convert.ToInt32(row["OpenLevel"]) });
            }
            return re;
        }

        public int GetBigPvcSectionPower(int index)
        {
            return Convert.ToInt32(BigRow(index)["CostPower"]);
        }

        public int GetBigIdHasLittleNum()
        {
            return LittleRows(bigIndex).Count;
        }

        //Boss关:[限时, 跳至的关卡]
        public List<int> GetSectionInfoById(int id)
        {
            // Null marks an unknown section or one with a BossTime of zero or less, meaning it has
            // no boss.
            var row = SectionRow(id);
            if (row == null || Convert.ToInt32(row["BossTime"]) <= 0)
            {
                return null;
            }
            return new List<int> { Convert.ToInt32(row["BossTime"]), Convert.ToInt32(row["JumpId"]) };
        }

        public List<PVCRewardItemModel> GetLittlePvcSetionInfo()
        {
            var re = new List<PVCRewardItemModel>();
            foreach (var row in LittleRows(bigIndex))
            {
                var item = new PVCRewardItemModel();
                item.award_item.AddRange(Rewards(Convert.ToInt32(row["Id"]), string.Empty));
                re.Add(item);
            }
            return re;
        }

        public Dictionary<int, PVCRewardItemModel> GetSmallSectionBossData()
        {
            var re = new Dictionary<int, PVCRewardItemModel>();
            foreach (var row in LittleRows(bigIndex))
            {
                int id = Convert.ToInt32(row["Id"]);
                if (Convert.ToInt32(row["BossTime"]) > 0)
                {
                    var item = new PVCRewardItemModel();
                    item.award_item.AddRange(Rewards(id, string.Empty));
                    // Keyed by Id % 100, the section's number inside its big section, so section
                    // 305 is stored under key 5.
                    re.Add(id % 100, item);
                }
            }
            return re;
        }

        public Dictionary<int, List<MaterialsItem>> GetAllLittleReward()
        {
            var re = new Dictionary<int, List<MaterialsItem>>();
            foreach (var row in LittleRows(bigIndex))
            {
                int id = Convert.ToInt32(row["Id"]);
                re.Add(id, Rewards(id, string.Empty));
            }
            return re;
        }

        public Dictionary<string, List<MaterialsItem>> GetNowGradeReward(int index)
        {
            var re = new Dictionary<string, List<MaterialsItem>>();
            foreach (var grade in Grades)
            {
                re.Add(grade, Rewards(BigId(index), grade));
            }
            return re;
        }

        public string GetGradeNameByTime(int seconds)
        {
            return GradeOf(bigIndex, seconds);
        }

        #endregion

        #region Player

        public int GetPlayerChallengeCount()
        {
            return challengeCount;
        }

        //难度开放:等级够且通关了上一难度
        public bool CheckLevelLock(int index)
        {
            // Level is checked first. After that, index 0 is open, and a higher index needs the
            // record's big section to be at least the one before it, so a record in index 1
            // unlocks index 2.
            if (PlayerGameDataInfoBll.GetPlayerInfo().UserLevel < Convert.ToInt32(BigRow(index)["OpenLevel"]))
            {
                return false;
            }
            return index == 0 || (maxSectionId > 0 && BigIndexOfSection(maxSectionId) >= index - 1);
        }

        public string GetPlayerMaxSectionName()
        {
            if (maxSectionId == 0)
            {
                return string.Empty;
            }
            return Convert.ToString(BigRow(BigIndexOfSection(maxSectionId))["Name"]);
        }

        public string GetPlayerMaxSectionGrade()
        {
            if (maxSectionId == 0)
            {
                return string.Empty;
            }
            return GradeOf(BigIndexOfSection(maxSectionId), maxSectionTime);
        }

        public string GetPlayerMaxSectionTime()
        {
            return maxSectionId == 0 ? NotPassed : maxSectionTime.ToString();
        }

        public bool CheckPVCSectionEnoughBattery()
        {
            return PlayerGameDataInfoBll.GetPlayerInfo().Battery >= GetBigPvcSectionPower(bigIndex);
        }

        public ResultActionModel CanEnterChallenge(int index)
        {
            var re = new ResultActionModel();
            // Checks run in this order and only the first failure is reported: unlock, daily
            // count, then battery.
            if (!CheckLevelLock(index))
            {
                re.SetErrorMsg("该难度尚未解锁");
            }
            else if (challengeCount <= 0)
            {
                re.SetErrorMsg("今日挑战次数已用完");
            }
            else if (PlayerGameDataInfoBll.GetPlayerInfo().Battery < GetBigPvcSectionPower(index))
            {
                re.SetErrorMsg("体力不足");
            }
            else
            {
                re.IsSuccess = true;
            }
            return re;
        }

        #endregion

        #region Run

        public void ChangeRuntimeStatus(PVC_RUNTIME_STATUS status)
        {
            RuntimeStatus = status;
        }

        //准备挑战一个难度:从第一小关开始
        public void RedeyPlayPVC(int index)
        {
            bigIndex = index;
            // Starts at the lowest-Id little section, so the big section needs at least one
            // PVCSection row; Level counts little sections from 1.
            littleSectionId = Convert.ToInt32(LittleRows(index)[0]["Id"]);
            leijiTime = 0;
            bigExp = 0;
            totalCoin = 0;
            breakRecord = false;
            CurrentLevel = new PVCLevelInfo();
            CurrentLevel.Level = 1;
            AllRewardList.Clear();
        }

        public void EnterChallenge(int index)
        {
            RedeyPlayPVC(index);
            // State is reset before the request so that HandleEnterPVC reads the chosen bigIndex.
            NetMessageHandle.Instance.RequestPlayerEnterIntoPVC(BigId(index));
        }

        private void HandleEnterPVC(Object parameter)
        {
            var message = parameter as ISFSObject;
            // A reply that is not an ISFSObject counts as a failure.
            bool success = message != null && message.GetBool("success");
            if (success)
            {
                // On success, battery, daily count and replay budget are updated locally;
                // ProcessHandler fires for both outcomes.
                PlayerGameDataInfoBll.DeductPlayerBattery(GetBigPvcSectionPower(bigIndex));
                challengeCount--;
                replayCount = Convert.ToInt32(BigRow(bigIndex)["ReplayCount"]);
                ChangeRuntimeStatus(PVC_RUNTIME_STATUS.BATTLE);
            }
            ProcessHandler(PlayInPVC, success);
        }

        public int GetLittleSectionId()
        {
            return littleSectionId;
        }

        public int GetLeijiTime()
        {
            return leijiTime;
        }

        public void SetPlayerKillNum(int num)
        {
            killNum = num;
        }

        //上报通过当前小关,返回是否发出了请求
        public bool PassLittleSetion(int time)
        {
            // While the network is blocked, nothing changes and false tells the caller that no
            // request went out.
            if (NetSupplement.Blocked)
            {
                return false;
            }
            oldSectionId = littleSectionId;
            var row = SectionRow(oldSectionId);
            // The boss jump is earned only on a boss section finished within its BossTime: with
            // BossTime 60, 45 seconds earns it and 70 does not.
            oldCanJump = Convert.ToInt32(row["BossTime"]) > 0 && time <= Convert.ToInt32(row["BossTime"]);
            // Time is added now, before the server answers.
            leijiTime += time;
            NetMessageHandle.Instance.RequestPlayerPassPVC(oldSectionId, time, killNum);
            return true;
        }

        private void HandlePassPVC(Object parameter)
        {
            var message = parameter as ISFSObject;
            if (message == null || !message.GetBool("success"))
            {
                // The raw reply goes out with the error event, and littleSectionId stays where it
                // was.
                ProcessHandler(PlayPVCError, message);
                return;
            }

            // Each reward in the reply goes into nowLittleReward for this section and, as
            // Parameters, into AllRewardList under the current level, replacing any list already
            // stored there.
            nowLittleReward = new List<MaterialsItem>();
            var list = new List<Parameters>();
            var array = message.GetSFSArray("rm");
            for (int i = 0; array != null && i < array.Size(); i++)
            {
                var item = array.GetSFSObject(i);
                nowLittleReward.Add(new MaterialsItem(item.GetInt("mId"), item.GetInt("mtId"), item.GetInt("num")));
                var reward = new Parameters();
                reward.PutInt("matType", item.GetInt("mtId"));
                reward.PutInt("matId", item.GetInt("mId"));
                reward.PutInt("matCount", item.GetInt("num"));
                list.Add(reward);
            }
            AllRewardList[CurrentLevel.Level] = list;
            bigExp += message.GetInt("exp");
            totalCoin += message.GetInt("coin");

            var littles = LittleRows(bigIndex);
            // A jump goes to JumpId. With no jump, or a JumpId of 0, the next section is the one
            // after oldSectionId in Id order; 0 there means the big section is finished.
            int next = oldCanJump ? Convert.ToInt32(SectionRow(oldSectionId)["JumpId"]) : 0;
            if (next == 0)
            {
                int at = littles.FindIndex(r => Convert.ToInt32(r["Id"]) == oldSectionId);
                next = at + 1 < littles.Count ? Convert.ToInt32(littles[at + 1]["Id"]) : 0;
            }

            if (next == 0)
            {
                int recordIndex = BigIndexOfSection(maxSectionId);
                // A clear beats the record when it is in a later big section, or in the same one
                // with less total time. With no record, BigIndexOfSection returns -1 unless some
                // big section has Id 0, so a first clear then counts.
                breakRecord = recordIndex < bigIndex || (recordIndex == bigIndex && leijiTime < maxSectionTime);
                if (breakRecord)
                {
                    maxSectionId = oldSectionId;
                    maxSectionTime = leijiTime;
                }
                // Flattens every level's rewards into one list for the final result event.
                var all = new List<MaterialsItem>();
                foreach (var rewardList in AllRewardList.Values)
                {
                    foreach (var reward in rewardList)
                    {
                        all.Add(new MaterialsItem(reward.GetInt("matId"), reward.GetInt("matType"), reward.GetInt("matCount")));
                    }
                }
                ChangeRuntimeStatus(PVC_RUNTIME_STATUS.BATTLE_RESULT);
                ProcessHandler(PlayPassBigSetion, all);
                return;
            }

            littleSectionId = next;
            // Level becomes the 1-based position of the next section, so a jump can skip level
            // numbers.
            CurrentLevel.Level = littles.FindIndex(r => Convert.ToInt32(r["Id"]) == next) + 1;
            ProcessHandler(PlayPassLittleSetion, nowLittleReward);
        }

        public int GetOldSectionId()
        {
            return oldSectionId;
        }

        public bool GetOldSectionCanJump()
        {
            return oldCanJump;
        }

        public bool LastSectionIsBossSection()
        {
            return GetSectionInfoById(oldSectionId) != null;
        }

        public List<MaterialsItem> GetNowLittleReward()
        {
            return nowLittleReward;
        }

        public List<MaterialsItem> getGradeReward()
        {
            // The grade reward for the whole run, graded by its total time in the current big
            // section.
            return Rewards(BigId(bigIndex), GetGradeNameByTime(leijiTime));
        }

        public bool GetIsBreadkRecord()
        {
            return breakRecord;
        }

        public int GetBigSectionExp()
        {
            return bigExp;
        }

        public int GetSmallSectionTotalCoin()
        {
            return totalCoin;
        }

        public int GetPlayerNowReplayCount()
        {
            return replayCount;
        }

        public int GetReplayNeedMoney()
        {
            return Convert.ToInt32(BigRow(bigIndex)["ReplayCost"]);
        }

        public void PlayerReplay()
        {
            NetMessageHandle.Instance.RequestPVCReplay();
        }

        private void HandleReplay(Object parameter)
        {
            var message = parameter as ISFSObject;
            var result = new ResultActionModel();
            result.IsSuccess = message != null && message.GetBool("success");
            if (result.IsSuccess)
            {
                // The cost is read from the current big section and removed locally only after the
                // server confirms.
                PlayerResourceBll.RemovePlayerResource(ResourceTypeEnum.HardMoney, GetReplayNeedMoney());
                replayCount--;
            }
            else
            {
                result.SetErrorMsg("复活失败");
            }
            ProcessHandler(PlayerReplayResult, result);
        }

        #endregion
    }
}
