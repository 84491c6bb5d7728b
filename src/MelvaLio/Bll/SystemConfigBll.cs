/*
 * Loads the systemconfig key/value strings once in Initialize and exposes them as typed, read-only
 * properties. Each property looks up its own key and parses the string on every read, so only the
 * raw strings are kept. A missing key reads as an empty string. An empty or unparsable value reads
 * as 0, because TryParse sets its out value to zero when it fails. If loading throws, the
 * exception is swallowed and the table stays empty, so every property returns its zero or empty
 * default.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Dal;

namespace MelvaLio.Bll
{
    /// <summary>
    /// 系统配置(systemconfig表,键为属性名)
    /// </summary>
    public class SystemConfigBll : Singleton<SystemConfigBll>
    {
        /// <summary>
        /// Keyed by setting name; it stays an empty dictionary if the load in Initialize fails.
        /// </summary>
        private Dictionary<string, string> systemConfigDic = new Dictionary<string, string>();

        protected override void Initialize()
        {
            try
            {
                systemConfigDic = SystemConfigDal.GetAllSystemConfig();
            }
            catch (Exception)
            {
                return;
            }
        }

        private string GetValue(string key)
        {
            // A missing key gives string.Empty, which the parsers below turn into 0.
            return systemConfigDic.ContainsKey(key) ? systemConfigDic[key] : string.Empty;
        }

        private int GetInt(string key)
        {
            int val;
            // The TryParse result is ignored. Example: "12" gives 12, while "1.5" or an empty
            // string gives 0.
            int.TryParse(GetValue(key), out val);
            return val;
        }

        private double GetDouble(string key)
        {
            double val;
            double.TryParse(GetValue(key), out val);
            return val;
        }

        //体力自动恢复间隔(秒)
        public int AutoRecovetBatteryTimeDiff { get { return GetInt("AutoRecovetBatteryTimeDiff"); } }

        public int PlaeyrInitBatteryLimit { get { return GetInt("PlaeyrInitBatteryLimit"); } }

        public int PlayerBatteryLimitUpgradeValue { get { return GetInt("PlayerBatteryLimitUpgradeValue"); } }

        public int PlayerBatteryMaxLimit { get { return GetInt("PlayerBatteryMaxLimit"); } }

        public int PresentBatteryToFriendValue { get { return GetInt("PresentBatteryToFriendValue"); } }

        public int EveryDayTakeFriendPresentBatteryNum { get { return GetInt("EveryDayTakeFriendPresentBatteryNum"); } }

        public int PvpGradeScoreExchangePKMoneyNumLimit { get { return GetInt("PvpGradeScoreExchangePKMoneyNumLimit"); } }

        public int PerDayPvpGradeScoreLimit { get { return GetInt("PerDayPvpGradeScoreLimit"); } }

        public int PerDayPvpMilitaryRankScoreLimit { get { return GetInt("PerDayPvpMilitaryRankScoreLimit"); } }

        public int PVP_DAY_SHOP_MANUAL_REFRESH_NEED_RESOURCE_ID { get { return GetInt("PVP_DAY_SHOP_MANUAL_REFRESH_NEED_RESOURCE_ID"); } }

        public int PVP_DAY_SHOP_MANUAL_REFRESH_NEED_RESOURCE_NUM { get { return GetInt("PVP_DAY_SHOP_MANUAL_REFRESH_NEED_RESOURCE_NUM"); } }

        public int PveSectionMopUpStarNumCommonUser { get { return GetInt("PveSectionMopUpStarNumCommonUser"); } }

        public int PveSectionMopUpStarNumVipUser { get { return GetInt("PveSectionMopUpStarNumVipUser"); } }

        public int MechaMaxLevel { get { return GetInt("MechaMaxLevel"); } }

        public int MechaMaxStarLevel { get { return GetInt("MechaMaxStarLevel"); } }

        public int MechaMaxCannonLevel { get { return GetInt("MechaMaxCannonLevel"); } }

        public int MechaUnitUpGradeConsumeItemID { get { return GetInt("MechaUnitUpGradeConsumeItemID"); } }

        /// <summary>
        /// The only setting read as a double, through GetDouble, so it reads 0.0 when missing.
        /// </summary>
        public double EMPLOY_STAR_UPGRADE_EMPLOY_EXP_BASE { get { return GetDouble("EMPLOY_STAR_UPGRADE_EMPLOY_EXP_BASE"); } }

        /// <summary>
        /// Returned as the raw string without parsing; it is empty when the key is missing.
        /// </summary>
        public string EmployeeSkillIconPrefix { get { return GetValue("EmployeeSkillIconPrefix"); } }
    }
}
