/*
 * Loads the new weapon color level property rows once through NewWeaponColorLevelPropDal on the
 * first Instance access. The rows are nested by weapon id, then color level, then property key. A
 * lookup returns a copy of one weapon's properties at one color level.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model.MF;
using MelvaLio.Dal.MF;

namespace MelvaLio.Bll.MF
{
    public class NewWeaponColorLevelPropBll
    {
        private static NewWeaponColorLevelPropBll instance = null;
        private static object lockObj = new object();

        // weaponId -> colorLevel -> propKey -> propVal
        private static Dictionary<int, Dictionary<int, Dictionary<string, double>>> weaponColorLevelPropDic = null;

        public static NewWeaponColorLevelPropBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new NewWeaponColorLevelPropBll();
                    }
                    return instance;
                }
            }
        }

        private NewWeaponColorLevelPropBll()
        {
            InitData();
        }

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = NewWeaponColorLevelPropDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }

            weaponColorLevelPropDic = new Dictionary<int, Dictionary<int, Dictionary<string, double>>>();
            foreach (DataRow row in dt.Rows)
            {
                NewWeaponColorLevelPropModel model = new NewWeaponColorLevelPropModel(row);
                if (!weaponColorLevelPropDic.ContainsKey(model.WeaponId))
                {
                    weaponColorLevelPropDic.Add(model.WeaponId, new Dictionary<int, Dictionary<string, double>>());
                }
                // Both inner levels are created the first time they are seen, and the innermost
                // indexer keeps the last value for a repeated key; rows (5, 2, atk, 30) and (5, 2,
                // atk, 40) leave 40.
                if (!weaponColorLevelPropDic[model.WeaponId].ContainsKey(model.ColorLevel))
                {
                    weaponColorLevelPropDic[model.WeaponId].Add(model.ColorLevel, new Dictionary<string, double>());
                }
                weaponColorLevelPropDic[model.WeaponId][model.ColorLevel][model.PropKey] = model.PropVal;
            }
        }

        public Dictionary<string, double> GetWeaponColorLevelPropModel(int weaponId, int colorLevel)
        {
            if (weaponColorLevelPropDic == null || !weaponColorLevelPropDic.ContainsKey(weaponId) || !weaponColorLevelPropDic[weaponId].ContainsKey(colorLevel))
            {
                // Unlike LeaderLevelPropBll, a missing weapon or color level gives null rather
                // than an empty map, so callers must check for null.
                return null;
            }
            // A copy is returned, so the caller may change it freely.
            return new Dictionary<string, double>(weaponColorLevelPropDic[weaponId][colorLevel]);
        }
    }
}
