// A GVE battle's record: each player's data by stance and the total damage; a wave's scores are summed at its end.
using System.Collections.Generic;

public class InGameStatisticsDataInGVE
{
    public Dictionary<int, StatisticsBasicDataInGVE> PlayerDataDic = new Dictionary<int, StatisticsBasicDataInGVE>();
    public int TotalDamage;

    public void ClearData()
    {
        PlayerDataDic.Clear();
        TotalDamage = 0;
    }

    public void InitGameData()
    {
        foreach (StatisticsBasicDataInGVE data in PlayerDataDic.Values)
        {
            data.Damage = 0;
            data.Score = 0;
        }
    }

    public void EndGameData()
    {
        foreach (StatisticsBasicDataInGVE data in PlayerDataDic.Values)
        {
            data.DamageScore = data.TotalDamage;
            data.TotalScore += data.Score + data.DamageScore;
        }
    }
}
