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
            if (sfsObj.ContainsKey("unitData"))
            {
                InitMechaUnitDic(sfsObj.GetSFSArray("unitData"));
            }
            UpdateInfo();
        }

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
            UpdateInfo();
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
            UpdateInfo();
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

        public MechaBaseDataModel mechaBaseProp { get; private set; }
        public PlayerMechaInfoModel MechaInfo { get; private set; }
        public PlayerMechaPlayerInfoModel PlayerInfo { get; private set; }
        public PlayerMechaUnitInfoModel UnitInfo { get; private set; }

        /// <summary>
        /// 按机甲、等级和组件重新计算属性
        /// </summary>
        public void UpdateInfo()
        {
            MechaSystemManager manager = Singleton<MechaSystemManager>.Instance;
            mechaBaseProp = manager.GetMechaBaseDataModel(mechaId);
            MechaLevelUpGradeModel levelData = manager.GetMechaLevelUpGradeModel(mechaLv);
            if (mechaBaseProp != null && levelData != null)
            {
                MechaInfo = new PlayerMechaInfoModel(mechaBaseProp, levelData);
                PlayerInfo = new PlayerMechaPlayerInfoModel(mechaBaseProp, levelData);
            }
            UnitInfo = new PlayerMechaUnitInfoModel(PlayerMechaUnitDic.Values);
        }

        public void InitMechaUnitDic(ISFSArray arr)
        {
            PlayerMechaUnitDic.Clear();
            for (int i = 0; i < arr.Size(); i++)
            {
                PlayerMechaUnitModel unit = new PlayerMechaUnitModel(arr.GetSFSObject(i));
                PlayerMechaUnitDic[unit.unitType] = unit;
            }
        }

        public void SetMechaId(int newMechaId)
        {
            mechaId = newMechaId;
        }

        public void SetMechaLv(int level)
        {
            mechaLv = level;
        }

        public void SetCannonId(int newCannonId)
        {
            cannonId = newCannonId;
        }
    }
}
