using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家的机甲主炮
    /// </summary>
    public partial class PlayerMechaCannonModel
    {
        public PlayerMechaCannonModel()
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
    }
}
