/*
 * Loads the ascend multiplier table once through mfweaponAscendMultipDal on the first Instance
 * access, grouped by type and then by color level. Two public wrappers around GetMultip serve the
 * multipliers for the two types.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal.MF;
using MelvaLio.Model;

namespace MelvaLio.Bll.MF
{
    public class mfweaponAscendMultipBll
    {
        private static mfweaponAscendMultipBll instance;

        private static object lockObj = new object();

        private mfweaponAscendMultipBll()
        {
            InitData();
        }

        public static mfweaponAscendMultipBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new mfweaponAscendMultipBll();
                    }
                    return instance;
                }
            }
        }

        //类型(1:武将 2:武器) - 等阶 - 系数
        private static Dictionary<int, Dictionary<int, double>> ascendMultipDic = null;

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = mfweaponAscendMultipDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            ascendMultipDic = new Dictionary<int, Dictionary<int, double>>();
            mfweaponAscendMultipModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new mfweaponAscendMultipModel(dr);
                if (!ascendMultipDic.ContainsKey(model.Type))
                {
                    ascendMultipDic.Add(model.Type, new Dictionary<int, double>());
                }
                // A repeated type and color level keeps the last row's coefficient.
                ascendMultipDic[model.Type][model.ColorLevel] = model.Coefficient;
            }
        }

        private double GetMultip(int type, int colorLevel)
        {
            if (ascendMultipDic == null || !ascendMultipDic.ContainsKey(type) || !ascendMultipDic[type].ContainsKey(colorLevel))
            {
                // Missing data returns 1, so multiplying by the result leaves a value unchanged.
                // With a type 2, color level 3 row of 1.5, GetMultip(2, 3) gives 1.5, while
                // GetMultip(2, 9) gives 1 when level 9 has no row.
                return 1;
            }
            return ascendMultipDic[type][colorLevel];
        }

        public double GetEmployeeColorLevelMultip(int colorLevel)
        {
            // Returns the type 1 multiplier for the given color level.
            return GetMultip(1, colorLevel);
        }

        public double GetWeaponColorLevelPropModel(int colorLevel)
        {
            // Returns the type 2 multiplier, a double, for the given color level.
            return GetMultip(2, colorLevel);
        }
    }
}
