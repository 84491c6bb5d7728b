// The local player's record of one PVE battle: kills, head shots, combos, scores, props and weapons used.
using System.Collections.Generic;

/// <summary>
/// Plain fields that battle code fills in while a PVE battle runs, and four dictionaries that map
/// an id to a count. AddUseProp keeps UsePropDic as a tally: the first use of a prop id adds it
/// with 1, and each later use adds one, so three uses of prop 7 leave 7 -&gt; 3.
/// </summary>
public class GameStatisticsData
{
    public bool GameWin;
    public float GameUseTimer;
    public float GameNowTimer;
    public int TotalKillNumber;
    public int HeadShotNumber;
    public int MaxHeadShotNumber;
    public int MaxComboNumber;
    public int AddComboTotalScore;
    public int AddHeadShotTotalScore;
    public bool PremaryWeaponIsUse;
    public bool SecondWeaponIsUse;
    public Dictionary<int, int> KillAIDic = new Dictionary<int, int>();
    public Dictionary<int, int> HeadShotNumberDepthDic = new Dictionary<int, int>();
    public Dictionary<int, int> WorldMaterialsDic = new Dictionary<int, int>();
    public Dictionary<int, int> UsePropDic = new Dictionary<int, int>();

    public void AddUseProp(int propid)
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
