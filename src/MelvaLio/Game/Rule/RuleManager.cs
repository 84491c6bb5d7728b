/*
 * Turns raw combat stats into derived combat values: per-bullet damage with range falloff, fire
 * and reload timing, clip size, cooldowns, movement speed, hit, critical and dodge chances, spread
 * offsets and mecha skill numbers. A lazily created singleton loads a table of tuning constants
 * once through FightCalculateFormulaBaseBll. Most methods read a stat from a Parameters bag or a
 * weapon dictionary and divide it by a curve built from the level constant MAX_OPEN_LV and DEF_D2
 * to DEF_D4. They then map it linearly between a per-stat minimum and maximum and usually cap it
 * at that maximum. Two multipliers set through AdditiveAttack and AdditiveDamage stay on the
 * shared instance and affect GetBulletDamage until RestoreAdditive resets them to 1.
 * GetBulletDamage and GetCritical also read the carried buffer from the PlayerData singleton, and
 * the random checks draw from DeviceUtils.
 */
using UnityEngine;
using MelvaLio.Bll;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;


// <summary>
/// 计算公式管理器
/// </summary>

namespace MelvaLio.Game.Rule
{
    //计算公式管理器
    class RuleManager
    {
        /// <summary>
        /// Created on the first read of Instance and reused afterwards, so every caller shares one
        /// constant table and one pair of additive multipliers.
        /// </summary>
        private static RuleManager instance;

        public static RuleManager Instance
        {
            get
            {
                // Creation and Init happen together on first access, so constant is filled before
                // any formula runs; a RuleManager built with new elsewhere would need Init called
                // by hand.
                if (instance == null)
                {
                    instance = new RuleManager();
                    instance.Init();
                }
                return instance;
            }
        }

        /// <summary>
        /// Tuning constants keyed by RuleConst names, filled by Init. Every formula reads entries
        /// with the indexer, which throws KeyNotFoundException when a key is absent, so each
        /// RuleConst name used below must exist in the table.
        /// </summary>
        Dictionary<string, double> constant;

        //增幅加成,属性征服预发加成
        private float AttackAdditive = 1;
        /// <summary>
        /// Multipliers used by GetBulletDamage: AttackAdditive scales attack before armor,
        /// DamageAdditive scales the per-bullet result. Both start at 1, which leaves damage
        /// unchanged.
        /// </summary>
        private float DamageAdditive = 1;

        public void Init() {

            // Fetches the constant table; calling Init again swaps in whatever dictionary the Bll
            // returns at that time.
            constant = FightCalculateFormulaBaseBll.Instance.GetFightCalculateFormulaBaseDic();
            
        }
        /// <summary>
        /// 攻击增加倍数
        /// </summary>
        /// <param name="Percent"></param>
        public void AdditiveAttack(float Percent) {
            // Replaces rather than stacks: AdditiveAttack(0.2) followed by AdditiveAttack(0.1)
            // leaves 1.1, not 1.3. A negative Percent lowers attack, e.g. -0.5 gives 0.5.
            AttackAdditive = 1 + Percent;
        }


        /// <summary>
        /// 伤害输出倍数
        /// </summary>
        /// <param name="Percent"></param>
        public void AdditiveDamage(float Percent)
        {
            // Same replace-not-stack rule as AdditiveAttack; e.g. 0.25 makes each bullet from
            // GetBulletDamage deal 1.25 times its value.
            DamageAdditive = 1 + Percent;
        }

        /// <summary>
        /// Puts both multipliers back to 1 by passing 0 to each setter; until this runs, a boost
        /// set earlier keeps applying to every later GetBulletDamage call on the shared instance.
        /// </summary>
        public void  RestoreAdditive() {

            AdditiveDamage(0);
            AdditiveAttack(0);
        }



        /// <summary>
        /// 计算普通子弹的伤害
        /// </summary>
        public double GetBulletDamage(Parameters parameters,float distance)
        {
            // Attack is boosted, reduced by armor net of penetration, spread per bullet over the
            // firing period, multiplied by DamageAdditive, then scaled by a distance falloff
            // chosen by the current weapon type.
            double ATK = parameters.GetDouble("atk");

            // A carried buffer adds to the attack multiplier only when it targets the Leader role
            // and its key is "atk" after trimming; any other buffer leaves addtive at 0.
            SectionBufferPropModel buffer = Singleton<PlayerData>.Instance.GetCarryBifferProp();
            float addtive = 0;
            double defenceutilize = 0;
            if (buffer != null && buffer.TargetRole == RoleTypeEnum.Leader && buffer.PropKey.Trim().Equals("atk"))
            {
                addtive = (float)buffer.Percent;
            }

            // The buffer percent is added to the multiplier, not multiplied with it:
            // AttackAdditive 1.2 and a 0.1 buffer multiply ATK by 1.3.
            ATK *=AttackAdditive + addtive;
            //装甲值
            double DEF = parameters.GetDouble("def");
            //装甲穿透
            double PER = parameters.GetDouble("per");
            //模拟机师等级
            int Level =(int) constant[RuleConst.MAX_OPEN_LV];
            //射击周期
            double ShootPeriod = parameters.GetDouble("shootperiod");
            //循环时间
            double AtkLoop = parameters.GetDouble("atkloop");
            //子弹数量
            double bulletBaseNum = parameters.GetDouble("bulletbasenum");
            //修正值
            double correction = parameters.GetDouble("correction");
            //玩家受到的伤害装甲值除去
            double defencereceive = DEF * constant[RuleConst.DEF_D1] / (DEF * constant[RuleConst.DEF_D1] + (Level + constant[RuleConst.DEF_D2]) 
                * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]);

            // The armor share above is DEF*D1 / (DEF*D1 + C) with C = (Level+D2)^2*D3 + D4, so for
            // positive terms it climbs toward 1 as armor grows; e.g. DEF*D1 equal to C gives 0.5.
            // It is then capped at EXCUSE_DAMAGE_RATE.
            if (defencereceive >= constant[RuleConst.EXCUSE_DAMAGE_RATE])
            {
                defencereceive = constant[RuleConst.EXCUSE_DAMAGE_RATE];
            }
            //装甲穿透影响
            double breakArmor = PER * constant[RuleConst.SUNDER_ARMOR_P1] / (PER * constant[RuleConst.SUNDER_ARMOR_P1] + (Level + constant[RuleConst.DEF_D2]) 
                * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]);

            // Penetration uses the same curve with SUNDER_ARMOR_P1 and is capped at
            // MAX_SUNDER_ARMOR_RATE. It is subtracted from the armor share, so when it exceeds
            // armor the multiplier goes above 1: armor 0.3 and penetration 0.4 give ATK*1.1.
            if (breakArmor >= constant[RuleConst.MAX_SUNDER_ARMOR_RATE])
            {
                breakArmor = constant[RuleConst.MAX_SUNDER_ARMOR_RATE];
            }
            //受到伤害
            double reciveDammge = ATK*(1 - (defencereceive - breakArmor)) ;
            //单发子弹伤害 
            if (ShootPeriod + correction < 0)
            {
                // When ShootPeriod+correction is negative the period factor is dropped and damage
                // is only split over bulletBaseNum; e.g. 120 damage over 4 bullets gives 30.
                defenceutilize = reciveDammge / bulletBaseNum;
            }
            else {
                // Otherwise the period factor scales the split: 120 damage, period 0.5, correction
                // 0 and 4 bullets give 120*0.5/4 = 15.
                defenceutilize = reciveDammge * (ShootPeriod + correction) / bulletBaseNum;
            }
            //增幅加成
            defenceutilize *=DamageAdditive ;
            // Distance is clamped to 1..35 before the falloff, so the ratio for each weapon type
            // stays within a fixed range.
            if (distance < 1)
            {
                distance = 1;
            }
            else if (distance > 35)
            {
                distance = 35;
            }
            // For any weapon type other than 1 to 4, optimalDis stays 0 and distanceFactor 1, so
            // falloffRatio equals distance + 1, e.g. 11 at distance 10.
            int optimalDis = 0;
            float distanceFactor = 1.0f;
            // The weapon type comes from CameraOffsetEffect rather than from parameters.
            switch ((int)CameraOffsetEffect.weaponType)
            {
                case 1://步枪
                    // Every case uses an optimum of 5: nearer targets get a bonus, farther ones a
                    // penalty, and exactly 5 gives ratio 1. Here distance 2 gives 3*0.075+1 =
                    // 1.225 and distance 35 gives 30*(-0.005)+1 = 0.85.
                    optimalDis = 5;
                    if (distance >= 1 && distance < optimalDis)
                    {
                        distanceFactor = 0.075f;
                    }
                    else if (distance > optimalDis && distance <= 35)
                    {
                        distanceFactor = -0.005f;
                    }
                    break;
                case 2://冲锋枪
                    // Distance 1 gives 4*0.025+1 = 1.1; distance 35 gives 30*(-0.002)+1 = 0.94.
                    optimalDis = 5;
                    if (distance >= 1 && distance < optimalDis)
                    {
                        distanceFactor = 0.025f;
                    }
                    else if (distance > optimalDis && distance <= 35)
                    {
                        distanceFactor = -0.002f;
                    }
                    break;
                case 3://机枪
                    // The widest swing of the four: distance 1 gives 4*0.1+1 = 1.4, distance 35
                    // gives 30*(-0.006)+1 = 0.82.
                    optimalDis = 5;
                    if (distance >= 1 && distance < optimalDis)
                    {
                        distanceFactor = 0.1f;
                    }
                    else if (distance > optimalDis && distance <= 35)
                    {
                        distanceFactor = -0.006f;
                    }
                    break;
                case 4://狙击枪
                    // Distance 1 gives 4*0.05+1 = 1.2; distance 35 gives 30*(-0.003)+1 = 0.91.
                    optimalDis = 5;
                    if (distance >= 1 && distance < optimalDis)
                    {
                        distanceFactor = 0.05f;
                    }
                    else if (distance > optimalDis && distance <= 35)
                    {
                        distanceFactor = -0.003f;
                    }
                    break;
            }
            // dif is the gap from the optimum in either direction; only the sign of distanceFactor
            // decides bonus or penalty.
            float dif = Mathf.Abs(optimalDis - distance);
            float falloffRatio = dif * distanceFactor + 1;

            // Range falloff multiplies the already boosted per-bullet damage, so AttackAdditive,
            // DamageAdditive and distance all stack multiplicatively.
            return defenceutilize * falloffRatio;
        }

        /// <summary>
        /// 获取射击参数
        /// </summary>
        public double GetShotParm(Parameters parameters)
        {
            //操控性能
            double operation = parameters.GetDouble("speed");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //攻击速度
            double swing = operation / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.ATTACK_SPEED_S1]);

            //避免超出限制
            swing = constant[RuleConst.MIN_SPEED] + swing * (constant[RuleConst.MAX_ATTACK_SPEED] - constant[RuleConst.MIN_SPEED]);
            // Shared normalization pattern: the stat divided by C*ATTACK_SPEED_S1 (C as in the
            // armor curve) is mapped linearly into MIN_SPEED..MAX_ATTACK_SPEED and capped only
            // from above. E.g. if C*S1 is 100, speed 50 gives 0.5; with MIN 0.1 and MAX 0.5 that
            // becomes 0.1+0.5*0.4 = 0.3.
            if (swing >= constant[RuleConst.MAX_ATTACK_SPEED])
            {
                swing = constant[RuleConst.MAX_ATTACK_SPEED];
            }
            // A fraction that GetShotRate and Calculateshotrate subtract from 1 to shorten firing
            // time.
            return swing;
        }

        /// <summary>
        /// 计算射击
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double GetShotRate(Parameters parameters)
        {
            //子弹数量
            double bulletbasenum = parameters.GetDouble("bulletbasenum");
            //实际射击
            double firetime = parameters.GetDouble("firetime");
            //攻击速度
            double swing = GetShotParm(parameters);

            // Time per bullet after speed: firetime 1, swing 0.2 and 10 bullets give 1*0.8/10 =
            // 0.08.
            double shootingrate = firetime * (1 - swing) / bulletbasenum;

            return shootingrate;
        }

        /// <summary>
        /// 计算弹药补给CD时间
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double GetReloadTime(Parameters parameters)
        {
            //专精性能
            double operation = parameters.GetDouble("res");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //弹药补给CD时间
            double reloadtime = parameters.GetDouble("reloadtime");
            double swing = operation / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.RELOAD_R1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_RES] + swing * (constant[RuleConst.MAX_RELOAD_RES] - constant[RuleConst.MIN_RES]);
            // Same pattern as GetShotParm, using RELOAD_R1 and the MIN_RES..MAX_RELOAD_RES range.
            if (swing >= constant[RuleConst.MAX_RELOAD_RES])
            {
                swing = constant[RuleConst.MAX_RELOAD_RES];
            }
            // The fraction shortens the base time: reloadtime 3 with swing 0.25 gives 2.25.
            double result = (reloadtime * (1 - swing));
            return result;
        }

        /// <summary>
        /// 计算装弹数
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double GetClipSize(Parameters parameters)
        {
            double operation = parameters.GetDouble("clip");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //子弹数量
            double bulletbasenum = parameters.GetDouble("bulletbasenum");
            double swing = operation / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.CLIP_SIZE_L1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_RATE_CLIP] + swing * (constant[RuleConst.MAX_RATE_CLIP] - constant[RuleConst.MIN_RATE_CLIP]);
            // Same pattern with CLIP_SIZE_L1 and the MIN_RATE_CLIP..MAX_RATE_CLIP range.
            if (swing >= constant[RuleConst.MAX_RATE_CLIP])
            {
                swing = constant[RuleConst.MAX_RATE_CLIP];
            }
            // Here the fraction enlarges rather than shortens: 30 base bullets with swing 0.2 give
            // 36; the double result is not rounded to whole bullets.
            double result = (bulletbasenum * (1 + swing));
            return result;
        }

        /// <summary>
        /// 计算技能冷却时间
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double GetPropCoolDownTime(Parameters parameters)
        {
            // Two separate keys: "skillCd" is the stat fed to the curve, "skillCdTime" the base
            // duration it shortens.
            double skillCd = parameters.GetDouble("skillCd");

            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //技能冷却时间
            double skillcdtime = parameters.GetDouble("skillCdTime");
            double swing = skillCd / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.COLD_DOWN_K1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_SKILLCD] + swing * (constant[RuleConst.MAX_RATE_SKILLCD] - constant[RuleConst.MIN_SKILLCD]);
            if (swing >= constant[RuleConst.MAX_RATE_SKILLCD])
            {
                swing = constant[RuleConst.MAX_RATE_SKILLCD];
            }
            // Base duration 10 with swing 0.3 gives 7.
            double result = (skillcdtime * (1 - swing));
            return result;
        }

        /// <summary>移动速度</summary>
        public double GetMoveSpeed(Parameters parameters)
        {
            // Same curve with MOVE_SPEED_M1 and MIN_MOV..MAX_SPEED_MOV; CalculateMoveSpeed returns
            // this fraction without applying it.
            double mov = parameters.GetDouble("mov");

            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            double moveSpeedBase = parameters.GetDouble("moveSpeedBase");
            double swing = mov / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.MOVE_SPEED_M1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_MOV] + swing * (constant[RuleConst.MAX_SPEED_MOV] - constant[RuleConst.MIN_MOV]);
            if (swing >= constant[RuleConst.MAX_SPEED_MOV])
            {
                swing = constant[RuleConst.MAX_SPEED_MOV];
            }
            // Movement grows with 1 + swing as clip size does: base speed 5 with swing 0.2 gives
            // 6.
            double result = (moveSpeedBase * (1 + swing));
            return result;
        }

        /// <summary>
        /// 命中率计算公式(玩家打中敌人)
        /// </summary>
         public bool CheckHit(Parameters parameters)
         {
             //命中性能
             double hit = parameters.GetDouble("acc");

             //模拟机师等级
             int Level = (int)constant[RuleConst.MAX_OPEN_LV];
             // 命中概率
             double Hitrate = hit / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.HIT_A1]);
             //避免超出限制
             Hitrate = constant[RuleConst.MIN_ACC] + Hitrate * (constant[RuleConst.MAX_RATE_ACC] - constant[RuleConst.MIN_ACC]);
             // The cap applies before the 0.2 is added below, so the compared threshold can exceed
             // MAX_RATE_ACC.
             if (Hitrate >= constant[RuleConst.MAX_RATE_ACC])
             {
                 Hitrate = constant[RuleConst.MAX_RATE_ACC];
             }
             double randomrate = DeviceUtils.RandomFloat();

             // A hit when the random draw is at most the rate plus 0.2; e.g. rate 0.6 hits on any
             // draw up to 0.8. Each call rolls again.
             return randomrate <= Hitrate + 0.2f ? true : false;
         }

        /// <summary>计算暴击</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double GetCritical(Parameters parameters)
        {
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //暴击性能
            double CriticalP = parameters.GetDouble("crit");


            // Only a Leader-targeted buffer keyed "crit" applies, and it scales the raw stat
            // before the curve: crit 40 with a 0.25 buffer becomes 50.
            SectionBufferPropModel buffer = Singleton<PlayerData>.Instance.GetCarryBifferProp();
            if (buffer != null && buffer.TargetRole == RoleTypeEnum.Leader && buffer.PropKey.Trim().Equals("crit"))
            {
                CriticalP *= 1+(float)buffer.Percent;
            }

            //暴击概率
            double Criticalrate = CriticalP / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.CRITICAL_C1]);
            //避免超出限制
            Criticalrate = constant[RuleConst.MIN_RATE_CRIT] + Criticalrate * (constant[RuleConst.MAX_CRITICAL_RATE] - constant[RuleConst.MIN_RATE_CRIT]);
            if (Criticalrate >= constant[RuleConst.MAX_CRITICAL_RATE])
            {
                Criticalrate = constant[RuleConst.MAX_CRITICAL_RATE];
            }

            // Equals CalculateCRIT except for the buffer scaling.
            return Criticalrate;

        }

        public bool CheckCritical(Parameters parameters)
        {
            // Recomputes the rate, buffer lookup included, on every check.
            double Criticalrate = GetCritical( parameters);
            double randomrate = DeviceUtils.RandomFloat();
            // Rate 0.15 means any draw of 0.15 or less is a critical.
            return randomrate <= Criticalrate ? true : false;
        }


        /// <summary>
        /// 计算闪避：简单方法
        /// </summary>
        public double GetMercenaryDod(Parameters parameters)
        {
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //闪避性能
            double Dodgingability = parameters.GetDouble("dod");
            // 闪避率
            double dodratefirst = Dodgingability / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.DODGE_O1]);
            //避免超出限制
            dodratefirst = constant[RuleConst.MIN_DOD] + dodratefirst * (constant[RuleConst.MAX_RATE_DOD] - constant[RuleConst.MIN_DOD]);
            // Dodge curve with DODGE_O1 and MIN_DOD..MAX_RATE_DOD; CalculateDODrate computes the
            // same value.
            if (dodratefirst >= constant[RuleConst.MAX_RATE_DOD])
            {
                dodratefirst = constant[RuleConst.MAX_RATE_DOD];
            }

            return dodratefirst;
        }

        /// <summary>策划表格伤害计算公式</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
         public double GetMercenaryDamage(Parameters parameters)
         {
             //伤害
             double damage = parameters.GetDouble("damage");
             //雇佣兵闪避
             double dodrate = GetMercenaryDod( parameters);
             // Damage and dodge stat come from the same parameters, and dodge acts as a flat
             // reduction, not a roll: damage 100 with dodge 0.25 always yields 75.
             double realdamage = damage * (1 - dodrate);
             return realdamage;
         }

        /// <summary>陀螺稳定补偿</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double CalculateStableSpeed(Parameters parameters)
        {
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //命中性能
            double Operationability = parameters.GetDouble("hit");
            //陀螺稳定补偿速率
            double stableSpeed = parameters.GetDouble("stablespeed");
            // 命中概率
            double Hitrate = Operationability / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.HIT_I1]);
            //避免超出限制
            Hitrate = constant[RuleConst.MIN_HIT] + Hitrate * (constant[RuleConst.MAX_HIT] - constant[RuleConst.MIN_HIT]);
            if (Hitrate >= constant[RuleConst.MAX_HIT])
            {
                Hitrate = constant[RuleConst.MAX_HIT];
            }
            // Uses the "hit" key with HIT_I1 and MIN_HIT..MAX_HIT, not the "acc" curve. More hit
            // lowers the compensation speed: stablespeed 8 with Hitrate 0.25 gives 6.
            double Transposition = stableSpeed * (1 - Hitrate);
            return Transposition;
        }

        /// <summary>射击精度，用于下一发子弹射出后精准度的偏移量的计算</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public Parameters CalculateAccuracy(Parameters parameters)
        {
            //开火时间
            float firetime = parameters.GetFloat("fireTimer");
            //偏移累加
            double K = 0; 
            // K carries the spread built up by earlier shots and starts at 0 when absent. The
            // input bag is never written to, so accumulation across shots happens only when the
            // caller feeds the returned K back in.
            if(parameters.ContainsKey("K"))
            {
                K=parameters.GetDouble("K");
            }
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //基础值
            double strbase = parameters.GetDouble("str");
            //单发最大偏移度
            double maxoffset = parameters.GetDouble("maxoffset");
            //单发最小偏移度
            double minoffset = parameters.GetDouble("minoffset");
            double random = DeviceUtils.RandomFloat(1, 100) / 100d;
            // K grows by firetime*20 here and firetime*100 below, 120*firetime per call in all;
            // firetime 0.5 adds 60.
            K += firetime * 20;
            double str = strbase / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.STR_T1]);
            //避免超出限制
            str = constant[RuleConst.MIN_STR] + str * (constant[RuleConst.MAX_STR] - constant[RuleConst.MIN_STR]);
            if (str >= constant[RuleConst.MAX_STR])
            {
                str = constant[RuleConst.MAX_STR];
            }

            // st is the largest allowed offset: maxoffset 10 with capped str 0.4 gives 6.
            double st = maxoffset * (1 - str);
            K += firetime * 100;
            //子弹偏移度
            double offset = K * random / 150 * st;
            // offset = K*random/150*st, so K 60 and random 0.5 give 60*0.5/150*6 = 1.2; once
            // K*random reaches 150 the offset stays at st.
            if (offset >= st)
            {
                offset = st;
            }

            // The minimum is applied after the cap, so a minoffset above st wins.
            if (offset < minoffset)
            {
                offset = minoffset;
            }
            Parameters newParameters = new Parameters();


            //随机角度，使子弹射出的位置从中间向四周偏移
            double ramdomangle = DeviceUtils.RandomFloat(0, 2) * 3.1415;
            // The angle is RandomFloat(0, 2) times an approximation of pi, a direction in radians
            // around the aim point; sine gives y and cosine x, so axisx^2 + axisy^2 equals
            // offset^2.
            double  axisy = offset * System.Math.Sin(ramdomangle);
            double  axisx = offset * System.Math.Cos(ramdomangle);

            //坐标
            newParameters.PutFloat("axisx", (float)axisx);
            newParameters.PutFloat("axisy", (float)axisy);
            //当前偏移点到屏幕中心点的距离
            newParameters.PutFloat("distance", (float)offset);
            //力量
            newParameters.PutDouble("str", str);
            //枪口偏移累积
            newParameters.PutDouble("K", K);
            // Result keys: axisx, axisy, distance (offset length), str (capped) and K (updated).
            return newParameters;
        }

        #region
        /// <summary>腕力</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double CalculateSTR(Parameters parameters)
        {
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //基础值

            double strbase = parameters.GetDouble("str");

            double STR = strbase / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.STR_T1]);
            //避免超出限制
            STR = constant[RuleConst.MIN_STR] + STR * (constant[RuleConst.MAX_STR] - constant[RuleConst.MIN_STR]);

            // Same mapping as the str step in CalculateAccuracy, but without the MAX_STR cap.
            return STR;
        }

        /// <summary>暴击</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double CalculateCRIT(Parameters parameters)
        {
            //等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];

            //暴击性能
            double CriticalP = parameters.GetDouble("crit");

            //暴击概率
            double Criticalrate = CriticalP / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.CRITICAL_C1]);
            //避免超出限制
            Criticalrate = constant[RuleConst.MIN_RATE_CRIT] + Criticalrate * (constant[RuleConst.MAX_CRITICAL_RATE] - constant[RuleConst.MIN_RATE_CRIT]);
            if (Criticalrate >= constant[RuleConst.MAX_CRITICAL_RATE])
            {
                Criticalrate = constant[RuleConst.MAX_CRITICAL_RATE];
            }

            // Matches GetCritical without the carried-buffer bonus.
            return Criticalrate;
        }

        #endregion 

        /// <summary>装甲穿透影响</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double CalculatePERrate(Parameters parameters)
        {
            //装甲穿透
            double PER = parameters.GetDouble("per");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];

            //装甲穿透影响
            double breakArmor = PER * constant[RuleConst.SUNDER_ARMOR_P1] / (PER * constant[RuleConst.SUNDER_ARMOR_P1] + (Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]);
            if (breakArmor >= constant[RuleConst.MAX_SUNDER_ARMOR_RATE])
            {
                breakArmor = constant[RuleConst.MAX_SUNDER_ARMOR_RATE];
            }
            // The penetration share from GetBulletDamage, returned alone.
            return breakArmor;
        }

        /// <summary>单发子弹伤害</summary>
        /// <returns></returns>
        /// <see cref="计算最终击中特定对象的子弹数量"/>

        public double Calculateshotrate(Parameters parameters, Dictionary<string, double> WeaponDic)
        {
            //子弹数量
            double bulletbasenum = WeaponDic["bulletbasenum"];
            // Falls back to 0 for missing shootperiod, firetime or speed, while bulletbasenum must
            // be present in WeaponDic.
            double shotrate = 1;
            //射击周期
            double ShootPeriod = 0;
            if (WeaponDic.ContainsKey("shootperiod"))
            {
                ShootPeriod = WeaponDic["shootperiod"];
            }
            //每发间隔时间
            double FireTime = 0;
            if (WeaponDic.ContainsKey("firetime"))
            {
                FireTime = WeaponDic["firetime"];
            }
            //操控性能
            double operation = 0;
            if (parameters.ContainsKey("speed"))
            {
                operation = parameters.GetDouble("speed");
            }
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //攻击速度
            double swing = operation / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.ATTACK_SPEED_S1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_SPEED] + swing * (constant[RuleConst.MAX_ATTACK_SPEED] - constant[RuleConst.MIN_SPEED]);
            if (swing >= constant[RuleConst.MAX_ATTACK_SPEED])
            {
                swing = constant[RuleConst.MAX_ATTACK_SPEED];
            }
            // Single-bullet weapons return 1. Otherwise the result is bullets per unit of fire
            // time: 10 bullets, FireTime 2 and swing 0.5 give 1/(2*0.5/10) = 10.
            if (bulletbasenum == 1)
            {
                shotrate = 1;
            }
            else
            {
                shotrate = 1 / (FireTime * (1 - swing) / bulletbasenum);
            }

            return shotrate;
        }

        /// <summary>技能冷却</summary>
        /// <param name="parameters"></param>
        /// <see cref="buff冷却时间减少时间计算公式"/>
        public double CalculateSkillcd(Parameters parameters)
        {
            double  skillCd = parameters.GetDouble("skillCd");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            double swing = skillCd / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.COLD_DOWN_K1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_SKILLCD] + swing * (constant[RuleConst.MAX_RATE_SKILLCD] - constant[RuleConst.MIN_SKILLCD]);
            if (swing >= constant[RuleConst.MAX_RATE_SKILLCD])
            {
                swing = constant[RuleConst.MAX_RATE_SKILLCD];
            }
            // Fraction only; GetPropCoolDownTime applies the same fraction to skillCdTime.
            return swing;
        }

        /// <summary>计算机移动速度</summary>
        /// <param name="parameters"></param>
        /// <see cref="移动速度计算方法"/>
        public double CalculateMoveSpeed(Parameters parameters)
        {
            //机动性
            double moveSpeed = parameters.GetDouble("mov");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //机动性
            double swing = moveSpeed / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.MOVE_SPEED_M1]);
            //避免超出限制
            swing =  constant[RuleConst.MIN_MOV] + swing * (constant[RuleConst.MAX_SPEED_MOV] - constant[RuleConst.MIN_MOV]);
            if (swing >= constant[RuleConst.MAX_SPEED_MOV])
            {
                swing = constant[RuleConst.MAX_SPEED_MOV];
            }
            // Fraction only; GetMoveSpeed turns it into base*(1+fraction).
            return swing;
        }

        /// <summary>命中率计算公式(玩家打中敌人)</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        /// <see cref="命中率计算公式(玩家打中敌人)"/>
        public double CalculateACC(Parameters parameters)
        {
            double  acc = parameters.GetDouble("acc");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            double swing = acc / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.HIT_A1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_ACC] + swing * (constant[RuleConst.MAX_RATE_ACC] - constant[RuleConst.MIN_ACC]);
            if (swing >= constant[RuleConst.MAX_RATE_ACC])
            {
                swing = constant[RuleConst.MAX_RATE_ACC];
            }
            // The same value CheckHit compares against before its 0.2 allowance.
            return swing;
        }

        /// <summary>散布命中偏移并非命中率</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        /// <see cref="命中计算偏移"/>
        public double CalculateHIT(Parameters parameters,Dictionary<string, double>  WeaponDic)
        {
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //命中性能
            double Operationability = parameters.GetDouble("hit");
            //单发最大偏移度
            double  maxoffset = WeaponDic["maxoffset"];
            // 命中概率
            double Hitrate = Operationability / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.HIT_I1]);
            //避免超出限制
            Hitrate = constant[RuleConst.MIN_HIT] + Hitrate * (constant[RuleConst.MAX_HIT] - constant[RuleConst.MIN_HIT]);
            if (Hitrate >= constant[RuleConst.MAX_HIT])
            {
                Hitrate = constant[RuleConst.MAX_HIT];
            }
            // Counts down from 40 by the remaining spread: maxoffset 10 with Hitrate 0.3 gives 40
            // - 7 = 33, so better hit gives larger values.
            double Transposition = 40 - maxoffset * (1 - Hitrate);
            return Transposition;
        }

        /// <summary>闪避率</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        /// <see cref="闪避率"/>
        public double CalculateDODrate(Parameters parameters)
        {
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //闪避性能
            double Dodgingability = parameters.GetDouble("dod");
            // 闪避率
            double dodratefirst = Dodgingability / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.DODGE_O1]);
            //避免超出限制
            dodratefirst = constant[RuleConst.MIN_DOD] + dodratefirst * (constant[RuleConst.MAX_RATE_DOD] - constant[RuleConst.MIN_DOD]);
            if (dodratefirst >= constant[RuleConst.MAX_RATE_DOD])
            {
                dodratefirst = constant[RuleConst.MAX_RATE_DOD];
            }
            // Identical to GetMercenaryDod.
            return dodratefirst;
        }


        /// <summary>装弹时间</summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public double CalculateRes(Parameters parameters)
        {
            //专精性能
            double operation = parameters.GetDouble("res");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            double swing = operation / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.RELOAD_R1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_RES] + swing * (constant[RuleConst.MAX_RELOAD_RES] - constant[RuleConst.MIN_RES]);
            if (swing >= constant[RuleConst.MAX_RELOAD_RES])
            {
                swing = constant[RuleConst.MAX_RELOAD_RES];
            }
            // Fraction only; GetReloadTime and CalculateReloadTime apply it to a base time.
            return swing;
        }

        /// <summary>子弹后坐力</summary>
        /// <param name="parameters"></param>
        /// <param name="WeaponDic"></param>
        /// <returns></returns>

        public double CalculateRecoil_base(Parameters parameters, Dictionary<string, double> WeaponDic)
        {
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //力量
            double str = parameters.GetDouble("str");

            double STR = str / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.STR_T1]);
            //避免超出限制
            STR = constant[RuleConst.MIN_STR] + STR * (constant[RuleConst.MAX_STR] - constant[RuleConst.MIN_STR]);
            // 计算面板屏幕偏移基础值
            double recoilbase = WeaponDic["recoilbase"];
            // Recoil shrinks with strength: recoilbase 8 with STR 0.25 gives 6. STR goes through
            // the mapping but not the MAX_STR cap.
            recoilbase = recoilbase * (1 - STR);
            return recoilbase;
        }

        /// <summary>一发弹药耗时</summary>
        /// <param name="parameters"></param>
        /// <param name="WeaponDic"></param>
        /// <returns></returns>
        public double CalculateReloadTime(Parameters parameters, Dictionary<string, double> WeaponDic)
        {
            //专精性能
            double operation = parameters.GetDouble("res");
            //模拟机师等级
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //弹药补给CD时间     
            double reloadtime = WeaponDic["reloadtime"];
            //循环时间
            double atkloop = WeaponDic["atkloop"];
            double swing = operation / (((Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]) * constant[RuleConst.RELOAD_R1]);
            //避免超出限制
            swing = constant[RuleConst.MIN_RES] + swing * (constant[RuleConst.MAX_RELOAD_RES] - constant[RuleConst.MIN_RES]);
            if (swing >= constant[RuleConst.MAX_RELOAD_RES])
            {
                swing = constant[RuleConst.MAX_RELOAD_RES];
            }
            // Reload time is divided over atkloop: reloadtime 3, swing 0.2 and atkloop 4 give
            // 3*0.8/4 = 0.6.
            double result = reloadtime * (1 - swing) / atkloop;
            return result;
        }

        /// <summary>单发子弹伤害</summary>
        /// <see cref="单发子弹伤害"/>
        public double CalculateBulletDamage(Parameters parameters, Dictionary<string, double> WeaponDic)
        {
            //武器攻击性能 攻击性能
            double ATK = parameters.GetDouble("atk");
            MelvaLio.Model.PlayerGameDataInfoModel playerdata; playerdata=PlayerGameDataInfoBll.GetPlayerInfo();
            // Armor is fixed at 10, and unlike GetBulletDamage there is no penetration, additive
            // multiplier, buffer or range falloff; every weapon key read below must exist in
            // WeaponDic.
            double DEF = 10;
            int Level = (int)constant[RuleConst.MAX_OPEN_LV];
            //射击周期
            double ShootPeriod = WeaponDic["shootperiod"];
            //循环时间
            double AtkLoop = WeaponDic["atkloop"];
            //子弹数量
            double bulletBaseNum = WeaponDic["bulletbasenum"];
            //修正值
            double correction = WeaponDic["correction"];

            //玩家受到的伤害装甲值除去
            double defencereceive = DEF * constant[RuleConst.DEF_D1] / (DEF * constant[RuleConst.DEF_D1] + (Level + constant[RuleConst.DEF_D2]) * (Level + constant[RuleConst.DEF_D2]) * constant[RuleConst.DEF_D3] + constant[RuleConst.DEF_D4]);
            if (defencereceive >= constant[RuleConst.EXCUSE_DAMAGE_RATE])
            {
                defencereceive = constant[RuleConst.EXCUSE_DAMAGE_RATE];
            }
            //受到伤害
            double reciveDammge = ATK * (1 - defencereceive);

            //单发子弹伤害 
            double defenceutilize = 0;
            // Same period rule as GetBulletDamage.
            if (ShootPeriod + correction < 0)
            {
                defenceutilize = reciveDammge / bulletBaseNum;
            }
            else
            {
                defenceutilize = reciveDammge * (ShootPeriod + correction) / bulletBaseNum;
            }
            return defenceutilize;
        }

        #region 机甲技能核心运算计算

        /// <summary>
        /// 机甲技能核心计算操作2：计算炮弹爆炸区域
        /// </summary>
        /// <param name="area"></param>
        /// <returns></returns>
        public double CalculateMechaCannonArea(double area)
        {
            //面积 = f(param)

            double result;
            // Plain scaling: area 1000 gives 5.
            result = area / 200;
            return result;
        }

        /// <summary>
        /// 机甲技能核心计算操作1：计算机甲技能效果数值
        /// </summary>
        /// <param name="effect">效果系数</param>
        /// <param name="parameter">武器攻击性能，HP值，射击性能等</param>
        public double CalculateMechaSkillEffect(double effect, double parameter, int deepType)
        {
            //基数 = 武器攻击性能 * （数值/万分比） 
            double result = 0;
            // effect is in ten-thousandths. Types 1 and 4 apply it to parameter (2500 on 400 gives
            // 100); types 2, 3, 5 and 6 return the ratio alone (2500 gives 0.25); any other type
            // returns 0.
            switch (deepType)
            {
                case 1:
                    result = parameter * (effect / 10000);
                    break;
                case 2:
                    result = (effect / 10000);
                    break;
                case 3:
                    result = (effect / 10000);
                    break;
                case 4:
                    result = parameter * (effect / 10000);
                    break;
                case 5:
                    result = (effect / 10000);
                    break;
                case 6:
                    result = (effect / 10000);
                    break;
                default:
                    break;
            }
            return result;
        }



        #endregion
    }
}
