//弹出简单提示页
public class ShowPageTip
{
    private static ShowPageTip instance;
    public static ShowPageTip GetInstance()
    {
        if (instance == null)
        {
            instance = new ShowPageTip();
        }
        return instance;
    }

    public void ShowSimpleErrorTip(string tips)
    {
        // The text goes into Current_Tips before the page opens, because the tip page reads
        // Current_Tips when it activates.
        CommonToolPageManager.Instance.Current_Tips = tips;
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", false);
    }
}
