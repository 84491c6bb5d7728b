/*
 * Displays one chat message inside a row. InitData copies the model, cuts the content to 50
 * characters and picks a channel label, and InitUI fills the header texts and arms openUpdate.
 * Because layout widths are known only after a layout pass, Update first reads the header's
 * preferred width and calls InitUISize only on a later frame with a nonzero width. InitUISize pads
 * the content with spaces up to that width, appends the message, and sizes this item and the
 * enclosing ChatSimpleControl from the text height.
 */
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class ChatSimpleItem : MonoBehaviour
{
    int playerId;
    ChannelIndex channel;
    string strChannel;
    int vipLv;
    string playerName;
    int  playerLv;
    string content;
    ChatCallBack callBack;
    float itemWidth;
    bool openUpdate;
    public GameObject Page;
    public GameObject BaseInfo;
    public Text Channel;
    public GameObject VipObj;
    public Text VipLv;
    public Text PlayerName;
    public Text PlayerLv;
    public Text Content;
    public Button Btn;
    public void InitData(ChatSimpleModel moedl)
    {

        playerId = moedl.playerID;
        channel = moedl.channel;
        vipLv = moedl.vipLv;
        playerName = moedl.playerName;
        playerLv = moedl.playerLv;
        content = moedl.content;
        // For example, a 60-character message keeps characters 0 to 49.
        if (moedl.content.Length>50)
        {
            content = moedl.content.Substring(0, 50);
        }
        callBack = moedl.chatCallBack;
        // A channel outside these five skips InitUI, so the item is neither filled nor sized.
        switch (channel)
        {
            case ChannelIndex.World:
                strChannel = "[世界]";
                InitUI();
                break;
            case ChannelIndex.ToSomeOne:
                strChannel = "[私聊]";
                InitUI();
                break;
            case ChannelIndex.FromSomeOne:
                strChannel = "[私聊]";
                InitUI();
                break;
            case ChannelIndex.Legion:
                strChannel = "[战队]";
                InitUI();
                break;
            case ChannelIndex.Team:
                strChannel = "[队伍]";
                InitUI();
                break;
        }
    }
    public void InitUI()
    {
        Channel.text = strChannel;
        VipLv.text = "Vip" + vipLv;
        PlayerName.text = playerName;
        PlayerLv.text = "Lv." + playerLv;
        if (vipLv==0)
        {
            VipObj.gameObject.SetActive(false);
        }
        else
        {
            VipObj.gameObject.SetActive(true);
        }
        // Cleared so InitUISize can build the padding from an empty string.
        Content.text = string.Empty;
        Btn.onClick.AddListener(OnBtnClick);
        openUpdate = true;
    }
    public void InitUISize()
    {
        // Full-width spaces are appended until the padding is at least as wide as the header, so
        // the message text begins after the name and level on the first line.
        while (Content.preferredWidth < itemWidth)
        {
            Content.text += "　";
        }
        Content.text += content;
        // Width is fixed at 875; only the height follows the wrapped text.
        GetComponent<RectTransform>().sizeDelta = new Vector2(875, Content.preferredHeight);
        GetComponent<LayoutElement>().minHeight = Content.preferredHeight;
        GetComponentInParent<RectTransform>().sizeDelta = new Vector2(875, Content.preferredHeight);
        ChatSimpleControl a = GetComponentInParent<ChatSimpleControl>();
        a.MaxHeight = Content.preferredHeight;
        a.OpenUpdate = true;
        Content.gameObject.SetActive(true);
    }
    public void Update()
    {
        if (openUpdate)
        {
            // The first armed frame only records the header width; sizing waits for a frame where
            // that width is nonzero.
            if (itemWidth != 0)
            {
                openUpdate = false;
                InitUISize();
            }
            itemWidth = BaseInfo.GetComponent<HorizontalLayoutGroup>().preferredWidth;    
        }  
    }
    public void OnBtnClick()
    {
        if (callBack != null)
        {
            callBack.Invoke(playerId, playerName,vipLv, playerLv);
        }
    }
}
