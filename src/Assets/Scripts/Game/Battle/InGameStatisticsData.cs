// What every battle records: won or not, time used of its total, and why it was lost.
public class InGameStatisticsData
{
    public bool GameWin;
    public float GameUseTimer;
    public float GameTotalTimer;
    public DefeatReason GameDefeatReason = DefeatReason.NONE;

    public void ClearData()
    {
        GameWin = false;
        GameUseTimer = 0f;
        GameTotalTimer = 0f;
        GameDefeatReason = DefeatReason.NONE;
    }
}
