/*
 * A clickable name entry for a player: Init stores name, ID, VIP and level and wires the button. A
 * click first sends the name to ChatData.Instance.changeSomeTextBack, then reports all four values
 * to the delegate set by SetDelegate. _instance points at the most recently awakened entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersionNameItem : MonoBehaviour
{
    public static PersionNameItem _instance;
    public delegate void BackCall(int id, string name, int friendUserVip,int friendUserLv);

    public Text NameText;
    private Button button;

    private BackCall b;

    private string m_Name;

    public string Name
    {
        get { return m_Name; }
    }
    private int userID;
    public int UserID
    {
        get { return userID; }
    }
    private int userVip;
    public int UserVip
    {
        get
        {
            return userVip;
        }
    }
    private int userLv;
    public int UserLv
    {
        get
        {
            return userLv;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void Init(string name, int friendUserID, int friendUserVip, int friendUserLv)
    {
        // The name is stored only when NameText is assigned; otherwise clicks report a null name.
        if (NameText)
        {
            NameText.text = name;
            m_Name = name;
        }
        userID = friendUserID;
        userVip = friendUserVip;
        userLv = friendUserLv;
        // Init needs a Button on the same GameObject.
        button = GetComponent<Button>();
        button.onClick.AddListener(OnClick_Self);
    }

    public void SetDelegate(BackCall fun)
    {
        b = fun;
    }

    private void OnClick_Self()
    {
        if (ChatData.Instance.changeSomeTextBack!=null)
        {
            ChatData.Instance.changeSomeTextBack.Invoke(m_Name);
        }
        if (b != null)
        {
            b.Invoke(UserID, m_Name, UserVip, UserLv);
        }
    }
}
