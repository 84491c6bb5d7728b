// A PVE battle's record: the local player's data and the damage each team member dealt.
using System.Collections.Generic;

public class InGameStatisticsDataInPVE
{
    public GameStatisticsData MainPlayerData = new GameStatisticsData();
    public int TotalDamage;
    public Dictionary<int, int> TeamDamageDic = new Dictionary<int, int>();

    public void ClearData()
    {
        MainPlayerData = new GameStatisticsData();
        TotalDamage = 0;
        TeamDamageDic.Clear();
    }

    public void SetMainPlayerPropData(int propid)
    {
        MainPlayerData.AddUseProp(propid);
    }

    public void EndGameData()
    {
        int kills = 0;
        foreach (int count in MainPlayerData.KillAIDic.Values)
        {
            kills += count;
        }
        MainPlayerData.TotalKillNumber = kills;
    }
}
