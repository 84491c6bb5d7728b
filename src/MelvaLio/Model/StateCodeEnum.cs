// Error codes of action results, as PlayerGameDataInfoBll.CheckCanBuySoftMoney sets them.
namespace MelvaLio.Model
{
    public enum StateCodeEnum
    {
        /// <summary>
        /// These are fixed codes, not ordinals, so keep them unchanged when adding members.
        /// </summary>
        BuySoftMoneyError_ExchangeCountNotEnough = 11024,
        BuySoftMoneyError_DiamondNotEnough = 12002,
    }
}
