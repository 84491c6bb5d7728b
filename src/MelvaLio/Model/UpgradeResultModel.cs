/*
 * Plain holder for a role or weapon level before and after an upgrade; the parameterless
 * constructor leaves both at 0.
 */
namespace MelvaLio.Model
{
    public  class UpgradeResultModel
    {
        public UpgradeResultModel()
        {
        }
        public UpgradeResultModel(int startLevel, int overLevel)
        {
            StartLevel = startLevel;
            UpgradeOverLevel = overLevel;
        }
        /// <summary>
        /// 升级前角色/武器等级
        /// </summary>
        public int StartLevel { get; set; }
        /// <summary>
        /// 升级后角色/武器等级
        /// </summary>
        public int UpgradeOverLevel { get; set; }
    }
}
