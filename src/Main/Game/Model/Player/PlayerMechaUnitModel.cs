using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家机甲的组件
    /// </summary>
    public class PlayerMechaUnitModel
    {
        public PlayerMechaUnitModel(ISFSObject sfsObj)
        {
            unitType = (MechaEnum.MechaUnitType)sfsObj.GetInt("unitType");
            unitLevel = sfsObj.GetInt("unitLevel");
            unitExp = sfsObj.GetInt("unitExp");
        }

        public MechaEnum.MechaUnitType unitType;
        public int unitLevel;
        public int unitExp;
    }
}
