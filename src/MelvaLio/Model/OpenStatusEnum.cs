// Whether a free draw is used (1) or not (0)
namespace MelvaLio.Model
{
    public enum OpenStatusEnum
    {
        /// <summary>
        /// Zero is the enum default, so an unset value reads as Unopen.
        /// </summary>
        Unopen = 0,
        Open = 1,
    }
}
