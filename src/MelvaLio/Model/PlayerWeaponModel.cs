/*
 * Represents one weapon owned by a player, built from a server ISFSObject, and derives its combat
 * properties on demand. WeaponPropDic merges base nature, level properties and the properties of
 * every component attached through AddWeaponComponent, then scales each value by the quality and
 * base-star multipliers. WeaponFirePower and WeaponAttack are computed from that result. Base
 * info, multipliers and property tables come from singleton Bll lookups on every access, and no
 * derived value is cached, so each read reflects the current Level, Quality and components.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using Sfs2X.Entities.Data;
using MelvaLio.Bll.MF;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model.MF;
using UnityEngine;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家武器Model
    /// </summary>
    public class PlayerWeaponModel
    {
        private Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel> weaponComponentDic = null;
        public PlayerWeaponModel() { }
        /// <summary>
        /// 玩家武器Model
        /// </summary>
        /// <param name="sfsObj"></param>
        public PlayerWeaponModel(ISFSObject sfsObj)
        {
            // Each key is copied only when present; an absent key keeps the property default.
            if (sfsObj.ContainsKey("id"))
            {
                PlayerWeaponId = sfsObj.GetLong("id");
            }
            if (sfsObj.ContainsKey("playerId"))
            {
                PlayerId = sfsObj.GetInt("playerId");
            }
            if (sfsObj.ContainsKey("weaponId"))
            {
                WeaponId = sfsObj.GetInt("weaponId");
            }
            if (sfsObj.ContainsKey("level"))
            {
                Level = sfsObj.GetInt("level");
            }
            if (sfsObj.ContainsKey("starLevel"))
            {
                StarLevel = (StarLevelEnum)sfsObj.GetInt("starLevel");
            }
            if (sfsObj.ContainsKey("qualityId"))
            {
                Quality = (QualityEnum)sfsObj.GetInt("qualityId");
            }
            if (sfsObj.ContainsKey("expValue"))
            {
                ExpValue = sfsObj.GetInt("expValue");
            }
            if (sfsObj.ContainsKey("onHandType"))
            {
                OnhandType = (WeaponOnHandTypeEnum)sfsObj.GetInt("onHandType");
            }
            if (sfsObj.ContainsKey("userType"))
            {
                UserType = (RoleTypeEnum)sfsObj.GetInt("userType");
            }
            if (sfsObj.ContainsKey("userId"))
            {
                UserId = sfsObj.GetLong("userId");
            }
            if (sfsObj.ContainsKey("getTime"))
            {
                GetTime = DateTimeUtils.GetJavalLongTimeToDateTime(sfsObj.GetLong("getTime"));
            }
            if (sfsObj.ContainsKey("takeType"))
            {
                TakeType = (WeaponTakeTypeEnum)sfsObj.GetInt("takeType");
            }
            if (sfsObj.ContainsKey("useOverTime"))
            {
                long time = sfsObj.GetLong("useOverTime");
                // A value of 0 or less, like a missing key, leaves UseOverTime null.
                if (time > 0)
                {
                    UseOverTime = DateTimeUtils.GetJavalLongTimeToDateTime(sfsObj.GetLong("useOverTime"));
                }
            }

        }
        /// <summary>
        /// 武器Id
        /// </summary>
        public long PlayerWeaponId { get; set; }
        /// <summary>
        /// 玩家Id
        /// </summary>
        public int PlayerId { get; set; }
        /// <summary>
        /// 武器Id
        /// </summary>
        public int WeaponId { get; set; }
        /// <summary>
        /// 武器基础信息
        /// </summary>
        public WeaponBaseInfoModel WeaonBaseInfo
        {
            get
            {
                // Looked up again on every access; WeaponSelfProp and WeaponStarProp both go
                // through this lookup.
                return WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(WeaponId);
            }
        }
        /// <summary>
        /// 武器等级属性
        /// </summary>
        public Dictionary<string, double> WeaponSelfProp { get { return WeaponLevelPropBll.Instance.GetWeaponLevelProp(WeaonBaseInfo.StarLevel, Level); } }
        /// <summary>
        /// 等级
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 星级
        /// </summary>
        public StarLevelEnum StarLevel { get; set; }
        /// <summary>
        /// 所需品质属性
        /// </summary>
        public Dictionary<string, double> WeaponStarProp { get { return NewWeaponColorLevelPropBll.Instance.GetWeaponColorLevelPropModel(WeaonBaseInfo.Id,(int)Quality); } }
        /// <summary>
        /// 品质倍数
        /// </summary>
        public double WeaponAscendMultip { get { return mfweaponAscendMultipBll.Instance.GetWeaponColorLevelPropModel((int)Quality); } }

        /// <summary>
        /// 武器基础星级倍数
        /// </summary>
        public double WeaponStarMultip
        {
            get
            {
                // Fetches base info directly and passes its star level, together with the fixed
                // arguments 2 and "0", to the star multiplier table.
                var tempWeaoneInfoModel = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(WeaponId);
                return
                    WEStarMultipBll.Instance.GetMultipByTypeGradeStar(2,
                        "0",
                        tempWeaoneInfoModel.StarLevel);
            }
        }

        /// <summary>
        /// 品质
        /// </summary>
        public QualityEnum Quality { get; set; }
        /// <summary>
        /// 经验
        /// </summary>
        public int ExpValue { get; set; }
        /// <summary>
        /// 装备状态
        /// </summary>
        public WeaponOnHandTypeEnum OnhandType { get; set; }
        /// <summary>
        /// 佣兵类型
        /// </summary>
        public RoleTypeEnum UserType { get; set; }
        /// <summary>
        /// 佣兵Id
        /// </summary>
        public long UserId { get; set; }
        /// <summary>
        /// 获得时间
        /// </summary>
        public DateTime GetTime { get; set; }
        /// <summary>
        /// 获得类型
        /// </summary>
        public WeaponTakeTypeEnum TakeType { get; set; }
        /// <summary>
        /// 试用失效时间
        /// </summary>
        public DateTime? UseOverTime { get; set; }
        /// <summary>
        /// 武器装配信息
        /// key表示武器组装部件类型  value表示组装部件读取信息
        /// </summary>
        public Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel> WeaponComponentDic { get; private set; }

        /// <summary>
        /// Rebuilt by GetWeaponAllPropDic on every read, so keep the result when it is needed
        /// several times in a row.
        /// </summary>
        public Dictionary<string, double> WeaponPropDic { get { return GetWeaponAllPropDic(); } }

        /// <summary>
        /// Fire power is derived from a fresh WeaponPropDic on each read.
        /// </summary>
        public double WeaponFirePower { get { return CalcWeaponFirePower(WeaponPropDic); } }

        /// <summary>
        /// 攻击力
        /// </summary>
        public double WeaponAttack
        {
            get
            {
                // Returns 0 when the merged properties have no "atk" entry.
                return GetWeaponPropValByPropKey("atk");
            }
        }

        /// <summary>
        /// Replaces the whole component dictionary by reference instead of merging; passing null
        /// drops all component properties from WeaponPropDic.
        /// </summary>
        public void AddWeaponComponent(Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel> weaponComDic)
        {
            WeaponComponentDic = weaponComDic;
        }
        /// <summary>
        /// 获取武器当前等级最终属性
        /// </summary>
        /// <returns></returns>
        Dictionary<string, double> GetWeaponAllPropDic()
        {
            Dictionary<string, double> result = new Dictionary<string, double>();
            // Merges three sources through CombinePropDic: the weapon's base nature, its level
            // properties for the base star level and Level, and all component properties.
            PlayerBuildIdUtils.CombinePropDic(result, WeaponBaseNatureBll.Instance.GetWeaponBaseNature(WeaponId));
            PlayerBuildIdUtils.CombinePropDic(result, WeaponSelfProp);
            PlayerBuildIdUtils.CombinePropDic(result, GetWeaponAllComponentProp());

            Dictionary<string, double> weaponDic = new Dictionary<string, double>();

            // Every merged value is scaled by both multipliers: atk 100 with quality multiplier
            // 1.2 and star multiplier 1.5 becomes 180. Both multipliers are read inside the loop,
            // so their lookups run once per property.
            foreach (var item in result)
            {
                weaponDic.Add(item.Key, result[item.Key] * WeaponAscendMultip * WeaponStarMultip);
            }

            
            return weaponDic;
        }
        /// <summary>
        /// 获取武器组装属性
        /// </summary>
        /// <returns></returns>
        Dictionary<string, double> GetWeaponAllComponentProp()
        {
            Dictionary<string, double> result = new Dictionary<string, double>();
            // With no components an empty dictionary is returned, never null.
            if (WeaponComponentDic == null || WeaponComponentDic.Count == 0)
            {
                return result;
            }
            foreach (WeaponComponentTypeEnum curComType in WeaponComponentDic.Keys)
            {
                // Merges each attached component's level property dictionary in turn.
                PlayerBuildIdUtils.CombinePropDic(result, WeaponComponentDic[curComType].WeaponComponentLevelPropDic);
            }
            return result;
        }
        /// <summary>
        /// 通过Key得到某个属性的具体值 
        /// </summary>
        /// <param name="propKey"></param>
        /// <returns></returns>
        double GetWeaponPropValByPropKey(string propKey)
        {
            double result = 0;
            Dictionary<string, double> allPropDic = GetWeaponAllPropDic();
            if (allPropDic == null || allPropDic.Count == 0)
            {
                return result;
            }
            if (allPropDic.ContainsKey(propKey))
            {
                result = allPropDic[propKey];
            }
            return result;
        }

        /// <summary>
        /// 计算武器战力
        /// </summary>
        /// <param name="weaponAllPropDic"></param>
        /// <returns></returns>
        static double CalcWeaponFirePower(Dictionary<string, double> weaponAllPropDic)
        {
            double result = 0;
            if (weaponAllPropDic == null ||weaponAllPropDic.Count == 0)
            {
                return result;
            }
            // The table supplies a weight per property key; when it is missing or empty, fire
            // power is 0.
            Dictionary<string, double> dic = GamePropTypeBll.Instance.GetGameCalcPropVal();
            if (dic == null || dic.Count == 0)
            {
                return result;
            }
            // Weighted sum over the weapon's properties, where a property without a weight counts
            // at full value: atk 100 with weight 2 plus hp 50 without a weight gives 250.
            foreach (string prop in weaponAllPropDic.Keys)
            {
                if (dic.ContainsKey(prop))
                {
                    result += weaponAllPropDic[prop] * dic[prop];
                }
                else
                {
                    result += weaponAllPropDic[prop];
                }
            }
            // Positive totals are rounded half up to a whole number, so 123.5 becomes 124 and
            // 123.4 becomes 123; zero and negative totals are returned unrounded.
            if (result > 0)
            {
                return (int)(result + 0.5);
            }
            return result;
        }
    }
}
