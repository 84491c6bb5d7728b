/*
 * Pairs a resource id with a required amount. An implicit conversion builds one from a
 * DefendUpgradeCostResourceModel, casting its id to int.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 升级所需资源（类型与数量）
    /// </summary>
    public class ResourceCostModel
    {
        public int ResourceId { get; set; }

        public int ResourceNum { get; set; }

        public static implicit operator ResourceCostModel(DefendUpgradeCostResourceModel cost)
        {
            return new ResourceCostModel { ResourceId = (int)cost.ResourceId, ResourceNum = cost.ResourceNum };
        }
    }
}
