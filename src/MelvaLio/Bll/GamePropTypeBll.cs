/*
 * Keeps the game property types loaded through GamePropTypeDal on the first Instance access, and
 * turns them into a map from property key to its calculation base value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll
{
    public class GamePropTypeBll
    {
        private static GamePropTypeBll instance;

        private static object lockObj = new object();

        private GamePropTypeBll()
        {
            InitData();
        }

        public static GamePropTypeBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new GamePropTypeBll();
                    }
                    return instance;
                }
            }
        }

        private static Dictionary<string, GamePropTypeModel> gamePropTypeDic = null;

        private void InitData()
        {
            try
            {
                gamePropTypeDic = GamePropTypeDal.GetGamePropType();
            }
            catch (Exception)
            {
                // A load failure is swallowed and gamePropTypeDic stays null. Because the instance
                // is still created, the load is not retried, and GetGameCalcPropVal returns an
                // empty dictionary.
                return;
            }
        }

        /// <summary>
        /// 各属性的计算基数
        /// </summary>
        public Dictionary<string, double> GetGameCalcPropVal()
        {
            Dictionary<string, double> dic = new Dictionary<string, double>();
            if (gamePropTypeDic == null)
            {
                return dic;
            }
            foreach (GamePropTypeModel model in gamePropTypeDic.Values)
            {
                // Add throws if two models share a PropKey, so keys must be unique across the
                // table. Each call builds a new dictionary that the caller may change.
                dic.Add(model.PropKey, model.CalcBaseVal);
            }
            return dic;
        }
    }
}
