/*
 * Loads every weapon's base property rows once into a static map of weapon id to property key to
 * value when the singleton is first built, and answers lookups by weapon id from that map.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Model;
using MelvaLio.Dal;

namespace MelvaLio.Bll.MF
{
    public class WeaponBaseNatureBll
    {
        private static WeaponBaseNatureBll instance = null;
        private static object lockObj = new object();
        private static Dictionary<int, Dictionary<string, double>> weaponBaseNatureMap = null;

        public static WeaponBaseNatureBll Instance
        {

            get
            {
                // Construction runs under the lock; if loading throws, instance stays null and the
                // next access tries again.
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        lock (lockObj)
                        {
                            instance = new WeaponBaseNatureBll();
                        }
                    }
                    return instance;
                }
            }

        }

        private WeaponBaseNatureBll()
        {
            InitData();
        }

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = WeaponBaseNatrueDal.GetAllData();
            }
            catch (Exception)
            {
                // Rethrowing lets a query failure escape the constructor, so a successfully built
                // instance always has a non-null map.
                throw;
            }

            weaponBaseNatureMap = new Dictionary<int, Dictionary<string, double>>();
            WeaponBaseNatureModel tempModel = null;
            foreach (DataRow row in dt.Rows)
            {
                tempModel = new WeaponBaseNatureModel(row);

                // Rows are grouped per weapon; a second row with the same PropKey for one weapon
                // makes Add throw and aborts construction.
                if (weaponBaseNatureMap.ContainsKey(tempModel.WeaponId))
                {
                    weaponBaseNatureMap[tempModel.WeaponId].Add(tempModel.PropKey, tempModel.PropVal);
                }
                else
                {
                    Dictionary<string, double> propDic = new Dictionary<string, double>();
                    propDic.Add(tempModel.PropKey, tempModel.PropVal);
                    weaponBaseNatureMap.Add(tempModel.WeaponId, propDic);
                }

            }
        }



        /// <summary>
        ///  武器基本属性值
        /// </summary>
        /// <param name="weaponId"></param>
        /// <returns></returns>
        public Dictionary<string, double> GetWeaponBaseNature(int weaponId)
        {
            // Returns the stored inner dictionary itself, not a copy, or null for an unknown id.
            if (weaponBaseNatureMap.ContainsKey(weaponId))
            {
                return weaponBaseNatureMap[weaponId];
            }
            return null;
        }

    }
}
