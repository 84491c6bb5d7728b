// One player's (or one team's) kills and deaths in a PVP battle.
public class StatisticsBasicDataInPVP
{
    public int KillCount;
    public int DeadCount;
    public int MaxCommonKillCount;
    public int ConnectionSpeed;
    public bool Win;
}
