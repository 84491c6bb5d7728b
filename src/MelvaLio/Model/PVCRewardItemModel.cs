/*
 * Holds a list of reward items that is created with the object, so it is empty rather than null
 * until filled.
 */
using System.Collections.Generic;

namespace MelvaLio.Model
{
    /// <summary>
    /// PVC小关Boss的奖励物品
    /// </summary>
    public class PVCRewardItemModel
    {
        public List<MaterialsItem> award_item = new List<MaterialsItem>();
    }
}
