// Type of a mission reward (the MaterialsTypeEnum value of the reward string); currency rewards carry the ResourceTypeEnum as their id.
namespace MelvaLio.Model
{
    public enum RewardTypeEnum
    {
        /// <summary>
        /// The value is explicit so it stays tied to the reward type number rather than to member
        /// order.
        /// </summary>
        Diamond = 7,
    }
}
