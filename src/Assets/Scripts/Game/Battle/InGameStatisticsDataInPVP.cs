// A PVP battle's record: each player's kills and deaths, both teams' sums and the props used.
using System.Collections.Generic;

/// <summary>
/// Per-battle PVP tallies keyed by int ids, plus a count of each prop used: the first use of a prop
/// id adds it with 1, each later use adds one. ClearData empties the dictionaries in place but
/// replaces both team records with new zeroed objects, so anything still holding an old team object
/// no longer sees this battle's values.
/// </summary>
public class InGameStatisticsDataInPVP
{
    public Dictionary<int, StatisticsBasicDataInPVP> PlayerDataDic = new Dictionary<int, StatisticsBasicDataInPVP>();
    public StatisticsBasicDataInPVP TeamOwnData = new StatisticsBasicDataInPVP();
    public StatisticsBasicDataInPVP TeamEnemyData = new StatisticsBasicDataInPVP();
    public Dictionary<int, int> UsePropDic = new Dictionary<int, int>();

    public void ClearData()
    {
        PlayerDataDic.Clear();
        TeamOwnData = new StatisticsBasicDataInPVP();
        TeamEnemyData = new StatisticsBasicDataInPVP();
        UsePropDic.Clear();
    }

    public void SetMainPlayerPropData(int propid)
    {
        if (UsePropDic.ContainsKey(propid))
        {
            UsePropDic[propid]++;
        }
        else
        {
            UsePropDic.Add(propid, 1);
        }
    }
}
