/*
 * Shows a notice with the number of pending PVP invites in RoomManager.Instance.InvitePVPList.
 * Clicking it opens MyInviteFriendPage and then raises the static clickItem event, which
 * InViteFriendPVPControl uses to destroy this notice.
 */
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邀请组队通知 Item
/// </summary>
public class InviteNoticeItem : MonoBehaviour
{

    /*********************** Public属性Start ***********************/
    public Text InviteNum;
    public Button Invite_Button;
    public delegate void ClickItem();
    public static ClickItem clickItem;  // 切换事件
    /*********************** Public属性End ***********************/
    void Start()
    {
        Invite_Button.onClick.AddListener(()=> {
            OnClick_Item();
        });
        InviteNum.text = string.Format("{0}", RoomManager.Instance.InvitePVPList.Count);
    }

    void Update()
    {
    }
    /// <summary>
    /// 查看详情
    /// </summary>
    public void OnClick_Item()
    {
        // 播放音效
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("MyInviteFriendPage", true);
        // Raised after the page is opened, because a subscriber may destroy this object.
        clickItem();
    }
    /// <summary>
    /// 更新页面数据
    /// </summary>
    public void UpdateData()
    {
        InviteNum.text = string.Format("{0}", RoomManager.Instance.InvitePVPList.Count);
    }
}
