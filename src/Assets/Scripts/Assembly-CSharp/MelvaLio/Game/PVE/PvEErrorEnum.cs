// Error codes that PVEManager puts in a ResultActionModel when a PVE section cannot be entered, bought or swept.
public enum PvEErrorEnum
{
    KPveNotFoundPlayerInfoErrorCode = 2001,
    KPveNotFoundSectionLimitErrorCode = 2002,
    KPvePlayerNotEnoughLevelErrorCode = 2003,
    KPveAllChapterNotEnoughStartErrorCode = 2004,
    KPvePowerAssetsErrorCode = 2005,
    KPvePlayTimeAssetsErrorCode = 2006,
    KPvePlayerRemainChallengeNumInsufficientErrorCode = 2007,
    KPvePlayerChallengeNumNotFullErrorCode = 2008,
    KPveBuyTimeMaxErrorCode = 2009,
    KPveVipErrorCode = 2010,
    KPveNotEnoughMopUpStarErrorCode = 2011,
}
