/*
 * Indexes component material records as color level, then weapon type, then component type, to a
 * model, built once from the data layer when the singleton is first created. One overload reads
 * that index directly by its three keys; the other finds a record by Id by scanning every entry.
 * Query failures are rethrown, so a constructed instance always has an index.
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
    //武器部件（配件）
    public class WeaponComponentMatBll
    {
        /// <summary>
        /// Outer key ColorLevel, then WeaponType, then the row's Type.
        /// </summary>
        private static Dictionary<int, Dictionary<WeaponTypeEnum, Dictionary<WeaponComponentTypeEnum, WeaponComponentMatModel>>> weaponComponentDic = null;
        // 单例模式，确保对象被覆盖的次数很少
        private static WeaponComponentMatBll instance = null;
        private static object lockObj = new object();

        public static WeaponComponentMatBll Instance
        {
            get
            {
                // Construction runs under the lock; if loading throws, instance stays null and the
                // next access retries.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new WeaponComponentMatBll();
                        }
                    }
                    return instance;
                }
            }

        }


        private WeaponComponentMatBll()
        {
            InitData();
        }

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = WeaponComponentMatDal.GetAllData();
            }
            catch (Exception e)
            {
                throw;
            }

            weaponComponentDic = new Dictionary<int, Dictionary<WeaponTypeEnum, Dictionary<WeaponComponentTypeEnum, WeaponComponentMatModel>>>();
            WeaponComponentMatModel mode = null;
            Dictionary<WeaponComponentTypeEnum, WeaponComponentMatModel> comCfgDic = null;
            Dictionary<WeaponTypeEnum, Dictionary<WeaponComponentTypeEnum, WeaponComponentMatModel>> typeCfgDic = null;
            foreach (DataRow row in dt.Rows)
            {
                mode = new WeaponComponentMatModel(row);

                // Missing color-level and weapon-type layers are created with the row as their
                // first entry; a repeat of an existing color level, weapon type and component type
                // is skipped, so the first row read wins.
                if (weaponComponentDic.ContainsKey(mode.ColorLevel))
                {
                    if (weaponComponentDic[mode.ColorLevel].ContainsKey(mode.WeaponType))
                    {
                        if (!weaponComponentDic[mode.ColorLevel][mode.WeaponType].ContainsKey(mode.Type))
                        {
                            weaponComponentDic[mode.ColorLevel][mode.WeaponType].Add(mode.Type, mode);
                        }
                    }
                    else
                    {
                        comCfgDic = new Dictionary<WeaponComponentTypeEnum, WeaponComponentMatModel>();
                        comCfgDic.Add(mode.Type, mode);
                        weaponComponentDic[mode.ColorLevel].Add(mode.WeaponType, comCfgDic);
                    }
                }
                else
                {
                    comCfgDic = new Dictionary<WeaponComponentTypeEnum, WeaponComponentMatModel>();
                    comCfgDic.Add(mode.Type, mode);

                    typeCfgDic = new Dictionary<WeaponTypeEnum, Dictionary<WeaponComponentTypeEnum, WeaponComponentMatModel>>();
                    typeCfgDic.Add(mode.WeaponType, comCfgDic);

                    weaponComponentDic.Add(mode.ColorLevel, typeCfgDic);
                }

            }
        }

        /// <summary>
        /// 当前武器类型的
        /// 部件名称
        /// 品阶
        /// 武器类型
        /// </summary>
        /// <param name="componeneType"></param>
        /// <param name="colorLevel"></param>
        /// <returns></returns>
        public WeaponComponentMatModel GetWeaponComponentInfo(WeaponComponentTypeEnum componeneType, int colorLevel, WeaponTypeEnum weaponType)
        {
            // Any missing key returns null; on a hit the stored model itself is returned, not a
            // copy.
            if (weaponComponentDic == null || weaponComponentDic.Count == 0)
            {
                return null;
            }

            if (!weaponComponentDic.ContainsKey(colorLevel))
            {
                return null;
            }

            if (!weaponComponentDic[colorLevel].ContainsKey(weaponType))
            {
                return null;
            }

            if (!weaponComponentDic[colorLevel][weaponType].ContainsKey(componeneType))
            {
                return null;
            }

            return weaponComponentDic[colorLevel][weaponType][componeneType];
        }


        /// <summary>
        /// The search is linear over all entries and returns the first model whose Id matches, or
        /// null; if several share an Id, which one is found depends on the enumeration order of
        /// Dictionary, which the type does not guarantee.
        /// </summary>
        public WeaponComponentMatModel GetWeaponComponentInfo(int weaponComponentId)
        {
            if (weaponComponentDic == null || weaponComponentDic.Count == 0)
            {
                return null;
            }

            foreach (int colorLevel in weaponComponentDic.Keys)
            {
                foreach (WeaponTypeEnum wType in weaponComponentDic[colorLevel].Keys)
                {
                    foreach (WeaponComponentTypeEnum comType in weaponComponentDic[colorLevel][wType].Keys)
                    {
                        if (weaponComponentDic[colorLevel][wType][comType].Id==weaponComponentId)
                        {
                            return weaponComponentDic[colorLevel][wType][comType];
                        }
                    }
                }
            }

            //未找到
            return null;
        }
    }
}
