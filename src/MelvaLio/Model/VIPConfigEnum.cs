// VIP module ids passed to VIPManager.GetVIPEffectFloatByLevel.
namespace MelvaLio.Model
{
    public static class VIPConfigEnum
    {
        /// <summary>
        /// Same id as VIPEffectType.MoneyMaxTimesPerday, since both read the SoftMoney module.
        /// </summary>
        public const int bugGoldNum = (int)VIPModuleEnum.SoftMoney;
    }
}
