/*
 * A clickable chat line: InitData sets the channel label and a coloured "name:content" text and,
 * for a nonzero player ID, wires the button to report that player through the supplied callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChatItem : MonoBehaviour
{
    public delegate void CallBack(int playerid, string playerName, int vip, int level);

    public Button button;
    public Text Channel;
    public Text Content;
    CallBack m_callBack;
    int playerId;
    string playerName;

    public void InitData(string channel, string content, CallBack cb, string name, int playerID)
    {
        m_callBack = cb;
        Channel.text = channel;
        // This is the label ChatSimpleItem gives the Legion channel; it gets a red name, and every
        // other channel a grey one.
        if (channel == "[战队]")
        {
            Content.text = "<color=#FF0000>" + name + ":</color>" + content;
        }
        else
        {
            Content.text = "<color=#666666>" + name + ":</color>" + content;
        }
        if (playerID!=0)
        {
            playerId = playerID;
            // Keeps the second colon-separated piece when there is one, e.g. "x:Ann" gives Ann;
            // otherwise the whole name.
            var nameList = name.Split(':');
            if (nameList.Length>=2)
            {
                playerName = nameList[1];
            }
            else
            {
                playerName = name;
            }
            button.onClick.AddListener(OnClick_Self);
        }
    }
    private void OnClick_Self()
    {
        if (m_callBack != null)
        {
            // VIP and level are passed as a fixed 1, not the player's values.
            m_callBack.Invoke(playerId, playerName, 1, 1);
        }
        Debug.Log(playerId);
    }

    private void NotChatByMyself()
    {
        CommonToolPageManager.Instance.Current_Tips = "不能与自己私聊";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
    }
}
