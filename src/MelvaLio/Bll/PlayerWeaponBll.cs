/*
 * Keeps the player's weapons in one static list, filled from the login arrays. Equip, sale, level,
 * color-level and component upgrades change that list and the player's resources first, then send
 * the matching request through NetMessageHandle. Each weapon carries its component level models,
 * which get their base info and level properties through SetComponentInfo; this runs again
 * whenever a component level changes. Checks return a ResultActionModel with a localization error
 * code and stop at the first failure, and the changing methods rerun them before touching state.
 * Property and fire power previews rebuild a weapon's values at chosen levels without changing the
 * weapon.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll.MF;
using MelvaLio.Commom;
using MelvaLio.Constant;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 玩家武器业务：服务端下发的武器与部件数据，装备、升级、升阶、出售、合成
    /// </summary>
    public class PlayerWeaponBll
    {
        /// <summary>
        /// The only store of owned weapons. Every lookup below is a linear search over it, and sale
        /// and upgrade materials are removed from it.
        /// </summary>
        private static List<PlayerWeaponModel> playerWeaponList = new List<PlayerWeaponModel>();

        /// <summary>
        /// Indexed by color level. Index 0 holds an empty string, so color level 0 reads the same
        /// as an out-of-range value.
        /// </summary>
        private static readonly string[] colorLevelNames = { "", "白", "绿", "蓝", "紫", "紫+1", "紫+2", "橙", "橙+1", "橙+2", "红" };

        /// <summary>
        /// Clears the list and rebuilds it from the weapon array first and the component rows
        /// second, so a second call replaces all local weapon state.
        /// </summary>
        public static void InitPlayrWeapon(ISFSArray weaponArr, ISFSArray weaponComLevelArr)
        {
            playerWeaponList.Clear();
            for (int i = 0; i < weaponArr.Size(); i++)
            {
                PlayerWeaponModel model = new PlayerWeaponModel(weaponArr.GetSFSObject(i));
                // A player weapon id that appears twice keeps only its first entry.
                if (GetPlayerWeaponInfo(model.PlayerWeaponId) == null)
                {
                    playerWeaponList.Add(model);
                }
            }
            // Groups component rows by player weapon id and then component type. A second row for
            // the same pair overwrites the first, and rows for weapons not in the list are never
            // attached.
            Dictionary<long, Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel>> comDic = new Dictionary<long, Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel>>();
            for (int i = 0; i < weaponComLevelArr.Size(); i++)
            {
                PlayerWeaponComponentLevelModel com = new PlayerWeaponComponentLevelModel(weaponComLevelArr.GetSFSObject(i));
                if (!comDic.ContainsKey(com.PlayerWeaponId))
                {
                    comDic[com.PlayerWeaponId] = new Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel>();
                }
                comDic[com.PlayerWeaponId][com.WeaponComponentType] = com;
            }
            foreach (PlayerWeaponModel weapon in playerWeaponList)
            {
                // A weapon with no component rows still gets AddWeaponComponent, with an empty
                // dictionary.
                Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel> weaponComs = comDic.ContainsKey(weapon.PlayerWeaponId)
                    ? comDic[weapon.PlayerWeaponId] : new Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel>();
                // Component info is filled before the dictionary is handed to the weapon.
                foreach (PlayerWeaponComponentLevelModel com in weaponComs.Values)
                {
                    SetComponentInfo(weapon, com);
                }
                weapon.AddWeaponComponent(weaponComs);
            }
        }

        /// <summary>
        /// Fills a component from config after loading, after creation and after each component
        /// level change, so its properties match its current level.
        /// </summary>
        private static void SetComponentInfo(PlayerWeaponModel weapon, PlayerWeaponComponentLevelModel com)
        {
            WeaponBaseInfoModel baseInfo = weapon.WeaonBaseInfo;
            if (baseInfo == null)
            {
                // Without weapon base info nothing is set, not even the level properties.
                return;
            }
            Dictionary<WeaponComponentTypeEnum, WeaponComponentBaseInfoModel> comBaseDic = WeaponComponentBaseInfoBll.Instance.GetWeaponComponentBaseInfo(baseInfo.WeaponType);
            // Base info is set only when the weapon type has config for this component type;
            // otherwise the component keeps whatever it had.
            if (comBaseDic != null && comBaseDic.ContainsKey(com.WeaponComponentType))
            {
                com.WeaponComponentBaseInfo = comBaseDic[com.WeaponComponentType];
            }
            // Level properties are keyed by the config weapon id, the component type, the
            // configured star level and the component's current level.
            com.WeaponComponentLevelPropDic = WeaponComponentLevelPropBll.Instance.GetWeaponComponentlevelPropDic(weapon.WeaponId, (int)com.WeaponComponentType, baseInfo.StarLevel, com.Level);
        }

        public static List<PlayerWeaponModel> GetPlayerAllWeapon()
        {
            return playerWeaponList;
        }

        public static PlayerWeaponModel GetPlayerWeaponInfo(long playerWeaponId)
        {
            return playerWeaponList.Find(model => model.PlayerWeaponId == playerWeaponId);
        }

        /// <summary>
        /// Matches on the config weapon id, so any owned copy counts, equipped or not.
        /// </summary>
        public static bool PlayerHaverWeapon(int weaponId)
        {
            return playerWeaponList.Exists(model => model.WeaponId == weaponId);
        }

        public static PlayerWeaponModel GetLeaderPrimaryWeapon()
        {
            return GetLeaderWeapon(WeaponOnHandTypeEnum.Primary);
        }

        public static PlayerWeaponModel GetLeaderSecondaryWeapon()
        {
            return GetLeaderWeapon(WeaponOnHandTypeEnum.Secondary);
        }

        private static PlayerWeaponModel GetLeaderWeapon(WeaponOnHandTypeEnum onHandType)
        {
            // Looks up the leader's weapon by user type and hand slot. ReplaceLeaderWeapon takes
            // the old weapon off a slot before equipping, so Find returns the weapon in that slot.
            return playerWeaponList.Find(model => model.UserType == RoleTypeEnum.Leader && model.OnhandType == onHandType);
        }

        public static PlayerWeaponModel GetEmployeeUseWeapon(long playerEmployeeId)
        {
            return playerWeaponList.Find(model => model.UserType == RoleTypeEnum.Employee && model.UserId == playerEmployeeId);
        }

        public static WeaponFightingDataModel GetLeaderPrimaryWeaponFightingData()
        {
            PlayerWeaponModel weapon = GetLeaderPrimaryWeapon();
            // Null when no weapon is in the slot; otherwise the weapon is combined with the
            // leader's property dictionary.
            return weapon == null ? null : new WeaponFightingDataModel(weapon, PlayerGameDataInfoBll.GetLeaderPropDic());
        }

        public static WeaponFightingDataModel GetLeaderSecondaryWeaponFightingData()
        {
            PlayerWeaponModel weapon = GetLeaderSecondaryWeapon();
            return weapon == null ? null : new WeaponFightingDataModel(weapon, PlayerGameDataInfoBll.GetLeaderPropDic());
        }

        /// <summary>
        /// 员工战斗武器数据，员工没有装备武器时用其默认武器
        /// </summary>
        public static EmployeeWeaponFightingDataModel GetEmployeeWeaponFightingData(long playerEmployeeId)
        {
            PlayerEmployeeModel employee = PlayerEmployeeBll.GetPlayerEmployeeInfo(playerEmployeeId);
            if (employee == null)
            {
                return null;
            }
            PlayerWeaponModel weapon = GetEmployeeUseWeapon(playerEmployeeId);
            if (weapon == null)
            {
                // With nothing equipped, a temporary weapon is built from the employee's default
                // weapon at its configured initial level and color. It is never added to the list
                // and gets no player weapon id and no components.
                weapon = new PlayerWeaponModel();
                weapon.WeaponId = employee.EmployeeBaseProp.DefaultWeapon;
                weapon.Level = weapon.WeaonBaseInfo.InitLevel;
                weapon.Quality = (QualityEnum)weapon.WeaonBaseInfo.InitColorLevel;
                weapon.UserType = RoleTypeEnum.Employee;
                weapon.UserId = playerEmployeeId;
            }
            return new EmployeeWeaponFightingDataModel(weapon, employee.CurrentLevel, employee.EmployeeLevelPropValDic);
        }

        /// <summary>
        /// Local state changes before the request is sent, and the request carries the current bag
        /// id.
        /// </summary>
        public static ResultActionModel ReplaceLeaderWeapon(long playerWeaponId, WeaponOnHandTypeEnum onHandType)
        {
            ResultActionModel r = new ResultActionModel();
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindWeapon;
                return r;
            }
            // A weapon on an employee is refused. A leader weapon gets one code when it is already
            // in the requested slot and another when it is in the other slot, so this method never
            // moves a leader weapon between slots.
            if (weapon.UserType == RoleTypeEnum.Employee)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponIsUse;
                return r;
            }
            if (weapon.UserType == RoleTypeEnum.Leader)
            {
                r.IsSuccess = false;
                r.ErrorCode = weapon.OnhandType == onHandType ? LocalizetionKeyConstant.ReplaceWeaponEqualsUsedWeapon : LocalizetionKeyConstant.ThisWeaponIsHave;
                return r;
            }
            PlayerWeaponModel oldWeapon = GetLeaderWeapon(onHandType);
            if (oldWeapon != null)
            {
                // The slot's previous weapon is taken off first, so each slot ends with one
                // weapon.
                TakeOffWeapon(oldWeapon);
            }
            weapon.UserType = RoleTypeEnum.Leader;
            // The leader's user id is the player id.
            weapon.UserId = NetResponseHandler.GetPlayerId;
            weapon.OnhandType = onHandType;
            NetMessageHandle.Instance.RequestEquipmentWeaponToLeader(playerWeaponId, onHandType == WeaponOnHandTypeEnum.Primary, Singleton<PlayerBagBll>.Instance.CurrentBagId);
            r.IsSuccess = true;
            return r;
        }

        /// <summary>
        /// The checks run in order: the employee exists, the weapon exists, its type matches the
        /// employee's weapon type, and it is unused.
        /// </summary>
        public static ResultActionModel ReplaceEmployeeWeapon(long playerEmployeeId, long playerWeaponId)
        {
            ResultActionModel r = new ResultActionModel();
            PlayerEmployeeModel employee = PlayerEmployeeBll.GetPlayerEmployeeInfo(playerEmployeeId);
            if (employee == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerEmployeeDontFind;
                return r;
            }
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindWeapon;
                return r;
            }
            if (weapon.WeaonBaseInfo.WeaponType != employee.EmployeeBaseProp.WeaponType)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerEmployeeDontUseThisTypeWeapon;
                return r;
            }
            if (weapon.UserType != RoleTypeEnum.UnKnow)
            {
                r.IsSuccess = false;
                // A weapon already on this employee gets the same-weapon code, and a weapon used
                // elsewhere gets the in-use code.
                r.ErrorCode = weapon.UserId == playerEmployeeId ? LocalizetionKeyConstant.ReplaceWeaponEqualsUsedWeapon : LocalizetionKeyConstant.WeaponIsUse;
                return r;
            }
            PlayerWeaponModel oldWeapon = GetEmployeeUseWeapon(playerEmployeeId);
            if (oldWeapon != null)
            {
                TakeOffWeapon(oldWeapon);
            }
            weapon.UserType = RoleTypeEnum.Employee;
            weapon.UserId = playerEmployeeId;
            // Employee weapons are always put in the primary slot.
            weapon.OnhandType = WeaponOnHandTypeEnum.Primary;
            NetMessageHandle.Instance.RequestEquipmentWeaponToEmploy(playerEmployeeId, playerWeaponId);
            r.IsSuccess = true;
            return r;
        }

        /// <summary>
        /// Resets the three equip fields. UnKnow user type is the value that every unused check in
        /// this class tests.
        /// </summary>
        private static void TakeOffWeapon(PlayerWeaponModel weapon)
        {
            weapon.UserType = RoleTypeEnum.UnKnow;
            weapon.UserId = 0;
            weapon.OnhandType = WeaponOnHandTypeEnum.UnUse;
        }

        /// <summary>
        /// Swaps the slots of the two leader weapons. Both slots must hold a weapon, and the
        /// primary slot is checked first.
        /// </summary>
        public static ResultActionModel SwitchLeaderPrimarySecondaryWeapon()
        {
            ResultActionModel r = new ResultActionModel();
            PlayerWeaponModel primary = GetLeaderPrimaryWeapon();
            PlayerWeaponModel secondary = GetLeaderSecondaryWeapon();
            if (primary == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.LeaderPrimaryDontHaveWeapon;
                return r;
            }
            if (secondary == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.LeaderSecondaryDontHaveWeapon;
                return r;
            }
            primary.OnhandType = WeaponOnHandTypeEnum.Secondary;
            secondary.OnhandType = WeaponOnHandTypeEnum.Primary;
            NetMessageHandle.Instance.RequestSwitchWeapon();
            r.IsSuccess = true;
            return r;
        }

        public static ResultActionModel SalePlayerWeapon(long playerWeaponId)
        {
            ResultActionModel r = new ResultActionModel();
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindWeapon;
                return r;
            }
            if (weapon.UserType != RoleTypeEnum.UnKnow)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponIsUse;
                return r;
            }
            // Hired weapons and any weapon with an expiry time cannot be sold.
            if (weapon.TakeType == WeaponTakeTypeEnum.Hire || weapon.UseOverTime.HasValue)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponTakeTypeLimitUserDontSale;
                return r;
            }
            // The price is looked up by the config weapon id, not by the player weapon id.
            MaterialsPriceModel priceModel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.Weapon, weapon.WeaponId, PriceTypeEnum.Sale);
            if (priceModel == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindWeaponSalePrice;
                return r;
            }
            // Pays the price once and removes the weapon from the list. The request then sells a
            // count of 1 under the player weapon id.
            PlayerResourceBll.AddPlayerResource(priceModel.ResourceType, priceModel.Price);
            playerWeaponList.Remove(weapon);
            NetMessageHandle.Instance.RequestSalePlayerItem(playerWeaponId, MaterialsTypeEnum.Weapon, 1);
            r.IsSuccess = true;
            return r;
        }

        /// <summary>
        /// 新得到一把武器（抽奖、兑换、合成等），返回玩家武器Id
        /// </summary>
        public static long AddWeaponFromNewWay(int weaponId, int initLevel, int colorLevel, int partLevel, int days, WeaponTakeTypeEnum takeType)
        {
            // The new id's index is one above the highest index among owned weapons with the same
            // config id. For example, indexes 1 and 3 give 4, no copies give 1, and gaps are never
            // reused.
            int playerId = NetResponseHandler.GetPlayerId;
            int orderIndex = 0;
            foreach (PlayerWeaponModel same in playerWeaponList.FindAll(model => model.WeaponId == weaponId))
            {
                orderIndex = System.Math.Max(orderIndex, MaterialsIdConvertUtils.GetPlayerWeaponIndexNum(same.PlayerWeaponId, playerId, weaponId));
            }
            PlayerWeaponModel weapon = new PlayerWeaponModel();
            weapon.PlayerWeaponId = MaterialsIdConvertUtils.BuildNewPlayerWeaponId(playerId, weaponId, orderIndex + 1);
            weapon.PlayerId = playerId;
            weapon.WeaponId = weaponId;
            WeaponBaseInfoModel baseInfo = weapon.WeaonBaseInfo;
            // A zero or negative initLevel, colorLevel or partLevel falls back to the config's
            // initial value.
            weapon.Level = initLevel > 0 ? initLevel : baseInfo.InitLevel;
            weapon.Quality = (QualityEnum)(colorLevel > 0 ? colorLevel : baseInfo.InitColorLevel);
            weapon.StarLevel = (StarLevelEnum)baseInfo.StarLevel;
            weapon.GetTime = System.DateTime.Now;
            weapon.TakeType = takeType;
            // days above 0 set an expiry from now. Such a weapon cannot be sold, levelled or used
            // as material; 0 leaves the weapon without an expiry.
            if (days > 0)
            {
                weapon.UseOverTime = System.DateTime.Now.AddDays(days);
            }
            Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel> weaponComs = new Dictionary<WeaponComponentTypeEnum, PlayerWeaponComponentLevelModel>();
            // Creates one component per type configured for the weapon type, all at partLevel or
            // at that type's initial level. A weapon type with no config gets an empty dictionary.
            Dictionary<WeaponComponentTypeEnum, WeaponComponentBaseInfoModel> comBaseDic = WeaponComponentBaseInfoBll.Instance.GetWeaponComponentBaseInfo(baseInfo.WeaponType);
            if (comBaseDic != null)
            {
                foreach (WeaponComponentTypeEnum comType in comBaseDic.Keys)
                {
                    PlayerWeaponComponentLevelModel com = new PlayerWeaponComponentLevelModel();
                    com.PlayerWeaponId = weapon.PlayerWeaponId;
                    com.PlayerId = playerId;
                    com.WeaponComponentType = comType;
                    com.Level = partLevel > 0 ? partLevel : comBaseDic[comType].InitLevel;
                    SetComponentInfo(weapon, com);
                    weaponComs[comType] = com;
                }
            }
            weapon.AddWeaponComponent(weaponComs);
            playerWeaponList.Add(weapon);
            return weapon.PlayerWeaponId;
        }

        /// <summary>
        /// 武器碎片合成武器
        /// </summary>
        public static ResultActionDataModel<long> AddCompoundWeapon(int fragmentId)
        {
            ResultActionDataModel<long> r = new ResultActionDataModel<long>();
            PlayerWeaponFragmentModel fragment = PlayerWeaponFragmentBll.GetPlayerWeaponFragmentModel(fragmentId);
            if (fragment == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerDontHaveWeaponFragment;
                return r;
            }
            if (fragment.FragmentBaseInfo == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponFragmentBaseInfoDontFind;
                return r;
            }
            // Deducts the configured fragment count before the weapon is made. A failed deduction
            // returns the not-enough code and changes nothing.
            if (!PlayerWeaponFragmentBll.DeductWeaponFragment(fragmentId, fragment.FragmentBaseInfo.Number))
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PlayerWeaponFragmentNumIsNotEnough;
                return r;
            }
            // The new weapon takes the fragment config's weapon and color level, with the initial
            // level and component levels and no expiry.
            r.ResultData = AddWeaponFromNewWay(fragment.FragmentBaseInfo.WeaponId, 0, fragment.FragmentBaseInfo.ColorLevel, 0, 0, WeaponTakeTypeEnum.Fragment_Compound);
            NetMessageHandle.Instance.RequestWeaponCompound(fragmentId);
            r.IsSuccess = true;
            return r;
        }

        #region 升级

        /// <summary>
        /// Experience needed for the weapon's current level, looked up by star level and level; 0
        /// for an unknown id.
        /// </summary>
        public static int GetWeaponLevelExpVal(long playerWeaponId)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return 0;
            }
            return WeaponUpgradeConfigBll.Instance.GetWeaponCurrentLevelExpVal(weapon.WeaonBaseInfo.StarLevel, weapon.Level);
        }

        /// <summary>
        /// 武器某颜色等级下可升到的最高等级：按同星级武器的等级上限在各颜色等级间平分
        /// </summary>
        public static int GetWeaponColorLevelMapLevelLimit(int starLevel, int colorLevel)
        {
            // Counts only weapons of the same star level with a positive color-level cap and keeps
            // the largest share among them. For example, LevelLimit 60 and ColorLevelLimit 10 give
            // 60*4/10 = 24 for colorLevel 4, while colorLevel 12 is clamped to 10 and gives 60.
            // Integer division rounds down, and no matching weapon gives 0.
            int limit = 0;
            Dictionary<int, WeaponBaseInfoModel> allWeapon = WeaponBaseInfoBll.Instance.GetAllWeaponBaseInfoDic();
            if (allWeapon == null)
            {
                return limit;
            }
            foreach (WeaponBaseInfoModel baseInfo in allWeapon.Values)
            {
                if (baseInfo.StarLevel == starLevel && baseInfo.ColorLevelLimit > 0)
                {
                    int colorLimit = System.Math.Min(colorLevel, baseInfo.ColorLevelLimit);
                    limit = System.Math.Max(limit, baseInfo.LevelLimit * colorLimit / baseInfo.ColorLevelLimit);
                }
            }
            return limit;
        }

        public static bool CheckWeaponIsMaxlevel(long playerWeaponId)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            // True at or above the weapon's own level limit; false for an unknown id.
            return weapon != null && weapon.Level >= weapon.WeaonBaseInfo.LevelLimit;
        }

        public static bool CheckWeaponHaveUseOverTime(long playerWeaponId)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            return weapon != null && weapon.UseOverTime.HasValue;
        }

        /// <summary>
        /// The effective cap is the smaller of the color-level cap for this star level and quality
        /// and the weapon's own level limit.
        /// </summary>
        private static int GetWeaponCanUpgradeMaxLevel(PlayerWeaponModel weapon)
        {
            int colorLevelLimit = GetWeaponColorLevelMapLevelLimit(weapon.WeaonBaseInfo.StarLevel, (int)weapon.Quality);
            return System.Math.Min(colorLevelLimit, weapon.WeaonBaseInfo.LevelLimit);
        }

        /// <summary>
        /// The checks run in order: owned, not hired, no expiry, below its own limit, below the
        /// effective cap. Failing only the last check returns the code that asks for a color-level
        /// upgrade first.
        /// </summary>
        private static ResultActionModel CheckCanUpgradeLevel(long playerWeaponId)
        {
            ResultActionModel r = new ResultActionModel();
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindUpgradeLevelWeapon;
                return r;
            }
            if (weapon.TakeType == WeaponTakeTypeEnum.Hire)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponTakeTypeHireDontUpgradeLevel;
                return r;
            }
            if (weapon.UseOverTime.HasValue)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponTakeTypeLimitUserDontUpgradeLevel;
                return r;
            }
            if (weapon.Level >= weapon.WeaonBaseInfo.LevelLimit)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponLevelIsMax;
                return r;
            }
            if (weapon.Level >= GetWeaponCanUpgradeMaxLevel(weapon))
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.PleaseToUpgradeStarLevelFirst;
                return r;
            }
            r.IsSuccess = true;
            return r;
        }

        public static bool CheckWeaponCanUpgradeLevel(long playerWeaponId)
        {
            return CheckCanUpgradeLevel(playerWeaponId).IsSuccess;
        }

        /// <summary>
        /// 可做升级材料的武器：没装备、不是试用的其他武器
        /// </summary>
        public static List<PlayerWeaponModel> GetWeaponLevelUpgradeMatWeaponList(long playerWeaponId)
        {
            // The config id is not compared, so any other unused weapon without expiry can be
            // material.
            return playerWeaponList.FindAll(model => model.PlayerWeaponId != playerWeaponId && model.UserType == RoleTypeEnum.UnKnow && !model.UseOverTime.HasValue);
        }

        /// <summary>
        /// 材料武器（其累积经验）加经验卡的总经验
        /// </summary>
        public static int GetWeaponUpgradeLevelUseMatExp(List<long> usePlayerWeaponIdList, Dictionary<int, int> useWeaponExpCardDic)
        {
            // Unknown weapon ids add nothing. Each material weapon gives the total experience from
            // its initial level to its level, plus its current experience. Each card type gives
            // its per-card experience times the count. For example, a material worth 500 with 40
            // current experience and 3 cards of 100 give 840.
            int exp = 0;
            if (usePlayerWeaponIdList != null)
            {
                foreach (long useId in usePlayerWeaponIdList)
                {
                    PlayerWeaponModel useWeapon = GetPlayerWeaponInfo(useId);
                    if (useWeapon != null)
                    {
                        exp += WeaponUpgradeConfigBll.Instance.GetWeaponInitLevelToCurLevelTotalExp(useWeapon.WeaonBaseInfo.StarLevel, useWeapon.Level) + useWeapon.ExpValue;
                    }
                }
            }
            if (useWeaponExpCardDic != null)
            {
                foreach (int consumeId in useWeaponExpCardDic.Keys)
                {
                    exp += ConsumeBll.Instance.GetConsumeContainsExpVal(consumeId) * useWeaponExpCardDic[consumeId];
                }
            }
            return exp;
        }

        public static ResultActionDataModel<int> GetWeaponCanUpgradeToLevel(long playerWeaponId, int addExpVal)
        {
            ResultActionDataModel<int> r = new ResultActionDataModel<int>();
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindUpgradeLevelWeapon;
                return r;
            }
            // The calculation starts from the current level and experience and stops at the
            // effective cap.
            Dictionary<int, int> levelExp = WeaponUpgradeConfigBll.Instance.CalculateWeaponCanUpgradeLevel(weapon.WeaonBaseInfo.StarLevel, weapon.Level, weapon.ExpValue, addExpVal, GetWeaponCanUpgradeMaxLevel(weapon));
            if (levelExp.Count == 0)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CalculateWeaponCanUpgradeLevelFail;
                return r;
            }
            // The result is the key of the last entry the dictionary enumerates. An empty
            // dictionary is reported as a calculation failure.
            foreach (int level in levelExp.Keys)
            {
                r.ResultData = level;
            }
            r.IsSuccess = true;
            return r;
        }

        public static WeaponUpgradeConfigModel GetWeaponUpgradeLevelNeedResourceData(long playerWeaponId, int curLevel, int upgradeToLevel)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            return WeaponUpgradeConfigBll.Instance.GetTotalCost(weapon.WeaonBaseInfo.StarLevel, curLevel, upgradeToLevel);
        }

        /// <summary>
        /// Every check runs before any change: the weapon can level, at least one material is
        /// given, each material weapon exists, is not the target, has no expiry and is unused, each
        /// card count is owned, the total experience is not 0, and the resource is affordable.
        /// </summary>
        public static ResultActionModel UpgradeWeaponLevel(long playerWeaponId, List<long> usePlayerWeaponIdList, Dictionary<int, int> useWeaponExpCardDic)
        {
            ResultActionModel r = CheckCanUpgradeLevel(playerWeaponId);
            if (!r.IsSuccess)
            {
                return r;
            }
            if ((usePlayerWeaponIdList == null || usePlayerWeaponIdList.Count == 0) && (useWeaponExpCardDic == null || useWeaponExpCardDic.Count == 0))
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontHaveAnyUpgradeWeaponLevelMaterials;
                return r;
            }
            // Null inputs become empty collections, so the loops and the request below need no
            // null checks.
            if (usePlayerWeaponIdList == null)
            {
                usePlayerWeaponIdList = new List<long>();
            }
            if (useWeaponExpCardDic == null)
            {
                useWeaponExpCardDic = new Dictionary<int, int>();
            }
            foreach (long useId in usePlayerWeaponIdList)
            {
                PlayerWeaponModel useWeapon = GetPlayerWeaponInfo(useId);
                if (useWeapon == null || useId == playerWeaponId)
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponLevelUseWeaponDontFind;
                    return r;
                }
                if (useWeapon.UseOverTime.HasValue)
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponLevelUseWeaponDontHaveUseOverTime;
                    return r;
                }
                if (useWeapon.UserType != RoleTypeEnum.UnKnow)
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponLevelUseWeaponDontHaveUsingWeapon;
                    return r;
                }
            }
            // Returns PlayerConsumeBll's own error for the first card type the player has too few
            // of.
            foreach (int consumeId in useWeaponExpCardDic.Keys)
            {
                ResultActionModel a = PlayerConsumeBll.CheckPlayerConsumeIsEnough(consumeId, useWeaponExpCardDic[consumeId]);
                if (!a.IsSuccess)
                {
                    return a;
                }
            }
            int addExp = GetWeaponUpgradeLevelUseMatExp(usePlayerWeaponIdList, useWeaponExpCardDic);
            if (addExp == 0)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponLevelMaterialsConvertExpIsZeon;
                return r;
            }
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            int starLevel = weapon.WeaonBaseInfo.StarLevel;
            // The new level and leftover experience come from the last entry the dictionary
            // enumerates, as in GetWeaponCanUpgradeToLevel.
            Dictionary<int, int> levelExp = WeaponUpgradeConfigBll.Instance.CalculateWeaponCanUpgradeLevel(starLevel, weapon.Level, weapon.ExpValue, addExp, GetWeaponCanUpgradeMaxLevel(weapon));
            if (levelExp.Count == 0)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CalculateWeaponCanUpgradeLevelFail;
                return r;
            }
            int toLevel = 0;
            int expVal = 0;
            foreach (int level in levelExp.Keys)
            {
                toLevel = level;
                expVal = levelExp[level];
            }
            // The cost covers every level from the current level to the reached level.
            WeaponUpgradeConfigModel cost = WeaponUpgradeConfigBll.Instance.GetTotalCost(starLevel, weapon.Level, toLevel);
            ResultActionModel resourceResult = PlayerResourceBll.CheckPlayerResourceIsEnough((ResourceTypeEnum)cost.NeedResourceId, cost.NeedResourceVal);
            // The resource check counts only when the cost is positive, so a zero cost passes even
            // for a resource the player lacks.
            if (cost.NeedResourceVal > 0 && !resourceResult.IsSuccess)
            {
                return resourceResult;
            }
            // Local state changes from here: new level and experience, material weapons removed,
            // cards and resource deducted. The request then carries the material lists as passed,
            // or empty where null was passed.
            weapon.Level = toLevel;
            weapon.ExpValue = expVal;
            foreach (long useId in usePlayerWeaponIdList)
            {
                playerWeaponList.Remove(GetPlayerWeaponInfo(useId));
            }
            foreach (int consumeId in useWeaponExpCardDic.Keys)
            {
                PlayerConsumeBll.DeductPlayerConsumeNum(consumeId, useWeaponExpCardDic[consumeId]);
            }
            if (cost.NeedResourceVal > 0)
            {
                PlayerResourceBll.RemovePlayerResource((ResourceTypeEnum)cost.NeedResourceId, cost.NeedResourceVal);
            }
            NetMessageHandle.Instance.RequestPlayerWeaponUpgrade(playerWeaponId, usePlayerWeaponIdList, useWeaponExpCardDic);
            r.IsSuccess = true;
            return r;
        }

        /// <summary>
        /// 一键加经验卡：算出玩家的经验卡能把武器升到哪级、用哪些卡、花多少钱
        /// </summary>
        public static ResultActionDataModel<OnKeyAddWeaponExpCardResultModel> OnKeyAddWeaponExpCard(long playerWeaponId)
        {
            ResultActionDataModel<OnKeyAddWeaponExpCardResultModel> r = new ResultActionDataModel<OnKeyAddWeaponExpCardResultModel>();
            ResultActionModel a = CheckCanUpgradeLevel(playerWeaponId);
            if (!a.IsSuccess)
            {
                r.IsSuccess = false;
                r.ErrorCode = a.ErrorCode;
                return r;
            }
            // The experience of every weapon-upgrade card the player owns. 0 means there are no
            // cards, and that is reported before any level math.
            int allCardExp = PlayerConsumeBll.GetPlayerAllExpCardExpVal(ConsumeTypeEnum.Weapon_Upgrade);
            if (allCardExp == 0)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindWeaponExpCard;
                return r;
            }
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            int starLevel = weapon.WeaonBaseInfo.StarLevel;
            int maxLevel = GetWeaponCanUpgradeMaxLevel(weapon);
            // Starts needExp at minus the current experience, then adds each level's requirement
            // from the current level up to the effective cap. For example, level 5, cap 8, 30
            // experience and levels needing 100, 120 and 140 give -30 + 360 = 330.
            int needExp = -weapon.ExpValue;
            for (int level = weapon.Level; level < maxLevel; level++)
            {
                needExp += WeaponUpgradeConfigBll.Instance.GetWeaponCurrentLevelExpVal(starLevel, level);
            }
            // Cards are never spent past the cap: with 1000 card experience and a needExp of 330,
            // only 330 is used.
            int useExp = System.Math.Min(allCardExp, needExp);
            Dictionary<int, int> levelExp = WeaponUpgradeConfigBll.Instance.CalculateWeaponCanUpgradeLevel(starLevel, weapon.Level, weapon.ExpValue, useExp, maxLevel);
            if (levelExp.Count == 0)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CalculateWeaponCanUpgradeLevelFail;
                return r;
            }
            // A preview copy with only the id, config id, quality, level and experience set; the
            // owned weapon is left unchanged.
            PlayerWeaponModel afterWeapon = new PlayerWeaponModel();
            afterWeapon.PlayerWeaponId = weapon.PlayerWeaponId;
            afterWeapon.WeaponId = weapon.WeaponId;
            afterWeapon.Quality = weapon.Quality;
            foreach (int level in levelExp.Keys)
            {
                afterWeapon.Level = level;
                afterWeapon.ExpValue = levelExp[level];
            }
            WeaponUpgradeConfigModel cost = WeaponUpgradeConfigBll.Instance.GetTotalCost(starLevel, weapon.Level, afterWeapon.Level);
            // PlayerConsumeBll picks cards that make up useExp. Nothing is deducted and no request
            // is sent here.
            Dictionary<int, int> useCardDic = PlayerConsumeBll.OnkeyExpValToExpCar(useExp, ConsumeTypeEnum.Weapon_Upgrade);
            r.IsSuccess = true;
            r.ResultData = new OnKeyAddWeaponExpCardResultModel(weapon, afterWeapon, useCardDic, needExp, cost.NeedResourceVal);
            return r;
        }

        #endregion

        #region 属性与火力

        /// <summary>
        /// 按指定等级、颜色等级、部件等级算武器属性（与PlayerWeaponModel的算法相同）
        /// </summary>
        private static Dictionary<string, double> CalcWeaponProp(PlayerWeaponModel weapon, int level, int colorLevel, WeaponComponentTypeEnum upgradeComType, int upgradeComLevel)
        {
            // Sums the base nature, the level properties for the star level and the given level,
            // and each component's level properties. The component of upgradeComType uses
            // upgradeComLevel instead of its own level.
            WeaponBaseInfoModel baseInfo = weapon.WeaonBaseInfo;
            Dictionary<string, double> propDic = new Dictionary<string, double>();
            PlayerBuildIdUtils.CombinePropDic(propDic, WeaponBaseNatureBll.Instance.GetWeaponBaseNature(weapon.WeaponId));
            PlayerBuildIdUtils.CombinePropDic(propDic, WeaponLevelPropBll.Instance.GetWeaponLevelProp(baseInfo.StarLevel, level));
            if (weapon.WeaponComponentDic != null)
            {
                foreach (PlayerWeaponComponentLevelModel com in weapon.WeaponComponentDic.Values)
                {
                    int comLevel = com.WeaponComponentType == upgradeComType ? upgradeComLevel : com.Level;
                    PlayerBuildIdUtils.CombinePropDic(propDic, WeaponComponentLevelPropBll.Instance.GetWeaponComponentlevelPropDic(weapon.WeaponId, (int)com.WeaponComponentType, baseInfo.StarLevel, comLevel));
                }
            }
            // The sum is scaled by the multiplier for colorLevel times the weapon's star
            // multiplier. For example, 100 attack with multipliers 1.2 and 1.5 becomes 180.
            double multip = mfweaponAscendMultipBll.Instance.GetWeaponColorLevelPropModel(colorLevel) * weapon.WeaponStarMultip;
            Dictionary<string, double> result = new Dictionary<string, double>();
            foreach (string key in propDic.Keys)
            {
                result.Add(key, propDic[key] * multip);
            }
            return result;
        }

        /// <summary>
        /// Previews the properties at another weapon level with the current quality; null for an
        /// unknown id.
        /// </summary>
        public static Dictionary<string, double> GetWeaonUpgradeLevelAfterWeaponProp(long playerWeaponId, int upgradeToLevel)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            return CalcWeaponProp(weapon, upgradeToLevel, (int)weapon.Quality, 0, 0);
        }

        /// <summary>
        /// Previews the properties at another color level with the current weapon level.
        /// </summary>
        public static Dictionary<string, double> GetWeaonUpgradeColorLevelAfterWeaponProp(long playerWeaponId, int colorLevel)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            return CalcWeaponProp(weapon, weapon.Level, colorLevel, 0, 0);
        }

        /// <summary>
        /// Previews the properties with one component at another level and everything else at its
        /// current state.
        /// </summary>
        public static Dictionary<string, double> GetWeaonComponentUpgradeLevelAfterWeaponProp(long playerWeaponId, WeaponComponentTypeEnum comType, int upgradeToLevel)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            return CalcWeaponProp(weapon, weapon.Level, (int)weapon.Quality, comType, upgradeToLevel);
        }

        /// <summary>
        /// Feeds the matching property preview into CalcWeaponFirePower, so an unknown id passes
        /// null to it.
        /// </summary>
        public static double GetPlayerWeaponUpgradeLevelAfterFirePower(long playerWeaponId, int upgradeToLevel)
        {
            return WeaponBaseInfoBll.Instance.CalcWeaponFirePower(GetWeaonUpgradeLevelAfterWeaponProp(playerWeaponId, upgradeToLevel));
        }

        public static double GetPlayerWeaponUpgradeColorLevelAfterFirePower(long playerWeaponId, int colorLevel)
        {
            return WeaponBaseInfoBll.Instance.CalcWeaponFirePower(GetWeaonUpgradeColorLevelAfterWeaponProp(playerWeaponId, colorLevel));
        }

        public static double GetPlayerWeaponComponentUpgradeLevelAfterFirePower(long playerWeaponId, WeaponComponentTypeEnum comType, int upgradeToLevel)
        {
            return WeaponBaseInfoBll.Instance.CalcWeaponFirePower(GetWeaonComponentUpgradeLevelAfterWeaponProp(playerWeaponId, comType, upgradeToLevel));
        }

        /// <summary>
        /// Full-level properties come from config by the config weapon id and do not depend on the
        /// owned weapon's state.
        /// </summary>
        public static Dictionary<string, double> GetWeaponFullLevelProp(long playerWeaponId)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            return WeaponBaseInfoBll.Instance.GetWeaonFullLevelPropDic(weapon.WeaponId);
        }

        public static double GetWeaponFullLevelFirePower(long playerWeaponId)
        {
            return WeaponBaseInfoBll.Instance.CalcWeaponFirePower(GetWeaponFullLevelProp(playerWeaponId));
        }

        public static Dictionary<string, double> GetTopWeaponProp(long playerWeaponId)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            return WeaponBaseInfoBll.Instance.GetTopWeaponPropDic(weapon.WeaponId);
        }

        #endregion

        #region 升阶（颜色等级）

        public static string GetWeaponColorLevelName(int colorLevel)
        {
            // Valid color levels are 0 to 10, one per entry in colorLevelNames; anything outside
            // gives an empty string.
            if (colorLevel < 0 || colorLevel >= colorLevelNames.Length)
            {
                return string.Empty;
            }
            return colorLevelNames[colorLevel];
        }

        public static List<WeaponColorLevelUpgradeCostModel> GetWeaponUpgradeColorLevelMatCost(long playerWeaponId)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            // Costs are looked up for the next color level, quality + 1.
            return WeaponColorLevelUpgradeCostBll.GetWeaponUpgradeColorLevelMatCost((int)weapon.Quality + 1);
        }

        /// <summary>
        /// 可做升阶材料的武器：同名、没装备、不是试用、颜色等级符合配置
        /// </summary>
        public static List<PlayerWeaponModel> GetWeaponColorLevelUpgradeMatWeaponList(long playerWeaponId)
        {
            List<PlayerWeaponModel> result = new List<PlayerWeaponModel>();
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            List<WeaponColorLevelUpgradeCostModel> costList = GetWeaponUpgradeColorLevelMatCost(playerWeaponId);
            // An unknown weapon gives a null cost list, so the empty result returns before weapon
            // is read.
            if (costList == null)
            {
                return result;
            }
            foreach (WeaponColorLevelUpgradeCostModel cost in costList)
            {
                if (cost.MatType != (int)MaterialsTypeEnum.Weapon)
                {
                    continue;
                }
                // For each weapon-type cost, adds unused copies of the same config id without
                // expiry at that cost's color level. Two weapon costs with the same color level
                // add the same weapons twice.
                result.AddRange(playerWeaponList.FindAll(model => model.PlayerWeaponId != playerWeaponId && model.WeaponId == weapon.WeaponId
                    && model.UserType == RoleTypeEnum.UnKnow && !model.UseOverTime.HasValue && (int)model.Quality == cost.CostWeaponColorLevel));
            }
            return result;
        }

        /// <summary>
        /// The needed count is the sum of the weapon-type MatNum values, and the required color
        /// level is that of the last weapon-type cost. Each chosen weapon must be another owned
        /// copy with the same config id, unused, without expiry and at that color level.
        /// </summary>
        public static ResultActionModel CheckUseUpgradeColorLevelWeaponIsRight(PlayerWeaponModel weapon, List<long> usePlayerWeaponIdList, List<WeaponColorLevelUpgradeCostModel> costList)
        {
            ResultActionModel r = new ResultActionModel();
            int needNum = 0;
            int costColorLevel = 0;
            foreach (WeaponColorLevelUpgradeCostModel cost in costList)
            {
                if (cost.MatType == (int)MaterialsTypeEnum.Weapon)
                {
                    needNum += cost.MatNum;
                    costColorLevel = cost.CostWeaponColorLevel;
                }
            }
            foreach (long useId in usePlayerWeaponIdList)
            {
                PlayerWeaponModel useWeapon = GetPlayerWeaponInfo(useId);
                if (useWeapon == null || useId == weapon.PlayerWeaponId || useWeapon.WeaponId != weapon.WeaponId)
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponStarLevelContainsNotSameNameWeapon;
                    return r;
                }
                if (useWeapon.UserType != RoleTypeEnum.UnKnow)
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponStarLevelContainsUsingWeapon;
                    return r;
                }
                if (useWeapon.UseOverTime.HasValue)
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponStarLevelContainsHaveUseOverTimeWeapon;
                    return r;
                }
                if ((int)useWeapon.Quality != costColorLevel)
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponStarLevelContainsStarLevelNotMatchWeapon;
                    return r;
                }
            }
            // Only too few weapons fail, so more than needNum passes. With no weapon-type cost,
            // needNum is 0 and the required color level is 0.
            if (usePlayerWeaponIdList.Count < needNum)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaponStarLevelMatNumNotMatch;
                return r;
            }
            r.IsSuccess = true;
            return r;
        }

        /// <summary>
        /// 检查升阶的附加材料（消耗品）：玩家拥有足够数量，所选材料须是配置的材料且数量相符
        /// </summary>
        public static ResultActionModel CheckUseUpgradeColorLevelExtendsMatIsRight(PlayerWeaponModel weapon, Dictionary<int, int> usedExtendsMatDic, List<WeaponColorLevelUpgradeCostModel> costList)
        {
            ResultActionModel r = new ResultActionModel();
            Dictionary<int, int> needMatDic = new Dictionary<int, int>();
            // The owned-amount check runs for every configured consumable, whatever was chosen. A
            // chosen consumable must be configured and match its MatNum exactly, but configured
            // consumables left out of the choice do not fail.
            foreach (WeaponColorLevelUpgradeCostModel cost in costList)
            {
                if (cost.MatType == (int)MaterialsTypeEnum.Consumption)
                {
                    needMatDic[cost.MatId] = cost.MatNum;
                    ResultActionModel a = PlayerConsumeBll.CheckPlayerConsumeIsEnough(cost.MatId, cost.MatNum);
                    if (!a.IsSuccess)
                    {
                        return a;
                    }
                }
            }
            foreach (int matId in usedExtendsMatDic.Keys)
            {
                if (!needMatDic.ContainsKey(matId))
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaonColorLevelUsedExtendsMatNotMatch;
                    return r;
                }
                if (usedExtendsMatDic[matId] != needMatDic[matId])
                {
                    r.IsSuccess = false;
                    r.ErrorCode = LocalizetionKeyConstant.UpgradeWeaonColorLevelUsedExtendsMatNumNotMatch;
                    return r;
                }
            }
            r.IsSuccess = true;
            return r;
        }

        /// <summary>
        /// The checks run in order: owned, not hired, no expiry, below the color-level limit, level
        /// at the effective cap, cost config present. Then the player must own enough qualifying
        /// material weapons and consumables.
        /// </summary>
        public static ResultActionModel CheckCanUpgradePlayerWeaponColorLevel(long playerWeaponId)
        {
            ResultActionModel r = new ResultActionModel();
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindWeapon;
                return r;
            }
            if (weapon.TakeType == WeaponTakeTypeEnum.Hire)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponTakeTypeHireDontUpgradeStarLevel;
                return r;
            }
            if (weapon.UseOverTime.HasValue)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponTakeTypeLimitUserDontUpgradeStarLevel;
                return r;
            }
            if ((int)weapon.Quality >= weapon.WeaonBaseInfo.ColorLevelLimit)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponStarLevelIsMax;
                return r;
            }
            // A color-level upgrade needs the weapon at its current effective cap, the opposite of
            // the level check. For example, cap 24 with level 23 fails here.
            if (weapon.Level < GetWeaponCanUpgradeMaxLevel(weapon))
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.WeaponLevelCantUpgradeStarLevel;
                return r;
            }
            List<WeaponColorLevelUpgradeCostModel> costList = GetWeaponUpgradeColorLevelMatCost(playerWeaponId);
            if (costList == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindWeaponStarLevelMapQualityBaseInfo;
                return r;
            }
            // All candidate weapons are passed, so this only checks that the player owns enough of
            // them.
            List<long> matWeaponIdList = GetWeaponColorLevelUpgradeMatWeaponList(playerWeaponId).ConvertAll(model => model.PlayerWeaponId);
            r = CheckUseUpgradeColorLevelWeaponIsRight(weapon, matWeaponIdList, costList);
            if (!r.IsSuccess)
            {
                return r;
            }
            // The empty choice means only the consumables' owned-amount checks run.
            return CheckUseUpgradeColorLevelExtendsMatIsRight(weapon, new Dictionary<int, int>(), costList);
        }

        /// <summary>
        /// Reruns the general check, then checks the chosen weapons and consumables against the
        /// same cost list before any change.
        /// </summary>
        public static ResultActionModel PlayerWeaponUpgradeStarLevel(long playerWeaponId, List<long> usePlayerWeaponIdList, Dictionary<int, int> usedExtendsMatDic)
        {
            ResultActionModel r = CheckCanUpgradePlayerWeaponColorLevel(playerWeaponId);
            if (!r.IsSuccess)
            {
                return r;
            }
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            List<WeaponColorLevelUpgradeCostModel> costList = GetWeaponUpgradeColorLevelMatCost(playerWeaponId);
            r = CheckUseUpgradeColorLevelWeaponIsRight(weapon, usePlayerWeaponIdList, costList);
            if (!r.IsSuccess)
            {
                return r;
            }
            r = CheckUseUpgradeColorLevelExtendsMatIsRight(weapon, usedExtendsMatDic, costList);
            if (!r.IsSuccess)
            {
                return r;
            }
            // Quality rises by exactly one and the chosen weapons are removed. Every configured
            // consumable cost is deducted at its configured amount; usedExtendsMatDic is only sent
            // with the request.
            weapon.Quality = weapon.Quality + 1;
            foreach (long useId in usePlayerWeaponIdList)
            {
                playerWeaponList.Remove(GetPlayerWeaponInfo(useId));
            }
            foreach (WeaponColorLevelUpgradeCostModel cost in costList)
            {
                if (cost.MatType == (int)MaterialsTypeEnum.Consumption)
                {
                    PlayerConsumeBll.DeductPlayerConsumeNum(cost.MatId, cost.MatNum);
                }
            }
            NetMessageHandle.Instance.RequestPlayerWeaponColorLevelUpgrade(playerWeaponId, usePlayerWeaponIdList, usedExtendsMatDic);
            r.IsSuccess = true;
            return r;
        }

        #endregion

        #region 部件

        /// <summary>
        /// Material costs for reaching upgradeToLevel, keyed by material id and looked up by
        /// component type, weapon type and star level.
        /// </summary>
        public static Dictionary<int, int> GetUpgradeWeaponComponentMatCost(long playerWeaponId, WeaponComponentTypeEnum comType, int upgradeToLevel)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            return WeaponComponentUpgradeCostBll.Instance.GetUpgradeComponetNeeMaterialsMap(comType, upgradeToLevel, weapon.WeaonBaseInfo.WeaponType, weapon.WeaonBaseInfo.StarLevel);
        }

        public static WeaponComUpgradeCostResourceModel GetUpgradeWeaponComponentResourceCost(long playerWeaponId, WeaponComponentTypeEnum comType, int upgradeToLevel)
        {
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                return null;
            }
            return WeaponComUpgradeCostResourceBll.Instance.GetWeaponComUpgradeCostResourceModel(upgradeToLevel, comType, weapon.WeaonBaseInfo.StarLevel);
        }

        /// <summary>
        /// 部件可否升一级：部件等级不超过武器等级，材料和资源足够
        /// </summary>
        public static ResultActionModel CanUpgradWeaponComponentLevel(long playerWeaponId, WeaponComponentTypeEnum comType)
        {
            ResultActionModel r = new ResultActionModel();
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            if (weapon == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindWeapon;
                return r;
            }
            if (weapon.WeaponComponentDic == null || !weapon.WeaponComponentDic.ContainsKey(comType))
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindWeaponComponent;
                return r;
            }
            // A component goes up one level at a time and never above the weapon's level. For
            // example, weapon 20 with component 20 asks for 21 and fails.
            int toLevel = weapon.WeaponComponentDic[comType].Level + 1;
            if (toLevel > weapon.Level)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.DontFindWeaponComponentLevelMaxWeaponLevel;
                return r;
            }
            Dictionary<int, int> matCost = GetUpgradeWeaponComponentMatCost(playerWeaponId, comType, toLevel);
            // An empty or absent material config counts as a failure, not as a free upgrade.
            if (matCost == null || matCost.Count == 0)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindWeaponComponentUgradeLevelMatInfo;
                return r;
            }
            foreach (int matId in matCost.Keys)
            {
                // Returns the material store's own error for the first material the player has too
                // few of.
                ResultActionModel a = PlayerWeaponComponentMatBll.CheckPlayerWeaponComponentMatIsEnough(matId, matCost[matId]);
                if (!a.IsSuccess)
                {
                    return a;
                }
            }
            WeaponComUpgradeCostResourceModel resourceCost = GetUpgradeWeaponComponentResourceCost(playerWeaponId, comType, toLevel);
            if (resourceCost == null)
            {
                r.IsSuccess = false;
                r.ErrorCode = LocalizetionKeyConstant.CantFindWeaponComponentUgradeLevelResourceInfo;
                return r;
            }
            // The resource check's result is the method's result, so success here means every
            // check passed.
            return PlayerResourceBll.CheckPlayerResourceIsEnough((ResourceTypeEnum)resourceCost.ResourceId, resourceCost.ResourceNum);
        }

        /// <summary>
        /// 部件升一级
        /// </summary>
        public static ResultActionDataModel<UpgradeResultModel> UpgradeWeaponComponentLevel(long playerWeaponId, WeaponComponentTypeEnum comType)
        {
            return UpgradeWeaponComponentLevel(playerWeaponId, comType, true);
        }

        /// <summary>
        /// 部件一键升级：一直升到材料、资源或武器等级不够为止
        /// </summary>
        public static ResultActionDataModel<UpgradeResultModel> OneKeyUpgradeWeaponComponentLevel(long playerWeaponId, WeaponComponentTypeEnum comType)
        {
            ResultActionDataModel<UpgradeResultModel> resultAction = new ResultActionDataModel<UpgradeResultModel>();
            // The first check runs on its own, so a component that cannot level at all returns its
            // code before any change.
            ResultActionModel result = CanUpgradWeaponComponentLevel(playerWeaponId, comType);
            if (!result.IsSuccess)
            {
                resultAction.ErrorCode = result.ErrorCode;
                return resultAction;
            }
            UpgradeResultModel upgradeResult = new UpgradeResultModel();
            // The start level is read before the loop. The loop repeats the private step without
            // requests until a check fails, so materials, resource and weapon level all limit it.
            // One one-key request is sent for the whole run.
            upgradeResult.StartLevel = GetPlayerWeaponInfo(playerWeaponId).WeaponComponentDic[comType].Level;
            while (UpgradeWeaponComponentLevel(playerWeaponId, comType, false).IsSuccess)
            {
            }
            upgradeResult.UpgradeOverLevel = GetPlayerWeaponInfo(playerWeaponId).WeaponComponentDic[comType].Level;
            NetMessageHandle.Instance.RequestPlayerWeaponComponentOnekeyUpgrade(playerWeaponId, (int)comType);
            resultAction.IsSuccess = true;
            resultAction.ResultData = upgradeResult;
            return resultAction;
        }

        private static ResultActionDataModel<UpgradeResultModel> UpgradeWeaponComponentLevel(long playerWeaponId, WeaponComponentTypeEnum comType, bool sendServerRequest)
        {
            ResultActionDataModel<UpgradeResultModel> resultAction = new ResultActionDataModel<UpgradeResultModel>();
            // Each step runs the full check again, so the loop in
            // OneKeyUpgradeWeaponComponentLevel stops at the first unaffordable or capped level.
            ResultActionModel result = CanUpgradWeaponComponentLevel(playerWeaponId, comType);
            if (!result.IsSuccess)
            {
                resultAction.ErrorCode = result.ErrorCode;
                return resultAction;
            }
            PlayerWeaponModel weapon = GetPlayerWeaponInfo(playerWeaponId);
            PlayerWeaponComponentLevelModel com = weapon.WeaponComponentDic[comType];
            int toLevel = com.Level + 1;
            // Deducts the materials and resource for the next level only, as already checked
            // above.
            Dictionary<int, int> matCost = GetUpgradeWeaponComponentMatCost(playerWeaponId, comType, toLevel);
            foreach (int matId in matCost.Keys)
            {
                PlayerWeaponComponentMatBll.DeductWeaponComponentMat(matId, matCost[matId]);
            }
            WeaponComUpgradeCostResourceModel resourceCost = GetUpgradeWeaponComponentResourceCost(playerWeaponId, comType, toLevel);
            PlayerResourceBll.RemovePlayerResource(resourceCost.ResourceId, resourceCost.ResourceNum);
            // Built before the level changes, so it holds the old level and the new one.
            resultAction.ResultData = new UpgradeResultModel(com.Level, toLevel);
            com.Level = toLevel;
            // Refreshes the component's level properties for its new level.
            SetComponentInfo(weapon, com);
            // The single-step public call sends one request per level. The one-key loop passes
            // false and sends its own request at the end.
            if (sendServerRequest)
            {
                NetMessageHandle.Instance.RequestComponentUpgrade(playerWeaponId, (int)comType);
            }
            resultAction.IsSuccess = true;
            return resultAction;
        }

        #endregion
    }
}
