using UnityEngine.UI;

//聊天中的个人资料页面
public class PersonFunPageControl : BasicPageControl
{
    public Text Text_PlayerID;
    public Text Text_PlayerName;
    public Text Text_PlayerVip;
    public Text Text_PlayerLv;

    public void SetPlayerID(int playerID)
    {
        Text_PlayerID.text = playerID.ToString();
    }

    public void SetPlayerName(string playerName)
    {
        Text_PlayerName.text = playerName;
    }

    public void SetPlayerVip(int playerVip)
    {
        Text_PlayerVip.text = playerVip.ToString();
    }

    public void SetPlayerLv(int playerLv)
    {
        Text_PlayerLv.text = playerLv.ToString();
    }
}
