/*
 * Draws one row of the invite list and sends a PVP invite for that player when its button is
 * clicked. Init reads a friend from FriendSystem by type and id, and InitLegionFriend reads a
 * LegionMemberModel. Both store friendId, fill whichever text and image fields are assigned, and
 * wire the button to OnClick_Invite.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邀请好友 组队 PVP Item
/// </summary>
public class InviteItem : MonoBehaviour
{
    /*********************** Public属性Start ***********************/
    public Image Image_Head;  // 头像
    public Text Text_Name;  // 名字
    public Text Text_Power;  // 战力
    public Text Text_Fire;  // 火力
    public Button InviteButton;  // 邀请按钮
    public Text Text_Button;  //邀请或者已邀请
    public Image Image_Hide;  // 是否已经邀请蒙版
    public int friendId;  // 当前Item对应好友的ID
    /*********************** Public属性End ***********************/
    void Start()
    {

    }
    /// <summary>
    /// 更新数据
    /// </summary>
    /// <param name="FriendType"></param>
    /// <param name="friendid"></param>
    public void Init(int FriendType,int friendid)
    {
        friendId = friendid;

        if (Text_Name)
        {
            // The friend is looked up again for each field, with the same type and id every time.
            Text_Name.text = FriendSystem.Instance.SetIDGetFriend(FriendType, friendid).FriendBaseInfo.FriendNickName;
        }
        if (Text_Power)
        {
            Text_Power.text = FriendSystem.Instance.SetIDGetFriend(FriendType, friendid).FriendFightPower.ToString();
        }
        if (Text_Fire)
        {
            Text_Fire.text = FriendSystem.Instance.SetIDGetFriend(FriendType, friendid).FriendFirePower.ToString();
        }
        if (Image_Head)
        {
            Image_Head.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(FriendSystem.Instance.SetIDGetFriend(FriendType, friendid).FriendBaseInfo.SkinId));
        }
        // InviteButton, unlike the other fields, must be assigned. Each Init call adds another
        // listener, so a row initialised twice sends its invite twice per click.
        InviteButton.onClick.AddListener(() =>
        {
            OnClick_Invite();
        });
    }

    public void InitLegionFriend(LegionMemberModel model)
    {
        friendId = model.playerId;

        if (Text_Name)
        {
            Text_Name.text = model.PlayerName;
        }
        if (Text_Power)
        {
            Text_Power.text = Random.Range(0,90000).ToString();
        }
        if (Text_Fire)
        {
            Text_Fire.text = Random.Range(0, 90000).ToString();
        }
        if (Image_Head)
        {
            Image_Head.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(model.IconID));
        }
        InviteButton.onClick.AddListener(() =>
        {
            OnClick_Invite();
        });
    }
    /// <summary>
    /// 邀请好友组队PVP
    /// </summary>
    public void OnClick_Invite()
    {

        ResultActionModel result = RoomManager.Instance.RequestInviteFriendToPVP(friendId);

        // 记录当前好友ID
        UICommonPageData.Instance.CurrentFriendId = friendId;

        // On failure the error tip is shown and the row's label and mask stay as they were.
        if (!result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        // On success the row is marked as invited and its mask shown; nothing in this class hides
        // them again.
        if (Text_Button)
        {
            Text_Button.text = string.Format("{0}", "已邀请");
        }

        if (Image_Hide)
        {
            Image_Hide.gameObject.SetActive(true);
        }
    }
}
