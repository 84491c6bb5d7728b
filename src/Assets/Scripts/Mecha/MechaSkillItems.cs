// The mecha's skills by id, as DataSystem.ID names the one to cast.
public enum MechaSkillItems
{
    XUNHANGDAN_TRUE = 1,
    ZHUIZONGDAN_TRUE = 2,
    LEITINGDAN_TRUE = 3,
    DIANCHIBODAN_TRUE = 4,
    YILIAOJIQIREN_TRUE = 5,
    DIANCHIPINGZHANG_TRUE = 6,
    RANSHAODAN_TRUE = 7,
    POTEDAN_TRUE = 8,
}
