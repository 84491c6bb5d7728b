/*
 * Loads the weapon component base info once through WeaponComponentBaseInfoDal on the first
 * Instance access, and groups the models by weapon type, then by component type. A lookup hands
 * back every component model of one weapon type. A load exception passes out of Instance and
 * leaves instance null, so the next access retries.
 */
using System;
using System.Collections.Generic;
using System.Data;
using MelvaLio.Dal;
using MelvaLio.Model;

namespace MelvaLio.Bll.MF
{
    public class WeaponComponentBaseInfoBll
    {
        private static WeaponComponentBaseInfoBll instance;

        private static object lockObj = new object();

        private WeaponComponentBaseInfoBll()
        {
            InitData();
        }

        public static WeaponComponentBaseInfoBll Instance
        {
            get
            {
                lock (lockObj)
                {
                    if (instance == null)
                    {
                        instance = new WeaponComponentBaseInfoBll();
                    }
                    return instance;
                }
            }
        }

        //武器类型 - 部件类型 - 部件信息
        private static Dictionary<WeaponTypeEnum, Dictionary<WeaponComponentTypeEnum, WeaponComponentBaseInfoModel>> componentBaseInfoDic = null;

        private void InitData()
        {
            DataTable dt = null;
            try
            {
                dt = WeaponComponentBaseInfoDal.GetAllData();
            }
            catch (Exception)
            {
                throw;
            }
            componentBaseInfoDic = new Dictionary<WeaponTypeEnum, Dictionary<WeaponComponentTypeEnum, WeaponComponentBaseInfoModel>>();
            WeaponComponentBaseInfoModel model = null;
            foreach (DataRow dr in dt.Rows)
            {
                model = new WeaponComponentBaseInfoModel(dr);
                if (!componentBaseInfoDic.ContainsKey(model.WeaponType))
                {
                    componentBaseInfoDic.Add(model.WeaponType, new Dictionary<WeaponComponentTypeEnum, WeaponComponentBaseInfoModel>());
                }
                // A repeated pair of weapon type and component type keeps the last row's model.
                componentBaseInfoDic[model.WeaponType][model.Type] = model;
            }
        }

        public Dictionary<WeaponComponentTypeEnum, WeaponComponentBaseInfoModel> GetWeaponComponentBaseInfo(WeaponTypeEnum weaponType)
        {
            if (componentBaseInfoDic == null || !componentBaseInfoDic.ContainsKey(weaponType))
            {
                // An unknown weapon type, or no loaded data, gives null.
                return null;
            }
            // Returns the cached inner dictionary itself, not a copy, so a caller that adds or
            // removes entries changes it for every later lookup.
            return componentBaseInfoDic[weaponType];
        }
    }
}
