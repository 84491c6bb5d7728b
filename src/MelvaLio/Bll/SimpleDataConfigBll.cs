// Small config tables: battle tips, story steps, game mode data and prop refresh, fight props, battery exchange and PVE challenge buying by VIP level
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    public class SimpleDataConfigBll : Singleton<SimpleDataConfigBll>
    {
        /// <summary>
        /// Each list is empty until Initialize replaces it with its query result.
        /// </summary>
        private List<Parameters> battleTips = new List<Parameters>();
        private List<Parameters> storyConfig = new List<Parameters>();
        private List<Parameters> gameModeData = new List<Parameters>();
        private List<Parameters> gameModeFresh = new List<Parameters>();
        private List<Parameters> fightProp = new List<Parameters>();
        private List<Parameters> batteryExchange = new List<Parameters>();
        private List<Parameters> pveChallengeBuy = new List<Parameters>();

        protected override void Initialize()
        {
            battleTips = SimpleDataConfigDal.GetData("select * from battletips");
            // Sorted by storyId and then smallId, so GetStoryConfigDataByStoryId returns a story's
            // steps in smallId order, because FindAll keeps list order.
            storyConfig = SimpleDataConfigDal.GetData("select * from storyconfig order by storyId, smallId");
            gameModeData = SimpleDataConfigDal.GetData("select * from gamemodedata");
            gameModeFresh = SimpleDataConfigDal.GetData("select * from gamemodefresh");
            fightProp = SimpleDataConfigDal.GetData("select * from fightprop");
            // Sorted by vipLevel and then buyCount, one row for each purchase count at each VIP
            // level.
            batteryExchange = SimpleDataConfigDal.GetData("select * from batteryexchange order by vipLevel, buyCount");
            pveChallengeBuy = SimpleDataConfigDal.GetData("select * from pvechallengebuy");
        }

        //随机一条战斗提示
        public string GetBattleTips()
        {
            // An empty table returns an empty string; the integer Random.Range excludes its upper
            // bound, so the index always falls within 0 to Count - 1.
            if (battleTips.Count == 0)
            {
                return string.Empty;
            }
            return battleTips[UnityEngine.Random.Range(0, battleTips.Count)].GetUtfString("tips");
        }

        public List<Parameters> GetStoryConfigDataByStoryId(int storyId)
        {
            return storyConfig.FindAll(p => p.GetInt("storyId") == storyId);
        }

        //[复活时间, 是否正向计时, 游戏时间]
        public List<int> GetGameModeData(int gameMode)
        {
            Parameters p = gameModeData.Find(m => m.GetInt("gameMode") == gameMode);
            // Returns null instead of a list when the game mode has no row.
            if (p == null)
            {
                return null;
            }
            return new List<int> { p.GetInt("reviveTime"), p.GetInt("timerPlus"), p.GetInt("gameTime") };
        }

        public Parameters GetGameModeFreshData(int gameMode)
        {
            // Returns null when the game mode has no row.
            return gameModeFresh.Find(p => p.GetInt("gameMode") == gameMode);
        }

        public Dictionary<string, double> GetFightPropDic(int propId)
        {
            Dictionary<string, double> dic = new Dictionary<string, double>();
            foreach (Parameters p in fightProp.FindAll(m => m.GetInt("propId") == propId))
            {
                // Writing through the indexer lets a repeated propKey within one propId overwrite
                // the earlier value instead of throwing.
                dic[p.GetUtfString("propKey")] = p.GetDouble("propVal");
            }
            return dic;
        }

        public int GetPlayerCanExchangeBatteryNum(int vipLevel)
        {
            // The number of rows for the VIP level is the number of purchases allowed. Example:
            // rows with buyCount 1, 2 and 3 for VIP 2 give 3.
            return batteryExchange.FindAll(p => p.GetInt("vipLevel") == vipLevel).Count;
        }

        //第buyCount次购买体力花费的钻石
        public int GetPlayerExchangeBatteryDiamondCost(int vipLevel, int buyCount)
        {
            Parameters p = GetBatteryExchange(vipLevel, buyCount);
            // Returns 0 when no row matches, for example a buyCount past the last row of that VIP
            // level.
            return p == null ? 0 : p.GetInt("diamondCost");
        }

        public int GetPlayerExchangeBatteryVal(int vipLevel, int buyCount)
        {
            Parameters p = GetBatteryExchange(vipLevel, buyCount);
            return p == null ? 0 : p.GetInt("batteryVal");
        }

        public int GetUserCanBuyPveChallengeNum(int vipLevel, int hardLevel)
        {
            List<Parameters> list = GetPveChallengeBuy(vipLevel, hardLevel);
            // Only the first matching row's buyNum is read; no matching row gives 0.
            return list.Count == 0 ? 0 : list[0].GetInt("buyNum");
        }

        //购买一次挑战次数的花费(resourceid, resourcenum)
        public List<Parameters> GetUserBuyPveChallengeNumCost(int vipLevel, int hardLevel)
        {
            List<Parameters> list = GetPveChallengeBuy(vipLevel, hardLevel);
            // Returns null instead of an empty list when nothing matches.
            return list.Count == 0 ? null : list;
        }

        private Parameters GetBatteryExchange(int vipLevel, int buyCount)
        {
            return batteryExchange.Find(p => p.GetInt("vipLevel") == vipLevel && p.GetInt("buyCount") == buyCount);
        }

        private List<Parameters> GetPveChallengeBuy(int vipLevel, int hardLevel)
        {
            return pveChallengeBuy.FindAll(p => p.GetInt("vipLevel") == vipLevel && p.GetInt("hardLevel") == hardLevel);
        }
    }
}
