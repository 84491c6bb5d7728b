/*
 * Caches weapon base records and per-weapon top-tier property values from the data layer, then
 * assembles a weapon's property totals from several other lookup singletons. The private
 * constructor loads both caches once, inside the locked Instance getter, and every later query
 * reads the static dictionaries. GetWeaponProp merges base nature, level growth and per-component
 * values for the weapon's type, then scales every entry by a color-level factor times a star
 * factor. GetWeaonFullLevelPropDic memoizes that result at the weapon's level caps, and
 * CalcWeaponFirePower turns any property dictionary into one weighted, rounded score.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Dal.MF;
using MelvaLio.Commom;

namespace MelvaLio.Bll.MF
{
    public class WeaponBaseInfoBll
    {
        // 单例模式，确保对象被覆盖的次数很少
        private static WeaponBaseInfoBll instance = null;
        private static object lockObj = new object();

        /// <summary>
        /// Keyed by each row's model Id; it stays null when the base-info query threw, which makes
        /// every lookup below return null.
        /// </summary>
        private static Dictionary<int, WeaponBaseInfoModel> mfWeaponBaseInfoDic = null;
        /// <summary>
        /// Grouped from the top-weapon query rows as weaponId, then propkey, then propVal.
        /// </summary>
        private static Dictionary<int, Dictionary<string, double>> topWeaponPropDic = null;
        /// <summary>
        /// Lazy cache of full-level results per weapon id, filled only by GetWeaonFullLevelPropDic
        /// and only with non-empty dictionaries.
        /// </summary>
        private static Dictionary<int, Dictionary<string, double>> weaponFullLevelPropDic = null;

        public static WeaponBaseInfoBll Instance
        {
            get
            {
                // Construction runs while the lock is held, so concurrent first callers wait for
                // the tables to load instead of building a second instance; the inner lock
                // re-enters the same monitor.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new WeaponBaseInfoBll();
                        }
                    }
                    return instance;
                }
            }

        }


        private WeaponBaseInfoBll()
        {
            // Both loaders return early when the data-layer query itself fails, so the instance is
            // still created and the affected cache stays null for the life of the process; only an
            // exception while reading rows escapes the constructor, leaving instance null so the
            // next Instance access tries again.
            InitData();
            InitTopWeaponProp();
        }

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = WeaponBaseInfoDal.GetAllData();
            }
            catch (Exception e)
            {
                return;
            }

            mfWeaponBaseInfoDic = new Dictionary<int, WeaponBaseInfoModel>();
            WeaponBaseInfoModel model = null;
            // Add throws on a repeated Id, which aborts construction.
            foreach (DataRow row in dt.Rows)
            {
                model = new WeaponBaseInfoModel(row);
                mfWeaponBaseInfoDic.Add(model.Id, model);
            }
        }

        private void InitTopWeaponProp()
        {
            DataTable dt = null;
            try
            {
                dt = WeaponBaseInfoDal.GetTopWeaponData();
            }
            catch (Exception e)
            {
                return;
            }

            topWeaponPropDic = new Dictionary<int, Dictionary<string, double>>();
            Dictionary<string, double> proDic = null;
            foreach (DataRow row in dt.Rows)
            {
                // int.Parse and double.Parse throw on empty or malformed cells, and double.Parse
                // reads the decimal separator of the current culture.
                int weaponId = int.Parse(row["weaponId"].ToString());
                string propKey = row["propkey"].ToString().Trim();
                double propVal = double.Parse(row["propVal"].ToString());

                // Rows for the same weapon accumulate into one inner dictionary; a repeated
                // propkey for one weapon makes Add throw.
                if (topWeaponPropDic.ContainsKey(weaponId))
                {
                    topWeaponPropDic[weaponId].Add(propKey, propVal);
                }
                else
                {
                    proDic = new Dictionary<string, double>();
                    proDic.Add(propKey, propVal);

                    topWeaponPropDic.Add(weaponId, proDic);
                }
            }
        }
        /// <summary>
        /// 取武器基本信息列表
        /// <returns></returns>
        /// </summary>
        public Dictionary<int, WeaponBaseInfoModel> GetAllWeaponBaseInfoDic()
        {
            // An empty cache is reported as null, not as an empty dictionary; otherwise the cached
            // dictionary itself is returned, so changes made by the caller alter the shared cache.
            if (mfWeaponBaseInfoDic == null || mfWeaponBaseInfoDic.Count == 0)
            {
                return null;
            }
            return mfWeaponBaseInfoDic;
        }


        public WeaponBaseInfoModel GetWeaponBaseInfo(int weaponId)
        {
            if (mfWeaponBaseInfoDic == null || mfWeaponBaseInfoDic.Count == 0)
            {
                return null;
            }

            if (!mfWeaponBaseInfoDic.ContainsKey(weaponId))
            {
                return null;
            }

            return mfWeaponBaseInfoDic[weaponId];
        }

        /// <summary>
        ///取顶级武器参数
        /// </summary>
        /// <param name="weaponId"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetTopWeaponPropDic(int weaponId)
        {
            // Creating an empty map here only lets the lookup run, so a failed load yields null
            // for every id.
            if (topWeaponPropDic == null)
            {
                topWeaponPropDic = new Dictionary<int, Dictionary<string, double>>();
            }
            if (topWeaponPropDic.ContainsKey(weaponId))
            {
                return topWeaponPropDic[weaponId];
            }
            return null;
        }

        /// <summary>
        /// 取武器满级参数
        /// </summary>
        /// <param name="weaponId"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetWeaonFullLevelPropDic(int weaponId)
        {
            if (weaponFullLevelPropDic == null)
            {
                weaponFullLevelPropDic = new Dictionary<int, Dictionary<string, double>>();
            }
            if (weaponFullLevelPropDic.ContainsKey(weaponId))
            {
                return weaponFullLevelPropDic[weaponId];
            }

            WeaponBaseInfoModel weaponBaseModel = GetWeaponBaseInfo(weaponId);
            if (weaponBaseModel == null)
            {
                return null;
            }

            // Both the weapon level and the component level are set to LevelLimit, and the color
            // level to ColorLevelLimit.
            Dictionary<string, double> dic = GetWeaponProp(weaponId, weaponBaseModel.LevelLimit, weaponBaseModel.ColorLevelLimit, weaponBaseModel.LevelLimit);
            // Null or empty results are not cached, so those ids are recomputed on every call.
            if (dic != null && dic.Count > 0)
            {
                weaponFullLevelPropDic.Add(weaponId, dic);
            }

            return dic;
        }


        /// <summary>
        /// 取武器自身成长参数表
        /// </summary>
        /// <param name="starLevel"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetWeaponSelfPropDic(int starLevel, int level)
        {
            return WeaponLevelPropBll.Instance.GetWeaponLevelProp(starLevel, level);
        }


        /// <summary>
        /// 武器部件参数表
        /// </summary>
        /// <param name="weaponId"></param>
        /// <param name="starLevel"></param>
        /// <param name="comType"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetWeaponComponentPropDic(int weaponId, int starLevel, WeaponComponentTypeEnum comType, int level)
        {
            // The callee takes the component type as an int, with arguments in the order weapon
            // id, type, star level, level.
            return WeaponComponentLevelPropBll.Instance.GetWeaponComponentlevelPropDic(weaponId, (int)comType, starLevel, level);
        }

        /// <summary>
        /// 取阶级属性
        /// </summary>
        /// <param name="weaponId"></param>
        /// <param name="colorLevel"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetWeaponColorLevelPropDic(int weaponId, int colorLevel)
        {
            return NewWeaponColorLevelPropBll.Instance.GetWeaponColorLevelPropModel(weaponId, colorLevel);
        }
        /// <summary>
        /// 计算火力值,火力值有小数点，只取整数部分
        /// </summary>
        /// <param name="weaponAllPropDic"></param>
        /// <returns></returns>
        public double CalcWeaponFirePower(Dictionary<string, double> weaponAllPropDic)
        {
            double firePower = 0;
            if (weaponAllPropDic == null || weaponAllPropDic.Count == 0)
            {
                return firePower;
            }

            // Without any coefficients the result is 0, even when the weapon has properties.
            Dictionary<string, double> calcPropDic = GamePropTypeBll.Instance.GetGameCalcPropVal();
            if (calcPropDic == null || calcPropDic.Count == 0)
            {
                return firePower;
            }


            // Each property is weighted by its coefficient when GamePropTypeBll has one and
            // counted at face value otherwise; e.g. {atk:10, hp:200} with coefficients {atk:2.5}
            // gives 10*2.5 + 200 = 225.
            foreach (String propKey in weaponAllPropDic.Keys)
            {
                if (calcPropDic.ContainsKey(propKey))
                {
                    firePower += weaponAllPropDic[propKey] * calcPropDic[propKey];
                }
                else
                {
                    firePower += weaponAllPropDic[propKey];
                }
            }

            // Positive totals are rounded half up, not truncated: 224.5 becomes 225 and 224.4
            // becomes 224; zero or negative totals are returned unrounded.
            if (firePower > 0)
            {
                return (int)(firePower + 0.5);
            }

            return firePower;
        }


        /// <summary>
        /// 取武器属性
        /// <param name="weaponId"></param>
        /// <param name="level"></param>
        /// <param name="colorLevel"></param>
        /// <param name="comLevel"></param>
        /// <returns></returns>
        /// </summary>
        public Dictionary<string, double> GetWeaponProp(int weaponId, int level, int colorLevel, int comLevel)
        {
            WeaponBaseInfoModel weaponBaseInfo = GetWeaponBaseInfo(weaponId);
            if (weaponBaseInfo == null)
            {
                return null;
            }

            int w_level = level;
            int w_comLevel = comLevel;
            int w_colorLevel = colorLevel;

            // A level or component level of zero or below falls back to InitLevel; both use that
            // same field.
            if (w_level <= 0)
            {
                w_level = weaponBaseInfo.InitLevel;
            }
            if (w_comLevel <= 0)
            {
                w_comLevel = weaponBaseInfo.InitLevel;
            }
            // Only exactly 0 selects InitColorLevel; a negative color level is passed on
            // unchanged.
            if (w_colorLevel == 0)
            {
                w_colorLevel = weaponBaseInfo.InitColorLevel;
            }
            // Values are merged into totalPropDic through PlayerBuildIdUtils.CombinePropDic in the
            // order base nature, level growth, then one dictionary per component type configured
            // for the weapon type.
            Dictionary<string, double> totalPropDic = new Dictionary<string, double>();

            //基本属性
            PlayerBuildIdUtils.CombinePropDic(totalPropDic, WeaponBaseNatureBll.Instance.GetWeaponBaseNature(weaponBaseInfo.Id));


            //武器自身属性
            PlayerBuildIdUtils.CombinePropDic(totalPropDic, GetWeaponSelfPropDic(weaponBaseInfo.StarLevel, w_level));

            //部件属性

            Dictionary<WeaponComponentTypeEnum, WeaponComponentBaseInfoModel> comCfgDic = WeaponComponentBaseInfoBll.Instance.GetWeaponComponentBaseInfo(weaponBaseInfo.WeaponType);

            // A weapon type with no component configuration simply contributes no component
            // values.
            if (comCfgDic == null || comCfgDic.Count == 0)
            {
            }
            else
            {
                foreach (WeaponComponentTypeEnum comType in comCfgDic.Keys)
                {
                    PlayerBuildIdUtils.CombinePropDic(totalPropDic, GetWeaponComponentPropDic(weaponBaseInfo.Id, weaponBaseInfo.StarLevel, comType, w_comLevel));
                }
            }

            // The two factors multiply into one scale; e.g. a merged attack of 100 with a
            // color-level factor of 1.2 and a star factor of 1.5 gives 100 * 1.8 = 180.
            double star = mfweaponAscendMultipBll.Instance.GetWeaponColorLevelPropModel(w_colorLevel); //基础等阶系数
            double g = WEStarMultipBll.Instance.GetMultipByTypeGradeStar(2, "0", weaponBaseInfo.StarLevel); //星级系数
            double res = star * g;
            
            Dictionary<string, double> resultPropDic = new Dictionary<string, double>();
            // Every property gets the same scale, and the scaled values go into a new dictionary,
            // so the intermediate merge is never handed out.
            foreach (string propStr in totalPropDic.Keys)
            {
                resultPropDic.Add(propStr, totalPropDic[propStr] * res);
            }

            return resultPropDic;
        }

        /// <summary>
        /// Unlike GetWeaponProp, this merges level growth and component values at LevelLimit plus
        /// color-level values at ColorLevelLimit from NewWeaponColorLevelPropBll, with no base
        /// nature and no star or color-level scaling.
        /// </summary>
        private Dictionary<string, double> CalcWeaponFullLevelProp(WeaponBaseInfoModel weaponBaseInfo)
        {
            Dictionary<string, double> totalPropDic = new Dictionary<string, double>();

            PlayerBuildIdUtils.CombinePropDic(totalPropDic, GetWeaponSelfPropDic(weaponBaseInfo.StarLevel, weaponBaseInfo.LevelLimit));
     
            Dictionary<WeaponComponentTypeEnum, WeaponComponentBaseInfoModel> comCfgDic = WeaponComponentBaseInfoBll.Instance.GetWeaponComponentBaseInfo(weaponBaseInfo.WeaponType);
            if (comCfgDic == null || comCfgDic.Count == 0)
            {
            }
            else
            {
                foreach (WeaponComponentTypeEnum comType in comCfgDic.Keys)
                {
                    //武器部件属性百分比
                    PlayerBuildIdUtils.CombinePropDic(totalPropDic, GetWeaponComponentPropDic(weaponBaseInfo.Id, weaponBaseInfo.StarLevel, comType, weaponBaseInfo.LevelLimit));
                }
            }

            PlayerBuildIdUtils.CombinePropDic(totalPropDic, GetWeaponColorLevelPropDic(weaponBaseInfo.Id, weaponBaseInfo.ColorLevelLimit));
            return totalPropDic;
        }
    }
}
