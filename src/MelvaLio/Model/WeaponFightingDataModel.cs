/*
 * Builds one merged parameter set for a player weapon from the weapon's properties, the role's
 * properties, per-weapon initial values and the weapon level, then passes it to RuleManager
 * formulas for shot rate, reload time, clip size, damage, critical checks, accuracy and recoil.
 * The constructor fills the parameters and the stable speed. Shot rate, reload time and clip size
 * are computed on first read and then cached. A firing cycle runs through GetFireOffset, which
 * starts a burst, and StopFire, which ends it and records the time. The next burst then lowers "K"
 * by how long the weapon rested.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Game.Rule;
using MelvaLio.Base.Utils;

namespace MelvaLio.Model
{
    public class WeaponFightingDataModel
    {
        /// <summary>
        /// Stays null when the weapon info or its property dictionary is null or empty, so every
        /// getter and method falls back to 0, false or a zero vector.
        /// </summary>
        protected Parameters param;
        protected Dictionary<string, double> rolePropDic;
        public PlayerWeaponModel PlayerWeaponInfo { get; private set; }

        protected readonly string weaponLevelKey = "weaponLevel";

        /// <summary>
        /// Null here means "not yet computed". After the first read the value is never recomputed,
        /// so later writes to param such as "K" or "def" do not change it.
        /// </summary>
        private double? shotRate;
        private double? reloadTime;
        private double? clipSize;
        private double stableSpeed = 0;

        public WeaponFightingDataModel(PlayerWeaponModel playerWeapon, Dictionary<string, double> rolePropDic)
        {
            this.PlayerWeaponInfo = playerWeapon;
            this.rolePropDic = rolePropDic;
            // InitParam must run before InitStableSpeed, because the stable speed is calculated
            // from param.
            InitParam();
            InitStableSpeed();
        }

        /// <summary>
        /// 射速
        /// </summary>
        public double ShotRate
        {
            get
            {
                if (shotRate == null)
                {   InitShotRate();   }
                return (double)shotRate;
            }
        }
        /// <summary>
        /// 换弹时间
        /// </summary>
        public double ReloadTime
        {
            get
            {
                if(reloadTime == null)
                {   InitReloadTime();   }
                return (double)reloadTime;
            }
        }
        /// <summary>
        /// 弹夹量
        /// </summary>
        public double ClipSize
        {
            get
            {
                if(clipSize == null)
                {   InitClipSize();   }
                return (double)clipSize;
            }
        }
        /// <summary>
        /// 暴击率
        /// </summary>
        public double CriticalRate
        {
            get
            {
                // Reads a global formula value by key rather than anything from this weapon's
                // param.
                return FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DAMAGE_RATE_CRIT);
            }
        }

        /// <summary>
        /// 瞄准速度
        /// </summary>
        public double SihgtBackSpeed
        {
            get
            {
                if (param == null) { return 0; }
                // The four property readers share one pattern: 0 when param is null or the key is
                // absent, otherwise the stored value.
                if (!param.ContainsKey("sight_back_speed")) { return 0; }
                return param.GetDouble("sight_back_speed");
            }
        }
        /// <summary>
        /// 后坐力
        /// </summary>
        public double RecoilCorrection
        {
            get
            {
                if (param == null) { return 0; }
                if (!param.ContainsKey("recoilbase_2")) { return 0; }
                return param.GetDouble("recoilbase_2");
            }
        }
        /// <summary>
        /// 瞄准时增加的属性值
        /// </summary>
        public double SightCorrection
        {
            get
            {
                if (param == null) { return 0; }
                if (!param.ContainsKey("sight")) { return 0; }
                return param.GetDouble("sight");
            }
        }
        /// <summary>
        /// 最大瞄准次数
        /// </summary>
        public double SightMaxValue
        {
            get
            {
                if (param == null) { return 0; }
                if (!param.ContainsKey("sightmax")) { return 0; }
                return param.GetDouble("sightmax");
            }
        }

        #region Method
        /// <summary>
        /// 初始化参数
        /// </summary>
        private void InitParam()
        {
            if (PlayerWeaponInfo == null)
            { return; }

            if (PlayerWeaponInfo.WeaponPropDic == null || PlayerWeaponInfo.WeaponPropDic.Count == 0)
            {   return;    }
            // Role properties on their own never create param. The weapon must have at least one
            // property.
            param = new Parameters();

            Dictionary<string, double> weaponPropDic = new Dictionary<string,double>();

            foreach (var key in PlayerWeaponInfo.WeaponPropDic.Keys)
            {
                weaponPropDic.Add(key, PlayerWeaponInfo.WeaponPropDic[key]);
            }
            if (rolePropDic == null || rolePropDic.Count == 0)
            {   }
            else
            {
                foreach (var key in rolePropDic.Keys)
                {
                    // A key found in both dictionaries is summed. For example, a weapon value of
                    // 10 and a role value of 5 give 15.
                    if (weaponPropDic.ContainsKey(key))
                    { weaponPropDic[key] += rolePropDic[key]; }
                    else
                    { weaponPropDic.Add(key, rolePropDic[key]); }
                }
            }

            foreach (var key in weaponPropDic.Keys)
            {
                param.PutDouble(key, weaponPropDic[key]);
            }
            Dictionary<string, double> initValDic = WeaponTypePropInitValBll.Instance.GetWeaponPropInitValDic(PlayerWeaponInfo.WeaponId);
            // Per-weapon initial values are put after the merged weapon and role values, so the
            // order matters for any key both sources share.
            foreach (var key in initValDic.Keys)
            {
                param.PutDouble(key, initValDic[key]);
            }
            // Stores the level under weaponLevelKey so the rule formulas can read it like any
            // other parameter.
            param.PutInt(weaponLevelKey, PlayerWeaponInfo.Level);
        }

        /// <summary>
        /// 检查参数是否为空
        /// </summary>
        /// <returns>为空 TRUE</returns>
        protected bool CheckParamsIsNull()
        {
            // A parameter set that exists but holds no entries also counts as empty.
            return (param == null || param.Size() == 0);
        }

        /// <summary>
        /// 计算维持的最大稳定速度
        /// </summary>
        private void InitStableSpeed()
        {
            if (CheckParamsIsNull())
            {   stableSpeed = 0; return; }
            // Used later in GetFireOffset as the rate at which "K" falls per second of rest.
            stableSpeed = RuleManager.Instance.CalculateStableSpeed(param);
        }

        /// <summary>
        /// 计算射速
        /// </summary>
        private void InitShotRate()
        {
            if (CheckParamsIsNull())
            {   shotRate = 0; return;    }
            shotRate = RuleManager.Instance.GetShotRate(param);
        }
        /// <summary>
        /// 计算换弹时间
        /// </summary>
        private void InitReloadTime()
        {
            if (CheckParamsIsNull())
            {   reloadTime = 0; return;    }
            reloadTime = RuleManager.Instance.GetReloadTime(param);
        }
        /// <summary>
        /// 弹夹量
        /// </summary>
        private void InitClipSize()
        {
            if (CheckParamsIsNull())
            {   clipSize = 0; return;   }
            clipSize = RuleManager.Instance.GetClipSize(param);
        }

        /// <summary>
        /// 计算子弹伤害
        /// </summary>
        public double CalcBulletDamage(double monsterDefVal, float distance)
        {
            if (CheckParamsIsNull())
            {   return 0;   }
            // The defence value is written into the shared param and stays there after this call,
            // where later rule calls that read "def" will see it.
            param.PutDouble("def", monsterDefVal);
            return RuleManager.Instance.GetBulletDamage(param, distance);
        }
        /// <summary>
        /// 检查是否命中
        /// </summary>
        /// <returns>命中 TRUE</returns>
        public virtual bool CheckHit()
        {
            // Returns true whenever parameters exist. There is no other hit rule in this code.
            if (CheckParamsIsNull())
            {   return false;   }

            //命中规则判断
            return true;
        }
        /// <summary>
        /// 检查是否暴击
        /// </summary>
        /// <returns>暴击 TRUE</returns>
        public bool CheckCritical()
        {
            if (CheckParamsIsNull())
            {   return false;   }
            return RuleManager.Instance.CheckCritical(param);
        }
        #endregion

        /// <summary>
        /// 计算开火时的偏移量
        /// </summary>
        /// <returns></returns>
        public Vector3 GetFireOffset()
        {
            if (CheckParamsIsNull())
            {   return Vector3.zero;   }
            // Runs only on the first call of a burst. Later calls within the same burst skip
            // straight to the accuracy calculation.
            if (!fireState)
            {
                // 上膛时间
                if (holdFireTimer > 0)
                {
                    // "K" decays with rest time. With K = 10, stableSpeed = 2 and 3 seconds of
                    // rest, K becomes 10 − 6 = 4. After 6 seconds of rest it would be −2, which is
                    // clamped to 0.
                    double K = param.GetDouble("K");
                    double elapsedTime = Time.time - holdFireTimer;
                    K -= stableSpeed * elapsedTime;
                    if (K < 0)
                    { K = 0; }
                    param.PutDouble("K", K);
                    // Clearing the timer makes the decay apply once per pause. Because the timer
                    // starts at 0, the very first burst gets no decay.
                    holdFireTimer = 0;
                }
                fireState = true;
                fireTimer = Time.time;
            }
            // The time since the burst began is passed to CalculateAccuracy through param.
            param.PutFloat("fireTimer", Time.time - fireTimer);
            Parameters accuParam = RuleManager.Instance.CalculateAccuracy(param);
            // X and Y are the spread axes, while Z carries the "distance" value from the accuracy
            // result.
            Vector3 v3 = new Vector3(accuParam.GetFloat("axisx"), accuParam.GetFloat("axisy"), accuParam.GetFloat("distance"));
            return v3;
        }

        /// <summary>
        /// 获取开火时产生的后坐力
        /// </summary>
        /// <returns></returns>
        public double GetFireRecoil()
        {
            // Unlike the other methods, this one checks only for null and not for an empty set. An
            // empty set still returns 0 through the missing-key check.
            if (param == null)
            {   return 0;   }
            if (!param.ContainsKey("recoilbase")) 
            {   return 0;   }
            // For example, recoilbase 2 with an STR result of 0.25 gives 2 × 0.75 = 1.5.
            return (param.GetDouble("recoilbase") * (1 - RuleManager.Instance.CalculateSTR(param)));
        }

        /// <summary>
        /// 设置停止开火
        /// </summary>
        public void StopFire()
        {
            // Does nothing when the weapon is not firing, so repeated calls do not move the rest
            // start time forward.
            if (fireState)
            {
                fireState = false;
                fireTimer = 0;
                holdFireTimer = Time.time;
            }
        }

        /// <summary>
        /// Together these three fields form the firing state machine that GetFireOffset and
        /// StopFire share.
        /// </summary>
        private bool fireState = false;                //当前开火状态
        private float fireTimer = 0;                     //长按连射计时
        private float holdFireTimer = 0;                 //上膛时间
    }
}
