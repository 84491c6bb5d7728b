// VIP effect module ids passed straight to VIPManager: how often a day gold may be bought.
namespace MelvaLio.Model
{
    public static class VIPEffectType
    {
        /// <summary>
        /// Same value as VIPConfigEnum.bugGoldNum, since both are the SoftMoney module id.
        /// </summary>
        public const int MoneyMaxTimesPerday = (int)VIPModuleEnum.SoftMoney;
    }
}
