// Whose weapon a request equips: the leader (isLeader 1) or a mercenary (0)
namespace MelvaLio.Model
{
    public enum MemberType
    {
        /// <summary>
        /// The values equal the isLeader flag, so 0 and 1 must stay fixed.
        /// </summary>
        MEMBER_EMPLOY = 0,
        MEMBER_LEADER = 1,
    }
}
