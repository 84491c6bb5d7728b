/*
 * Composes player-scoped ids for buildings, heroes, hero skills and materials by joining decimal
 * strings and parsing them as long; it also merges property dictionaries. Type ids pass through
 * AddZero, which pads 1 to 999 to three digits and returns an empty string otherwise, and an empty
 * key makes the builder return 0. Parsing uses TryParse, so a result too long for a long also
 * comes back as 0.
 */
using System.Collections.Generic;

namespace MelvaLio.Commom
{
    /// <summary>
    /// 玩家身上的建筑ID生成规则
    /// </summary>
    public class PlayerBuildIdUtils
    {
        /// <summary>
        /// 根据建筑类型和玩家建筑数量生成玩家建筑Id
        /// </summary>
        /// <param name="playerId">玩家Id</param>
        /// <param name="buildId">建筑类型Id</param>
        /// <param name="buildNum">创建建筑数量计数</param>
        /// <returns>玩家建筑Id</returns>
        public static long GetPlayerBuildId(int playerId,int buildId,int buildNum)
        {

            if (playerId == 0 || buildId == 0 || buildNum == 0)
            {
                return 0;
            }
            string buildKey = AddZero(buildId);

            if (string.IsNullOrEmpty(buildKey))
            {
                return 0;
            }
            // For example (12, 7, 3) gives "12" + "007" + "3" = 120073.
            string resultId =  string.Format("{0}{1}{2}",playerId,buildKey,buildNum);
            long resultLong = 0;
            long.TryParse(resultId,out resultLong);
            return resultLong;
        }

        public static long GetPlayerHeroId(int playerId,int heroId)
        {

            if (playerId == 0 || heroId == 0)
            {
                return 0;
            }
            string buildKey = AddZero(heroId);

            if (string.IsNullOrEmpty(buildKey))
            {
                return 0;
            }
            // No counter suffix is added here: (12, 7) gives 12007, one id per player and hero
            // type.
            string resultId = string.Format("{0}{1}", playerId, buildKey);
            long resultLong = 0;
            long.TryParse(resultId, out resultLong);
            return resultLong;
        }

        public static long getPlayerHeroSKillId(int playerId,int skillId)
        {
            if (playerId == 0 || skillId == 0)
            {
                return 0;
            }
            string skillKey = AddZero(skillId);

            if (string.IsNullOrEmpty(skillKey))
            {
                return 0;
            }
            string resultId = string.Format("{0}{1}", playerId, skillKey);
            long resultLong = 0;
            long.TryParse(resultId, out resultLong);
            return resultLong;
        }

        public static long getPlayerMaterialisId(int playerId,int materialsId,int qualityId, int numIndex)
        {
            // qualityId is not checked for zero and is appended as given.
            if(playerId==0||materialsId==0||numIndex==0)
            {
                return 0;
            }
            string materialsKey = AddZero(materialsId);

            if(string.IsNullOrEmpty(materialsKey))
            {
                return 0;
            }
            // For example (12, 5, 3, 4) gives "12" + "005" + "3" + "4" = 1200534.
            string resultId = string.Format("{0}{1}{2}{3}",playerId,materialsKey,qualityId,numIndex);
            long resultLong = 0;
            long.TryParse(resultId, out resultLong);
            return resultLong;
        }
    
        public static string AddZero(int id)
        {
            string idKey = string.Empty;

            // 0 and values above 999 give an empty key; otherwise 7 → "007", 42 → "042", 123 →
            // "123".
            if (id == 0 || id > 999)
            {
                return idKey;
            }

            if (id < 10)
            {
                idKey = string.Format("00{0}", id);
            }
            else if (id < 100)
            {
                idKey = string.Format("0{0}", id);
            }
            else
            {
                idKey = id.ToString();
            }
            return idKey;
        }

        public static void CombinePropDic(Dictionary<string,double> resultDic,Dictionary<string,double> combineDic)
        {
            if(combineDic==null||combineDic.Count==0)
            {
                return;
            }
            if(resultDic==null)
            {
                resultDic = new Dictionary<string,double>();
            }
            // Sums into resultDic, adding keys it lacks, so {atk: 10} merged with {atk: 5, def: 3}
            // becomes {atk: 15, def: 3}.
            foreach(string key in combineDic.Keys)
            {
                if(resultDic.ContainsKey(key))
                {
                    resultDic[key]+=combineDic[key];
                }
                else
                {
                    resultDic.Add(key,combineDic[key]);
                }
            }

        }

        public static void NewCombinePropDic(Dictionary<string, double> resultDic, Dictionary<string, double> combineDic)
        {
            if (combineDic == null || combineDic.Count == 0)
            {
                return;
            }
            // A null target is left alone, and nothing is merged.
            if (resultDic == null)
            {
                return;
            }
            // An existing key is multiplied, then rounded by adding 0.5 and truncating to int: 10
            // × 1.25 = 12.5 → 13, and 10 × 1.24 = 12.4 → 12. Keys absent from resultDic are copied
            // in unscaled.
            foreach (string key in combineDic.Keys)
            {
                if (resultDic.ContainsKey(key))
                {
                    resultDic[key] *= combineDic[key];
                    resultDic[key] = (int)(resultDic[key]+0.5);

                }
                else
                {
                    resultDic.Add(key, combineDic[key]);
                }
            }

        }
    }
}
