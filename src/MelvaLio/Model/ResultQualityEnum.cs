/*
 * Holds one member, None = 0, which is also the enum's default value.
 */
namespace MelvaLio.Model
{
    //奖励物品的品质:None时按物品配置显示
    public enum ResultQualityEnum
    {
        None = 0,
    }
}
