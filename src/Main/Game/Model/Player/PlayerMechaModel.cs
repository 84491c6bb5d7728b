using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的机甲
    /// </summary>
    public partial class PlayerMechaModel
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
