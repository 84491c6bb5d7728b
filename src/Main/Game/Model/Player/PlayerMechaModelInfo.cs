using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

namespace MelvaLio.Model
{
    // The part of PlayerMechaModel that computes its stats from the mecha config (kept apart: it needs MechaSystemManager).
    public partial class PlayerMechaModel
    {
        private MechaBaseDataModel baseProp;
        private PlayerMechaInfoModel mechaInfo;
        private PlayerMechaPlayerInfoModel playerInfo;
        private PlayerMechaUnitInfoModel unitInfo;
        private bool infoUpdated;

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
            this.playerMechaId = playerMechaId;
            mechaId = 1;
            mechaLv = 1;
            mechaStarLv = 1;
            cannonId = 1;
            skillLv = 1;
            useType = 1;
            for (int i = 1; i <= MechaSystemManager.MECHA_UNIT_COUNT; i++)
            {
                PlayerMechaUnitDic[(MechaEnum.MechaUnitType)i] = new PlayerMechaUnitModel((MechaEnum.MechaUnitType)i);
            }
        }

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
    }
}
