// Buying gold with diamonds: the diamond cost of each exchange of the day and the gold a level gets for each diamond, from the config tables.
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class ChangeSoftMoneyBll : Singleton<ChangeSoftMoneyBll>
    {
        /// <summary>
        /// Each model covers a range of exchange numbers, from startNum to endNum, and gives the
        /// diamond cost for that range.
        /// </summary>
        private List<ChangeSoftMoneyConfigModel> configList = new List<ChangeSoftMoneyConfigModel>();

        private Dictionary<int, int> levelSoftMoneyDic = new Dictionary<int, int>();

        protected override void Initialize()
        {
            foreach (Parameters item in GameBaseDal.GetData("select startNum,endNum,diamondCost from changesoftmoney;"))
            {
                configList.Add(new ChangeSoftMoneyConfigModel(item));
            }
            foreach (Parameters item in GameBaseDal.GetData("select level,softMoney from changesoftmoneylevel;"))
            {
                // When a level appears twice, the last row wins.
                levelSoftMoneyDic[item.GetInt("level")] = item.GetInt("softMoney");
            }
        }

        /// <summary>
        /// 当日第exchangeNum次兑换的配置
        /// </summary>
        public ChangeSoftMoneyConfigModel GetExchangeSoftMoneyModel(int exchangeNum)
        {
            // Returns the first range that contains the number, or null when none does.
            return configList.Find(model => model.startNum <= exchangeNum && exchangeNum <= model.endNum);
        }

        /// <summary>
        /// 该等级的玩家在已兑换exchangeCount次后，下一次兑换得到的金币
        /// </summary>
        public int GetSoftMoneyNum(int level, int exchangeCount)
        {
            // exchangeCount counts exchanges already done, so the next one is exchangeCount + 1.
            // For example, a level-10 rate of 500 with 3 exchanges done looks up range 4–6; if
            // that range costs 20 diamonds, the result is 10000 gold.
            ChangeSoftMoneyConfigModel config = GetExchangeSoftMoneyModel(exchangeCount + 1);
            int softMoney;
            if (config == null || !levelSoftMoneyDic.TryGetValue(level, out softMoney))
            {
                // A missing range or an unknown level gives 0 gold.
                return 0;
            }
            return softMoney * config.diamondCost;
        }
    }
}
