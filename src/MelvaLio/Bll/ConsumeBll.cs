/*
 * Loads every consumable and its properties from ConsumeDal into a static map keyed by id; this
 * happens when Instance is first read, under a lock, and all lookups are served from that map.
 * Property rows are merged into each model's PropDic after all models exist, and rows for ids that
 * are not in the map are skipped. ConvertExpValToExpCar splits an experience total into cards of
 * one type, taking the largest cards first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class ConsumeBll
    {
        private static ConsumeBll instance;

        private static object lockObj = new object();

        private ConsumeBll()
        {
            InitData();
        }

        public static ConsumeBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new ConsumeBll();
                    }
                    return instance;
                }
            }
        }

        private static Dictionary<int, ConsumeModel> consumeMap = null;

        private void InitData()
        {
            DataTable dt = null;
            DataTable propDt = null;
            try
            {
                dt = ConsumeDal.GetAllData();
                propDt = ConsumeDal.GetConsumePropData();
            }
            catch (Exception)
            {
                // The exception is rethrown, so a failed load escapes the constructor and instance
                // stays null; the next read of Instance tries the load again.
                throw;
            }
            consumeMap = new Dictionary<int, ConsumeModel>();
            foreach (DataRow dr in dt.Rows)
            {
                ConsumeModel model = new ConsumeModel(dr);
                // When an id appears twice, the last row wins.
                consumeMap[model.Id] = model;
            }
            foreach (DataRow dr in propDt.Rows)
            {
                int consumeId = int.Parse(dr["consumeId"].ToString());
                if (consumeMap.ContainsKey(consumeId))
                {
                    // propValue is parsed as a double and truncated toward zero, so 2.7 is stored
                    // as 2, and propId is cast to ConsumePropTypeEnum.
                    consumeMap[consumeId].PropDic[(ConsumePropTypeEnum)int.Parse(dr["propId"].ToString())] = (int)double.Parse(dr["propValue"].ToString());
                }
            }
        }

        public ConsumeModel GetConsumeInfo(int consumeId)
        {
            if (consumeMap == null || !consumeMap.ContainsKey(consumeId))
            {
                return null;
            }
            return consumeMap[consumeId];
        }

        public int GetConsumeContainsExpVal(int consumeId)
        {
            ConsumeModel model = GetConsumeInfo(consumeId);
            // An unknown consumable counts as 0 experience.
            return model == null ? 0 : model.ExpVal;
        }

        //把经验值换成该类经验卡,大卡优先
        public Dictionary<int, int> ConvertExpValToExpCar(int expVal, ConsumeTypeEnum type)
        {
            Dictionary<int, int> result = new Dictionary<int, int>();
            if (consumeMap == null)
            {
                return result;
            }
            List<ConsumeModel> cards = new List<ConsumeModel>();
            foreach (ConsumeModel model in consumeMap.Values)
            {
                if (model.Type == type && model.ExpVal > 0)
                {
                    cards.Add(model);
                }
            }
            // The cards are sorted by experience, largest first, so big cards are used before
            // small ones.
            cards.Sort((a, b) => b.ExpVal.CompareTo(a.ExpVal));
            foreach (ConsumeModel card in cards)
            {
                // Cards worth 1000, 500 and 100 turn 1750 into one 1000 card, one 500 card and two
                // 100 cards. The last 50 is dropped because no card fits it.
                int count = expVal / card.ExpVal;
                if (count > 0)
                {
                    result.Add(card.Id, count);
                    expVal -= count * card.ExpVal;
                }
            }
            return result;
        }
    }
}
