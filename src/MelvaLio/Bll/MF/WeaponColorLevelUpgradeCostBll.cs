/*
 * Holds, per target color level, the list of material cost entries parsed from text rows. A static
 * constructor passes every content value of a SQLite table to AddData on first use of the type.
 * AddData stays public, so further entries can be added later into the same static map, and
 * lookups return the stored list for a color level.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using MelvaLio.Dal;
using MelvaLio.Model.MF;

namespace MelvaLio.Bll.MF
{
    //武器等阶升级材料
    public class WeaponColorLevelUpgradeCostBll
    {
        private static Dictionary<int, List<WeaponColorLevelUpgradeCostModel>> mfWeaponUpColorLevelCostMap = null;

        public WeaponColorLevelUpgradeCostBll()
        { }

        // 升阶材料配置表,每行一条(格式见AddData),首次使用时读一次
        static WeaponColorLevelUpgradeCostBll()
        {
            // An exception here, including a duplicate color level, surfaces as a
            // TypeInitializationException and leaves the type unusable.
            foreach (DataRow row in GameBaseDal.GetSqliteDatabase().ExecuteQuery("select content from mfweaponcolorlevelupgradecost;").Rows)
            {
                AddData(row["content"].ToString());
            }
        }

        // color=2;3_1_7_9292_100,5_2_9_2034_200
        public static void AddData(string dataString)
        {
            if (mfWeaponUpColorLevelCostMap == null)
            {
                mfWeaponUpColorLevelCostMap = new Dictionary<int, List<WeaponColorLevelUpgradeCostModel>>();
            }


            // The text must split into exactly two parts on ';' and the first part into exactly
            // two on '=', otherwise the row is ignored; e.g.
            // "color=2;3_1_7_9292_100,5_2_9_2034_200" yields color level 2 with two cost entries,
            // one per comma-separated item.
            string[] allStr = dataString.Split(';');
            if (allStr.Length != 2)
            {
                return;
            }

            string[] colorLevelStr = allStr[0].Split('=');
            if (colorLevelStr.Length != 2)
            {
                return;
            }

            // The text before '=' is not checked, and int.Parse throws on a non-numeric level.
            int colorLevel = int.Parse(colorLevelStr[1]);
            List <WeaponColorLevelUpgradeCostModel> configList = new List<WeaponColorLevelUpgradeCostModel>();
            // Splitting a comma-free string also yields one element, so both branches build the
            // same list.
            if (allStr[1].IndexOf(",") == -1)
            {
                configList.Add(new WeaponColorLevelUpgradeCostModel(allStr[1]));
            }
            else
            {
                string[] modelStringList = allStr[1].Split(',');
                foreach (string modelStr in modelStringList)
                {
                    configList.Add(new WeaponColorLevelUpgradeCostModel(modelStr));
                }
            }

            // Add throws if the color level was already loaded.
            mfWeaponUpColorLevelCostMap.Add(colorLevel, configList);

        }


        /// <summary>
        /// 取武器升级阶级材料类型和数量
        /// </summary>
        /// <param name="upgradeToColorLevel"></param>
        /// <returns></returns>
        public static List<WeaponColorLevelUpgradeCostModel> GetWeaponUpgradeColorLevelMatCost(int upgradeToColorLevel)
        {
            if (mfWeaponUpColorLevelCostMap == null || mfWeaponUpColorLevelCostMap.Count == 0)
            {
                return null;
            }

            if (!mfWeaponUpColorLevelCostMap.ContainsKey(upgradeToColorLevel))
            {
                return null;
            }

            // The stored list is returned itself, not a copy.
            return mfWeaponUpColorLevelCostMap[upgradeToColorLevel];
        }

    }
}
