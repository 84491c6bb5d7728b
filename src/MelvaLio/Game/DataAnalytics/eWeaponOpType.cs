/*
 * Integer codes for weapon operations; StepUp, valued 2, is the only one.
 */
namespace MelvaLio.Game.DataAnalytics
{
    /// <summary>
    /// 武器操作类别，作为DataMonitorManager.RecordWeaponUpdate的第一个参数
    /// </summary>
    public static class eWeaponOpType
    {
        public const int StepUp = 2;
    }
}
