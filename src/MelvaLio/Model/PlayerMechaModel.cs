/*
 * Holds one mecha the player owns: ids, levels, power values and its units keyed by unit type. It
 * is loaded from a server object, copied from another instance, or created as the starter mecha.
 * The derived stat objects are built lazily. The four stat getters call EnsureInfo, which runs
 * UpdateInfo once to pull base and level rows from MechaSystemManager and wrap the units. These
 * results are then kept until UpdateInfo is called again. BuildMechaPlayerProp flattens the player
 * bonus object into a MechaFinalPlayerDataModel.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的机甲
    /// </summary>
    public class PlayerMechaModel
    {
        /// <summary>
        /// These four caches are set only by UpdateInfo and read through the matching public
        /// getters below.
        /// </summary>
        private MechaBaseDataModel baseProp;
        private PlayerMechaInfoModel mechaInfo;
        private PlayerMechaPlayerInfoModel playerInfo;
        private PlayerMechaUnitInfoModel unitInfo;
        /// <summary>
        /// Becomes true on the first UpdateInfo and is not reset anywhere in this class. Later
        /// changes to mechaId, mechaLv or the units are not picked up until UpdateInfo runs again.
        /// </summary>
        private bool infoUpdated;

        public PlayerMechaModel(ISFSObject sfsObj)
        {
            playerMechaId = sfsObj.GetLong("playerMechaId");
            mechaId = sfsObj.GetInt("mechaId");
            mechaLv = sfsObj.GetInt("mechaLv");
            mechaStarLv = sfsObj.GetInt("mechaStarLv");
            cannonId = sfsObj.GetInt("cannonId");
            skillLv = sfsObj.GetInt("skillLv");
            useType = sfsObj.GetInt("useType");
            fightPower = sfsObj.GetDouble("fightPower");
            firePower = sfsObj.GetDouble("firePower");
            // unitData is optional. Without it the unit dictionary stays empty.
            if (sfsObj.ContainsKey("unitData"))
            {
                InitMechaUnitDic(sfsObj.GetSFSArray("unitData"));
            }
        }

        public long playerMechaId;
        public int mechaId;
        public int mechaLv;
        public int mechaStarLv;
        public int cannonId;
        public int skillLv;
        /// <summary>
        /// 1为正在使用
        /// </summary>
        public int useType;
        public double fightPower;
        public double firePower;

        public Dictionary<MechaEnum.MechaUnitType, PlayerMechaUnitModel> PlayerMechaUnitDic = new Dictionary<MechaEnum.MechaUnitType, PlayerMechaUnitModel>();

        /// <summary>
        /// The copy gets a dictionary of its own, so adding or removing units on one mecha leaves
        /// the other unchanged. Its caches are not copied and are rebuilt on first read.
        /// </summary>
        public PlayerMechaModel(PlayerMechaModel other)
        {
            playerMechaId = other.playerMechaId;
            mechaId = other.mechaId;
            mechaLv = other.mechaLv;
            mechaStarLv = other.mechaStarLv;
            cannonId = other.cannonId;
            skillLv = other.skillLv;
            useType = other.useType;
            fightPower = other.fightPower;
            firePower = other.firePower;
            PlayerMechaUnitDic = new Dictionary<MechaEnum.MechaUnitType, PlayerMechaUnitModel>(other.PlayerMechaUnitDic);
        }

        /// <summary>
        /// 新开启机甲系统时的第一台机甲
        /// </summary>
        public PlayerMechaModel(int playerId, long playerMechaId)
        {
            // playerId is not stored, and fight and fire power stay 0 on the starter mecha.
            this.playerMechaId = playerMechaId;
            mechaId = 1;
            mechaLv = 1;
            mechaStarLv = 1;
            cannonId = 1;
            skillLv = 1;
            useType = 1;
            // Unit types 1 through MECHA_UNIT_COUNT each get a new unit. With a count of 4, that
            // is types 1, 2, 3 and 4.
            for (int i = 1; i <= MechaSystemManager.MECHA_UNIT_COUNT; i++)
            {
                PlayerMechaUnitDic[(MechaEnum.MechaUnitType)i] = new PlayerMechaUnitModel((MechaEnum.MechaUnitType)i);
            }
        }

        /// <summary>
        /// The first read of any of these getters fills all four caches at once. For example,
        /// reading MechaInfo first also builds UnitInfo.
        /// </summary>
        public MechaBaseDataModel mechaBaseProp { get { EnsureInfo(); return baseProp; } }
        public PlayerMechaInfoModel MechaInfo { get { EnsureInfo(); return mechaInfo; } }
        public PlayerMechaPlayerInfoModel PlayerInfo { get { EnsureInfo(); return playerInfo; } }
        public PlayerMechaUnitInfoModel UnitInfo { get { EnsureInfo(); return unitInfo; } }

        /// <summary>
        /// 按机甲、等级和组件重新计算属性
        /// </summary>
        public void UpdateInfo()
        {
            MechaSystemManager manager = Singleton<MechaSystemManager>.Instance;
            baseProp = manager.GetMechaBaseDataModel(mechaId);
            MechaLevelUpGradeModel levelData = manager.GetMechaLevelUpGradeModel(mechaLv);
            // If either lookup returns null, mechaInfo and playerInfo keep their earlier values,
            // which are null on a first run. unitInfo is still rebuilt and infoUpdated is still
            // set, so the getters do not retry.
            if (baseProp != null && levelData != null)
            {
                mechaInfo = new PlayerMechaInfoModel(baseProp, levelData);
                playerInfo = new PlayerMechaPlayerInfoModel(baseProp, levelData);
            }
            unitInfo = new PlayerMechaUnitInfoModel(PlayerMechaUnitDic.Values);
            infoUpdated = true;
        }

        private void EnsureInfo()
        {
            if (!infoUpdated)
            {
                UpdateInfo();
            }
        }

        /// <summary>
        /// 机甲给玩家的最终属性加成
        /// </summary>
        public MechaFinalPlayerDataModel BuildMechaPlayerProp()
        {
            MechaFinalPlayerDataModel model = new MechaFinalPlayerDataModel();
            // Reading through the PlayerInfo getter builds the cache if needed. Rows for the
            // current mechaId and mechaLv must exist, or info is null here.
            PlayerMechaPlayerInfoModel info = PlayerInfo;
            model.pHP = info.pHP;
            model.pDEF = info.pDEF;
            model.pCRT = info.GetPCRT();
            model.pDR = info.GetPDR();
            model.pItemCD = info.GetPItemCD();
            model.pMove = info.GetPMove();
            model.pReload = info.GetPReload();
            // pSkill is not set and stays 0, because PlayerMechaPlayerInfoModel has no matching
            // value.
            return model;
        }

        public void InitMechaUnitDic(ISFSArray arr)
        {
            // Clearing first makes this a full replacement: units missing from arr are removed,
            // and a repeated unitType in arr keeps the last entry.
            PlayerMechaUnitDic.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerMechaUnitModel unit = new PlayerMechaUnitModel(arr.GetSFSObject(i));
                PlayerMechaUnitDic[unit.unitType] = unit;
            }
        }

        /// <summary>
        /// Changes only the field. After SetMechaId(2), MechaInfo keeps returning mecha 1's stats
        /// until UpdateInfo runs.
        /// </summary>
        public void SetMechaId(int newMechaId)
        {
            mechaId = newMechaId;
        }

        /// <summary>
        /// Like SetMechaId, this leaves the cached stats on the old level until UpdateInfo is
        /// called.
        /// </summary>
        public void SetMechaLv(int level)
        {
            mechaLv = level;
        }

        /// <summary>
        /// UpdateInfo does not read cannonId, so changing it has no effect on the cached stats.
        /// </summary>
        public void SetCannonId(int newCannonId)
        {
            cannonId = newCannonId;
        }
    }
}
