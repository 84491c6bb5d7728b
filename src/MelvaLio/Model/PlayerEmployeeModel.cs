/*
 * Represents one mercenary the player owns, filled from a server object, and derives its stats on
 * demand. EmployeeLevelPropValDic merges property sources from the level table, the star table and
 * each attached armor piece. EmployeeFightPower passes that dictionary to
 * PlayerEmployeeBll.CalcEmployeeFightPower. Armor counts only after SetEmployeeDefend has attached
 * it. Nothing is cached, so each read recomputes from the Bll singletons.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的佣兵
    /// </summary>
    public class PlayerEmployeeModel
    {
        public enum EmployeeTypeEnum
        {
            None,
            Assault,
            Sniper,
            Heavy,
            Support
        }

        /// <summary>
        /// Starts empty, so a mercenary whose armor has not been set gets its stats from level and
        /// star alone.
        /// </summary>
        private Dictionary<DefendTypeEnum, PlayerDefendModel> employeeDefendDic = new Dictionary<DefendTypeEnum, PlayerDefendModel>();

        public PlayerEmployeeModel()
        {
        }

        public PlayerEmployeeModel(ISFSObject sfsObj)
        {
            playerEmployeeId = sfsObj.GetLong("playerEmployeeId");
            PlayerId = sfsObj.GetInt("playerId");
            EmployId = sfsObj.GetInt("employId");
            CurrentStarLevel = (StarLevelEnum)sfsObj.GetInt("starLevel");
            CurrentLevel = sfsObj.GetInt("level");
            ExpValue = sfsObj.GetInt("expValue");
            FightCell = sfsObj.GetInt("fightCell");
            // getTime is optional. When it is absent, GetTime stays at default(DateTime);
            // otherwise DateTimeUtils converts the long value.
            if (sfsObj.ContainsKey("getTime"))
            {
                GetTime = DateTimeUtils.GetJavalLongTimeToDateTime(sfsObj.GetLong("getTime"));
            }
        }

        public long playerEmployeeId { get; set; }

        public int PlayerId { get; set; }

        public int EmployId { get; set; }

        public StarLevelEnum CurrentStarLevel { get; set; }

        public int CurrentLevel { get; set; }

        public DateTime GetTime { get; set; }

        public int ExpValue { get; set; }

        /// <summary>
        /// 出战格子，0为未出战
        /// </summary>
        public int FightCell { get; set; }

        public EmployeePropModel EmployeeBaseProp
        {
            get { return EmployeePropBll.Instance.GetEmployeePropModel(EmployId); }
        }

        public EmployeeSkillModel2 EmployeeSkillInfo
        {
            // Uses only the first skill id, so an empty SkillIdList makes this getter throw.
            get { return EmployeeSkillBll.Instance.GetEmployeeSkill(EmployeeBaseProp.SkillIdList[0]); }
        }

        public Dictionary<DefendTypeEnum, PlayerDefendModel> EmployeeDefendDic
        {
            get { return employeeDefendDic; }
        }

        public int CurrentStarLevelCanUpgradeMaxLevel
        {
            get { return EmployeeLevelMapStarBll.Instance.GetEmployeeStarLevelMapMaxLevel(CurrentStarLevel); }
        }

        /// <summary>
        /// 等级、星级与防具加总后的属性
        /// </summary>
        public Dictionary<string, double> EmployeeLevelPropValDic
        {
            get
            {
                // A new dictionary is built on each read, so callers can change the result without
                // affecting the mercenary.
                Dictionary<string, double> propDic = new Dictionary<string, double>();
                PlayerBuildIdUtils.CombinePropDic(propDic, EmployeePropBll.Instance.GetEmployeeSelfPropByLevel(EmployId, CurrentLevel));
                PlayerBuildIdUtils.CombinePropDic(propDic, EmployeePropBll.Instance.GetEmployeeStarLevelPropByStarLevel(EmployId, CurrentStarLevel));
                foreach (PlayerDefendModel defend in employeeDefendDic.Values)
                {
                    // Each armor piece's values are looked up with this mercenary's EmployId as
                    // well as the armor's id and level.
                    PlayerBuildIdUtils.CombinePropDic(propDic, EmployeePropBll.Instance.GetEmployeeDefendPropByLevel(EmployId, defend.DefendId, defend.Level));
                }
                return propDic;
            }
        }

        public double EmployeeFightPower
        {
            // Rebuilds the whole property dictionary on every read, so store the result when it is
            // used more than once.
            get { return PlayerEmployeeBll.CalcEmployeeFightPower(EmployeeLevelPropValDic); }
        }

        public void SetEmployeeDefend(Dictionary<DefendTypeEnum, PlayerDefendModel> defendDic)
        {
            // Stores the caller's dictionary itself, not a copy. Later changes the caller makes to
            // it alter this mercenary's stats.
            employeeDefendDic = defendDic;
        }
    }
}
