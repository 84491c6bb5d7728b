// Who an invite goes to; the value is the PlayerFriendTypeEnum of the friend list it reads
public enum FriendInviteType
{
    FIRND = 1,
}
