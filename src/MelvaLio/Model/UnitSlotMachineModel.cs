/*
 * Holds one slot result of unit training: a unit id and an exp value. They are read from a server
 * object, or left at zero by the empty constructor.
 */
using Sfs2X.Entities.Data;

namespace MelvaLio.Model
{
    /// <summary>
    /// 机甲组件训练老虎机的一格结果
    /// </summary>
    public class UnitSlotMachineModel
    {
        public UnitSlotMachineModel()
        {
        }

        public UnitSlotMachineModel(ISFSObject obj)
        {
            unitId = obj.GetInt("unitId");
            unitExp = obj.GetInt("unitExp");
        }

        public int unitId;
        public int unitExp;
    }
}
