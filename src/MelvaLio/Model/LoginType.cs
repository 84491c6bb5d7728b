// How a login request logs in: as a guest (the device), with an account, registering an account, or through a social platform.
namespace MelvaLio.Model
{
    /// <summary>
    /// Values start at 1, so a default of 0 names no login type.
    /// </summary>
    public enum LoginType
    {
        LOGIN_TYPE_GUEST = 1,
        LOGIN_TYPE_ACCOUNT_NAME = 2,
        LOGIN_TYPE_ACCOUNT_REGISTER = 3,
        LOGIN_TYPE_FB = 4,
    }
}
