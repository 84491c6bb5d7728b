namespace MelvaLio.Constant
{
    /// <summary>
    /// Property key strings. Being const, each value is copied into calling code at compile time,
    /// so changing a value needs callers rebuilt.
    /// </summary>
    public class GamePropKeyConstant
    {
        /// <summary>
        /// 灵巧属性
        /// </summary>
        public const string GAME_PROP_TYPE_ACC = "acc";
        /// <summary>
        /// 攻击属性
        /// </summary>
        public const string GAME_PROP_TYPE_ATK = "atk";
        /// <summary>
        /// 弹匣属性
        /// </summary>
        public const string GAME_PROP_TYPE_CLIP = "clip";
        /// <summary>
        /// 暴击属性
        /// </summary>
        public const string GAME_PROP_TYPE_CRIT = "crit";
        /// <summary>
        /// 防守属性
        /// </summary>
        public const string GAME_PROP_TYPE_DEF = "def";
        /// <summary>
        /// 闪避属性
        /// </summary>
        public const string GAME_PROP_TYPE_DOD = "dod";
        /// <summary>
        /// 命中属性
        /// </summary>
        public const string GAME_PROP_TYPE_HIT = "hit";
        /// <summary>
        /// 体力属性
        /// </summary>
        public const string GAME_PROP_TYPE_HP = "hp";
        /// <summary>
        /// 移动属性
        /// </summary>
        public const string GAME_PROP_TYPE_MOV = "mov";
        /// <summary>
        /// 意识属性
        /// </summary>
        public const string GAME_PROP_TYPE_PER = "per";
        /// <summary>
        /// 射程属性
        /// </summary>
        public const string GAME_PROP_TYPE_RES = "res";
        /// <summary>
        /// 技术属性 
        /// </summary>
        public const string GAME_PROP_TYPE_SKILL = "skill";
        /// <summary>
        /// 技巧cd
        /// </summary>
        public const string GAME_PROP_TYPE_SKILL_CD = "skillCd";
        /// <summary>
        /// 速度属性
        /// </summary>
        public const string GAME_PROP_TYPE_SKILL_SPEED = "speed";
        /// <summary>
        /// 力量属性
        /// </summary>
        public const string GAME_PROP_TYPE_SKILL_STR = "str";
        //霰弹 的弹丸数量 或者机枪的射击次数
        public const string GAME_PROP_TYPE_ATTACK_RATE = "attackRate";
        //气兵 的消耗类型气兵无伤 不消耗弹药
        public const string GAME_PROP_TYPE_ENEGY = "enegy";

        public const string GAME_PROP_TYPE_AREA = "area";

    }
}
