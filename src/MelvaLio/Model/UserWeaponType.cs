/*
 * Defines Ordinary as the compile-time constant RoleTypeEnum.UnKnow.
 */
namespace MelvaLio.Model
{
    /// <summary>
    /// 武器使用者类别，与PlayerWeaponModel.UserType比较：没人用的普通武器
    /// </summary>
    public static class UserWeaponType
    {
        public const RoleTypeEnum Ordinary = RoleTypeEnum.UnKnow;
    }
}
