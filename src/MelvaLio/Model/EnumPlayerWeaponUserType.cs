namespace MelvaLio.Model
{
    /// <summary>
    /// 武器的使用者：没人用
    /// </summary>
    public enum EnumPlayerWeaponUserType
    {
        /// <summary>
        /// This is the only value, and 0 is also the default of an unset field.
        /// </summary>
        NotUse = 0,
    }
}
