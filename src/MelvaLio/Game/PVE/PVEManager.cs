/*
 * Keeps the player's current PVE position (chapter, section, special flag, hard level) and answers
 * questions about chapter and section configuration and the player's section records. It checks
 * whether a section may be entered, mopped up, or have its challenge count bought, and sends those
 * requests through NetMessageHandle. The handlers registered in Initialize apply the local effects
 * when the server answers: challenge counts, battery, experience, money and rewards. They then
 * notify listeners through ProcessHandler. The entry and mop-up methods call SetCurrentSection
 * before sending, because the enter and mop-up handlers find the record to update from the Current
 * fields. PassPVESection leaves its result in lastPveRecordModel, and MopUpPVESection and
 * BuyBuffer stash values in handlerParameters, for their handlers to read.
 */
using System.Collections.Generic;
using System;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.InGame.Data;
using Object = System.Object;

namespace MelvaLio.Game.PVE
{
    public class PVEManager : Singleton<PVEManager>
    {
        /// <summary>
        /// Filled only by EnterPVESectionHandler, which clears it and adds at most one reward entry
        /// per response; exposed read-only through RandomRewardList.
        /// </summary>
        protected List<Parameters> currentRandomRewardList = new List<Parameters>();
        /// <summary>
        /// Created in Initialize, so RandomRewardDic is null before that. The enter handler stores
        /// its reward list under key 1. The mop-up handler stores one list per mop-up round under
        /// keys 0, 1, 2 and so on. Pass-over and mop-up processing grant these lists to the player.
        /// </summary>
        protected Dictionary<int, List<Parameters>> currentRandomRewardDic;

        /// <summary>
        /// Defaults to 1, and Initialize and InitMaxData raise a loaded 0 to 1. The enter and
        /// mop-up handlers read this together with CurrentSection, CurrentIsSpecail and
        /// CurrentHardLevel to locate the player record they change.
        /// </summary>
        public int CurrentChapter = 1;

        public int CurrentSection = 1;

        public int CurrentHardLevel = 1;

        /// <summary>
        /// Lazy cache filled by GetMaxChapterCountByHardlevel on its first call. Once it holds
        /// entries it is never rebuilt, so configuration loaded later is not reflected.
        /// </summary>
        public Dictionary<int, int> MaxChapterByHardlevelDic = new Dictionary<int, int>();

        public bool CurrentIsSpecail;

        /// <summary>
        /// Built by PassPVESection before the pass request is sent, and read by
        /// PlayerSectionPassOverResponse. While it is null, that handler reports failure.
        /// </summary>
        private PlayerPveRecordModel lastPveRecordModel;

        private void TestPassLevel(object oldData, DataMonitor nowData, string reson)
        {
        }

        private void TestMopup(object oldData, DataMonitor nowData, string reson)
        {
        }
        private void TestBuyChallengeNum(object oldData, DataMonitor nowData, string reson)
        {
        }
        private void TestBuyBuffer(object oldData, DataMonitor nowData, string reson)
        {
        }

        private void PrepareBuyProp(object oldData, DataMonitor nowData, string reson)
        {
        }

        private void BatteryCost(object oldData, DataMonitor nowData, string reson)
        {
        }

        public int CurrentIndex
        {
            // Position of the current section in its chapter's configuration list, or -1 when
            // absent. Hard level is not compared, so the first entry with a matching section and
            // special flag wins.
            get { return CalcSectionIndex(CurrentChapter, CurrentSection, CurrentIsSpecail); }
        }

        public List<Parameters> Store
        {
            // Shop entries from configuration. PrepareBuyProp picks an entry by material id and
            // count, and BuyBuffer picks the first entry of buffer type.
            get { return PveDataBll.Instance.PveStore; }
        }

        public List<Parameters> RandomRewardList
        {
            get { return currentRandomRewardList; }
        }

        public Dictionary<int, List<Parameters>> RandomRewardDic
        {
            get { return currentRandomRewardDic; }
        }

        #region Init

        protected void SetCurrentSection(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Only sets the fields; the request methods call this before sending so the later
            // response handlers update the matching record.
            CurrentChapter = chapter;
            CurrentHardLevel = hardLevel;
            CurrentIsSpecail = isSpecial;
            CurrentSection = section;
        }

        protected override void Initialize()
        {
            // Resets the position to the first normal section on the easiest level before anything
            // is loaded, so a failed load leaves valid defaults.
            CurrentChapter = 1;
            CurrentSection = 1;
            CurrentIsSpecail = false;
            CurrentHardLevel = 1;
            currentRandomRewardDic = new Dictionary<int, List<Parameters>>();

            // PveDataBll is started before any query below, since GetMaxPVESection reads section
            // configuration through it.
            PveDataBll.Instance.Start();
            // The enter response is routed to EnterPVESectionTwoHandler, which fills
            // currentRandomRewardDic. EnterPVESectionHandler is not registered here.
            NetSupplement.RegisterHandler("PlayerEnterIntoSectionResponse", EnterPVESectionTwoHandler);
            NetSupplement.RegisterHandler("PlayerSectionPassOverResponse", PlayerSectionPassOverResponse);
            NetSupplement.RegisterHandler("PlayerMopUpSectionResponse", PVEMopUpRandomRewardHandler);
            NetSupplement.RegisterHandler("PlayerBuyPveSectioPlayableResponse", PVEBuySectioPlayableHandler);
            NetSupplement.RegisterHandler("HandlePlayerSecitonPrepareBuyBufferRequest", PVEBuyBufferHandler);
            // With no player records, GetMaxPVESection returns chapter 1 and section 0, which the
            // zero checks below turn into section 1. A null result, when the section configuration
            // is not found, keeps the defaults set above.
            var maxPVESection = GetMaxPVESection();
            if (maxPVESection != null)
            {
                CurrentChapter = maxPVESection.GetInt("chapter");
                CurrentSection = maxPVESection.GetInt("section");
                CurrentIsSpecail = maxPVESection.GetBool("isSpecial");
                CurrentHardLevel = maxPVESection.GetInt("hardLevel");
            }

            // Zero is treated as unset for each field, so a missing or empty value falls back to 1
            // without touching the other fields.
            if (CurrentChapter == 0)
            {
                CurrentChapter = 1;
            }

            if (CurrentSection == 0)
            {
                CurrentSection = 1;
            }

            if (CurrentHardLevel == 0)
            {
                CurrentHardLevel = 1;
            }
        }

        //获取关卡数据
        public void InitMaxData()
        {
            // Same loading and zero fallback as in Initialize, but without resetting first. A null
            // result therefore leaves the previous current position unchanged.
            var maxPVESection = GetMaxPVESection();
            if (maxPVESection != null)
            {
                CurrentChapter = maxPVESection.GetInt("chapter");
                CurrentSection = maxPVESection.GetInt("section");
                CurrentIsSpecail = maxPVESection.GetBool("isSpecial");
                CurrentHardLevel = maxPVESection.GetInt("hardLevel");
            }

            if (CurrentChapter == 0)
            {
                CurrentChapter = 1;
            }

            if (CurrentSection == 0)
            {
                CurrentSection = 1;
            }

            if (CurrentHardLevel == 0)
            {
                CurrentHardLevel = 1;
            }
        }

        #endregion

        #region Query

        public int GetChapterCount()
        {
            // Number of entries in the chapter info dictionary, which GetNextSection and
            // GetNextLevel use as the highest chapter number.
            return PveDataBll.Instance.PveChapterInfoList.Count;
        }

        public int GetMaxChapterCountByHardlevel(int hardlevelid)
        {
            // Built once for hard levels 1 to 3. For each level it scans that level's sections and
            // keeps the largest "chapter" value. For example, chapters 1, 1, 2 and 3 give 3.
            // Entries without a "chapter" key are skipped, and a level with no sections maps to 0.
            if (MaxChapterByHardlevelDic.Count == 0)
            {
                for (int i = 1; i <= 3; i++)
                {
                    var sectionListbyhardlevel = PveDataBll.Instance.GetSectionInfoListByHardlevel(i);
                    int maxChapter = 0;
                    for (var j = 0; j < sectionListbyhardlevel.Count; j++)
                    {
                        if (sectionListbyhardlevel[j].ContainsKey("chapter"))
                        {
                            int chapter = sectionListbyhardlevel[j].GetInt("chapter");
                            if (chapter > maxChapter)
                            {
                                maxChapter = chapter;
                            }
                        }
                    }
                    MaxChapterByHardlevelDic.Add(i, maxChapter);
                }
            }

            // Hard levels outside the cached range, such as 0 or 4, return 0.
            if (MaxChapterByHardlevelDic.ContainsKey(hardlevelid))
            {
                return MaxChapterByHardlevelDic[hardlevelid];

            }
            return 0;
        }
        public Parameters GetChapterInfo(int chapter)
        {
            // Returns null both when the chapter dictionary is null and when the chapter key is
            // absent, so callers cannot tell the two cases apart.
            var dic = PveDataBll.Instance.PveChapterInfoList;
            if (dic != null)
            {
                if (dic.ContainsKey(chapter))
                {
                    return dic[chapter];
                }
            }

            return null;
        }

        public List<Parameters> GetAllChapterInfo()
        {
            // Copies the dictionary values into a new list, in the dictionary's enumeration order,
            // so callers may change the list without touching the configuration.
            List<Parameters> re = new List<Parameters>();
            var dic = PveDataBll.Instance.PveChapterInfoList;
            foreach(KeyValuePair<int,Parameters> kv in dic)
            {
                re.Add(kv.Value);
            }
            return re;
        }

        //获取章节中已获得星星数量
        public int GetPVEChapterDeliveredStar(int chapter,int hardlevel)
        {
            // Sums StarNum over all records that match both chapter and hard level. The special
            // flag is not compared, so special and normal sections of the chapter both count. No
            // records gives 0.
            int re = 0;
            var list = PlayerPveRecordBll.GetPlayerAllRecord();
            if (list != null)
            {
                foreach (var item in list)
                {
                    if (item.Chapters == chapter && (int)item.HardLevel == hardlevel)
                    {
                        re += item.StarNum;
                    }
                }
            }
            return re;
        }

        public int GetAllPVEChapterDeliveredStar()
        {
            // Total stars over every record on every level; IsSectionUnlock compares this against
            // "allStarLevelLimit".
            int re = 0;
            var list = PlayerPveRecordBll.GetPlayerAllRecord();
            if (list != null)
            {
                foreach (var item in list)
                {
                    re += item.StarNum;
                }
            }
            return re;
        }

        //获取章节中可获得星星数量
        public int GetPVEChapterStarCount(int chapter)
        {
            // Counts the PVE task entries whose Chapter matches, one per task; the hard level is
            // not considered. Null task data gives 0.
            int re = 0;
            var pveList = PveTaskBll.Instance.GetAllData();
            if (pveList != null)
            {
                foreach (var item in pveList)
                {
                    if (item.Chapter == chapter)
                    {
                        re++;
                    }
                }
            }
            return re;
        }

        public List<Parameters> GetPVESectionList(int chapter)
        {
            // The raw chapter list holds every hard level and both normal and special sections in
            // one list; other methods search it by index or filter it.
            return PveDataBll.Instance.GetSectionInfoList(chapter);
        }

        public List<Parameters> GetPVESectionList(int chapter, int hardlevel)
        {
            // Keeps only entries whose "hardLevel" equals the argument, in the chapter list's
            // order.
            var re = PveDataBll.Instance.GetSectionInfoList(chapter).FindAll(p => p.GetInt("hardLevel") == hardlevel);
            return re;
        }

        //获取关卡的详细内容
        public Parameters GetPVESectionInfo(int chapter, int section, bool isSpecial)
        {
            // Returns the first entry with a matching section and special flag. Hard level is not
            // compared, so in a chapter list holding several levels the earliest such entry is
            // returned.
            var sectioninfoList = PveDataBll.Instance.GetSectionInfoList(chapter);
            if (sectioninfoList != null)
            {
                foreach (var item in sectioninfoList)
                {
                    if (item.GetInt("section") == section && item.GetBool("isSpecial") == isSpecial)
                    {
                        return item;
                    }
                }
            }
            return null;
        }

        //获取关卡玩家简单信息
        public Parameters GetPVESectionRecord(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Copies the record's server id, stars, challenge count, bought count and completed
            // task ids into a new Parameters. Returns null when the player has never entered that
            // section on that level.
            var playerModel = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section, (PveSectionHardLevelEnum)hardLevel, isSpecial);
            if (playerModel != null)
            {
                var re = new Parameters();
                re.PutInt("sectionServerId", playerModel.SectionServerId);
                re.PutInt("starNum", playerModel.StarNum);
                re.PutInt("challengeNum", playerModel.ChallengeNum);
                re.PutInt("buyCount", playerModel.BuyCount);
                re.PutArray("taskList", playerModel.OverTaskIdList);
                return re;
            }

            return null;
        }

        public List<Parameters> GetPVEMissionInfo(int chapter, int section, bool isSpecial)
        {
            // Each task becomes a Parameters with "taskId" and "description". A null task list
            // gives null rather than an empty list.
            var taskList = PveTaskBll.Instance.GetPveSectionTaskInfo(chapter, section, isSpecial);
            if (taskList != null)
            {
                var re = new List<Parameters>();
                foreach (var item in taskList)
                {
                    var parameters = new Parameters();
                    parameters.PutInt("taskId", item.TaskId);
                    parameters.PutUtfString("description", item.Description);
                    re.Add(parameters);
                }
                return re;
            }
            return null;
        }

        public List<Parameters> GetPVESectionReward(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Reward configuration for one section and level, returned as PveDataBll provides it.
            var re = PveDataBll.Instance.GetSectionRewardList(chapter, section, isSpecial, hardLevel);
            return re;
        }

        //获取最后一次挑战的关卡
        public Parameters GetMaxSection()
        {
            // These defaults are overwritten when a record exists. Without a record the method
            // returns early, so the defaults themselves are not read afterwards.
            int chapter = 1;
            int section = 1;
            bool isSpecial = false;
            int hardLevel = 1;

            // Asks PlayerPveRecordBll for the player's maximum section record, which is not
            // necessarily the last record in the list that GetMaxPVESection uses.
            var maxSection = PlayerPveRecordBll.GetPlayerMaxSectionRecord();
            if (maxSection != null)
            {
                chapter = maxSection.Chapters;
                section = maxSection.Section;
                isSpecial = maxSection.IsSpecial;
                hardLevel = (int)maxSection.HardLevel;
            }
            else
            {
                // Without any record the result holds only chapter 1 and section 1, with no
                // "isSpecial" or "hardLevel" keys, unlike the normal result.
                var maxSectionParameters = new Parameters();
                maxSectionParameters.PutInt("chapter", 1);
                maxSectionParameters.PutInt("section", 1);
                Parameters laMaxSectionParameters = null;

                laMaxSectionParameters = new Parameters(maxSectionParameters);
                return laMaxSectionParameters;
            }

            Parameters sectioninfo = null;

            // The configuration entry is copied before "hardLevel" is added, so the shared
            // configuration object is not changed. Returns null if the record's section has no
            // configuration entry.
            var _sectioninfo = GetPVESectionInfo(chapter, section, isSpecial);
            if (_sectioninfo != null)
            {
                sectioninfo = new Parameters(_sectioninfo);
                sectioninfo.PutInt("hardLevel", hardLevel);
            }

            return sectioninfo;
        }

        public Parameters GetMaxSection(int hardlevelid, int chapterid)
        {
            // Same as the parameterless overload, but the maximum record is looked up within one
            // hard level and chapter. The chapter and level arguments only serve as starting
            // values, because they are overwritten when a record exists and ignored on the early
            // return.
            int chapter = chapterid;
            int hardLevel = hardlevelid;
            int section = 1;
            bool isSpecial = false;

            var maxSection = PlayerPveRecordBll.GetPlayerMaxSectionRecord(hardlevelid, chapterid);
            if (maxSection != null)
            {
                chapter = maxSection.Chapters;
                section = maxSection.Section;
                isSpecial = maxSection.IsSpecial;
                hardLevel = (int)maxSection.HardLevel;
            }
            else
            {
                // Without a record on this level and chapter, the fallback still reports chapter 1
                // and section 1, not the requested chapter.
                var maxSectionParameters = new Parameters();
                maxSectionParameters.PutInt("chapter", 1);
                maxSectionParameters.PutInt("section", 1);
                Parameters laMaxSectionParameters = null;

                laMaxSectionParameters = new Parameters(maxSectionParameters);
                return laMaxSectionParameters;
            }

            Parameters sectioninfo = null;

            // Copied so that adding "hardLevel" leaves the configuration entry untouched; null
            // when the configuration entry is missing.
            var _sectioninfo = GetPVESectionInfo(chapter, section, isSpecial);
            if (_sectioninfo != null)
            {
                sectioninfo = new Parameters(_sectioninfo);
                sectioninfo.PutInt("hardLevel", hardLevel);
            }

            return sectioninfo;
        }

        //获取下一个关卡
        public Parameters GetNextSection(int chapterid, int sectionid, bool isspecial, int hardlevel)
       {
            // Working copies start at the given section. chapterid_old and sectionid_old keep the
            // starting point for the case where the computed next section is still locked.
            int chapter = chapterid;
            int section = sectionid;
            bool isSpecial = isspecial;
            int hardLevel = hardlevel;
            int chapterid_old = chapterid;
            int sectionid_old = sectionid;
            //普通和特殊关卡只允许出现一个
            //没通关就判断普通关是否可以挑战，通关后判断特殊关是否已挑战过，然后切换

            var sectioninfoList = PveDataBll.Instance.GetSectionInfoList(chapterid);
            if (sectioninfoList != null)
            {
                var re = new Parameters();
                int findindex = 0;
                // Finds the list position of the given section on the given level. If nothing
                // matches, findindex stays 0 and the search continues as if the first entry had
                // matched.
                for (int i = 0; i < sectioninfoList.Count; i++)
                {
                    if (sectioninfoList[i].GetInt("section") == sectionid
                        && sectioninfoList[i].GetBool("isSpecial") == isspecial
                        && sectioninfoList[i].GetInt("hardLevel") == hardlevel)
                    {
                        findindex = i;
                        break;
                    }
                }

                if (findindex == sectioninfoList.Count)
                {
                    return null;
                }

                // End-of-chapter test, assuming the list holds three levels' sections. With 30
                // entries, Count/3-1 is 9. On hard level 1, index 9 gives 9/1 = 9, so the next
                // chapter is chosen. On hard level 2, index 19 gives 19/2 = 9 with integer
                // division, which also matches.
                if (findindex/hardlevel == sectioninfoList.Count/3-1)
                {
                    chapter = chapterid + 1;
                    // Moves to the first entry of the next chapter's list, taking its section and
                    // special flag; the hard level stays the one passed in.
                    if (chapter <= GetChapterCount())
                    {
                        var nextsectioninfoList = PveDataBll.Instance.GetSectionInfoList(chapter);
                        if (nextsectioninfoList != null && nextsectioninfoList.Count > 0)
                        {
                            section = nextsectioninfoList[0].GetInt("section");
                            isSpecial = nextsectioninfoList[0].GetBool("isSpecial");
                        }
                    }
                    else
                    {
                        // Past the last chapter, the given section itself is returned as the next
                        // one.
                        re.PutInt("chapter", chapterid);
                        re.PutInt("section", sectionid);
                        re.PutBool("isSpecial", isSpecial);
                        re.PutInt("hardLevel",hardLevel);
                        return re;
                    }
                }
                else
                {
                    // Otherwise the next list entry supplies the section and special flag. This
                    // relies on findindex + 1 being inside the list whenever the end-of-chapter
                    // test above is false.
                    section = sectioninfoList[findindex+1].GetInt("section");
                    isSpecial = sectioninfoList[findindex+1].GetBool("isSpecial");
                }
                // The candidate is returned only if it is unlocked. Otherwise the result falls
                // back to the starting chapter and section, so a caller may get back the section
                // it passed in.
                if (IsSectionUnlock(chapter, section, isSpecial, hardLevel) != null
                    && IsSectionUnlock(chapter, section, isSpecial, hardLevel).IsSuccess)
                {
                    re.PutInt("chapter", chapter);
                    re.PutInt("section", section);
                    re.PutBool("isSpecial", isSpecial);
                    re.PutInt("hardLevel", hardLevel);
                }
                else
                {
                    re.PutInt("chapter", chapterid_old);
                    re.PutInt("section", sectionid_old);
                    re.PutBool("isSpecial", isSpecial);
                    re.PutInt("hardLevel", hardLevel);
                }
               
                return re;
            }

            return null;
        }

        public int GetPVESectionCount(int hardlevel,int chapter)
        {
            // Counts the chapter's entries whose "hardLevel" matches.
            var re = GetPVESectionList(chapter, hardlevel);
            return re.Count;
        }
        //是否第一次进入PVE
        public bool IsFirstPlayGame()
        {
            // True when the record list is null or empty, that is, when no section has ever been
            // entered.
            var re = PlayerPveRecordBll.GetPlayerAllRecord();
            if (re == null || re.Count == 0)
            {
                return true;
            }

            return false;
        }

        //是否是默认
        public bool IsDPVEDfaultSection(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Chapter 1, section 1 on level 1 and not special is the starting section, which
            // IsSectionUnlock treats as open without any check.
            if (chapter == 1 && section == 1 && hardLevel == 1 && !isSpecial)
            {
                return true;
            }

            return false;
        }

        //获取关卡是否开启
        public ResultActionModel IsSectionUnlock(int chapter, int section, bool isSpecial, int hardLevel)
        {
            var re = new ResultActionModel();
            // The starting section succeeds immediately, before any configuration is read.
            if (IsDPVEDfaultSection(chapter, section, isSpecial, hardLevel))
            {
                re.IsSuccess = true;
                return re;
            }

            // From here the result stays a failure unless every prerequisite check below passes.
            re.IsSuccess = false;

            var sectionlimit = PveDataBll.Instance.GetSectionUnlock(chapter, section, isSpecial, hardLevel);
            // A section without unlock configuration stays locked, with no error code set.
            if (sectionlimit == null)
            {
                return re;
            }

            //检查关卡解锁
            var chapterlimit = sectionlimit.GetInt("chapterLimit");
            var sctionlimit = sectionlimit.GetInt("sectionLimit");
            var isspeciallimit = sectionlimit.GetInt("isSpecialLimit")==1;
            var hardlevellimit = sectionlimit.GetInt("hardLevelLimit");
            // The unlock entry names one prerequisite section, given by chapter, section, special
            // flag (stored as 1 for special) and level. The player's record of that section drives
            // the checks.
            var unlockrecord = PlayerPveRecordBll.GetPlayerPveRecordModel(chapterlimit, sctionlimit, (PveSectionHardLevelEnum)hardlevellimit, isspeciallimit);
            // Without a record of the prerequisite the section stays locked, with no error code.
            // With a record, stars on the prerequisite, player level and total stars are checked
            // in that order. For example, with starLevelLimit 2 and 3 stars, playerLevelLimit 10
            // and level 12, and allStarLevelLimit 25 and 30 stars, the section is unlocked.
            if (unlockrecord != null)
            {
                var playerdata = PlayerGameDataInfoBll.GetPlayerInfo();
                if (unlockrecord.StarNum < sectionlimit.GetInt("starLevelLimit"))
                {
                    re.IsSuccess = false;
                    re.ErrorCode = 16007;
                }
                else if (playerdata.UserLevel < sectionlimit.GetInt("playerLevelLimit"))
                {
                    re.IsSuccess = false;
                    re.ErrorCode = (int)PvEErrorEnum.KPvePlayerNotEnoughLevelErrorCode;
                    return re;
                }
                else if(GetAllPVEChapterDeliveredStar() < sectionlimit.GetInt("allStarLevelLimit"))
                {
                    re.IsSuccess = false;
                    re.ErrorCode = (int)PvEErrorEnum.KPveAllChapterNotEnoughStartErrorCode;
                    return re;
                }
                else
                {
                    re.IsSuccess = true;
                }
            }

            return re;
        }

        public PlayerPveRecordModel GetMaxLevel(int hardLevel)
        {
            // Keeps only records on the requested level, sorts them ascending with SortLevel, and
            // returns the last one, which has the highest chapter and then the highest section.
            var playerRecord = PlayerPveRecordBll.GetPlayerAllRecord();
            var _playerRecord = playerRecord.FindAll(p => (int)p.HardLevel == hardLevel);

            // No record on that level gives null.
            if (_playerRecord == null || _playerRecord.Count == 0)
            {
                return null;
            }

            _playerRecord.Sort(SortLevel);


            return _playerRecord[_playerRecord.Count - 1];
        }

        public int SortLevel(PlayerPveRecordModel mode1, PlayerPveRecordModel  mode2)
        {
            // Orders records by chapter and then by section. The special flag and hard level are
            // ignored, so records differing only in those compare equal and their order after
            // sorting is not fixed.
            if(mode1.Chapters > mode2.Chapters)
            {
                return 1;
            }
            else if(mode1.Chapters < mode2.Chapters)
            {
                return -1;
            }

            if (mode1.Section > mode2.Section)
            {
                return 1;
            }
            else if (mode1.Section < mode2.Section)
            {
                return -1;
            }

            return 0;
        }
        public Parameters GetPVESectionUnlock(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Unlock configuration for one section, as used by IsSectionUnlock; null when not
            // configured.
            return PveDataBll.Instance.GetSectionUnlock(chapter, section, isSpecial, hardLevel);
        }

        //获取最后一次通关的关卡
        public Parameters GetMaxPVESection()
        {
            // These defaults are overwritten when records exist; without records the method
            // returns early.
            int chapter = 1;
            int section = 1;
            bool isSpecial = false;
            int hardLevel = 1;

            var playerRecords = PlayerPveRecordBll.GetPlayerAllRecord();
            if (playerRecords != null&&playerRecords.Count >0)
            {
                // Takes the last record in the list order as the latest played section; no sorting
                // is applied here.
                var maxRecord = playerRecords[playerRecords.Count-1];
                chapter = maxRecord.Chapters;
                section = maxRecord.Section;
                isSpecial = maxRecord.IsSpecial;
                hardLevel = (int)maxRecord.HardLevel;
            }
            else
            {
				// With no records the result is chapter 1 and section 0. Initialize and
				// InitMaxData turn that section 0 into 1.
				var maxSectionParameters = new Parameters(); 
                maxSectionParameters.PutInt("chapter", 1);
                maxSectionParameters.PutInt("section", 0);
                Parameters laMaxSectionParameters = null;

                laMaxSectionParameters = new Parameters(maxSectionParameters);
                return laMaxSectionParameters;
            }

            Parameters sectioninfo = null;

            // Copied before "hardLevel" is added. Returns null when the record's section has no
            // configuration entry, and Initialize then keeps its defaults.
            var _sectioninfo = GetPVESectionInfo(chapter, section, isSpecial);
            if (_sectioninfo != null)
            {
                sectioninfo = new Parameters(_sectioninfo);
                sectioninfo.PutInt("hardLevel", hardLevel);
            }

            return sectioninfo;
        }

        //获取某个难度下的下一关
        public Parameters GetNextLevel(int hardlevel)
        {
            // Works like GetNextSection, but the starting section comes from the Current fields
            // and only the hard level is passed in.
            int chapter = CurrentChapter;
            int section = CurrentSection;
            bool isSpecial = CurrentIsSpecail;
            int hardLevel = hardlevel;
            int chapterid_old = CurrentChapter;
            int sectionid_old = CurrentSection;
            //普通和特殊关卡只允许出现一个
            //没通关就判断普通关是否可以挑战，通关后判断特殊关是否已挑战过，然后切换

            var sectioninfoList = PveDataBll.Instance.GetSectionInfoList(CurrentChapter);
            if (sectioninfoList != null)
            {
                var re = new Parameters();
                int findindex = 0;
                // If the current section is not found on this level, findindex stays 0 and the
                // first list entry is used as the starting point.
                for(int i=0;i< sectioninfoList.Count;i++)
                {
                    if (sectioninfoList[i].GetInt("section") == CurrentSection 
                        && sectioninfoList[i].GetBool("isSpecial") == CurrentIsSpecail
                        && sectioninfoList[i].GetInt("hardLevel") == hardlevel)
                    {
                        findindex = i;
                        break;
                    }
                }

                if (findindex == sectioninfoList.Count)
                {
                    return null;
                }

                // Same end-of-chapter test as in GetNextSection. For example, with 30 entries and
                // hard level 1, index 9 gives 9 == 30/3 - 1 and the next chapter is chosen.
                if (findindex / hardlevel == sectioninfoList.Count / 3 - 1)
                {
                    chapter = CurrentChapter + 1;
                    if (chapter <= GetChapterCount())
                    {
                        var nextsectioninfoList = PveDataBll.Instance.GetSectionInfoList(chapter);
                        if (nextsectioninfoList != null && nextsectioninfoList.Count > 0)
                        {
                            section = nextsectioninfoList[0].GetInt("section");
                            isSpecial = nextsectioninfoList[0].GetBool("isSpecial");
                        }
                    }
                    else
                    {
                        // Past the last chapter the current section is returned unchanged.
                        re.PutInt("chapter", CurrentChapter);
                        re.PutInt("section", CurrentSection);
                        re.PutBool("isSpecial", isSpecial);
                        re.PutInt("hardLevel", hardLevel);
                        return re;
                    }
                }
                else
                {
                    section = sectioninfoList[findindex + 1].GetInt("section");
                    isSpecial = sectioninfoList[findindex + 1].GetBool("isSpecial");
                }
                // A locked candidate makes the result fall back to the current chapter and
                // section.
                if (IsSectionUnlock(chapter, section, isSpecial, hardLevel) != null
                    && IsSectionUnlock(chapter, section, isSpecial, hardLevel).IsSuccess)
                {
                    re.PutInt("chapter", chapter);
                    re.PutInt("section", section);
                    re.PutBool("isSpecial", isSpecial);
                    re.PutInt("hardLevel", hardLevel);
                }
                else
                {
                    re.PutInt("chapter", chapterid_old);
                    re.PutInt("section", sectionid_old);
                    re.PutBool("isSpecial", isSpecial);
                    re.PutInt("hardLevel", hardLevel);
                }

                return re;
            }

            return null;
        }

        #region Handle

        public int CalcSectionIndex(int chapter, int section, bool isSpecial)
        {
            // Linear scan of the chapter list that returns the first match of section and special
            // flag regardless of hard level, or -1 when the chapter list is null or nothing
            // matches.
            var sectioninfoList = PveDataBll.Instance.GetSectionInfoList(chapter);
            if (sectioninfoList != null)
            {
                for (int i = 0; i < sectioninfoList.Count; i++)
                {
                    if (sectioninfoList[i].GetInt("section") == section
                        && sectioninfoList[i].GetBool("isSpecial") == isSpecial)
                    {
                        return i;
                    }
                }
            }

            return -1;
        }


        public ResultActionModel CanEnterPVESection(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // The result starts as a failure with no error code, so a locked section returns that
            // way.
            var re = new ResultActionModel();
            // 检查关卡是否解锁;
            if (IsSectionUnlock(chapter, section, isSpecial, hardLevel).IsSuccess)
            {
                var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section,
                    (PveSectionHardLevelEnum)hardLevel, isSpecial);
                // On the first entry a record with 0 stars and no tasks is created, so that the
                // enter response handler later finds a record to update. Only the battery for one
                // run is then checked.
                if (record == null)
                {
                    PlayerPveRecordBll.AddPlayerPveRecoed(chapter, section, (PveSectionHardLevelEnum)hardLevel,
                        isSpecial, 0, new List<int>());
                    record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section,
                        (PveSectionHardLevelEnum)hardLevel, isSpecial);
                    if (CheckPVESectionEnoughBattery(chapter, section, isSpecial, hardLevel, 1))
                    {
                        re.IsSuccess = true;
                    }
                    else
                    {
                        re.IsSuccess = false;
                        re.ErrorCode = (int)PvEErrorEnum.KPvePowerAssetsErrorCode;
                    }
                }
                else
                {
                    var playerdata = PlayerGameDataInfoBll.GetPlayerInfo();
                    var sectionlimit = PveDataBll.Instance.GetSectionLimit(chapter, section, isSpecial, hardLevel);
                    //次数
                    if (record.ChallengeNum >= sectionlimit.GetInt("challengeTimeLimit"))
                    {
                        re.IsSuccess = false;
                        re.ErrorCode = (int)PvEErrorEnum.KPvePlayTimeAssetsErrorCode;
                        return re;
                    }

                    // The battery must cover one run's "powerLimit"; the amount is taken later by
                    // the enter response handler.
                    if (playerdata.Battery >= sectionlimit.GetInt("powerLimit"))
                    {
                        re.IsSuccess = true;
                    }
                    else
                    {
                        re.IsSuccess = false;
                        re.ErrorCode = (int)PvEErrorEnum.KPvePowerAssetsErrorCode;
                    }
                }
            }

            return re;
        }

        public ResultActionModel CanEnterPVESectionWithFriend(int chapter, int section, bool isSpecial,
            int hardLevel,int frinedId)
        {
            // The friend id is not used for the checks, which are exactly those for a solo entry.
            ResultActionModel re = CanEnterPVESection(chapter,section,isSpecial,hardLevel);
            return re;
        }

        //次数是否足够
        public bool CheckPVESectionChallengeTimes(int chapter, int section, bool isSpecial, int hardLevel, int times)
        {
            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section, (PveSectionHardLevelEnum)hardLevel, isSpecial);
            var sectionlimit = PveDataBll.Instance.GetSectionLimit(chapter, section, isSpecial, hardLevel);
            // A missing record counts as not enough. Otherwise the planned runs must fit under the
            // limit. For example, 2 used plus 2 planned is 4, which exceeds a limit of 3 and
            // returns false.
            if (record == null || record.ChallengeNum + times > sectionlimit.GetInt("challengeTimeLimit"))
            {
                return false;
            }

            return true;
        }

        //电量是否足够
        public bool CheckPVESectionEnoughBattery(int chapter, int section, bool isSpecial, int hardLevel, int times)
        {
            var playerdata = PlayerGameDataInfoBll.GetPlayerInfo();
            var sectionlimit = PveDataBll.Instance.GetSectionLimit(chapter, section, isSpecial,
                hardLevel);
            // The battery must cover the cost of every run. For example, a powerLimit of 6 and 3
            // runs need at least 18.
            if (playerdata.Battery >= sectionlimit.GetInt("powerLimit") * times)
            {
                return true;
            }
            return false;
        }

        public Parameters GetPVESectionLimit(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Limit configuration for one section: challenge limit, power cost and experience and
            // money gains, as read elsewhere in this class.
            var sectionlimit = PveDataBll.Instance.GetSectionLimit(chapter, section, isSpecial, hardLevel);
            return sectionlimit;
        }

        public ResultActionModel IsPVESectionCanMopUp(int chapter, int section, bool isSpecial, int hardLevel, int times)
        {
            //检查关卡解锁
            var re = IsSectionUnlock(chapter, section, isSpecial, hardLevel);
            // The ResultActionModel from IsSectionUnlock is reused, so its error code passes
            // through on a locked section, and IsSuccess is reset to false below before the
            // further checks.
            if (!re.IsSuccess)
            {
                return re;
            }

            re.IsSuccess = false;

            //检查扫荡卷
            var moproupcardList = PlayerConsumeBll.GetConsumeListByType(ConsumeTypeEnum.Mopup_Card);
            // Only the first mop-up card entry is counted, and it must hold at least one card per
            // run.
            if (moproupcardList == null || moproupcardList.Count < 1 || moproupcardList[0].Number < times)
            {
                re.IsSuccess = false;
                re.ErrorCode = 12006; //扫荡卷不足
                return re;
            }

            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section, (PveSectionHardLevelEnum)hardLevel,
                isSpecial);
            // Mop-up needs an existing record, meaning the section was entered before.
            if (record == null)
            {
                re.IsSuccess = false;
                re.ErrorCode = 16001; //星不足
                return re;
            }

            //检查VIP扫荡
            var playerdata = PlayerGameDataInfoBll.GetPlayerInfo();
           
            // More than one run at once needs the VIP effect that VIPManager reports for id 6 at
            // the player's VIP level; a single run skips this check.
            if (times > 1 && !VIPManager.Instance.GetVIPEffectBoolByLevel(6, playerdata.UserVIPLevel))
            {
                re.IsSuccess = false;
                re.ErrorCode = (int)PvEErrorEnum.KPveVipErrorCode;
                return re;
            }

            // The minimum stars for mop-up come from SystemConfigBll, with one threshold for
            // players without VIP level and another for VIP levels above 0.
            if (playerdata.UserVIPLevel < 1 && record.StarNum < SystemConfigBll.Instance.PveSectionMopUpStarNumCommonUser)
            {
                re.IsSuccess = false;
                re.ErrorCode = (int)PvEErrorEnum.KPveNotEnoughMopUpStarErrorCode; //星不足
                return re;
            }

            if (playerdata.UserVIPLevel > 0 && record.StarNum < SystemConfigBll.Instance.PveSectionMopUpStarNumVipUser)
            {
                re.IsSuccess = false;
                re.ErrorCode = (int)PvEErrorEnum.KPveNotEnoughMopUpStarErrorCode; //星不足
                return re;
            }

            //检查次数
            if (record != null)
            {
                // The remaining checks are the challenge count and then the battery, each for the
                // full number of runs.
                if (!CheckPVESectionChallengeTimes(chapter, section, isSpecial, hardLevel, times))
                {
                    re.IsSuccess = false;
                    re.ErrorCode = (int)PvEErrorEnum.KPvePlayTimeAssetsErrorCode; //次数不足
                    return re;
                }

                //检查电量
                if (!CheckPVESectionEnoughBattery(chapter, section, isSpecial, hardLevel, times))
                {
                    re.IsSuccess = false;
                    re.ErrorCode = (int)PvEErrorEnum.KPvePowerAssetsErrorCode; //电量不足
                    return re;
                }
            }

            re.IsSuccess = true;
            return re;
        }

        public ResultActionModel IsCanMopUp(int chapter, int section, bool isSpecial, int hardLevel, int times)
        {
            //检查关卡解锁
            var re = IsSectionUnlock(chapter, section, isSpecial, hardLevel);
            if (!re.IsSuccess)
            {
                return re;
            }

            re.IsSuccess = false;

            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section, (PveSectionHardLevelEnum)hardLevel,
                isSpecial);
            if (record == null)
            {
                re.IsSuccess = false;
                re.ErrorCode = 16001; //星不足
                return re;
            }

            re.IsSuccess = true;
            return re;
        }

        public ResultActionModel CheckPVESectionMopUp(int chapter, int section, bool isSpecial, int hardLevel, int times)
        {
            // Runs the full mop-up checks first and returns their failure as it is, error code
            // included.
            var re = IsPVESectionCanMopUp(chapter, section, isSpecial, hardLevel, times);
            if (!re.IsSuccess)
            {
                return re;
            }

            re.IsSuccess = false;
            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section, (PveSectionHardLevelEnum)hardLevel,
                isSpecial);
            // Reads the same record again and repeats the challenge-count and battery checks for
            // the given number of runs.
            if (record != null)
            {
                //检查次数
                if (!CheckPVESectionChallengeTimes(chapter, section, isSpecial, hardLevel, times))
                {
                    re.ErrorCode = (int)PvEErrorEnum.KPvePlayTimeAssetsErrorCode; //次数不足
                }

                //检查电量
                if (!CheckPVESectionEnoughBattery(chapter, section, isSpecial, hardLevel, times))
                {
                    re.ErrorCode = (int)PvEErrorEnum.KPvePowerAssetsErrorCode; //电量不足
                }
                else
                {
                    re.IsSuccess = true;
                }
            }


            return re;
        }

        public bool EnterIntoPVESection(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // While NetSupplement reports blocked, no entry is attempted and nothing changes.
            if (NetSupplement.Blocked)
            {
                return false;
            }
            if (CanEnterPVESection(chapter, section, isSpecial, hardLevel).IsSuccess)
            {
                // The current section is set before the request, because EnterPVESectionTwoHandler
                // updates the record for the Current fields when the response arrives. The
                // challenge count and battery change only there.
                SetCurrentSection(chapter, section, isSpecial, hardLevel);
                NetMessageHandle.Instance.RequestPlayerEnterIntoSection(chapter, section, isSpecial, hardLevel);
                // The 0 passed here marks an entry, while PlayerSectionPassOverResponse passes 1
                // on a first clear.
                DataMonitorManager.Instance.RecordPVELevel(chapter, section, isSpecial, hardLevel, 0, String.Empty);
                return true;
            }

            return false;
        }

        public bool EnterIntoPVESectionWithFriend(int chapter, int section, bool isSpecial, int hardLevel,int friendId)
        {
            if (NetSupplement.Blocked)
            {
                return false;
            }
            if (CanEnterPVESection(chapter, section, isSpecial, hardLevel).IsSuccess)
            {
                // Unlike solo entry, the challenge count and battery are changed right here,
                // before the request is sent, rather than only in a response handler.
                SetCurrentSection(chapter, section, isSpecial, hardLevel);

                DataMonitorManager.Instance.RecordPVELevel(chapter, section, isSpecial, hardLevel, 0, String.Empty);

                //进入PVE本地计算挑战次数和电量
                var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section, (PveSectionHardLevelEnum)hardLevel,
                    isSpecial);
                var sectionlimit = PveDataBll.Instance.GetSectionLimit(chapter, section, isSpecial, hardLevel);
                // The record exists here because CanEnterPVESection creates one when it is
                // missing.
                record.ChallengeNum++;
                PlayerData.Instance.DecBattery(sectionlimit.GetInt("powerLimit"));

                NetMessageHandle.Instance.RequestPlayerEnterIntoSectionHaveFriend(chapter, section, isSpecial,
                    hardLevel,friendId);
                return true;
            }

            return false;
        }

        public bool PassPVESection(int chapter, int section, bool isSpecial, int hardLevel, List<int> taskIdList)
        {
            if (NetSupplement.Blocked)
            {
                return false;
            }
            // A pass with no completed tasks is refused, so every recorded pass carries at least
            // one star.
            if (taskIdList == null || taskIdList.Count == 0)
            {
                return false;
            }

            // The pass is prepared as a new model that PlayerSectionPassOverResponse applies once
            // the server confirms. Each completed task is one star, so 3 task ids give StarNum 3.
            lastPveRecordModel = new PlayerPveRecordModel();
            lastPveRecordModel.Chapters = chapter;
            lastPveRecordModel.Section = section;
            lastPveRecordModel.HardLevel = (PveSectionHardLevelEnum)hardLevel;
            lastPveRecordModel.IsSpecial = isSpecial;
            lastPveRecordModel.SectionServerId = MaterialsIdConvertUtils.BuildPveSectionId(chapter, section, isSpecial, hardLevel);
            lastPveRecordModel.ChallengeNum = 0;
            lastPveRecordModel.StarNum = taskIdList.Count;
            lastPveRecordModel.OverTaskIdList = new List<int>(taskIdList);

            NetMessageHandle.Instance.RequestPlayerSectionSuccessOver(chapter, section, isSpecial, hardLevel,
                taskIdList);
            return true;
        }

        public ResultActionModel MopUpPVESection(int chapter, int section, bool isSpecial, int hardLevel, int times)
        {
            if (NetSupplement.Blocked)
            {
                // Returns a newly constructed ResultActionModel, without any checks, while
                // NetSupplement is blocked.
                return new ResultActionModel(0);
            }
            var re = CheckPVESectionMopUp(chapter, section, isSpecial, hardLevel, times);
            if (!re.IsSuccess)
            {
                return re;
            }
            // The result is reset to failure until the card check below passes again.
            re.IsSuccess = false;
            //再次检查扫荡卷
            var moproupcardList = PlayerConsumeBll.GetConsumeListByType(ConsumeTypeEnum.Mopup_Card);
            // Cards are checked again right before the request, in the same way as in
            // IsPVESectionCanMopUp.
            if (moproupcardList == null || moproupcardList.Count < 1 || moproupcardList[0].Number < times)
            {
                re.ErrorCode = 12006; //扫荡卷不足
                return re;
            }

            // The current section and the run count are stored before the request, because
            // OnMopUpResponse reads both to charge cards, challenges and battery.
            SetCurrentSection(chapter, section, isSpecial, hardLevel);
            handlerParameters.Clear();
            handlerParameters.PutInt("times", times);

            NetMessageHandle.Instance.RequestPlayerMopUpSection(chapter, section, isSpecial, hardLevel, times);
            re.IsSuccess = true;
            return re;
        }

        public bool PrepareBuyProp(int chapter, int section, bool isSpecial, int hardLevel, int consumeId, int buyNum,int fightTpe)
        {
            // Returns false when the section has no configuration entry, when no shop entry
            // matches, or when the player cannot pay.
            var sectioninfo = GetPVESectionInfo(chapter, section, isSpecial);
            if (sectioninfo != null)
            {
                Parameters storeitem = null;
                foreach (var item in Store)
                {
                    // The shop entry must match both the material id and a stack size equal to
                    // buyNum.
                    if (item.GetInt("matId") == consumeId && item.GetInt("matCount") == buyNum)
                    {
                        storeitem = item;
                        break;
                    }
                }

                if (storeitem == null)
                {
                    return false;
                }

                // The price is the unit cost times buyNum. For example, a moneyCost of 20 and a
                // buyNum of 5 need 100 of the given money type.
                var needMoney = storeitem.GetInt("moneyCost") * buyNum;
                if (PlayerData.Instance.Check((ResourceTypeEnum)storeitem.GetInt("moneyType"), needMoney))
                {
                    // Money is taken and the items are added locally before the request is sent,
                    // so no response is needed for the local state.
                    PlayerData.Instance.Dec((ResourceTypeEnum)storeitem.GetInt("moneyType"), needMoney);

                    PlayerData.Instance.Add(MaterialsTypeEnum.Consumption, storeitem.GetInt("matId"),
                        storeitem.GetInt("matCount"));
                    Parameters consumeInfo =
                        PrimaryData.Instance.GetMaterialsInfo(MaterialsTypeEnum.Consumption, storeitem.GetInt("matId"));
                    if (consumeInfo != null)
                    {
                        string reson = String.Format("{0}-{1}",
                            PrimaryData.Instance.GetResourceName((ResourceTypeEnum) storeitem.GetInt("moneyType")),
                            consumeInfo.GetUtfString("name"));
                        // The difficulty label only names the analytics record. A hard level
                        // outside the three enum values keeps the first label.
                        string difficultyLevel = "普通";
                        switch (hardLevel)
                        {
                            case (int) PveSectionHardLevelEnum.KPveSectionHardLevelNormal:
                                difficultyLevel = "普通";
                                break;
                            case (int) PveSectionHardLevelEnum.KPveSectionHardLevelDifficult:
                                difficultyLevel = "困难";
                                break;
                            case (int) PveSectionHardLevelEnum.KPveSectionHardLevelEpic:
                                difficultyLevel = "噩梦";
                                break;
                        }
                        // Only the two money types shown are logged, each with the unit cost and
                        // the stack size. Any other money type is paid but not logged.
                        switch ((ResourceTypeEnum) storeitem.GetInt("moneyType"))
                        {

                            case ResourceTypeEnum.HardMoney:
                                DataMonitorManager.Instance.RecordJewelPurchase("消耗品",
                                    String.Format("购买{0}", consumeInfo.GetUtfString("name")),
                                    storeitem.GetInt("moneyCost"), storeitem.GetInt("matCount"),
                                    String.Format("{0} PVE {1}-{2} ", difficultyLevel, chapter, section));
                                break;
                            case ResourceTypeEnum.SoftMoney:
                                DataMonitorManager.Instance.RecordGoldPurchase("消耗品",
                                    String.Format("购买{0}", consumeInfo.GetUtfString("name")),
                                    storeitem.GetInt("moneyCost"), storeitem.GetInt("matCount"),
                                    String.Format("{0} PVE {1}-{2} ", difficultyLevel, chapter, section));
                                break;
                        }
                    }
                    NetMessageHandle.Instance.RequestPlayerSectionPrepareBuyProp(chapter, section, isSpecial, hardLevel,
                        consumeId, buyNum, fightTpe);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 使用消耗道具
        /// </summary>
        /// <returns><c>true</c>, if prop was used, <c>false</c> otherwise.</returns>
        /// <param name="consumeId">Consume identifier.</param>
        /// <param name="count">Count.</param>
        /// <param name="type">在大厅0，PVC战斗中1，PVE战斗中2</param>
        public bool UseProp(int consumeId, int count, MainGameMode type)
        {
            // The item is removed locally by adding a negative count before the mode is looked at.
            var playerPropCount = PlayerData.Instance.Get(MaterialsTypeEnum.Consumption, consumeId);
            if (playerPropCount >= count)
            {
                PlayerData.Instance.Add(MaterialsTypeEnum.Consumption, consumeId, -count);
                Parameters consumeInfo = PrimaryData.Instance.GetMaterialsInfo(MaterialsTypeEnum.Consumption, consumeId);
                // PVC sends 2 and PVE sends 1 as the last request argument. Any other mode returns
                // false after the item has already been removed.
                switch (type)
                {
                    case MainGameMode.PVC:
                        if (consumeInfo != null)
                        {
                            DataMonitorManager.Instance.RecordConsume(consumeInfo.GetUtfString("name"), count,
                                String.Format("PVC {0}-{1}", CurrentChapter, CurrentSection));
                        }
                        NetMessageHandle.Instance.RequestPlayerInSectionFightUseConsume(consumeId, count, 2);
                        return true;
                    case MainGameMode.PVE:
                        if (consumeInfo != null)
                        {
                            DataMonitorManager.Instance.RecordConsume(consumeInfo.GetUtfString("name"), count,
                            String.Format("PVE {0}-{1}", CurrentChapter, CurrentSection));
                        }
                        NetMessageHandle.Instance.RequestPlayerInSectionFightUseConsume(consumeId, count, 1);
                        return true;
                }
            }

            return false;
        }

        public int GetMaxPurchasePlayableTimes(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // The limit depends only on VIP level and hard level; chapter, section and special
            // flag are not used.
            int re = SimpleDataConfigBll.Instance.GetUserCanBuyPveChallengeNum(PlayerData.Instance.BaseData.UserVIPLevel, hardLevel);

          
            return re;
        }

        public int GetPurchasedPlayableTimes(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Bought extra runs for the section on that level, or 0 when the section has never
            // been entered.
            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section, (PveSectionHardLevelEnum)hardLevel, isSpecial);
            if (record == null)
            {
                return 0;
            }

            return record.BuyCount;
        }
        public ResultActionModel CheckPlayerCanBuyPVESectionPlayable(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Checks run in order: the record exists, at least one run has been used, the limit
            // configuration exists, all runs are used up, and fewer than the VIP maximum have been
            // bought. For example, with a limit of 3, 3 runs used, 1 bought and a maximum of 2,
            // buying is allowed.
            var re = new ResultActionModel();
            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section, (PveSectionHardLevelEnum)hardLevel, isSpecial);
            re.IsSuccess = false;
            if (record == null)
            {
                re.ErrorCode = (int)PvEErrorEnum.KPveNotFoundPlayerInfoErrorCode;
                return re;
            }

            if (record.ChallengeNum <= 0)
            {
                re.ErrorCode = (int)PvEErrorEnum.KPvePlayerRemainChallengeNumInsufficientErrorCode;
                return re;
            }
            var sectionlimit = PveDataBll.Instance.GetSectionLimit(chapter, section, isSpecial, hardLevel);
            if (sectionlimit == null)
            {
                re.ErrorCode = (int)PvEErrorEnum.KPveNotFoundSectionLimitErrorCode;
                return re;
            }

            if (record.ChallengeNum < sectionlimit.GetInt("challengeTimeLimit"))
            {
                
                re.ErrorCode = (int)PvEErrorEnum.KPvePlayerChallengeNumNotFullErrorCode;
                return re;
            }

            int maxbuynum = SimpleDataConfigBll.Instance.GetUserCanBuyPveChallengeNum(PlayerData.Instance.BaseData.UserVIPLevel, hardLevel);
            if (record.BuyCount >= maxbuynum)
            {
                re.ErrorCode = (int)PvEErrorEnum.KPveBuyTimeMaxErrorCode;
                return re;
            }

            re.IsSuccess = true;
            return re;
        }

        public ResultActionModel BuyPVESectionPlayableNumbers(int chapter, int section, bool isSpecial, int hardLevel)
        {
            var re = CheckPlayerCanBuyPVESectionPlayable(chapter, section, isSpecial, hardLevel);
            if (!re.IsSuccess)
            {
                return re;
            };

            // The result is reset to failure until payment succeeds.
            re.IsSuccess = false;

            var cost = SimpleDataConfigBll.Instance.GetUserBuyPveChallengeNumCost(PlayerData.Instance.BaseData.UserVIPLevel, hardLevel);
            if (cost == null)
            {
                re.ErrorCode = 12001;
                return re;
            }
            // Every cost entry is checked before any is paid, so a shortfall in one resource
            // leaves all resources untouched.
            foreach (var c in cost)
            {
                var resourcetype = c.GetInt("resourceid");
                var resourcenum = c.GetInt("resourcenum");
                if (!PlayerData.Instance.Check((ResourceTypeEnum)resourcetype, resourcenum))
                {
                    re.ErrorCode = 12001;
                    return re;
                }
            }


            // Each resource is deducted and, for the two money types, logged with its amount and a
            // count of 1.
            foreach (var c in cost)
            {
                var resourcetype = c.GetInt("resourceid");
                var resourcenum = c.GetInt("resourcenum");
                PlayerData.Instance.Dec((ResourceTypeEnum)resourcetype, resourcenum);
                switch ((ResourceTypeEnum)resourcetype)
                {
                    case ResourceTypeEnum.HardMoney:
                        DataMonitorManager.Instance.RecordJewelPurchase("关卡",
                            String.Format("购买{0}-{1}次数", chapter, section), resourcenum, 1, "PVE界面");
                        break;
                    case ResourceTypeEnum.SoftMoney:
                        DataMonitorManager.Instance.RecordGoldPurchase("关卡",
                            String.Format("购买{0}-{1}次数", chapter, section), resourcenum, 1, "PVE界面");
                        break;
                }
            }
            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(chapter, section,
               (PveSectionHardLevelEnum)hardLevel, isSpecial);
            // Buying restores the full challenge count by setting used runs back to 0, and adds
            // one to the bought count, locally before the request.
            record.ChallengeNum = 0;
            record.BuyCount++;

            DataMonitorManager.Instance.Record("Pve.section.buyChallengeNum", record.BuyCount, String.Empty);

            NetMessageHandle.Instance.RequestPlayerBuyPveSectionChallengeNum(chapter, section, isSpecial, hardLevel);

            re.IsSuccess = true;
            return re;
        }

        public bool BuyBuffer(int chapter, int section, bool isSpecial, int hardType, MainGameMode sectionType)
        {
            if (NetSupplement.Blocked)
            {
                return false;
            }
            int chapter_temp = 0;
            // A chapter or section of 0 is replaced by 1 for both the configuration lookup and the
            // request.
            if (chapter == 0)
            {
                chapter_temp = 1;
            }
            else
            {
                chapter_temp = chapter;
            }

            int section_temp = 0;
            if (section == 0)
            {
                section_temp = 1;
            }
            else
            {
                section_temp = section;
            }
            var sectioninfo = GetPVESectionInfo(chapter_temp, section_temp, isSpecial);
            if (sectioninfo == null)
            {
                return false;
            }

            //检查是否可以买，检查buffer的价格，检查钱够不够
            Parameters buffer = null;
            // The first shop entry of buffer material type is the buffer offered.
            foreach (var item in Store)
            {
                if (item.GetInt("matType") == (int)MaterialsTypeEnum.Buffer)
                {
                    buffer = item;
                    break;
                }
            }

            if (buffer == null)
            {
                return false;
            }

            //检查钱是否够
            if (PlayerData.Instance.Get((ResourceTypeEnum)buffer.GetInt("moneyType")) < buffer.GetInt("moneyCost"))
            {
                return false;
            }

            int _sectionType = (int)sectionType;
            // The game mode number doubles as the buffer id. A random property of 0 means nothing
            // can be rolled, so nothing is bought.
            int bufferProp = PlayerData.Instance.GetRandomBufferProp(_sectionType);
            if (bufferProp == 0)
            {
                return false;
            }

            // Shop entry, buffer id and property are stashed so that PVEBuyBufferHandler can
            // charge and apply the same values.
            handlerParameters.Clear();
            handlerParameters.PutParameters("goods", buffer);
            handlerParameters.PutInt("bufferId", _sectionType);
            handlerParameters.PutInt("bufferProp", bufferProp);
            NetMessageHandle.Instance.RequestPlayerSectionPrepareBuyBuffer(chapter_temp, section_temp, (int)sectionType,
                isSpecial, hardType, _sectionType, bufferProp.ToString());

            return true;
        }
        #endregion

        #endregion

        #region Handler

        public void EnterPVESectionHandler(Object parameter)
        {
            // The parameter is cast directly, so a value that is not an ISFSObject throws here.
            var enterPVEResultMessageObject = (ISFSObject)parameter;

            currentRandomRewardList.Clear();
            var randomReward = ISFSObjectCovertToModel.ConvertSectionRandomReward(enterPVEResultMessageObject);
            // The reward is kept only when marked valid, so listeners may receive an empty list.
            if (randomReward.GetBool("valid"))
            {
                currentRandomRewardList.Add(randomReward);
            }

            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(CurrentChapter, CurrentSection,
                (PveSectionHardLevelEnum)CurrentHardLevel, CurrentIsSpecail);
            var sectionlimit = PveDataBll.Instance.GetSectionLimit(CurrentChapter, CurrentSection, CurrentIsSpecail,
                CurrentHardLevel);
            // The run is charged for the Current fields, which the entry method set before the
            // request.
            record.ChallengeNum++;
            PlayerData.Instance.DecBattery(sectionlimit.GetInt("powerLimit"));

            DataMonitorManager.Instance.Reson = String.Empty;
            DataMonitorManager.Instance.RecordIncrment("Pve.section.batteryCost", sectionlimit.GetInt("powerLimit"));

            this.ProcessHandler("OnEnterPVESectionResponse", currentRandomRewardList);
        }

        public void EnterPVESectionTwoHandler(Object parameter)
        {          
            // Cleared first, so a failed response leaves no old rewards behind for the pass-over
            // handler to grant.
            currentRandomRewardDic.Clear();
            ResultActionDataModel<Dictionary<int, List<Parameters>>> enterPVEResultMessageObject = new ResultActionDataModel<Dictionary<int, List<Parameters>>>();
            ISFSObject pISFSObject = parameter as ISFSObject;
            // A missing or failed response notifies listeners with IsSuccess false and leaves
            // challenges and battery unchanged.
            if (pISFSObject == null)
            {
                enterPVEResultMessageObject.IsSuccess = false;
                this.ProcessHandler("OnEnterPVESectionTwoResponse", enterPVEResultMessageObject);
                return;
            }
            bool success = pISFSObject.GetBool("success");
            if (success == false)
            {
                enterPVEResultMessageObject.IsSuccess = false;
                this.ProcessHandler("OnEnterPVESectionTwoResponse", enterPVEResultMessageObject);
                return;
            }

            var isfsArry = pISFSObject.GetSFSArray("rm");
            Parameters reword = null;
            List<Parameters> levelList = new List<Parameters>();
            if (isfsArry != null)
            {
                // Each element of "rm" becomes a reward with its section, material type, id, count
                // and position; a "sectionType" of 1 marks a special section.
                for (int i = 0; i < isfsArry.Size(); i++)
                {
                    reword = new Parameters();
                    reword.PutInt("sectionid", isfsArry.GetSFSObject(i).GetInt("sId"));
                    reword.PutInt("matType", isfsArry.GetSFSObject(i).GetInt("mtId"));
                    reword.PutInt("matId", isfsArry.GetSFSObject(i).GetInt("mId"));
                    reword.PutInt("matCount", isfsArry.GetSFSObject(i).GetInt("num"));
                    reword.PutInt("chapter", isfsArry.GetSFSObject(i).GetInt("chapters"));
                    reword.PutInt("section", isfsArry.GetSFSObject(i).GetInt("section"));
                    reword.PutBool("isSpecial", isfsArry.GetSFSObject(i).GetInt("sectionType") == 1);
                    reword.PutInt("hardLevel", isfsArry.GetSFSObject(i).GetInt("hardType"));
                    levelList.Add(reword);
                }
            }
            // All entry rewards go under key 1; PlayerSectionPassOverResponse later grants every
            // list in the dictionary.
            currentRandomRewardDic.Add(1, levelList);
            enterPVEResultMessageObject.IsSuccess = true;
            enterPVEResultMessageObject.ResultData = currentRandomRewardDic;
            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(CurrentChapter, CurrentSection,
               (PveSectionHardLevelEnum)CurrentHardLevel, CurrentIsSpecail);
            var sectionlimit = PveDataBll.Instance.GetSectionLimit(CurrentChapter, CurrentSection, CurrentIsSpecail,
                CurrentHardLevel);
            // The run is charged only after a successful response; this record was created by
            // CanEnterPVESection when missing.
            record.ChallengeNum++;
            PlayerData.Instance.DecBattery(sectionlimit.GetInt("powerLimit"));

            DataMonitorManager.Instance.Reson = String.Empty;
            DataMonitorManager.Instance.RecordIncrment("Pve.section.batteryCost", sectionlimit.GetInt("powerLimit"));
            this.ProcessHandler("OnEnterPVESectionTwoResponse", enterPVEResultMessageObject);
        }

        void PlayerSectionPassOverResponse(Object parameter)
        {
            // A null parameter, a failed response, or the absence of a prepared pass each notify
            // listeners with false and change nothing.
            var playerPVESectionPassReustMessageObject = parameter as ISFSObject;
            if (playerPVESectionPassReustMessageObject == null)
            {
                this.ProcessHandler("PlayerSectionPassOverResponse", false);
                return;
            }

            bool success = playerPVESectionPassReustMessageObject.GetBool("success");
            if (!success)
            {
                this.ProcessHandler("PlayerSectionPassOverResponse", false);
                return;
            }

            if (lastPveRecordModel == null)
            {
                this.ProcessHandler("PlayerSectionPassOverResponse", false);
                return;
            }

            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(lastPveRecordModel.Chapters, lastPveRecordModel.Section,
                 lastPveRecordModel.HardLevel, lastPveRecordModel.IsSpecial);

            //是否新关
            if (record.StarNum == 0)
            {
                DataMonitorManager.Instance.RecordPVELevel(lastPveRecordModel.Chapters, lastPveRecordModel.Section, lastPveRecordModel.IsSpecial, (int)lastPveRecordModel.HardLevel, 1, string.Empty);
            }

            // Stores the pass with its completed task ids, which carry the new star count.
            PlayerPveRecordBll.AddPlayerPveRecoed(lastPveRecordModel.Chapters, lastPveRecordModel.Section, lastPveRecordModel.HardLevel, lastPveRecordModel.IsSpecial,
                    0, lastPveRecordModel.OverTaskIdList);

            var sectionserverid =
                MaterialsIdConvertUtils.BuildPveSectionId(lastPveRecordModel.Chapters, lastPveRecordModel.Section, lastPveRecordModel.IsSpecial, (int)lastPveRecordModel.HardLevel);
            DataMonitorManager.Instance.Reson = String.Empty;
            DataMonitorManager.Instance.Record("Pve.Section", sectionserverid);
            DataMonitorManager.Instance.RecordIncrment("Pve.Section.PassLevel", 1);
            DataMonitorManager.Instance.RecordIncrment(
                string.Format("Pve.Section.Pass.{0}", lastPveRecordModel.HardLevel.ToString()), 1);

            //得到经验和金钱
            var sectionlimit = PveDataBll.Instance.GetSectionLimit(lastPveRecordModel.Chapters, lastPveRecordModel.Section,
                lastPveRecordModel.IsSpecial, (int)lastPveRecordModel.HardLevel);
            // Experience and money gains come from the section's limit configuration and are added
            // once per pass.
            PlayerGameDataInfoBll.AddLeaderExpVal(sectionlimit.GetInt("expGain"));
            PlayerResourceBll.AddPlayerResource(ResourceTypeEnum.SoftMoney, sectionlimit.GetInt("moneyGain"));
       
            //随机奖励进入玩家的背包
            foreach (int key in currentRandomRewardDic.Keys)
            {
                PlayerData.Instance.AddRewardToStore(currentRandomRewardDic[key], 1);
            }
            // Clearing the section whose server id matches the mecha unlock section creates mecha
            // data, unless the mecha system is already active.
            if(sectionserverid == MechaSystemManager.Instance.UnLockMechaSection && !MechaSystemManager.Instance.MechaSystemIsActive)
            {
               MechaSystemManager.Instance.CreateNewMechaData();
            }
            this.ProcessHandler("PlayerSectionPassOverResponse", true);
        }

        public void PVEMopUpRandomRewardHandler(Object parameter)
        {
            // The parameter is an array with one object per mop-up run, each holding a "mat" array
            // of materials.
            ISFSArray mopupResult = (ISFSArray)parameter;
            currentRandomRewardDic.Clear();
            for (int i = 0; i < mopupResult.Size(); i++)
            {
                ISFSObject cunrentISFSObjrct = mopupResult.GetSFSObject(i);
                ISFSArray materralArry = cunrentISFSObjrct.GetSFSArray("mat");
                Parameters reword = null;
                List<Parameters> levelList = new List<Parameters>();
                for (int n = 0; n < materralArry.Size(); n++)
                {
                    reword = new Parameters();
                    reword.PutInt("sectionid", materralArry.GetSFSObject(n).GetInt("sId"));
                    reword.PutInt("matType", materralArry.GetSFSObject(n).GetInt("mtId"));
                    reword.PutInt("matId", materralArry.GetSFSObject(n).GetInt("mId"));
                    reword.PutInt("matCount", materralArry.GetSFSObject(n).GetInt("num"));
                    levelList.Add(reword);
                }
                // Rewards are keyed by run index 0, 1, 2 and so on; OnMopUpResponse relies on
                // these consecutive keys when it reads them by position.
                currentRandomRewardDic.Add(i, levelList);
            }
            // Local charges and rewards are applied before listeners are notified.
            OnMopUpResponse();
            this.ProcessHandler("OnMopUpResponse", currentRandomRewardDic);
        }

        void PVEBuyBufferHandler(object parameter)
        {

            // Cast directly; the stashed values from BuyBuffer are used only when the server
            // reports success.
            var messageObj = (ISFSObject)parameter;
            bool success = messageObj.GetBool("success");
            if (success)
            {
                var goods = handlerParameters.GetParameters("goods");
                int buyCurrencyType = goods.GetInt("moneyType");
                int buyCurrencyCount = goods.GetInt("moneyCost");
                int bufferId = handlerParameters.GetInt("bufferId");
                int bufferProp = handlerParameters.GetInt("bufferProp");
                // The buffer's cost is taken and the rolled buffer is carried only now, so a
                // refused purchase costs nothing.
                PlayerData.Instance.Dec((ResourceTypeEnum)buyCurrencyType, buyCurrencyCount);
                PlayerData.Instance.CarryBuffer(bufferId, bufferProp);

                DataMonitorManager.Instance.Reson = String.Empty;
                DataMonitorManager.Instance.RecordIncrment("Pve.section.buyBufferSoftMoneyCost",
                    buyCurrencyCount);
            }

            ProcessHandler("OnPVEBuyBufferResponse", success);

        }

        public void PVEBuySectioPlayableHandler(object parameter)
        {
            ISFSArray re = (ISFSArray)parameter;
            List<Dictionary<string, object>> records = new List<Dictionary<string, object>>();
            for (int i = 0; i < re.Size(); i++)
            {
                // Each array element is converted to a dictionary through ISFSObjectCovertToModel.
                records.Add(ISFSObjectCovertToModel.ConvertPlayerBuyPveSectionChallengeRecordDic(re.GetSFSObject(i)));
            }
        }

        void OnMopUpResponse()
        {
            //处理扫荡券使用
            var moproupcardList = PlayerConsumeBll.GetConsumeListByType(ConsumeTypeEnum.Mopup_Card);
            var record = PlayerPveRecordBll.GetPlayerPveRecordModel(CurrentChapter, CurrentSection,
                    (PveSectionHardLevelEnum)CurrentHardLevel, CurrentIsSpecail);
            // The run count stored by MopUpPVESection. For example, 3 runs add 3 used challenges
            // and remove 3 cards from the first card entry.
            int times = handlerParameters.GetInt("times");
            record.ChallengeNum += times;
            moproupcardList[0].Number -= times;

            DataMonitorManager.Instance.RecordIncrment("Pve.section.mopupCardListConsumeNum",times);
            DataMonitorManager.Instance.RecordConsume("消耗品：扫荡卷",times,String.Format("PVE {0}-{1}扫荡界面",CurrentChapter,CurrentSection));
            var sectionlimit = PveDataBll.Instance.GetSectionLimit(CurrentChapter, CurrentSection, CurrentIsSpecail,
                  CurrentHardLevel);
            // Gains and battery scale with the runs. For example, an expGain of 10 and 3 runs give
            // 30 experience, and a powerLimit of 6 costs 18 battery.
            PlayerGameDataInfoBll.AddLeaderExpVal(sectionlimit.GetInt("expGain") * times);
            PlayerResourceBll.AddPlayerResource(ResourceTypeEnum.SoftMoney, sectionlimit.GetInt("moneyGain") * times);
            PlayerData.Instance.DecBattery(sectionlimit.GetInt("powerLimit") * times);
            //奖励进入背包
            for (int i = 0; i < currentRandomRewardDic.Count; i++)
            {
                PlayerData.Instance.AddRewardToStore(currentRandomRewardDic[i], 1);
            }

            var sectionserverid =
                MaterialsIdConvertUtils.BuildPveSectionId(CurrentChapter, CurrentSection, CurrentIsSpecail, CurrentHardLevel);
            DataMonitorManager.Instance.Reson = String.Empty;
            DataMonitorManager.Instance.Record("Pve.Section", sectionserverid);
            // Passes are logged once per run, both in total and per hard level.
            DataMonitorManager.Instance.RecordIncrment("Pve.Section.PassLevel", times);
            DataMonitorManager.Instance.RecordIncrment(
                string.Format("Pve.Section.Pass.{0}", (PveSectionHardLevelEnum)CurrentHardLevel), times);
 
        }


        #endregion

    }
}
