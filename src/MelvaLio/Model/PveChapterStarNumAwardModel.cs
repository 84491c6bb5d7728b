/*
 * Holds one chapter star reward read from a server ISFSObject: chapter, difficulty, award type,
 * stars required, icon name, claim flag and the award materials. InitMat parses the material
 * string into a dictionary keyed by material type and then by material id, summing repeated
 * entries.
 */
using System.Collections.Generic;
using Sfs2X.Entities.Data;
namespace MelvaLio.Model
{
    /// <summary>
    /// 章节星数奖励Model
    /// </summary>
    public class PveChapterStarNumAwardModel
    {
        public PveChapterStarNumAwardModel(ISFSObject sfsObj)
        {
            // Each key is read only when present; AwardMatDic stays null when "mat" is absent.
            if (sfsObj.ContainsKey("ch"))
            {
                Chapter= sfsObj.GetInt("ch");
            }
            if (sfsObj.ContainsKey("ht"))
            {
                HardType = sfsObj.GetInt("ht");
            }
            if (sfsObj.ContainsKey("at"))
            {
                AwardType = sfsObj.GetInt("at");
            }
            if (sfsObj.ContainsKey("num"))
            {
                NeedStarNum = sfsObj.GetInt("num");
            }
            if (sfsObj.ContainsKey("icon"))
            {
                AwardIconNam = sfsObj.GetUtfString("icon");
            }
            if (sfsObj.ContainsKey("mat"))
            {//type-id-num;type-id-num;type-id-num;
                InitMat(sfsObj.GetUtfString("mat"));
            }

            if (sfsObj.ContainsKey("take"))
            {
                PlayerIsTake = sfsObj.GetBool("take");
            }
        }
         //章节
        public int Chapter { get; private set; }
        //难度
        public int HardType { get; private set; }
        //奖励类型
        public int AwardType { get; private set; }
        //需要总星数
        public int NeedStarNum { get; private set; }
        //奖励图标
        public string AwardIconNam { get; private set; }
        /// <summary>
        /// 奖励道具 key：道具类型  （key:道具ID  value：数量）
        /// </summary>
        public Dictionary<int, Dictionary<int, int>> AwardMatDic { get; private set; }
        //玩家是否已领取
        public bool PlayerIsTake { get; set; }

        private void InitMat(string awardMat)
        {//type-id-num;type-id-num;type-id-num;
            // Created before any check, so a null or empty string still gives an empty dictionary.
            AwardMatDic = new Dictionary<int, Dictionary<int, int>>();
            if (string.IsNullOrEmpty(awardMat))
            {
                return;
            }
            // Trimming trailing semicolons first keeps Split from producing an empty last entry.
            awardMat = awardMat.TrimEnd(';');
            string[] matStr = awardMat.Split(';');
            if (matStr.Length == 0)
            {
                return;
            }
            Dictionary<int, int> matInfoKeyValDic = null;
            foreach (string matInfo in matStr)
            {
                // Entries without a dash, or without exactly three dash-separated parts, are
                // skipped.
                if (matInfo.IndexOf("-") == -1)
                {
                    continue;
                }
                string[] mat= matInfo.Split('-');
                if (mat.Length != 3)
                {
                    continue;
                }
                // int.Parse throws FormatException on a non-numeric part, which stops parsing and
                // escapes the constructor.
                int matType = int.Parse(mat[0]);
                int matId = int.Parse(mat[1]);
                int matNum = int.Parse(mat[2]);
                // Worked example: "1-100-2;1-100-3;2-5-1;" gives {1: {100: 5}, 2: {5: 1}}, with
                // the two type 1, id 100 entries summed.
                if (AwardMatDic.ContainsKey(matType))
                {
                    if (AwardMatDic[matType].ContainsKey(matId))
                    {
                        AwardMatDic[matType][matId] = AwardMatDic[matType][matId] + matNum;
                    }
                    else
                    {
                        AwardMatDic[matType].Add(matId, matNum);
                    }
                }
                else
                {
                    matInfoKeyValDic = new Dictionary<int, int>();
                    matInfoKeyValDic.Add(matId, matNum);
                    AwardMatDic.Add(matType, matInfoKeyValDic);
                }
            }
        }
    }
}
