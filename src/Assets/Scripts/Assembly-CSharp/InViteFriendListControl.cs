/*
 * Builds the page for inviting players into the current PVP room. It lists online friends, and
 * also legion members when the player belongs to a legion. Activation registers the response
 * handlers first and then requests each list filtered by room type. Each server response destroys
 * the old rows and rebuilds them. HandleInvite marks the invited friend's row, or shows the error
 * and requests a fresh list. Deactivation unregisters every handler and closes the page.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class InViteFriendListControl : BasicPageControl
{
    public UICreateChildren uiCreateChildren;
    public UICreateChildren legionUiCreateChildren;
    private List<PlayerFriendInfoModel> AllFriendInfo = new List<PlayerFriendInfoModel>();

    /// <summary>
    /// Kept index-aligned with FriendInviteItem: entry i of each list belongs to the same row.
    /// </summary>
    public List<GameObject> FriendItemGameObject = new List<GameObject>();
    public List<InviteItem> FriendInviteItem = new List<InviteItem>();


    private List<LegionMemberModel> LegionFriendInfo = new List<LegionMemberModel>();

    public List<GameObject> LegionItemGameObject = new List<GameObject>();
    public List<InviteItem> LegionInviteItem = new List<InviteItem>();

    void Start()
    {
    }

    void Update()
    {

    }
    public override void SetPageActive()
    {
        Singleton<PlayerFriendInfoBll>.Instance.RegisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ServerReturnOnlineFriendList, Init);
        // Legion members are requested only when LegionID is non-zero. Deactivation still
        // unregisters the legion handler either way.
        if(Singleton<PlayerData>.Instance.BaseData.LegionID != 0)
        {
            Singleton<LegionSystemManager>.Instance.RegisterHandler(Singleton<LegionSystemManager>.Instance.GetAllLegionMemberInfo, InitLegionFriend);
            Singleton<LegionSystemManager>.Instance.RequestGetAllLegionMemberInfo((int)Singleton<RoomManager>.Instance.RoomType);
        }

        Singleton<RoomManager>.Instance.RegisterHandler("InviteFriendToPVP", HandleInvite);
        Singleton<PlayerFriendInfoBll>.Instance.GetOnLineFriendList((int)Singleton<RoomManager>.Instance.RoomType);
        base.SetPageActive();
    }
    public override void SetPageDeactive()
    {
        // Returns early when the page is already hidden, so handlers are not unregistered twice
        // and the tool page is not closed twice.
        if (!this.PageObj.gameObject.activeSelf)
        {
            return;
        }
        Singleton<RoomManager>.Instance.UnregisterHandler("InviteFriendToPVP", HandleInvite);
        Singleton<PlayerFriendInfoBll>.Instance.UnregisterHandler(Singleton<PlayerFriendInfoBll>.Instance.ServerReturnOnlineFriendList, Init);
        Singleton<LegionSystemManager>.Instance.UnregisterHandler(Singleton<LegionSystemManager>.Instance.GetAllLegionMemberInfo, InitLegionFriend);
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("InviteFriendListPage");
    }

    /// <summary>
    /// data is ignored; the list is read from PlayerFriendInfoBll. Old rows are destroyed first, so
    /// a repeated response does not duplicate rows.
    /// </summary>
    public void Init(object data)
    {
        DeleteGameObject();
        AllFriendInfo = Singleton<PlayerFriendInfoBll>.Instance.PlayerOnlineFriendList;
        if (AllFriendInfo == null)
        {
            return;
        }
        for (int i = 0; i < AllFriendInfo.Count; i++)
        {
            GameObject go = uiCreateChildren.CreateOneItem();
            go.GetComponent<InviteItem>().Init((int)FriendInviteType.FIRND, AllFriendInfo[i].FriendBaseInfo.FriendPlayerId);
            FriendItemGameObject.Add(go);
            // Indexing FriendItemGameObject by i works because DeleteGameObject emptied it, so
            // entry i is the row just added.
            FriendInviteItem.Add(FriendItemGameObject[i].GetComponent<InviteItem>());
        }
    }
    public void InitLegionFriend(object data)
    {
        DeleteLegionGameObject();
        LegionFriendInfo = Singleton<LegionSystemManager>.Instance.LegionMemberList;
        if (LegionFriendInfo == null)
        {
            return;
        }
        for (int i = 0; i < LegionFriendInfo.Count; i++)
        {
            // Skips the local player, so the legion row count can be one less than
            // LegionMemberList.Count.
            if (LegionFriendInfo[i].playerId == Singleton<PlayerData>.Instance.BaseData.PlayerId)
            {
                continue;
            }
            GameObject go = legionUiCreateChildren.CreateOneItem();
            go.GetComponent<InviteItem>().InitLegionFriend(LegionFriendInfo[i]);
            LegionItemGameObject.Add(go);
            LegionInviteItem.Add(go.GetComponent<InviteItem>());
        }
    }
    public void DeleteGameObject()
    {
        for (int i = 0; i < FriendItemGameObject.Count; i++)
        {
            Destroy(FriendItemGameObject[i]);
        }
        FriendItemGameObject.Clear();
        FriendInviteItem.Clear();
    }
    public void DeleteLegionGameObject()
    {
        for (int i = 0; i < LegionItemGameObject.Count; i++)
        {
            Destroy(LegionItemGameObject[i]);
        }
        LegionItemGameObject.Clear();
        LegionInviteItem.Clear();
    }
    /// <summary>
    /// On success, every row whose friendId equals UICommonPageData.CurrentFriendId gets the
    /// invited label and its hide image. On failure, the error tip is shown and a new online-friend
    /// request is sent, which rebuilds the rows through Init.
    /// </summary>
    public void HandleInvite(object data)
    {
        ResultActionModel m = data as ResultActionModel;
        if (m.IsSuccess)
        {
            for (int i = 0; i < FriendInviteItem.Count; i++)
            {
                if (FriendInviteItem[i].friendId == UICommonPageData.Instance.CurrentFriendId)
                {
                    if (FriendInviteItem[i].Text_Button)
                    {
                        FriendInviteItem[i].Text_Button.text = string.Format("{0}", "已邀请");
                    }
                    if (FriendInviteItem[i].Image_Hide)
                    {
                        FriendInviteItem[i].Image_Hide.gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = m.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            Singleton<PlayerFriendInfoBll>.Instance.GetOnLineFriendList((int)Singleton<RoomManager>.Instance.RoomType);
        }
    }
}
