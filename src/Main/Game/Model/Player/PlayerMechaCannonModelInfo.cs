using MelvaLio.Base.Utils;
using MelvaLio.Bll;

namespace MelvaLio.Model
{
    // The part of PlayerMechaCannonModel that reads its level's stats from the mecha config (kept apart: it needs MechaSystemManager).
    public partial class PlayerMechaCannonModel
    {
        private MechaCannonFinalDataModel finalData;

        /// <summary>
        /// 新开启机甲系统时的一级主炮
        /// </summary>
        public PlayerMechaCannonModel(int playerId)
        {
            cannonLevel = 1;
        }

        public MechaCannonFinalDataModel CannonFinalData
        {
            get
            {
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
