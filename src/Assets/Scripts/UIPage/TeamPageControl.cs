//备战页面：队伍数据变化后刷新
public class TeamPageControl : BasicPageControl
{
    /// <summary>
    /// Public entry that forwards to the virtual UpdatePageData.
    /// </summary>
    public void InitData()
    {
        UpdatePageData();
    }
}
