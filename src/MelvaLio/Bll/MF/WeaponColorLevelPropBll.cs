/*
 * Builds a static star level to color level to property key to value table from all rows the data
 * layer returns, once, when the singleton is first created. Lookups walk the three key levels and
 * hand back a fresh copy of the innermost dictionary, so callers can change the result without
 * touching the table. A query failure is rethrown, so a constructed instance always holds a table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Dal;
using MelvaLio.Dal.MF;
using MelvaLio.Commom;

namespace MelvaLio.Bll.MF
{
    public class WeaponColorLevelPropBll
    {
        // 单例模式，确保对象被覆盖的次数很少
        private static WeaponColorLevelPropBll instance = null;
        private static object lockObj = new object();

        /// <summary>
        /// Outer key StarLevel, middle key ColorLevel, inner key PropKey.
        /// </summary>
        private static Dictionary<int, Dictionary<int, Dictionary<string, double>>> weaponColorLevePropDic = null;


        public static WeaponColorLevelPropBll Instance
        {
            get
            {
                // Construction runs under the lock; a rethrown query failure leaves instance null
                // so the next access retries.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new WeaponColorLevelPropBll();
                        }
                    }
                    return instance;
                }
            }

        }


        private WeaponColorLevelPropBll()
        {
            InitData();
        }

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = WeaponColorLevelPropDal.GetAllData();
            }
            catch (Exception e)
            {
                throw;
            }

            weaponColorLevePropDic = new Dictionary<int, Dictionary<int, Dictionary<string, double>>>();
            Dictionary<string, double> propDic = null;
            Dictionary<int, Dictionary<string, double>> colorLevelPropDic = null;

            WeaponColorLevelPropModel model = null;
            foreach (DataRow row in dt.Rows)
            {
                model = new WeaponColorLevelPropModel(row);
                // A missing star or color level is created with the current row's property as its
                // first entry.
                if (weaponColorLevePropDic.ContainsKey(model.StarLevel))
                {
                    if (weaponColorLevePropDic[model.StarLevel].ContainsKey(model.ColorLevel))
                    {
                        // A repeated PropKey under the same star and color level is skipped
                        // without error, so the first row read wins.
                        if (!weaponColorLevePropDic[model.StarLevel][model.ColorLevel].ContainsKey(model.PropKey))
                        {
                            weaponColorLevePropDic[model.StarLevel][model.ColorLevel].Add(model.PropKey, model.PropVal);
                        }

                    }
                    else
                    {
                        propDic = new Dictionary<string, double>();
                        propDic.Add(model.PropKey, model.PropVal);
                        weaponColorLevePropDic[model.StarLevel].Add(model.ColorLevel, propDic);
                    }

                }
                else
                {
                    propDic = new Dictionary<string, double>();
                    propDic.Add(model.PropKey, model.PropVal);

                    colorLevelPropDic = new Dictionary<int, Dictionary<string, double>>();
                    colorLevelPropDic.Add(model.ColorLevel, propDic);

                    weaponColorLevePropDic.Add(model.StarLevel, colorLevelPropDic);
                }
            }
        }

        /// <summary>
        /// 根据等阶取武器属性
        /// </summary>
        /// <param name="starLevel"></param>
        /// <param name="colorLevel"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetWeaponColorLevelPropModel(int starLevel, int colorLevel)
        {
            // Null is returned for an empty table or for a missing star or color level; callers
            // never get an empty dictionary from these checks.
            if (weaponColorLevePropDic == null || weaponColorLevePropDic.Count == 0)
            {
                return null;
            }

            if (!weaponColorLevePropDic.ContainsKey(starLevel))
            {
                return null;
            }

            if (!weaponColorLevePropDic[starLevel].ContainsKey(colorLevel))
            {
                return null;
            }

            // Copying the entries keeps the caller's later changes out of the shared table; e.g.
            // star 3, color 2 holding {atk:5} yields a new {atk:5}.
            Dictionary<string, double> propDic = new Dictionary<string, double>();
            foreach (string key in weaponColorLevePropDic[starLevel][colorLevel].Keys)
            {
                propDic.Add(key, weaponColorLevePropDic[starLevel][colorLevel][key]);
            }

            return propDic;
        }
    }
}
