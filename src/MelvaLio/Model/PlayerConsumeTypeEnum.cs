/*
 * Names only two values. Any other int cast to this type is accepted without a check.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 奖励物品的类型（与MaterialsTypeEnum同值，另加翅膀）
    /// </summary>
    public enum PlayerConsumeTypeEnum
    {
        WEAPON = 1,
        WING = 12,
    }
}
