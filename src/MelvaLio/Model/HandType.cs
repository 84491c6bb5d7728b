// The hand a leader's weapon goes to
namespace MelvaLio.Model
{
    /// <summary>
    /// No member is 0, so a default HandType matches neither hand.
    /// </summary>
    public enum HandType
    {
        HAND_TYPE_MAIN = 1,
        HAND_TYPE_ASSIST = 2,
    }
}
