/*
 * Rebuilds the friend list each time the page opens, and records the clicked friend in ChatData as
 * the private-chat target.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

//聊天中的个人名单页面：好友名单，点选的好友即为私聊对象
public class PersonNamePageControl : BasicPageControl
{
    public UICreateChildren NameList;

    public override void SetPageActive()
    {
        base.SetPageActive();
        // Children are destroyed back to front so the indices stay valid. Destroy takes effect at
        // the end of the frame, so the old items still count in childCount during this frame.
        for (int i = NameList.Parent_List.childCount - 1; i >= 0; i--)
        {
            Destroy(NameList.Parent_List.GetChild(i).gameObject);
        }
        foreach (PlayerFriendInfoModel friend in Singleton<PlayerFriendInfoBll>.Instance.GetplayerFriendDic(PlayerFriendTypeEnum.GameFriend))
        {
            PersionNameItem item = NameList.CreateOneItem().GetComponent<PersionNameItem>();
            // VIP is passed as 0 for every friend, so ChatData.selectedVipLv is 0 after a pick
            // from this list.
            item.Init(friend.FriendBaseInfo.FriendNickName, friend.FriendBaseInfo.FriendPlayerId, 0, friend.FriendBaseInfo.FriendLevel);
            item.SetDelegate(SelectPerson);
        }
    }

    private void SelectPerson(int id, string name, int vip, int lv)
    {
        ChatData.Instance.selectedID = id;
        ChatData.Instance.selectedName = name;
        ChatData.Instance.selectedVipLv = vip;
        ChatData.Instance.selectedLv = lv;
    }
}
