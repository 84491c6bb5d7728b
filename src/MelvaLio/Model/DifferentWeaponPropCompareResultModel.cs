/*
 * Compares two player weapons property by property, both at their current levels and at each
 * weapon's level limit. The constructor stores both weapons and runs InitData, which first builds
 * the full-level dictionaries from per-component level tables and then takes the differences with
 * CompareProp. The current-level dictionaries are read live from each weapon's WeaponPropDic,
 * while the full-level and difference dictionaries are fixed at construction.
 */
using System.Collections.Generic;
using MelvaLio.Bll.MF;

namespace MelvaLio.Model
{
    public class DifferentWeaponPropCompareResultModel
    {
        private PlayerWeaponModel firstWeaponInfo;
        private PlayerWeaponModel compareWeaponInfo;
        private Dictionary<string, double> firstWeaponFullLevelPropValDic;
        private Dictionary<string, double> compareWeaponFullLevelPropValDic;
        private Dictionary<string, double> curLevelPropValDiffDic;
        private Dictionary<string, double> fullLevelPropValDiffDic;

        /// <summary>
        /// 武器对比信息
        /// </summary>
        /// <param name="firstWeaponModel"></param>
        /// <param name="compareWeaponModel"></param>
        public DifferentWeaponPropCompareResultModel(PlayerWeaponModel firstWeaponModel,
                                              PlayerWeaponModel compareWeaponModel)
        {
            // An early return here leaves all six fields null, so every getter returns null and
            // callers must check for it.
            if (firstWeaponModel == null)
            {
                return;
            }
            if (compareWeaponModel == null)
            {
                return;
            }
            firstWeaponInfo = firstWeaponModel;
            compareWeaponInfo = compareWeaponModel;
            InitData();
        }
        /// <summary>
        /// 第一个武器当前等级属性值
        /// </summary>
        public Dictionary<string, double> FirstWeaponCurLevelPorpDic
        {
            get
            {
                // Recomputed from the weapon on every access, so it follows later level or
                // component changes.
                if (firstWeaponInfo == null)
                {
                    return null;
                }
                return firstWeaponInfo.WeaponPropDic;
            }
        }
        /// <summary>
        /// 需要比较对象当前等级属性信息
        /// </summary>
        public Dictionary<string, double> CompareWeaponCurLevelPropDic
        {
            get
            {
                if (compareWeaponInfo == null)
                {
                    return null;
                }
                return compareWeaponInfo.WeaponPropDic;
            }
        }
        /// <summary>
        /// 第一个组装满属性值
        /// </summary>
        public Dictionary<string, double> FirstWeaponFullLevelPropValDic
        {
            get
            {
                return firstWeaponFullLevelPropValDic;
            }

        }
        /// <summary>
        /// 需要比较对象满级属性值
        /// </summary>
        public Dictionary<string, double> CompareWeaponFullLevelPropValDic
        {
            get
            {
                return compareWeaponFullLevelPropValDic;
            }
        }
        /// <summary>
        /// 属性差值Dic当前等级
        /// </summary>
        public Dictionary<string, double> CurrentLevelPropValDiffDic
        {
            get
            {
                return curLevelPropValDiffDic;
            }
        }
        /// <summary>
        /// 属性差值Dic满级
        /// </summary>
        public Dictionary<string, double> FullLevelPropValDiffDic
        {
            get
            {
                return fullLevelPropValDiffDic;
            }
        }

        /// <summary>
        /// 加载属性数据
        /// </summary>
        void InitData()
        {
            // Must run first, because the full-level difference below reads the two dictionaries
            // it fills.
            InitFullLevelProp();

            // Each difference is compare minus first, so a positive value means the compared
            // weapon is higher: atk 100 against 120 gives +20.
            curLevelPropValDiffDic = CompareProp(firstWeaponInfo.WeaponPropDic, compareWeaponInfo.WeaponPropDic);
            fullLevelPropValDiffDic = CompareProp(firstWeaponFullLevelPropValDic, compareWeaponFullLevelPropValDic);
        }

        /// <summary>
        /// 计算满级属性
        /// </summary>
        /// <returns></returns>
        private bool InitFullLevelProp()
        {
            bool result = false;
            // Each weapon uses its own base info's level limit, so the two full levels can differ.
            int fullLevel = firstWeaponInfo.WeaonBaseInfo.LevelLimit;
            firstWeaponFullLevelPropValDic = GetFullLevelProp(fullLevel, firstWeaponInfo);
            fullLevel = compareWeaponInfo.WeaonBaseInfo.LevelLimit;
            compareWeaponFullLevelPropValDic = GetFullLevelProp(fullLevel, compareWeaponInfo);
            return result;
        }
        /// <summary>
        /// 得到满级基础属性
        /// </summary>
        /// <param name="fullLevel">满级等级</param>
        /// <param name="weaoponModel">武器信息</param>
        /// <returns></returns>
        private Dictionary<string, double> GetFullLevelProp(int fullLevel, PlayerWeaponModel weaoponModel)
        {
            Dictionary<string, double> result = new Dictionary<string, double>();
            Dictionary<string, double> componentFullLevelPropDic = null;
            // Returns null, not an empty dictionary, when the weapon has no components;
            // CompareProp then takes one of its null branches.
            if (weaoponModel.WeaponComponentDic == null || weaoponModel.WeaponComponentDic.Count == 0)
            {
                return componentFullLevelPropDic;
            }
            foreach (WeaponComponentTypeEnum componentType in weaoponModel.WeaponComponentDic.Keys)
            {
                // Looks up one component's property values at the given level by weapon id,
                // component type and base star level; a component with no table entry is skipped.
                componentFullLevelPropDic =
                    WeaponComponentLevelPropBll.Instance.GetWeaponComponentlevelPropDic(weaoponModel.WeaponId,
                     (int)componentType, weaoponModel.WeaonBaseInfo.StarLevel, fullLevel);
                if (componentFullLevelPropDic == null)
                {
                    continue;
                }
                foreach (string prop in componentFullLevelPropDic.Keys)
                {
                    // Values for the same property are summed across components: a barrel with atk
                    // 30 and a scope with atk 10 give atk 40. Only component values enter this
                    // sum.
                    if (result.ContainsKey(prop))
                    {
                        result[prop] += componentFullLevelPropDic[prop];
                    }
                    else
                    {
                        result[prop] = componentFullLevelPropDic[prop];
                    }
                }
            }
            return result;
        }

        private Dictionary<string, double> CompareProp(Dictionary<string, double> firstPropDic, Dictionary<string, double> comparePropDic)
        {
            Dictionary<string, double> result = new Dictionary<string, double>();

            // With no first dictionary the compared dictionary itself is returned, holding
            // absolute values rather than differences.
            if (firstPropDic == null)
            {
                return comparePropDic;
            }
            if (comparePropDic == null)
            {
                return result;
            }
            // Only keys present in both dictionaries appear in the result; a property held by just
            // one weapon is left out.
            foreach (string prop in comparePropDic.Keys)
            {
                if (firstPropDic.ContainsKey(prop))
                {
                    result.Add(prop, comparePropDic[prop] - firstPropDic[prop]);
                }

            }
            return result;
        }
    }
}
