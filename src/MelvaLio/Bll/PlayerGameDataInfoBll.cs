/*
 * Keeps the current player's game data model and the leader's defense equipment in static fields,
 * and builds the game rules on top of them. Those rules cover experience and level-ups, battery
 * gain, recovery and purchase, soft-money exchange, daily-capped PVP grade and rank scores, and
 * fight-power estimates. Property dictionaries from the leader's level, each defense item and the
 * active mecha are merged into one dictionary, then weighted into a single fight-power number. The
 * "after upgrade" variants do the same merge with one source swapped for a different level.
 * SetPlayerGameDataInfo must run first, because most methods dereference the stored model without
 * a null check. Changes are reported through the static Action fields.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Game.Rule;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
using MelvaLio.Scripts.NetScript;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家基本信息业务
    /// </summary>
    public class PlayerGameDataInfoBll
    {
        /// <summary>
        /// 监听玩家升级事件
        /// </summary>
        public static Action<Parameters> OnPlayerLevelUpgradeAction;
        /// <summary>
        /// Raised by AddGradeScore after every call that reaches the model, even when the grade did
        /// not change; it receives the whole model.
        /// </summary>
        public static Action<PlayerGameDataInfoModel> OnPlayerPVPLevelUpGradeAction;
        /// <summary>
        /// Raised by AddRankScore after every call that reaches the model, even when the rank did
        /// not change.
        /// </summary>
        public static Action<PlayerGameDataInfoModel> OnPlayerPVPLevelUpRankAction;
        
        /// <summary>
        /// 玩家基本信息
        /// </summary>
        private static PlayerGameDataInfoModel playerGameDataInfo;

        /// <summary>
        /// Keyed by defense slot type, holding one item per key; it stays null until
        /// SetLeaderDefend runs, and readers treat null or empty as "no defense props".
        /// </summary>
        private static Dictionary<DefendTypeEnum, PlayerDefendModel> leaderDefendDic;//当前主角的防御数据

        /// <summary>
        /// Receives the new Battery value after AddPlayerBattery or DeductPlayerBattery reports
        /// success; a failed change raises nothing.
        /// </summary>
        public static Action<int> OnPlayerBatteryChangeAction;

        public PlayerGameDataInfoBll()
        {
        }

        /// <summary>
        /// 设置用户数据
        /// </summary>
        /// <param name="infoObj"></param>
        public static void SetPlayerGameDataInfo(ISFSObject infoObj)
        {
            // Replaces the whole model, so any earlier PVC history, counters or bag choice held in
            // the old instance are dropped.
            playerGameDataInfo = new PlayerGameDataInfoModel(infoObj);
        }
        public static void SetLeaderDefend(Dictionary<DefendTypeEnum, PlayerDefendModel> defendDic)
        {
            // Stores the caller's dictionary itself rather than a copy, so later changes the
            // caller makes to it show up in every prop and fight-power calculation.
            leaderDefendDic = defendDic;
        }
        /// <summary>
        /// Turns a merged property dictionary into one fight-power number by weighting each
        /// property by its factor from GamePropTypeBll. A property with no factor counts at weight
        /// 1.
        /// </summary>
        private static double CalcLeaderFirePower(Dictionary<string, double> leaderAllProp)
        {
            double sumFirePower = 0;

            Dictionary<string, double> gameCalcPropDic = GamePropTypeBll.Instance.GetGameCalcPropVal();

            // Without any factor table the result is 0, whatever properties the leader has.
            if (gameCalcPropDic == null || gameCalcPropDic.Count == 0)
            {
                return sumFirePower;
            }

            foreach (string gamePropTypeIdStr in leaderAllProp.Keys)
            {
                if (gameCalcPropDic.ContainsKey(gamePropTypeIdStr))
                {
                    // Example: attack 50 with factor 2 plus hp 300 with no factor gives 50*2 + 300
                    // = 400.
                    sumFirePower = sumFirePower + leaderAllProp[gamePropTypeIdStr] * gameCalcPropDic[gamePropTypeIdStr];
                }
                else
                {
                    sumFirePower = sumFirePower + leaderAllProp[gamePropTypeIdStr];
                }
            }
            
            if (sumFirePower > 0)
            {
                // Adding 0.5 and truncating to int rounds half up for positive sums, e.g. 399.5
                // becomes 400 and 399.4 becomes 399.
                return (int)(sumFirePower + 0.5);
            }

            if (Singleton<MechaSystemManager>.Instance.MechaSystemIsActive)
            {
                sumFirePower = sumFirePower + Singleton<MechaSystemManager>.Instance.playerCurrentMecha.fightPower;
            }
            return sumFirePower;
        }
        /// <summary>
        /// Merges in a fixed order: level props first, then defense, then mecha. Any of the three
        /// inputs may be null, for example defense when nothing is equipped.
        /// </summary>
        private static Dictionary<string, double> GetLeaderAllPropDic(Dictionary<string, double> leaderSelfDic, Dictionary<string, double> allDefendPropDic, Dictionary<string, double> mechaPropDic)
        {
            Dictionary<string, double> leaderAllPropDic = new Dictionary<string, double>();

            CombinePropDic(leaderAllPropDic, leaderSelfDic);
            CombinePropDic(leaderAllPropDic, allDefendPropDic);
            CombinePropDic(leaderAllPropDic, mechaPropDic);

            return leaderAllPropDic;
        }

        /// <summary>
        /// Single funnel for all prop merging in this class, so every total here follows the rules
        /// of PlayerBuildIdUtils.CombinePropDic.
        /// </summary>
        private static void CombinePropDic(Dictionary<string, double> resultDic, Dictionary<string, double> combineDic)
        {
            PlayerBuildIdUtils.CombinePropDic(resultDic, combineDic);
        }

        /// <summary>
        /// 清除玩家数据
        /// </summary>
        public static void ClearPlayerData()
        {
            // After this, GetPlayerInfo returns null, and the guarded methods (AddLeaderExpVal,
            // AddGradeScore, AddRankScore, SwitchCurrentBag) quietly do nothing. The unguarded
            // ones dereference null.
            playerGameDataInfo = null;
        }

        /// <summary>
        /// 获取用户数据
        /// </summary>
        /// <returns></returns>
        public static PlayerGameDataInfoModel GetPlayerInfo()
        {
            return playerGameDataInfo;
        }
        /// <summary>
        /// 获取玩家的扩充信息
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, string> GetPlayerOtherInfo()
        {
            // Null model yields null rather than an empty dictionary, so callers must check for
            // it.
            PlayerGameDataInfoModel playerInfo = GetPlayerInfo();
            if (playerInfo == null)
            {
                return null;
            }

            return playerInfo.PlayerOtherInfoDic;
        }

        /// <summary>
        /// 获取玩家的扩充信息
        /// </summary>
        /// <returns></returns>
        public static int GetPlatyerOtherInfoByKey(string infoKey)
        {
            // Reads a numeric entry from the extra-info dictionary and defaults to 1 when the
            // model, the dictionary or the key is missing.
            Dictionary<string, string> playerOtherInfoDic = GetPlayerOtherInfo();

            if (playerOtherInfoDic == null || playerOtherInfoDic.Count == 0)
            {
                return 1;
            }
            if (playerOtherInfoDic.ContainsKey(infoKey))
            {
                // int.Parse throws FormatException if the stored string is not an integer, so
                // entries read here must hold numbers.
                return int.Parse(playerOtherInfoDic[infoKey]);
            }

            return 1;
        }

        /// <summary>
        /// Records PVC bests: pvcmaxpassnum and pvcmaxscore are each raised only when the new value
        /// is higher, and a missing key is added. Both are stored as strings inside the model's own
        /// dictionary.
        /// </summary>
        public static void AddPvcHistoryInfo(int lastPvcSectionId, int totalScore)
        {
            Dictionary<string, string> playerOtherInfoDic = GetPlayerOtherInfo();

            if (playerOtherInfoDic == null)
            {
                playerOtherInfoDic = new Dictionary<string, string>();
                playerOtherInfoDic.Add("pvcmaxpassnum", lastPvcSectionId.ToString());
                playerOtherInfoDic.Add("pvcmaxscore", totalScore.ToString());
                return;
            }

            if (playerOtherInfoDic.ContainsKey("pvcmaxpassnum"))
            {
                // Compares as integers, not as strings, so "9" to 10 counts as an increase; an
                // unparsable stored value throws here.
                if (lastPvcSectionId > int.Parse(playerOtherInfoDic["pvcmaxpassnum"]))
                {
                    playerOtherInfoDic["pvcmaxpassnum"] = lastPvcSectionId.ToString();
                }
            }
            else
            {
                playerOtherInfoDic.Add("pvcmaxpassnum", lastPvcSectionId.ToString());
            }

            if (playerOtherInfoDic.ContainsKey("pvcmaxscore"))
            {
                if (totalScore > int.Parse(playerOtherInfoDic["pvcmaxscore"]))
                {
                    playerOtherInfoDic["pvcmaxscore"] = totalScore.ToString();
                }
            }
            else
            {
                playerOtherInfoDic.Add("pvcmaxscore", totalScore.ToString());
            }
        }

        /// <summary>
        /// Keeps the highest PVP grade ever reached under maxgrade, stored as a string.
        /// AddGradeScore calls it after every grade recalculation, so a lower grade never
        /// overwrites the stored value.
        /// </summary>
        public static void AddPvpGradeHistoryInfo(int grade)
        {
            Dictionary<string, string> playerOtherInfoDic = GetPlayerOtherInfo();

            if (playerOtherInfoDic == null)
            {
                playerOtherInfoDic = new Dictionary<string, string>();
                playerOtherInfoDic.Add("maxgrade", grade.ToString());
                return;
            }

            if (playerOtherInfoDic.ContainsKey("maxgrade"))
            {
                if (grade > int.Parse(playerOtherInfoDic["maxgrade"]))
                {
                    playerOtherInfoDic["maxgrade"] = grade.ToString();
                }
            }
            else
            {
                playerOtherInfoDic.Add("maxgrade", grade.ToString());
            }
        }

        /// <summary>
        /// 获取主角基本信息
        /// </summary>
        /// <returns></returns>
        public static ProtagonistPropModel GetLeaderBaseInfo()
        {
            return ProtagonistPropBll.Instance.GetProtagonistPropModel();
        }
        /// <summary>
        /// Overload that looks up base info for a given sex id instead of the current one; both
        /// forward to ProtagonistPropBll.
        /// </summary>
        public static ProtagonistPropModel GetLeaderBaseInfo(int sexId)
        {
            return ProtagonistPropBll.Instance.GetProtagonistPropModel(sexId);
        }
        /// <summary>
        /// 获取主角的防御装备信息
        /// </summary>
        /// <returns></returns>
        public static Dictionary<DefendTypeEnum, PlayerDefendModel> GetLeaderDefend()
        {
            return leaderDefendDic;
        }
        /// <summary>
        /// 获取主角的防御装备属性--(所有的属性加总)
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderAllDefendProp()
        {
            // This local shadows the static field of the same name but reads the same dictionary
            // through GetLeaderDefend.
            Dictionary<DefendTypeEnum, PlayerDefendModel> leaderDefendDic = GetLeaderDefend();
            if (leaderDefendDic == null || leaderDefendDic.Count == 0)
            {
                // Returns null, not an empty dictionary, when nothing is equipped; CombinePropDic
                // callers pass that null straight through.
                return null;
            }
            
            Dictionary<string, double> leaderDefendPropDic = new Dictionary<string, double>();
            Dictionary<string, double> defendPropDic = null;

            foreach (DefendTypeEnum typeEnum in leaderDefendDic.Keys)
            {
                // Each item provides its props at its current level and grade through
                // DefendLevelPropDic, and those props are summed across all slots.
                defendPropDic = leaderDefendDic[typeEnum].DefendLevelPropDic;
                CombinePropDic(leaderDefendPropDic, defendPropDic);
            }

            return leaderDefendPropDic;
        }

        /// <summary>
        /// 获取主角的机甲可集成属性
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderMechaPropDic()
        {
            // Starts empty so that callers get an empty dictionary, not null, when the mecha
            // system is inactive.
            Dictionary<string, double> result = new Dictionary<string, double>();
            if (Singleton<MechaSystemManager>.Instance.MechaSystemIsActive)
            {
                // Converts the current mecha's player-side props into the same string-keyed
                // dictionary shape used for level and defense props.
                result = MechaRuleManager.GetMechaPlayerPropDic(Singleton<MechaSystemManager>.Instance.playerCurrentMecha.BuildMechaPlayerProp());
            }

            return result;
        }

        /// <summary>
        /// 获取主角自身属性
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderSelfPropDic()
        {
            // Uses the current UserLevel, so it throws if SetPlayerGameDataInfo has not run or
            // ClearPlayerData has cleared the model.
            return LeaderLevelPropBll.Instance.GetLeaderLevelProp(playerGameDataInfo.UserLevel);
        }
        /// <summary>
        /// 获取主角所有属性--(自身，机甲，防具)
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderPropDic()
        {
            // Current totals: level props at the stored UserLevel, plus all equipped defense, plus
            // the active mecha. AddLeaderExpVal calls this before and after changing the level to
            // compare hp.
            Dictionary<string, double> leaderSelfDic = LeaderLevelPropBll.Instance.GetLeaderLevelProp(playerGameDataInfo.UserLevel);

            Dictionary<string, double> leaderAllDefendProp = GetLeaderAllDefendProp();

            Dictionary<string, double> leaderMechaDic = GetLeaderMechaPropDic();

            return GetLeaderAllPropDic(leaderSelfDic, leaderAllDefendProp, leaderMechaDic);
        }

        /// <summary>
        /// 获取主角战斗力
        /// </summary>
        /// <returns></returns>
        public static double GetLeaderFightPower()
        {
            double firePower = 0;
            Dictionary<string, double> leaderAllProp = GetLeaderPropDic();
            // Guards the empty case so CalcLeaderFirePower is not called with nothing; the result
            // is then 0.
            if (leaderAllProp == null || leaderAllProp.Count == 0)
            {
                return firePower;
            }

            return CalcLeaderFirePower(leaderAllProp);
        }

        public static int GetCurrentUnlckEmployeeFightCell()
        {
            // The number of unlocked hired-fighter cells depends on both the player level and the
            // VIP level.
            return EmployFightCellUnlockBll.Instance.GePlayerCurrentUnlockCellNum(playerGameDataInfo.UserLevel, playerGameDataInfo.UserVIPLevel);
        }

        public static EmployFightCellUnlockModel GetEmployeeFightCellUnlockCondition(int fightCellNum)
        {
            return EmployFightCellUnlockBll.Instance.GetEmployeeFightCellUnlockCondition(fightCellNum);
        }

        /// <summary>
        /// 增加主角经验值
        /// </summary>
        /// <param name="thisTimeAddExpVal"></param>
        public static void AddLeaderExpVal(int thisTimeAddExpVal)
        {
            // Adds experience, walks up as many levels as the new total allows, and stores the new
            // level and leftover experience. It then raises the level-up event with before/after
            // battery and hp, and grants per-level battery rewards.
            if (playerGameDataInfo == null)
            {
                return;
            }
            int afterAddPlayerCurrentExpVal       = playerGameDataInfo.UserExperience + thisTimeAddExpVal;//添加之后的玩家经验
            int playerInitLevel                   = playerGameDataInfo.UserLevel;
            // Captured before UserLevel changes, because MaxBattery is read from the model again
            // after the change and the two are reported side by side.
            int beforeLevelUpgradeUseMaxBattery = playerGameDataInfo.MaxBattery;

            //获取最新的等级和经验
            ProtagonistExpValModel newLevelModel  = GetCanUpgradeLevelByExpVal(playerInitLevel, afterAddPlayerCurrentExpVal);
            // A null result means the level tables gave no answer (max level 0, or a zero
            // experience cost). In that case nothing is changed and no experience is added.
            if (newLevelModel == null)
            {
                return;
            }
            
            Parameters actionParam = new Parameters();

            //是否发生升级
            if (newLevelModel.Level > playerInitLevel)
            {
                // The before values are recorded only on a real level-up; the after values are
                // always added, but the Parameters object is only sent when the level rose.
                actionParam.PutInt("beforelevel", playerInitLevel);
                actionParam.PutInt("upgradetolevel", newLevelModel.Level);
                actionParam.PutInt("beforebattery", beforeLevelUpgradeUseMaxBattery);

                // Read while UserLevel still holds the old level, so hp reflects the pre-upgrade
                // stats.
                Dictionary<string, double> leaderAllPropDic = GetLeaderPropDic();
                if (leaderAllPropDic != null && leaderAllPropDic.ContainsKey("hp"))
                {
                    actionParam.PutDouble("beforehp", leaderAllPropDic["hp"]);
                }
                else
                {
                    actionParam.PutDouble("beforehp", 0);
                }
            }
            
            // Must happen before the after values are read: MaxBattery and GetLeaderPropDic both
            // depend on UserLevel.
            playerGameDataInfo.UserLevel           = newLevelModel.Level;
            playerGameDataInfo.UserExperience      = newLevelModel.ExpVal;

            actionParam.PutInt("afterbattery", playerGameDataInfo.MaxBattery);
            Dictionary<string, double> leaderAllPropDicAfter = GetLeaderPropDic();
            if (leaderAllPropDicAfter != null && leaderAllPropDicAfter.ContainsKey("hp"))
            {
                actionParam.PutDouble("afterhp", leaderAllPropDicAfter["hp"]);
            }
            else
            {
                actionParam.PutDouble("afterhp", 0);
            }

            if (newLevelModel.Level > playerInitLevel && OnPlayerLevelUpgradeAction != null)
            {
                OnPlayerLevelUpgradeAction(actionParam);
            }

            // Runs after the event, so listeners see the battery as it was before the level
            // rewards; with no level change the reward loop runs zero times.
            AddUpgradeRewardBattery(playerInitLevel, newLevelModel.Level);
        }
        /// <summary>
        /// 根据增加后的经验值判断可以升级到的等级
        /// </summary>
        /// <param name="playerCurLevel"></param>
        /// <param name="expVal"></param>
        /// <returns></returns>
        private static ProtagonistExpValModel GetCanUpgradeLevelByExpVal(int playerCurLevel, int expVal)
        {
            // Walks level by level, subtracting each level's cost from the pooled experience until
            // the rest no longer covers the next level. Returns the reached level and the leftover
            // experience.
            ProtagonistExpValModel expValModel = null;

            int maxLevel = ProtagonistPropBll.Instance.GetProtagonistMaxLevel();
            // A max level of 0 means no level table is loaded, so the null result makes
            // AddLeaderExpVal stop without changes.
            if (maxLevel == 0)
            {
                return expValModel;
            }

            int curLoopLevel = playerCurLevel;
            int sumUseExp = 0;
            int remainExp = expVal;

            do
            {
                // At the cap, leftover experience is dropped and stored as 0, so extra experience
                // at max level is not kept.
                if (curLoopLevel == maxLevel)
                {
                    //达到最大等级
                    expValModel = new ProtagonistExpValModel(maxLevel, 0);
                    break;
                }

                // Example: at level 3 with 270 experience, where level 3 costs 100, level 4 costs
                // 150 and level 5 costs 200. Subtracting 100 leaves 170 at level 4, subtracting
                // 150 leaves 20 at level 5, and 20 < 200 gives (5, 20).
                sumUseExp = ProtagonistExpValBll.Instance.GetLeaderLevelExpVal(curLoopLevel);

                if (sumUseExp == 0)
                {
                    // A zero cost means the level has no entry in the table, so the loop stops and
                    // returns null, leaving level and experience unchanged.
                    break;
                }
                else
                {
                    // Strictly less than: experience exactly equal to the cost levels up with 0
                    // left over.
                    if(remainExp < sumUseExp)
                    {
                        expValModel = new ProtagonistExpValModel(curLoopLevel, remainExp);
                        break;
                    }
                    else
                    {
                        remainExp = remainExp - sumUseExp;
                        ++curLoopLevel;
                    }
                }
            } while (curLoopLevel <= maxLevel);

            return expValModel;
        }

        /// <summary>
        /// 增加升级后的奖品--电量
        /// </summary>
        /// <param name="initLevel"></param>
        /// <param name="upgradeLevel"></param>
        private static int AddUpgradeRewardBattery(int initLevel, int upgradeLevel)
        {
            // Grants each level's battery reward in turn for every level gained, and returns the
            // total granted.
            int sumExchangeBattery = 0;
            if (playerGameDataInfo == null)
            {
                return sumExchangeBattery;
            }

            int temExchangeBattery = 0;
            // Starts at initLevel + 1 so the reward for the level already held is not paid again;
            // e.g. from 4 to 6 it pays the rewards for 5 and 6.
            for (int toUpgradeLevel = initLevel + 1; toUpgradeLevel <= upgradeLevel; toUpgradeLevel++)
            {
                //达到体力值上限, 结束升级奖励
                if (playerGameDataInfo.Battery >= playerGameDataInfo.MaxBatteryLimit)
                {
                    break;
                }

                temExchangeBattery = GetUpgradeRewardBattery(toUpgradeLevel);
                // Levels with no reward entry return 0 and are skipped without calling
                // AddPlayerBattery, so no change event fires for them.
                if (temExchangeBattery == 0)
                {
                    continue;
                }
                sumExchangeBattery += temExchangeBattery;

                // Goes through AddPlayerBattery so each reward raises OnPlayerBatteryChangeAction
                // when the model accepts it.
                AddPlayerBattery(temExchangeBattery);
            }
            
            return sumExchangeBattery;
        }
        /// <summary>
        /// 获取升级之后对应的奖品 -- 电池
        /// </summary>
        /// <param name="upgradeLevel"></param>
        /// <returns></returns>
        public static int GetUpgradeRewardBattery(int upgradeLevel)
        {
            // Returns 0 when the reward table has no row for the level, which the caller treats as
            // "no reward".
            PlayerUpgradeRewardBatteryModel batteryModel = PlayerUpgradeRewardBatteryBll.Instance.GetRewardBatteryModel(upgradeLevel);
            if (batteryModel == null)
            {
                return 0;
            }

            return batteryModel.BatteryVal;
        }

        /// <summary>
        /// 检查玩家是否能够增加电量
        /// </summary>
        /// <returns></returns>
        public static bool CheckPlayerCanAddBattery()
        {
            // Compares against MaxBatteryLimit, the ceiling used by purchases and level rewards,
            // not against MaxBattery.
            return playerGameDataInfo.Battery < playerGameDataInfo.MaxBatteryLimit;
        }
        /// <summary>
        /// 扣除玩家的电池
        /// </summary>
        /// <param name="battery"></param>
        public static void DeductPlayerBattery(int battery)
        {
            // The model decides whether the deduction succeeds; listeners are told only on
            // success, with the updated value.
            bool isSuccess = playerGameDataInfo.DeductBattery(battery);
            if (isSuccess && OnPlayerBatteryChangeAction != null)
            {
                OnPlayerBatteryChangeAction(playerGameDataInfo.Battery);
            }
        }
        /// <summary>
        /// 增加玩家的电池
        /// </summary>
        /// <param name="battery"></param>
        public static void AddPlayerBattery(int battery)
        {
            // Same pattern as deducting: the model accepts or refuses, and only success is
            // broadcast.
            bool isSuccess = playerGameDataInfo.AddBattery(battery);
            if (isSuccess && OnPlayerBatteryChangeAction != null)
            {
                OnPlayerBatteryChangeAction(playerGameDataInfo.Battery);
            }
        }

        public static void SetPlayerBatteryRecoverTime(DateTime? recoverTime)
        {
            // Passing null clears the recovery timestamp, which turns off timed recovery in
            // CheckCanRecoverBattery.
            playerGameDataInfo.SetBatteryRecoverTime(recoverTime);
        }

        /// <summary>
        /// Restores one battery point each time a full recovery interval has passed since
        /// BatteryRecoverTime, but only while Battery is below MaxBattery. It is meant to be called
        /// repeatedly, giving at most one point per call.
        /// </summary>
        public static void CheckCanRecoverBattery()
        {
            if (playerGameDataInfo.Battery < playerGameDataInfo.MaxBattery)
            {
                if(GetPlayerInfo().BatteryRecoverTime != null)
                {
                    TimeSpan timeDiff = MonoSingleton<SystemTimeManager>.Instance.GetSystemTime() - GetPlayerInfo().BatteryRecoverTime.Value;
                    // The interval minus the elapsed seconds; it goes negative once the interval
                    // has passed. Example: an interval of 300 and 301 seconds elapsed give -1, so
                    // one point is added.
                    int timeDiffSeconds = Singleton<SystemConfigBll>.Instance.AutoRecovetBatteryTimeDiff - (int)timeDiff.TotalSeconds;
                    if(timeDiffSeconds < 0)
                    {
                        AddPlayerBattery(1);
                        if (playerGameDataInfo.Battery < playerGameDataInfo.MaxBattery)
                        {
                            // Moves the timestamp forward by exactly one interval rather than to
                            // "now". Time spent offline then produces further points on later
                            // calls, one per call.
                            SetPlayerBatteryRecoverTime(GetPlayerInfo().BatteryRecoverTime.Value.AddSeconds(Singleton<SystemConfigBll>.Instance.AutoRecovetBatteryTimeDiff));
                        }
                        else
                        {
                            // Reaching MaxBattery stops the timer so that no recovery is counted
                            // while full.
                            SetPlayerBatteryRecoverTime(null);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 检查玩家是否能够购买电池
        /// </summary>
        /// <returns></returns>
        public static ResultActionModel CheckCanBuyBattery()
        {
            // Checks three conditions in order and reports the first one that fails. 11022 means
            // battery is at its limit, 11023 means the VIP-based daily purchase count is used up,
            // and 12002 means there is not enough hard money for the next purchase.
            ResultActionModel actionModel = new ResultActionModel();

            if (CheckPlayerCanAddBattery())
            {
                // BatteryBuyCount + 1 is the purchase about to be made, so the cost is looked up
                // for that specific purchase, which can vary with how many have been bought.
                if (GetPlayerInfo().BatteryBuyCount < Singleton<SimpleDataConfigBll>.Instance.GetPlayerCanExchangeBatteryNum(GetPlayerInfo().UserVIPLevel))
                {
                    if (PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney) >=
                        Singleton<SimpleDataConfigBll>.Instance.GetPlayerExchangeBatteryDiamondCost(GetPlayerInfo().UserVIPLevel, GetPlayerInfo().BatteryBuyCount + 1))
                    {
                        actionModel.IsSuccess = true;
                    }
                    else
                    {
                        actionModel.IsSuccess = false;
                        actionModel.ErrorCode = 12002;
                    }
                }
                else
                {
                    actionModel.IsSuccess = false;
                    actionModel.ErrorCode = 11023;
                }
            }
            else
            {
                actionModel.IsSuccess = false;
                actionModel.ErrorCode = 11022;
            }
            return actionModel;
        }
        /// <summary>
        /// 购买电池
        /// </summary>
        /// <returns></returns>
        public static ResultActionModel BuyBattery()
        {
            ResultActionModel actionModel = new ResultActionModel();
            // The model created on the line above is replaced by the check result, so the error
            // code from the check is what the caller receives.
            actionModel = CheckCanBuyBattery();
            if (actionModel.IsSuccess)
            {
                // The amount, the server request and the hard-money cost all use BatteryBuyCount +
                // 1. AddBatteryBuyNum comes last, so all three lookups refer to the same purchase.
                AddPlayerBattery(Singleton<SimpleDataConfigBll>.Instance.GetPlayerExchangeBatteryVal(GetPlayerInfo().UserVIPLevel, GetPlayerInfo().BatteryBuyCount + 1));
                NetMessageHandle.Instance.RequestPlayerExchangeBattery();
                // The cost is computed again from the same count as in CheckCanBuyBattery, so the
                // amount checked and the amount removed match.
                PlayerResourceBll.RemovePlayerResource(ResourceTypeEnum.HardMoney, Singleton<SimpleDataConfigBll>.Instance.GetPlayerExchangeBatteryDiamondCost(GetPlayerInfo().UserVIPLevel, GetPlayerInfo().BatteryBuyCount + 1));
                GetPlayerInfo().AddBatteryBuyNum();
            }

            return actionModel;
        }

        /// <summary>
        /// Checks the daily exchange count against the VIP limit first, then whether the player
        /// holds enough hard money. It returns 11024 or 12002 respectively on failure.
        /// </summary>
        public static ResultActionModel CheckCanBuySoftMoney(int usingHardMoney)
        {
            ResultActionModel actionModel = new ResultActionModel();

            // The limit comes from the VIP level held in PlayerData, not from UserVIPLevel on this
            // class's model.
            double maxNum = Singleton<VIPManager>.Instance.GetVIPEffectFloatByLevel(VIPEffectType.MoneyMaxTimesPerday, Singleton<PlayerData>.Instance.UserVipLevel);

            if (GetPlayerInfo().ExchangeMoneyNum < maxNum)
            {
                if (PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney) >= usingHardMoney)
                {
                    actionModel.IsSuccess = true;
                }
                else
                {
                    actionModel.IsSuccess = false;
                    actionModel.ErrorCode = 12002;
                }
            }
            else
            {
                actionModel.IsSuccess = false;
                actionModel.ErrorCode = 11024;
            }

            return actionModel;
        }
        /// <summary>
        /// 请求购买通讯
        /// </summary>
        /// <returns></returns>
        public static ResultActionModel BuySoftMoney()
        {
            ResultActionModel actionModel = new ResultActionModel();
            // Looks up the config for the next exchange, ExchangeMoneyNum + 1, to get the diamond
            // cost that the check compares against.
            ChangeSoftMoneyConfigModel half = Singleton<ChangeSoftMoneyBll>.Instance.GetExchangeSoftMoneyModel(GetPlayerInfo().ExchangeMoneyNum + 1);
            actionModel = CheckCanBuySoftMoney(half.diamondCost);

            if (!actionModel.IsSuccess)
            {
                actionModel.IsSuccess = false;
                actionModel.ErrorCode = actionModel.ErrorCode;

                return actionModel;
            }

            // The handler is registered before the request is sent, so the server reply under
            // "playerChangeMoney" cannot arrive before anything is listening.
            NetSupplement.RegisterHandler("playerChangeMoney", Action_buyMoney);
            NetMessageHandle.Instance.RequestPlayerDeamondExchangeMoneyRequest();

            // Success here only means the request was sent; the actual money changes happen in
            // Action_buyMoney when the reply arrives.
            actionModel.IsSuccess = true;

            return actionModel;
        }

       /// <summary>
       /// Holds the soft-money amount from the most recent successful exchange reply, and is
       /// overwritten on each success.
       /// </summary>
       public static int totalMoney;
        /// <summary>
        /// Applies the server's exchange reply, using its totalMoney and diamondCost rather than
        /// the amounts computed on the client. It then forwards the raw reply to
        /// OnBuyDiamondAction, whether or not the exchange succeeded.
        /// </summary>
        private static void Action_buyMoney(object obj)
        {
            ISFSObject result = obj as SFSObject;
            bool success = result.GetBool("success");
            // Unregistered as soon as a reply arrives, so one BuySoftMoney call is handled by
            // exactly one reply.
            NetSupplement.UnregisterHandler("playerChangeMoney", Action_buyMoney);
            if (success)
            {
                double elementMultiple = result.GetDouble("multiple");
                totalMoney = result.GetInt("totalMoney");

                int diamondCost = result.GetInt("diamondCost");

                //兑换增加相应的通讯
                PlayerResourceBll.AddPlayerResource(ResourceTypeEnum.SoftMoney, totalMoney);
                //扣除相应的钻石
                PlayerResourceBll.RemovePlayerResource(ResourceTypeEnum.HardMoney, diamondCost);
                //增加当日购买通讯的次数
                GetPlayerInfo().AddExchangeSoftMoneyNum();
            }

            // Listeners get the raw reply object and must read "success" themselves to tell the
            // outcome.
            if (OnBuyDiamondAction != null)
            {
                OnBuyDiamondAction(obj);
            }
        }

        /// <summary>
        /// Raised by Action_buyMoney for every exchange reply, successful or not.
        /// </summary>
        public static Action<object> OnBuyDiamondAction;


        /// <summary>
        /// 获取指定等级的主角自身属性
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderSelfPropByLevel(int level)
        {
            // Same table lookup as GetLeaderSelfPropDic but for any level, used to preview stats
            // before a level-up.
            return LeaderLevelPropBll.Instance.GetLeaderLevelProp(level);
        }

        /// <summary>
        /// 获取主角指定等级的所有属性--(自身)
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderLevelUpgradeAfterLeaderAllProp(int upgradeToLevel)
        {
            // Preview of level props at the target level plus the current defense. Mecha props are
            // not included here, unlike the fight-power preview below.
            Dictionary<string, double> upgradeLevelLeaderLevelPropDic = GetLeaderSelfPropByLevel(upgradeToLevel);
            Dictionary<string, double> leaderAllDefendProp            = GetLeaderAllDefendProp();

            Dictionary<string, double> leaderAllPropDic               = new Dictionary<string, double>();

            CombinePropDic(leaderAllPropDic, upgradeLevelLeaderLevelPropDic);
            CombinePropDic(leaderAllPropDic, leaderAllDefendProp);

            return leaderAllPropDic;
        }

        /// <summary>
        /// 指定防具类型中，获取指定等级下的防具属性
        /// </summary>
        /// <param name="defendType"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderDefendPropByLevel(DefendTypeEnum defendType, int level)
        {
            // Returns null when nothing is equipped or the slot is empty, so a preview for an
            // unequipped slot yields nothing.
            Dictionary<DefendTypeEnum, PlayerDefendModel> leaderDefendDic = GetLeaderDefend();
            if (leaderDefendDic == null || leaderDefendDic.Count == 0)
            {
                return null;
            }

            if (!leaderDefendDic.ContainsKey(defendType))
            {
                return null;
            }

            // The item's current grade is kept; only the level changes in the lookup.
            return DefendLevelPropBll.Instance.GetLeaderDefendPropLevelValue(level, defendType, leaderDefendDic[defendType].Grade);
        }
        /// <summary>
        /// 后去指定防具类型，并将其升级到指定等级之后的所有防具属性
        /// </summary>
        /// <param name="defendType"></param>
        /// <param name="level"></param>
        /// <returns></returns>
        public static Dictionary<string, double> GetLeaderDefendUpgradeLevelAfterAllDefendProp(DefendTypeEnum defendType, int upgradeToLevel)
        {
            // Rebuilds the defense total with one slot swapped for its props at upgradeToLevel,
            // while every other slot keeps its current props.
            Dictionary<DefendTypeEnum, PlayerDefendModel> leaderDefendDic = GetLeaderDefend();
            if (leaderDefendDic == null || leaderDefendDic.Count == 0)
            {
                return null;
            }

            if (!leaderDefendDic.ContainsKey(defendType))
            {
                return null;
            }

            Dictionary<string, double> leaderDefendPropDic = new Dictionary<string, double>();

            foreach (DefendTypeEnum typeEnum in leaderDefendDic.Keys)
            {
                if (typeEnum == defendType)
                {
                    // Example: with helmet and armor equipped, previewing armor at level 10 sums
                    // the helmet's current props with the armor's level-10 props.
                    CombinePropDic(leaderDefendPropDic, GetLeaderDefendPropByLevel(defendType, upgradeToLevel));
                }
                else
                {
                    CombinePropDic(leaderDefendPropDic, leaderDefendDic[typeEnum].DefendLevelPropDic);
                }
            }

            return leaderDefendPropDic;
        }
        /// <summary>
        /// 获取指定防护类型并升级到指定等级之后的所有属性
        /// </summary>
        /// <param name="defendType"></param>
        /// <param name="upgradeToLevel"></param>
        /// <returns></returns>
        public static Dictionary<string, double> GetDefendUpgradeLevelAfterLeaderAllProp(DefendTypeEnum defendType, int upgradeToLevel)
        {
            // Current level props, previewed defense and current mecha, merged in the same order
            // as GetLeaderAllPropDic so the totals can be compared.
            Dictionary<string, double> leaderSelfDic = GetLeaderSelfPropDic();

            Dictionary<string, double> defendUpgradeLevelAfterAllDefendProp = GetLeaderDefendUpgradeLevelAfterAllDefendProp(defendType, upgradeToLevel);

            Dictionary<string, double> leaderMechaDic = GetLeaderMechaPropDic();

            Dictionary<string, double> leaderAllPropDic = new Dictionary<string, double>();

            CombinePropDic(leaderAllPropDic, leaderSelfDic);
            CombinePropDic(leaderAllPropDic, defendUpgradeLevelAfterAllDefendProp);
            CombinePropDic(leaderAllPropDic, leaderMechaDic);

            return leaderAllPropDic;
        }
        /// <summary>
        /// 获取主角升级之后的战斗力
        /// </summary>
        /// <param name="upgradeToLevel"></param>
        /// <returns></returns>
        public static double GetLeaderUpgradeLevelAfterFightPower(int leaderUpgradeToLevel)
        {
            // Previews fight power at a target leader level while keeping the current defense and
            // mecha, for comparison with GetLeaderFightPower.
            Dictionary<string, double> leaderUpgradeLevelAfterLeaderLevelPropDic = GetLeaderSelfPropByLevel(leaderUpgradeToLevel);
            Dictionary<string, double> leaderAllDefendProp                       = GetLeaderAllDefendProp();//主角原有的装备状态
            Dictionary<string, double> leaderMechaDic = GetLeaderMechaPropDic();

            Dictionary<string, double> leaderAllPropDic                          = new Dictionary<string, double>();

            CombinePropDic(leaderAllPropDic, leaderUpgradeLevelAfterLeaderLevelPropDic);
            CombinePropDic(leaderAllPropDic, leaderAllDefendProp);
            CombinePropDic(leaderAllPropDic, leaderMechaDic);

            // Calls CalcLeaderFirePower directly, without the empty-dictionary guard used in
            // GetLeaderFightPower; an empty merge still yields 0 there.
            return CalcLeaderFirePower(leaderAllPropDic);
        }

        /// <summary>
        /// 获取主角防护升级到指定等级之后的战斗力
        /// </summary>
        /// <param name="defendType"></param>
        /// <param name="upgradeToLevel"></param>
        /// <returns></returns>
        public static double GetLeaderDefendUpgradeLevelAfterFightPower(DefendTypeEnum defendType, int upgradeToLevel)
        {
            // Keeps the leader at the current level so that only the defense upgrade changes the
            // result.
            Dictionary<string, double> leaderSelfDic = GetLeaderSelfPropByLevel(playerGameDataInfo.UserLevel);//主角没有升级之前的属性
            Dictionary<string, double> defendUpgradeLevelAfterAllDefendProp = GetLeaderDefendUpgradeLevelAfterAllDefendProp(defendType, upgradeToLevel);//即将升级的防具属性

            Dictionary<string, double> leaderMechaDic = GetLeaderMechaPropDic();

            Dictionary<string, double> leaderAllPropDic = new Dictionary<string, double>();

            CombinePropDic(leaderAllPropDic, leaderSelfDic);
            CombinePropDic(leaderAllPropDic, defendUpgradeLevelAfterAllDefendProp);
            CombinePropDic(leaderAllPropDic, leaderMechaDic);

            return CalcLeaderFirePower(leaderAllPropDic);
        }

        /// <summary>
        /// 获取主角升级到指定等级后需要的经验值
        /// </summary>
        /// <param name="upgradeToLevel"></param>
        /// <returns></returns>
        public static int GetLeaderUpgradeToLevelNeedExpVal(int upgradeToLevel)
        {
            // Total experience to go from the stored UserLevel to upgradeToLevel, as summed by
            // ProtagonistExpValBll.
            return ProtagonistExpValBll.Instance.GetLeaderCurLevelToUpgradeLevelTotalExpVal(playerGameDataInfo.UserLevel, upgradeToLevel);
        }
        /// <summary>
        /// 获取主角某等级升级到下一等级所需要的经验值
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetLeaderLevelExpVal(int level)
        {
            // Cost of a single level step, the same value GetCanUpgradeLevelByExpVal subtracts per
            // level.
            return ProtagonistExpValBll.Instance.GetLeaderLevelExpVal(level);
        }
        /// <summary>
        /// 玩家可否接受朋友赠送电池
        /// </summary>
        /// <returns></returns>
        public bool PlayerCanTakeFriendPresentBattery()
        {
            // Instance version of CheckPlayerCanTakeFriendPresentBatttery with the same rule.
            // Example: 3 gifts worth 5 each make 15, which is below a daily cap of 20, so the
            // result is true.
            return playerGameDataInfo.TodayTakeFriendPresentBatteryNum * Singleton<SystemConfigBll>.Instance.PresentBatteryToFriendValue < Singleton<SystemConfigBll>.Instance.EveryDayTakeFriendPresentBatteryNum;
        }

        /// <summary>
        /// Adds PVP grade score up to what is left of the daily limit, recomputes the grade from
        /// the new score, then notifies listeners and records the best grade.
        /// </summary>
        public static bool AddGradeScore(int gradeScore)
        {
            if (playerGameDataInfo == null)
            {
                return false;
            }

            // Room left today; e.g. a limit of 500 with 480 already earned leaves 20, so adding 50
            // adds only 20.
            int canAddGradeScore = Singleton<SystemConfigBll>.Instance.PerDayPvpGradeScoreLimit - playerGameDataInfo.GradeScoreTotal;

            int realAddGradeScore = Math.Min(canAddGradeScore, gradeScore);

            playerGameDataInfo.GradeScoreTotal += realAddGradeScore;
            playerGameDataInfo.GradeScore += realAddGradeScore;
            // The grade is derived from the accumulated GradeScore, not the daily total, so the
            // daily cap limits the gain per day but not the overall level.
            playerGameDataInfo.Grade = Singleton<PvpDataBll>.Instance.CalcGradeLevel(playerGameDataInfo.GradeScore);

            if (OnPlayerPVPLevelUpGradeAction != null)
            {
                OnPlayerPVPLevelUpGradeAction(playerGameDataInfo);
            }

            AddPvpGradeHistoryInfo(playerGameDataInfo.Grade);

            return true;
        }
        public static bool AddRankScore(int rankScore)
        {
            if (playerGameDataInfo == null)
            {
                return false;
            }

            // Same daily-cap logic as AddGradeScore, but for military rank score, using
            // GradeRankTotal as today's running total.
            int canAddRankScore = Singleton<SystemConfigBll>.Instance.PerDayPvpMilitaryRankScoreLimit - playerGameDataInfo.GradeRankTotal;

            int realAddRankScore = Math.Min(canAddRankScore, rankScore);

            playerGameDataInfo.GradeRankTotal += realAddRankScore;
            playerGameDataInfo.MilitaryRankScore += realAddRankScore;
            // Unlike AddGradeScore, no best-rank history is written here.
            playerGameDataInfo.MilitaryRank = Singleton<PvpDataBll>.Instance.CalcRankLevel(playerGameDataInfo.MilitaryRankScore);

            if (OnPlayerPVPLevelUpRankAction != null)
            {
                OnPlayerPVPLevelUpRankAction(playerGameDataInfo);
            }

            return true;
        }

        /// <summary>
        /// 检查玩家可否接受朋友赠送的电池
        /// </summary>
        /// <returns></returns>
        public static bool CheckPlayerCanTakeFriendPresentBatttery()
        {
            // Counts received gifts in battery units: gifts taken times the battery per gift,
            // compared to the daily cap in the same units.
            int takedPresentBattery = playerGameDataInfo.TodayTakeFriendPresentBatteryNum * Singleton<SystemConfigBll>.Instance.PresentBatteryToFriendValue;
            return takedPresentBattery < Singleton<SystemConfigBll>.Instance.EveryDayTakeFriendPresentBatteryNum;
        }
        /// <summary>
        /// 增加玩家接受好友赠送电池的次数
        /// </summary>
        public static void AddPlayerTodayTakeFriendPresentBatteryNum()
        {
            // Must be called after each accepted gift, otherwise the check above keeps allowing
            // gifts.
            playerGameDataInfo.AddTakeFriendPresentBatteryNum();
        }

        #region 兑换竞技积分

        public static bool CheckPlayerCanExchangePKMoney()
        {
            // The limit is a count of exchanges per day, compared against the model's daily
            // counter.
            return playerGameDataInfo.DayChangePKMoneyCount < Singleton<SystemConfigBll>.Instance.PvpGradeScoreExchangePKMoneyNumLimit;
        }
        public static void AddExchangePKMoneyNum()
        {
            // Advances the daily counter that CheckPlayerCanExchangePKMoney compares; call it
            // after each successful exchange.
            playerGameDataInfo.SetChangePKMoneyNum();
        }

        #endregion

        /// <summary>
        /// 根据玩家的等级获取体力上限
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        public static int GetPlayerBatteryLimitByUserLevel(int level)
        {
            // Level 1 returns the base limit; the formula below would give the same value, since
            // (1 - 1) times the step is 0.
            if (level== 1) return Singleton<SystemConfigBll>.Instance.PlaeyrInitBatteryLimit;

            // Grows linearly with level; e.g. base 100 and step 2 at level 5 give 100 + 4*2 = 108.
            return Singleton<SystemConfigBll>.Instance.PlaeyrInitBatteryLimit + (level-1)* Singleton<SystemConfigBll>.Instance.PlayerBatteryLimitUpgradeValue;
        }

        public static void SwitchCurrentBag(int newBagId)
        {
            if(playerGameDataInfo != null)
            {
                // Bag ids are zero-based: only ids below BagNumber are accepted, and any other id
                // leaves CurrentBagId unchanged without reporting it.
                if (newBagId < playerGameDataInfo.BagNumber)
                {
                    playerGameDataInfo.CurrentBagId = newBagId;
                }
            }
        }
    }
}
