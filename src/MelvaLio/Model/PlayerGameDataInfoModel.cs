/*
 * Builds a player's profile from a SmartFox ISFSObject sent by the server and keeps it up to date
 * on the client. Most fields come from the nested "PlayeInfo" object. Daily counters, the mute
 * flag and extra key/value info come from the top-level object. Values loaded by the constructor
 * are passed to DataMonitorManager with a "server" source tag, and most setters pass their new
 * values without that tag. Four daily counters are reset lazily: their getters zero the count once
 * its stored time falls on another day. Battery recovery timing is checked against a limit that
 * grows with the user's level.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Bll;
using Sfs2X.Entities.Data;
using System;
using System.Collections.Generic;

namespace MelvaLio.Model
{
    public class PlayerGameDataInfoModel
    {
        #region Param
        private string nickName = string.Empty;
        private int playerId;
        private int userLevel;
        private int userExperience;
        private int userVipLevel;
        private int userVipExp;
        private int pvpLevel;
        private int pvpExp;
        private int grade;

        /// <summary>
        /// Read through Battery, whose getter calls RefreshPlayerBattery first, so reading the
        /// value can also start or clear batteryRecoverTime.
        /// </summary>
        private int playerBattery;
        /// <summary>
        /// Null means no recovery is running: a server value of 0 or less maps to null, and
        /// RefreshPlayerBattery clears it when battery is full and starts it when battery is below
        /// the level limit.
        /// </summary>
        private DateTime? batteryRecoverTime;

        /// <summary>
        /// Not read from the response, so it stays 0 until TotleRankSore is set.
        /// </summary>
        private int totalRankScore;
        private int legionID;
        private int militaryRank;
        private int iconid;

        private int loginDays;

        private int militaryrankscore;
        private int gradescore;

        private int pvpwinnum;
        private int pvpkillnum;
        private int skinid;
        private int challengescore;

        /// <summary>
        /// Paired with lastChangePKMoneyTime; RefreshChangePKMoneyRecord zeros it on read once that
        /// time is on another day.
        /// </summary>
        private int daychangepkmoneynum;
        private DateTime? lastChangePKMoneyTime;

        private int gradescoretotal;
        private int graderanktotal;

        /// <summary>
        /// Paired with batteryBuyTime; RefreshBatteryBuyNum zeros the count once the time is no
        /// longer today.
        /// </summary>
        private int batteryBuyNum;
        private DateTime? batteryBuyTime;

        private int todayTakeFriendPresentBatteryNum;
        private DateTime? todayTakeFrendPresentBatteyTime;

        private int exchangeMoneyNum;
        /// <summary>
        /// Public, so writing it directly changes when RefreshExchangeSoftMoneyNum resets
        /// exchangeMoneyNum.
        /// </summary>
        public DateTime? exchangeMoneyTime;
        
        private string macAddress = string.Empty;

        /// <summary>
        /// Defaults to 2, and the constructor puts it back to 2 when the server sends 0.
        /// </summary>
        private int bagNumber = 2;//背包格子数量

        private int currentBagId;//当前使用的背包id
        #endregion
        #region Method
        /// <summary>
        /// Every key is optional: a missing key leaves the field at its default.
        /// </summary>
        public PlayerGameDataInfoModel(ISFSObject response)
        {
            // Without "PlayeInfo" the constructor returns before reading any top-level key, so
            // loginDays and the daily counters stay 0, IsDisableTalk stays false and
            // PlayerOtherInfoDic stays null.
            if (!response.ContainsKey("PlayeInfo")) return;

            ISFSObject bitObj = response.GetSFSObject("PlayeInfo");//玩家的详细信息
            
            if (bitObj.ContainsKey("playerId"))
                this.playerId = bitObj.GetInt("playerId");

            if (bitObj.ContainsKey("nickName"))
            {
                this.nickName = bitObj.GetUtfString("nickName");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.nickName", nickName, "server");
            }

            if (bitObj.ContainsKey("userLevel"))
            {
                this.userLevel = bitObj.GetInt("userLevel");
                Singleton<DataMonitorManager>.Instance.Record("Player.UserLevel", this.userLevel, "server");
            }

            if (bitObj.ContainsKey("userExperience"))
            {
                userExperience = bitObj.GetInt("userExperience");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.userExperience", userExperience, "server");
            }

            if (bitObj.ContainsKey("userVIPLevel"))
            {
                this.userVipLevel = bitObj.GetInt("userVIPLevel");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.userVIPLevel", this.userVipLevel, "server");
            }

            if (bitObj.ContainsKey("userVIPExperience"))
            {
                this.userVipExp = bitObj.GetInt("userVIPExperience");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.userVipExp", this.userVipExp, "server");
            }
            if (bitObj.ContainsKey("pvpLevel"))
            {
                this.pvpLevel = bitObj.GetInt("pvpLevel");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.pvpLevel", this.pvpLevel, "server");
            }

            if (bitObj.ContainsKey("pvpExperience"))
            {
                this.pvpExp = bitObj.GetInt("pvpExperience");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.pvpExperience", this.pvpExp, "server");
            }


            if (bitObj.ContainsKey("battery"))
            {
                this.playerBattery = bitObj.GetInt("battery");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.battery", this.playerBattery, "server");
            }

            // A value of 0 or less becomes null (no recovery in progress); a positive value is
            // converted with DateTimeUtils.GetJavalLongTimeToDateTime, the same as every other
            // server time in this constructor.
            if (bitObj.ContainsKey("batteryRecoverTime"))
            {
                var recoverTime = bitObj.GetLong("batteryRecoverTime");
                if (recoverTime <= 0)
                {
                    this.batteryRecoverTime = null;
                }
                else
                {
                    this.batteryRecoverTime = MelvaLio.Commom.DateTimeUtils.GetJavalLongTimeToDateTime(recoverTime);
                }
            }

            if (bitObj.ContainsKey("iconId"))
            {
                this.iconid = bitObj.GetInt("iconId");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.iconId", this.iconid, "server");
            }
            if (bitObj.ContainsKey("militaryRank"))
            {
                this.militaryRank = bitObj.GetInt("militaryRank");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.militaryRank", this.militaryRank, "server");
            }
            if (bitObj.ContainsKey("grade"))
            {
                this.grade = bitObj.GetInt("grade");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.grade", this.grade, "server");
            }

            if (bitObj.ContainsKey("militaryRankScore"))
            {
                this.militaryrankscore = bitObj.GetInt("militaryRankScore");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.militaryRankScore", this.militaryrankscore, "server");
            }
            if (bitObj.ContainsKey("gradeScore"))
            {
                this.gradescore = bitObj.GetInt("gradeScore");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.gradeScore", this.gradescore, "server");
            }
            // Stored without a DataMonitorManager record, as are the bag fields below.
            if (bitObj.ContainsKey("armyGroupId"))
            {
                this.legionID = bitObj.GetInt("armyGroupId");
            }
            if (bitObj.ContainsKey("pvpWinNum"))
            {
                this.pvpwinnum = bitObj.GetInt("pvpWinNum");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.pvpWinNum", this.pvpwinnum, "server");
            }
            if (bitObj.ContainsKey("pvpKillNum"))
            {
                this.pvpkillnum = bitObj.GetInt("pvpKillNum");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.pvpKillNum", this.pvpkillnum, "server");
            }
            if (bitObj.ContainsKey("skinId"))
            {
                this.skinid = bitObj.GetInt("skinId");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.skinId", this.skinid, "server");
            }
            if (bitObj.ContainsKey("challengeScore"))
            {
                this.challengescore = bitObj.GetInt("challengeScore");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.challengeScore", this.challengescore, "server");
            }

            if (bitObj.ContainsKey("bagNumber"))
            {
                this.bagNumber = bitObj.GetInt("bagNumber");
            }
            // A zero bag count is treated as unset and replaced with the default of 2.
            if (bagNumber == 0)
            {
                bagNumber = 2;
            }
            if (bitObj.ContainsKey("currentBagId"))
            {
                this.currentBagId = bitObj.GetInt("currentBagId");
            }
            // currentBagId must be a valid index below bagNumber; for example, with bagNumber 2 a
            // currentBagId of 2 is reset to 0.
            if (currentBagId >= bagNumber)
            {
                currentBagId = 0;
            }
            
            // From here on, keys are read from the top-level response, not from bitObj.
            if (response.ContainsKey("logindays"))
            {
                this.loginDays = response.GetInt("logindays");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.loginDays", this.loginDays, "server");
            }

            // Loaded as stored; if bateryBuyTime is not today, the first read of BatteryBuyCount
            // zeros the count.
            if (response.ContainsKey("bateryBuyNum"))
            {
                this.batteryBuyNum = response.GetInt("bateryBuyNum");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.batteryBuyNum", this.batteryBuyNum, "server");
            }
            if (response.ContainsKey("bateryBuyTime"))
            {
                var time = response.GetLong("bateryBuyTime");
                if (time > 0)
                {
                    this.batteryBuyTime = MelvaLio.Commom.DateTimeUtils.GetJavalLongTimeToDateTime(time);
                }
                else
                {
                    this.batteryBuyTime = null;
                }
            }

            if (response.ContainsKey("chMonNum"))
            {
                this.exchangeMoneyNum = response.GetInt("chMonNum");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.exchangeMoneyNum", this.exchangeMoneyNum, "server");
            }
            if (response.ContainsKey("chMonTime"))
            {
                var time = response.GetLong("chMonTime");
                if (time > 0)
                {
                    this.exchangeMoneyTime = MelvaLio.Commom.DateTimeUtils.GetJavalLongTimeToDateTime(time);
                }
                else
                {
                    this.exchangeMoneyTime = null;
                }
            }

            // This counter has no server time, so a positive count is stamped with the local
            // current time and treated as today's count. A count of 0 leaves lastChangePKMoneyTime
            // unchanged.
            if (response.ContainsKey("cpkmn"))
            {
                this.daychangepkmoneynum = response.GetInt("cpkmn");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.daychangepkmoneynum", this.daychangepkmoneynum, "server");
                if (this.daychangepkmoneynum > 0)
                {
                    this.lastChangePKMoneyTime = DateTime.Now;                
                }
            }
            if (response.ContainsKey("gradeScoreTotal"))
            {
                this.gradescoretotal = response.GetInt("gradeScoreTotal");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.gradeScoreTotal", this.gradescoretotal, "server");
            }
            if (response.ContainsKey("gradeRankTotal"))
            {
                this.graderanktotal = response.GetInt("gradeRankTotal");
                Singleton<DataMonitorManager>.Instance.Record("playinfo.gradeRankTotal", this.graderanktotal, "server");
            }
            // Exposed as MACAddress and not passed to DataMonitorManager.
            if (response.ContainsKey("rcsu"))
            {
                macAddress = response.GetUtfString("rcsu");
            }
            //今日领取好友送出体力
            if (response.ContainsKey("tkfpbr"))
            {
                // Nested object holding the count under "tpbn" and its time under "tpbt". Each is
                // optional, and a time of 0 or less clears the stored time.
                var presentBatteryObj = response.GetSFSObject("tkfpbr");
                if (presentBatteryObj.ContainsKey("tpbn"))
                {
                    this.todayTakeFriendPresentBatteryNum = presentBatteryObj.GetInt("tpbn");
                    Singleton<DataMonitorManager>.Instance.Record("playinfo.todayTakeFriendPresentBatteryNum", todayTakeFriendPresentBatteryNum, "server");
                }

                if (presentBatteryObj.ContainsKey("tpbt"))
                {
                    var time = presentBatteryObj.GetLong("tpbt");
                    if (time > 0)
                    {
                        todayTakeFrendPresentBatteyTime = MelvaLio.Commom.DateTimeUtils.GetJavalLongTimeToDateTime(time);
                    }
                    else
                    {
                        todayTakeFrendPresentBatteyTime = null;
                    }
                }
            }
            //禁言状态
            if (response.ContainsKey("noTalk"))
            {
                // Stays false when the key is absent.
                IsDisableTalk = response.GetBool("noTalk");
            }
            //附加信息
            PlayerOtherInfoDic = new Dictionary<string, string>();
            // The dictionary is created even without "poinfo". Each array element adds its infoKey
            // and infoContent, and Dictionary.Add throws ArgumentException if an infoKey repeats,
            // which aborts the constructor.
            if (response.ContainsKey("poinfo"))
            {
                var poArr = response.GetSFSArray("poinfo");
                for(int index = 0;index<poArr.Size();index++)
                    PlayerOtherInfoDic.Add(poArr.GetSFSObject(index).GetUtfString("infoKey"),poArr.GetSFSObject(index).GetUtfString("infoContent"));

            }

        }
        #endregion
        #region Property
        public int PlayerId { get { return playerId; } }
        public string NickName { get { return nickName; } set { nickName = value; } }

        public string MACAddress { get { return macAddress; }  private set { macAddress = value; } }

        /// <summary>
        /// These setters call Record without the "server" source argument that the constructor
        /// passes.
        /// </summary>
        public int UserLevel { get { return userLevel; } set { userLevel = value; Singleton<DataMonitorManager>.Instance.Record("Player.UserLevel", UserLevel); } }
        public int UserExperience { get { return userExperience; } set { userExperience = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.userExperience", userExperience); } }
        public int UserVIPLevel { get { return userVipLevel; } set { userVipLevel = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.userVipLevel", userVipLevel); } }
        public int UserVIPExperience { get { return userVipExp; } }
        public int PvpLevel { get { return pvpLevel; } set { pvpLevel = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.pvpLevel", pvpLevel); } }

        /// <summary>
        /// A cap taken from SystemConfigBll and used by AddBattery. It is separate from MaxBattery,
        /// the level-based limit that RefreshPlayerBattery uses.
        /// </summary>
        public int MaxBatteryLimit { get { return Singleton<SystemConfigBll>.Instance.PlayerBatteryMaxLimit; } }

        /// <summary>
        /// Grows linearly with level: with an initial limit of 50 and a step of 2, level 1 gives 50
        /// and level 6 gives 50 + 5 * 2 = 60.
        /// </summary>
        public int MaxBattery
        {
            get
            {
                if (UserLevel == 1)
                {
                    return Singleton<SystemConfigBll>.Instance.PlaeyrInitBatteryLimit;
                }
                return Singleton<SystemConfigBll>.Instance.PlaeyrInitBatteryLimit
                    + (UserLevel - 1) * Singleton<SystemConfigBll>.Instance.PlayerBatteryLimitUpgradeValue;
            }
        }

        public int PvpExperience { get { return pvpExp; } set { pvpExp = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.pvpExp", pvpExp); } }
        public int Grade { get { return grade; } set { grade = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.grade", grade); } }
        /// <summary>
        /// Calls RefreshPlayerBattery before returning, so a read can start or clear the recovery
        /// timer.
        /// </summary>
        public int Battery { get { RefreshPlayerBattery(); return playerBattery; } }
        public DateTime? BatteryRecoverTime { get { return batteryRecoverTime; } }
        public int TotleRankSore { get { return totalRankScore; } set { totalRankScore = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.totalRankScore", totalRankScore); } }
        public int LegionID { get { return legionID; } set { legionID = value; } }
        public int MilitaryRank { get { return militaryRank; } set { militaryRank = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.militaryRank", militaryRank); } }
        public int IconId { get { return iconid; } set { iconid = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.iconid", iconid); } }

        public int LoginDays { get { return loginDays; } }

        public int MilitaryRankScore { get { return militaryrankscore; } set { militaryrankscore = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.militaryRankScore", militaryrankscore); } }
        public int GradeScore { get { return gradescore; } set { gradescore = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.gradeScore", gradescore); } }
        public int PvpWinNum { get { return pvpwinnum; } set { pvpwinnum = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.pvpWinNum", pvpwinnum); } }
        public int PvpKillNum { get { return pvpkillnum; } set { pvpkillnum = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.pvpkillnum", pvpkillnum); } }
        public int SkinId { get { return skinid; } set { skinid = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.skinId", skinid); } }
        public int ChallengeScore { get { return challengescore; } set { challengescore = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.challengeScore", challengescore); } }
        /// <summary>
        /// Calls RefreshChangePKMoneyRecord first, so a count from an earlier day is returned as 0.
        /// </summary>
        public int DayChangePKMoneyCount { get { RefreshChangePKMoneyRecord(); return daychangepkmoneynum; } }

        public int GradeScoreTotal { get { return gradescoretotal; } set { gradescoretotal = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.gradeScoreTotal", gradescoretotal); } }
        public int GradeRankTotal { get { return graderanktotal; } set { graderanktotal = value; Singleton<DataMonitorManager>.Instance.Record("playinfo.gradeRankTotal", graderanktotal); } }


        /// <summary>
        /// Calls RefreshBatteryBuyNum first, so the count is 0 on a new day.
        /// </summary>
        public int BatteryBuyCount { get { RefreshBatteryBuyNum(); return batteryBuyNum; } }
        public DateTime? BatteryBuyTime { get { return batteryBuyTime; } }

        /// <summary>
        /// Calls RefreshTodayTakeFriendPresentBatteryNum first, with the same daily reset.
        /// </summary>
        public int TodayTakeFriendPresentBatteryNum { get { RefreshTodayTakeFriendPresentBatteryNum(); return todayTakeFriendPresentBatteryNum; } }
        public DateTime? TodayTakeFrendPresentBatteyTime { get { return todayTakeFrendPresentBatteyTime; } }


        /// <summary>
        /// The getter applies the daily reset. The setter stamps the local current time only for
        /// positive values, so setting 0 keeps the old time.
        /// </summary>
        public int ExchangeMoneyNum { get { RefreshExchangeSoftMoneyNum(); return exchangeMoneyNum; } set { exchangeMoneyNum = value; if (value > 0) exchangeMoneyTime = DateTime.Now; } }
        public DateTime? ExhcangeMoneyTime { get { return exchangeMoneyTime; } }
        /// <summary>
        /// 是否禁言
        /// </summary>
        public bool IsDisableTalk { get; private set; }

        /// <summary>
        /// Null if the constructor returned early because "PlayeInfo" was missing.
        /// </summary>
        public Dictionary<string, string> PlayerOtherInfoDic { get; private set; }
        #region 背包格子数量与使用背包id，替代上面的体力购买次数和军阶分数
        /// <summary>
        /// Neither setter validates its value; only the constructor applies the default of 2 and
        /// the index check.
        /// </summary>
        public int BagNumber { get { return bagNumber; } set { bagNumber = value; } }

        public int CurrentBagId { get { return currentBagId; } set { currentBagId = value; } }
        #endregion
        #endregion
        #region Method

        /// <summary>
        /// 增加玩家的体力
        /// </summary>
        /// <param name="battery"></param>
        /// <returns></returns>
        public bool AddBattery(int battery)
        {
            if (playerBattery >= MaxBatteryLimit)
            {
                return false;
            }
            playerBattery += battery;
            Singleton<DataMonitorManager>.Instance.Record("playinfo.playerBattery", playerBattery);
            RefreshPlayerBattery();
            return true;
        }

        /// <summary>
        /// 减去玩家的体力
        /// </summary>
        /// <param name="battery"></param>
        /// <returns></returns>
        public bool DeductBattery(int battery)
        {
            playerBattery -= battery;
            Singleton<DataMonitorManager>.Instance.Record("playinfo.playerBattery", playerBattery);
            if (playerBattery < 0)
            {
                playerBattery = 0;
            }
            RefreshPlayerBattery();
            return true;
        }

        /// <summary>
        /// Overwrites the timer directly, and the next RefreshPlayerBattery clears it if battery is
        /// at or above MaxBattery.
        /// </summary>
        public void SetBatteryRecoverTime(DateTime? recoverTime)
        {
            this.batteryRecoverTime = recoverTime;
        }

        /// <summary>
        /// 刷新玩家体力的恢复时间
        /// </summary>
        private void RefreshPlayerBattery()
        {
            if (playerBattery >= MaxBattery)
            {
                if (BatteryRecoverTime.HasValue)
                {
                    batteryRecoverTime = null;
                }
                return;
            }
            if (!BatteryRecoverTime.HasValue)
            {
                batteryRecoverTime = MelvaLio.Commom.MonoSingleton<SystemTimeManager>.Instance.GetSystemTime();
            }
        }


        /// <summary>
        /// Stamps the local current time so that RefreshBatteryBuyNum treats the new count as
        /// today's.
        /// </summary>
        public void AddBatteryBuyNum()
        {
            batteryBuyNum++;
            Singleton<DataMonitorManager>.Instance.Record("playinfo.batteryBuyNum", batteryBuyNum);
            this.batteryBuyTime = DateTime.Now;
        }
        /// <summary>
        /// With no time, or a time that DateTimeUtils.IsSameDay says is today, nothing changes.
        /// Otherwise the count and time are both cleared.
        /// </summary>
        private void RefreshBatteryBuyNum()
        {
            if (!batteryBuyTime.HasValue)
            {
                return;
            }
            if (MelvaLio.Commom.DateTimeUtils.IsSameDay(batteryBuyTime.Value))
            {
                return;
            }
            batteryBuyNum = 0;
            batteryBuyTime = null;
        }

        /// <summary>
        /// Increments the friend-gift count and stamps the local current time for the daily reset
        /// check.
        /// </summary>
        public void AddTakeFriendPresentBatteryNum()
        {
            todayTakeFriendPresentBatteryNum++;
            Singleton<DataMonitorManager>.Instance.Record("playinfo.todayTakeFriendPresentBatteryNum", todayTakeFriendPresentBatteryNum);
            this.todayTakeFrendPresentBatteyTime = DateTime.Now;
        }
        /// <summary>
        /// Same daily reset rule as RefreshBatteryBuyNum, applied to the friend-gift count and its
        /// time.
        /// </summary>
        private void RefreshTodayTakeFriendPresentBatteryNum()
        {
            if (!todayTakeFrendPresentBatteyTime.HasValue)
            {
                return;
            }
            if (MelvaLio.Commom.DateTimeUtils.IsSameDay(todayTakeFrendPresentBatteyTime.Value))
            {
                return;
            }
            todayTakeFriendPresentBatteryNum = 0;
            todayTakeFrendPresentBatteyTime = null;
        }

        /// <summary>
        /// Increments the exchange count and stamps the local current time.
        /// </summary>
        public void AddExchangeSoftMoneyNum()
        {
            exchangeMoneyNum++;
            Singleton<DataMonitorManager>.Instance.Record("playinfo.exchangeMoneyNum", exchangeMoneyNum);
            this.exchangeMoneyTime = DateTime.Now;
        }
        /// <summary>
        /// Same daily reset rule, applied to exchangeMoneyNum and exchangeMoneyTime.
        /// </summary>
        private void RefreshExchangeSoftMoneyNum()
        {
            if (!exchangeMoneyTime.HasValue)
            {
                return;
            }
            if (MelvaLio.Commom.DateTimeUtils.IsSameDay(exchangeMoneyTime.Value))
            {
                return;
            }
            exchangeMoneyNum = 0;
            exchangeMoneyTime = null;
        }

        /// <summary>
        /// 更新PK币兑换次数
        /// </summary>
        private void RefreshChangePKMoneyRecord()
        {
            if (!lastChangePKMoneyTime.HasValue)
            {
                return;
            }
            if (MelvaLio.Commom.DateTimeUtils.IsSameDay(lastChangePKMoneyTime.Value))
            {
                return;
            }
            daychangepkmoneynum = 0;
            Singleton<DataMonitorManager>.Instance.Record("playinfo.daychangepkmoneynum", daychangepkmoneynum);
            lastChangePKMoneyTime = null;
        }

        /// <summary>
        /// Reads DayChangePKMoneyCount so that an earlier day's count resets first, then applies
        /// the configured limit: with a limit of 5, a count of 5 stays unchanged and a count of 2
        /// becomes 3.
        /// </summary>
        public void SetChangePKMoneyNum()
        {
            if (this.DayChangePKMoneyCount >= Singleton<SystemConfigBll>.Instance.PvpGradeScoreExchangePKMoneyNumLimit)
            {
                return;
            }
            daychangepkmoneynum++;
            Singleton<DataMonitorManager>.Instance.Record("playinfo.daychangepkmoneynum", daychangepkmoneynum);
            lastChangePKMoneyTime = DateTime.Now;
        }

        #endregion
    }
}
