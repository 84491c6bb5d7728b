/*
 * Tracks the player's mecha cannon level, exp and fire power, and turns the level into stat data
 * through MechaSystemManager on demand. CannonFinalData builds the stats on first read. After
 * cannonLevel changes, UpdateMechaCannonUpGradeInfo must be called, or the stats for the old level
 * keep being returned.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家的机甲主炮
    /// </summary>
    public class PlayerMechaCannonModel
    {
        /// <summary>
        /// Built lazily by CannonFinalData and replaced by UpdateMechaCannonUpGradeInfo.
        /// </summary>
        private MechaCannonFinalDataModel finalData;

        public PlayerMechaCannonModel()
        {
            cannonLevel = 1;
        }

        /// <summary>
        /// 新开启机甲系统时的一级主炮
        /// </summary>
        public PlayerMechaCannonModel(int playerId)
        {
            cannonLevel = 1;
        }

        public PlayerMechaCannonModel(ISFSObject sfsObj)
        {
            cannonLevel = sfsObj.GetInt("cannonLevel");
            cannonExp = sfsObj.GetInt("cannonExp");
            FirePower = sfsObj.GetDouble("firePower");
        }

        public int cannonLevel;
        public int cannonExp;
        public double FirePower;

        public MechaCannonFinalDataModel CannonFinalData
        {
            get
            {
                // If the manager has no row for the level, finalData stays null. This getter then
                // repeats the lookup on every read and returns null each time.
                if (finalData == null)
                {
                    UpdateMechaCannonUpGradeInfo();
                }
                return finalData;
            }
        }

        /// <summary>
        /// 按当前等级重新取主炮属性
        /// </summary>
        public void UpdateMechaCannonUpGradeInfo()
        {
            MechaCannonUpGradeModel upGrade = Singleton<MechaSystemManager>.Instance.GetMechaCannonUpGradeModel(cannonLevel);
            finalData = upGrade == null ? null : new MechaCannonFinalDataModel(upGrade);
        }
    }
}
