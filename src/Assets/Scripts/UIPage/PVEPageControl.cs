//闯关页面：按难度、章节、关卡定位
public class PVEPageControl : BasicPageControl
{
    public int FocusDifficult = 1;
    public int FocusChapter = 1;
    public int FocusSection = 1;

    /// <summary>
    /// Only stores the focus values and redraws nothing. A caller that wants the page refreshed
    /// calls UpdateData next.
    /// </summary>
    public void SetInitFocus(int difficult, int chapter, int section)
    {
        FocusDifficult = difficult;
        FocusChapter = chapter;
        FocusSection = section;
    }

    public void UpdateData()
    {
        UpdatePageData();
    }
}
