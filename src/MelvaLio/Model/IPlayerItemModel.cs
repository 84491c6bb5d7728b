/*
 * Lets code read and change a player's count of an item type.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 玩家拥有的一种物品的数量
    /// </summary>
    public interface IPlayerItemModel
    {
        int Number { get; set; }
    }
}
