/*
 * Keeps the game rule table in one lazily created instance and returns rule or reward text by game
 * mode. The data is loaded once in the private constructor, so later changes to the table are not
 * seen.
 */
using System;
using MelvaLio.Dal;
using MelvaLio.Model;


namespace MelvaLio.Bll
{
    /// <summary>
    /// 游戏规则信息
    /// </summary>
    public class GameRuleBll
    {
        private static GameRuleBll instance;

        /// <summary>
        /// 规则列表
        /// </summary>
        public System.Collections.Generic.List<GameRuleModel> GameRuleList = new System.Collections.Generic.List<GameRuleModel>();

        private GameRuleBll()
        {
            InitData();
        }

        public static GameRuleBll Instance
        {
            get {
                if (instance == null)
                    instance = new GameRuleBll();
                return instance;
            }
        }


        /// <summary>
        /// Any exception during loading is swallowed and the list stays empty, so lookups then
        /// return null instead of failing.
        /// </summary>
        private void InitData()
        {
            try
            {
                GameRuleList = GameRuleDal.GetData();

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// 根据游戏模式获得规则
        /// </summary>
        public string GetRuleByGameModel(int model)
        {
            if (GameRuleList == null || GameRuleList.Count == 0)
            {
                return null;
            }

            // Compares the mode as an int and takes the first matching row; a missing mode or an
            // unset Rule gives null.
            GameRuleModel rule = GameRuleList.Find(p => (int)p.GameModel == model);
            return rule == null ? null : rule.Rule;
        }

        /// <summary>
        /// 根据游戏模式获得奖励
        /// </summary>
        public string GetRewardByGameModel(int model)
        {
            if (GameRuleList == null || GameRuleList.Count == 0)
            {
                return null;
            }

            // Same lookup as GetRuleByGameModel, returning the Reward text instead.
            GameRuleModel rule = GameRuleList.Find(p => (int)p.GameModel == model);
            return rule == null ? null : rule.Reward;
        }

    }
}
