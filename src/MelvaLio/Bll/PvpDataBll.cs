// The PVP grades and military ranks: their rows and the level a score reaches
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    public class PvpDataBll : Singleton<PvpDataBll>
    {
        /// <summary>
        /// Both lists are kept ascending by minScore by the queries in Initialize, and CalcLevel
        /// depends on that order.
        /// </summary>
        private List<Parameters> gradeList = new List<Parameters>();
        private List<Parameters> rankList = new List<Parameters>();

        protected override void Initialize()
        {
            gradeList = PvpDataDal.GetData("select * from pvpgrade order by minScore");
            rankList = PvpDataDal.GetData("select * from pvprank order by minScore");
        }

        public Parameters GetGradeData(int grade)
        {
            // A grade with no row gives an empty Parameters, not null.
            return gradeList.Find(p => p.GetInt("grade") == grade) ?? new Parameters();
        }

        public Parameters GetRankData(int rank)
        {
            return rankList.Find(p => p.GetInt("rank") == rank) ?? new Parameters();
        }

        public int CalcGradeLevel(int gradeScore)
        {
            return CalcLevel(gradeList, "grade", gradeScore);
        }

        public int CalcRankLevel(int rankScore)
        {
            return CalcLevel(rankList, "rank", rankScore);
        }

        //分数达到的最高一级
        private static int CalcLevel(List<Parameters> levelList, string levelKey, int score)
        {
            int level = 0;
            // Each row whose minScore the score reaches overwrites level, so the last one is kept.
            // Example: minScores 0, 100 and 300 for levels 1, 2 and 3 with score 250 give 2. A
            // score below every minScore gives 0.
            foreach (Parameters p in levelList)
            {
                if (score >= p.GetInt("minScore"))
                {
                    level = p.GetInt(levelKey);
                }
            }
            return level;
        }
    }
}
