/*
 * Loads weapon-type property values from WeaponTypePropInitValDal once, into a static map keyed by
 * weapon type and then by trimmed property key, and hands out copies per type. The singleton is
 * created lazily under a lock on first use of Instance. Its constructor fills the map, so every
 * lookup goes through Instance after the table has been read. If a row fails to parse, the
 * constructor throws and instance stays null, so the next Instance access tries again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 武器类型属性初始值(公式的基础值)
    /// </summary>
    public class WeaponTypePropInitValBll
    {
        private static WeaponTypePropInitValBll instance;

        private static object lockObj = new object();

        private WeaponTypePropInitValBll()
        {
            InitData();
        }

        public static WeaponTypePropInitValBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new WeaponTypePropInitValBll();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// The outer key is weaponType and the inner key is the trimmed propKey; InitData replaces
        /// the whole map rather than merging into it.
        /// </summary>
        private static Dictionary<int, Dictionary<string, double>> weaponPropInitValDic = new Dictionary<int, Dictionary<string, double>>();

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = WeaponTypePropInitValDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            weaponPropInitValDic = new Dictionary<int, Dictionary<string, double>>();
            foreach (DataRow dr in dt.Rows)
            {
                int weaponType = int.Parse(dr["weaponType"].ToString());
                if (!weaponPropInitValDic.ContainsKey(weaponType))
                {
                    weaponPropInitValDic.Add(weaponType, new Dictionary<string, double>());
                }
                // The indexer assigns, so when a weaponType/propKey pair appears twice the last
                // row read wins; a non-numeric weaponType or propVal makes Parse throw.
                weaponPropInitValDic[weaponType][dr["propKey"].ToString().Trim()] = double.Parse(dr["propVal"].ToString());
            }
        }

        public Dictionary<string, double> GetWeaponPropInitValDic(int weaponType)
        {
            if (!weaponPropInitValDic.ContainsKey(weaponType))
            {
                return new Dictionary<string, double>();
            }
            // Returns a copy, so a caller can change it without touching the cached values; an
            // unknown type gives an empty map, never null.
            return new Dictionary<string, double>(weaponPropInitValDic[weaponType]);
        }
    }
}
