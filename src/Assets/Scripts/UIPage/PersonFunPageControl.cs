/*
 * Fills the profile texts from values set one at a time and keeps the player ID for the block
 * button. A block click sends the last ID given to SetPlayerID, or 0 if none was set. On an
 * immediate failure it shows the localized error text in the shared tip page; success shows
 * nothing here.
 */
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

//聊天中的个人资料页面
public class PersonFunPageControl : BasicPageControl
{
    public Text Text_PlayerID;
    public Text Text_PlayerName;
    public Text Text_PlayerVip;
    public Text Text_PlayerLv;

    private int playerID;

    public void SetPlayerID(int playerID)
    {
        this.playerID = playerID;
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

    //拉黑该玩家
    public void OnClick_BlackList_Button()
    {
        ResultActionModel result = Singleton<BlackListBll>.Instance.SetPlayerInBlackList(playerID);
        if (!result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(result.ErrorCode);
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
}
