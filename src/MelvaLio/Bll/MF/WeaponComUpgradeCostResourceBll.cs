/*
 * Caches component upgrade costs as level, then star level, then component type, to a cost model,
 * loaded once when the singleton is created. Single-level lookups read that map, and the range
 * method sums single-level costs over a span of levels to give the total for upgrading from one
 * level to another. Both lookups force star level 1 whatever the caller passes, so only
 * star-level-1 rows are ever read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Dal.MF;

namespace MelvaLio.Bll.MF
{
    public class WeaponComUpgradeCostResourceBll
    {
        /// <summary>
        /// Outer key Level, then StarLevel, then ComponentType; stays null if the data-layer query
        /// threw.
        /// </summary>
        private static Dictionary<int, Dictionary<int, Dictionary<WeaponComponentTypeEnum, WeaponComUpgradeCostResourceModel>>> mfWeaponComUpgradeCostResourceMap = null;
        // 单例模式，确保对象被覆盖的次数很少
        private static WeaponComUpgradeCostResourceBll instance = null;
        private static object lockObj = new object();


        public static WeaponComUpgradeCostResourceBll Instance
        {
            get
            {
                // Construction runs under the lock, so the table loads once per successfully
                // created instance; the inner lock re-enters the same monitor.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new WeaponComUpgradeCostResourceBll();
                        }
                    }
                    return instance;
                }
            }

        }


        private WeaponComUpgradeCostResourceBll()
        {
            InitData();
        }

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = WeaponComUpgradeCostResourceDal.GetAllData();
            }
            catch (Exception e)
            {
                // A query failure is swallowed: the instance is still created with a null map,
                // every single-level lookup then returns null and range totals come back as an
                // empty model, with no reload later.
                return;
            }

            mfWeaponComUpgradeCostResourceMap = new Dictionary<int, Dictionary<int, Dictionary<WeaponComponentTypeEnum, WeaponComUpgradeCostResourceModel>>>();
            WeaponComUpgradeCostResourceModel tempModel = null;
            Dictionary<WeaponComponentTypeEnum, WeaponComUpgradeCostResourceModel> componentCostResource = null;
            Dictionary<int, Dictionary<WeaponComponentTypeEnum, WeaponComUpgradeCostResourceModel>> starCostResource = null;

            foreach (DataRow row in dt.Rows)
            {
                tempModel = new WeaponComUpgradeCostResourceModel(row);

                // Missing level or star-level layers are created with the current row as their
                // first entry.
                if (mfWeaponComUpgradeCostResourceMap.ContainsKey(tempModel.Level))
                {
                    if (mfWeaponComUpgradeCostResourceMap[tempModel.Level].ContainsKey(tempModel.StarLevel))
                    {
                        // A repeated combination of level, star level and component type keeps the
                        // first row read and drops later ones.
                        if (!mfWeaponComUpgradeCostResourceMap[tempModel.Level][tempModel.StarLevel].ContainsKey(tempModel.ComponentType))
                        {
                            mfWeaponComUpgradeCostResourceMap[tempModel.Level][tempModel.StarLevel].Add(tempModel.ComponentType, tempModel);
                        }
                    }
                    else
                    {
                        componentCostResource = new Dictionary<WeaponComponentTypeEnum, WeaponComUpgradeCostResourceModel>();
                        componentCostResource.Add(tempModel.ComponentType, tempModel);
                        mfWeaponComUpgradeCostResourceMap[tempModel.Level].Add(tempModel.StarLevel, componentCostResource);
                    }
                }
                else
                {
                    componentCostResource = new Dictionary<WeaponComponentTypeEnum, WeaponComUpgradeCostResourceModel>();
                    componentCostResource.Add(tempModel.ComponentType, tempModel);

                    starCostResource = new Dictionary<int, Dictionary<WeaponComponentTypeEnum, WeaponComUpgradeCostResourceModel>>();
                    starCostResource.Add(tempModel.StarLevel, componentCostResource);

                    mfWeaponComUpgradeCostResourceMap.Add(tempModel.Level, starCostResource);
                }

            }
        }

        /// <summary>
        /// 武器当前等级升级资源
        /// </summary>
        /// <param name="level">当前等级</param>
        /// <param name="componentType"></param>
        /// <param name="starLevel"></param>
        /// <returns></returns>
        public WeaponComUpgradeCostResourceModel GetWeaponComUpgradeCostResourceModel(int level, WeaponComponentTypeEnum componentType, int starLevel)
        {
            // The starLevel argument is overwritten, so rows for any other star level are never
            // returned.
            starLevel = 1; //屏蔽橙武

            // Each missing key level returns null rather than throwing.
            if (mfWeaponComUpgradeCostResourceMap == null || mfWeaponComUpgradeCostResourceMap.Count == 0)
            {
                return null;
            }

            if (!mfWeaponComUpgradeCostResourceMap.ContainsKey(level))
            {
                return null;
            }

            if (!mfWeaponComUpgradeCostResourceMap[level].ContainsKey(starLevel))
            {
                return null;
            }

            if (!mfWeaponComUpgradeCostResourceMap[level][starLevel].ContainsKey(componentType))
            {
                return null;
            }

            return mfWeaponComUpgradeCostResourceMap[level][starLevel][componentType];
        }


        /// <summary>
        /// 武器从当前等级升级到某一等级所需资源
        /// </summary>
        /// <param name="initLevel">当前等级</param>
        /// <param name="upgradeToLevel">指定升级到等级</param>
        /// <param name="componentType"></param>
        /// <param name="starLevel"></param>
        /// <returns></returns>
        public WeaponComUpgradeCostResourceModel GetWeaponComUpgradeAllCostResourceModel(int initLevel, int upgradeToLevel, WeaponComponentTypeEnum componentType, int starLevel)
        {
            // The single-level lookup also resets the star level to 1 on its own.
            starLevel = 1;  //屏蔽橙武
            WeaponComUpgradeCostResourceModel allCostResource = new WeaponComUpgradeCostResourceModel();
            WeaponComUpgradeCostResourceModel tempModel = null;
            bool resourceIdSet = false;

            // The span excludes initLevel and includes upgradeToLevel: from 3 to 5 it reads levels
            // 4 and 5; if upgradeToLevel is not above initLevel the loop does not run and the
            // freshly constructed model is returned.
            for (int level = initLevel + 1; level <= upgradeToLevel; level++)
            {
                tempModel = GetWeaponComUpgradeCostResourceModel(level, componentType, starLevel);
                // A level with no cost row adds nothing; e.g. 10 at level 4 and no row at level 5
                // totals 10.
                if (tempModel == null)
                {
                    //本等级升级无需消耗强化石
                    continue;
                }
                // ResourceId comes from the first level that has a row; the ResourceNum of every
                // later level is added to it whatever that level's own ResourceId is.
                if (!resourceIdSet)
                {
                    resourceIdSet = true;
                    allCostResource.ResourceId = tempModel.ResourceId;
                }
                allCostResource.ResourceNum += tempModel.ResourceNum;
            }

            return allCostResource;
        }

    }
}
