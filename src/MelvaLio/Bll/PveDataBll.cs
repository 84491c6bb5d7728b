// The PVE config: chapters, sections by difficulty, their limits, unlock conditions, fixed rewards and the PVE store
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    public class PveDataBll : Singleton<PveDataBll>
    {
        /// <summary>
        /// Chapter rows keyed by their chapter column; a later row with the same chapter replaces
        /// the earlier one.
        /// </summary>
        public Dictionary<int, Parameters> PveChapterInfoList = new Dictionary<int, Parameters>();
        public List<Parameters> PveStore = new List<Parameters>();
        private List<Parameters> sectionList = new List<Parameters>();
        private List<Parameters> sectionLimitList = new List<Parameters>();
        private List<Parameters> sectionUnlockList = new List<Parameters>();
        private List<Parameters> sectionRewardList = new List<Parameters>();

        /// <summary>
        /// Reads every PVE table through PveDataDal in one pass; the section query's order by
        /// chapter, hardLevel, isSpecial and section carries through to the filtered lists below.
        /// </summary>
        protected override void Initialize()
        {
            foreach (Parameters chapter in PveDataDal.GetData("select * from pvechapter order by chapter"))
            {
                PveChapterInfoList[chapter.GetInt("chapter")] = chapter;
            }
            sectionList = PveDataDal.GetData("select * from pvesection order by chapter, hardLevel, isSpecial, section");
            foreach (Parameters section in sectionList)
            {
                // Only section rows get isSpecial as a bool (1 is true, anything else false); the
                // limit, unlock and reward rows keep the integer that IsSection compares.
                section.PutBool("isSpecial", section.GetInt("isSpecial") == 1);
            }
            sectionLimitList = PveDataDal.GetData("select * from pvesectionlimit");
            sectionUnlockList = PveDataDal.GetData("select * from pvesectionunlock");
            sectionRewardList = PveDataDal.GetData("select * from pvesectionreward");
            PveStore = PveDataDal.GetData("select * from pvestore");
        }

        public List<Parameters> GetSectionInfoList(int chapter)
        {
            // FindAll keeps the load order, so sections come back grouped by hard level and
            // special flag.
            return sectionList.FindAll(p => p.GetInt("chapter") == chapter);
        }

        public List<Parameters> GetSectionInfoListByHardlevel(int hardLevel)
        {
            // Matches across every chapter, not one chapter.
            return sectionList.FindAll(p => p.GetInt("hardLevel") == hardLevel);
        }

        public Parameters GetSectionLimit(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Returns the first matching limit row, or null when the section has none.
            return sectionLimitList.Find(p => IsSection(p, chapter, section, isSpecial, hardLevel));
        }

        public Parameters GetSectionUnlock(int chapter, int section, bool isSpecial, int hardLevel)
        {
            return sectionUnlockList.Find(p => IsSection(p, chapter, section, isSpecial, hardLevel));
        }

        public List<Parameters> GetSectionRewardList(int chapter, int section, bool isSpecial, int hardLevel)
        {
            // Returns every matching reward row; the list is empty when there are none.
            return sectionRewardList.FindAll(p => IsSection(p, chapter, section, isSpecial, hardLevel));
        }

        private static bool IsSection(Parameters p, int chapter, int section, bool isSpecial, int hardLevel)
        {
            // All four columns must match, with isSpecial compared as 1 for true and 0 for false.
            return p.GetInt("chapter") == chapter && p.GetInt("section") == section
                && p.GetInt("isSpecial") == (isSpecial ? 1 : 0) && p.GetInt("hardLevel") == hardLevel;
        }
    }
}
