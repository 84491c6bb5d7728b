/// <summary>
/// Lazily created shared holder for a selected player's ID, VIP level, level and name, plus the
/// callback PersionNameItem invokes with a clicked name.
/// </summary>
public class ChatData
{
    public delegate void ChangeSomeText(string str);

    public ChangeSomeText changeSomeTextBack;

    private static ChatData m_Instance;

    public static ChatData Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new ChatData();
            }
            return m_Instance;
        }
    }

    public int selectedID;

    public int selectedVipLv;

    public int selectedLv;

    public string selectedName = string.Empty;
}
