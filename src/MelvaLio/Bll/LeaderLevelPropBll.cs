/*
 * Loads the leader level property rows once through LeaderLevelPropDal, on the first Instance
 * access, and groups them by level into property maps. For example, a row with level 1, key atk
 * and value 10, plus a row with level 1, key hp and value 100, give level 1 the map {atk: 10, hp:
 * 100}.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class LeaderLevelPropBll
    {
        private static LeaderLevelPropBll instance;

        private static object lockObj = new object();

        private LeaderLevelPropBll()
        {
            InitData();
        }

        public static LeaderLevelPropBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new LeaderLevelPropBll();
                    }
                    return instance;
                }
            }
        }

        //等级 - 属性集合
        private static Dictionary<int, Dictionary<string, double>> leaderLevelPropDic = null;

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = LeaderLevelPropDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            leaderLevelPropDic = new Dictionary<int, Dictionary<string, double>>();
            LeaderLevelPropModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new LeaderLevelPropModel(dr);
                if (!leaderLevelPropDic.ContainsKey(model.Level))
                {
                    leaderLevelPropDic.Add(model.Level, new Dictionary<string, double>());
                }
                // When a level repeats a property key, the inner indexer keeps the last value.
                leaderLevelPropDic[model.Level][model.PropKey] = model.PropVal;
            }
        }

        public Dictionary<string, double> GetLeaderLevelProp(int level)
        {
            if (leaderLevelPropDic == null || !leaderLevelPropDic.ContainsKey(level))
            {
                return new Dictionary<string, double>();
            }
            // Returns a copy, so callers can add or change entries without altering the cache; an
            // unknown level, or no loaded data, gives a new empty map.
            return new Dictionary<string, double>(leaderLevelPropDic[level]);
        }
    }
}
