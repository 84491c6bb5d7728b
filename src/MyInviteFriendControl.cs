/*
 * Lists the invites received from friends and handles the reply to each one. Showing the page
 * destroys the previous rows and builds one GetInviteItem row per RoomInviteModel in
 * RoomManager.Instance.InvitePVPList. When a ProcessFriendInvite reply succeeds with the invite
 * accepted, the page closes and switches to CreateTeamPage for a GVE room or to the friend PVP
 * room page otherwise. Any other reply rebuilds the list. InViteFriendPVPControl subscribes its
 * room refresh methods to the static updateRoom delegate.
 */
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;

/// <summary>
/// 朋友发出来的组队邀请
/// </summary>
public class MyInviteFriendControl : BasicPageControl
{
    /***************************** Public属性Begin ********************************/
    public UICreateChildren UIChildren;
    public List<GameObject> ChildrenList = new List<GameObject>();
    /***************************** Public属性End ********************************/

    public delegate void UpdateRoom();
    public static UpdateRoom updateRoom;
    void Start()
    {
        RoomManager.Instance.UnregisterHandler("ProcessFriendInvite", HandlerResult);
        RoomManager.Instance.RegisterHandler("ProcessFriendInvite", HandlerResult);
    }

    void Update()
    {

    }

    /// <summary>
    /// 界面显示事件
    /// </summary>
    public override void SetPageActive()
    {
        Init();
        base.SetPageActive();
    }
    /// <summary>
    /// 界面隐藏事件
    /// </summary>
    public override void SetPageDeactive()
    {
        // Hiding an already hidden page does nothing, so CloseCurrentPage only runs for a visible
        // page.
        if (!PageObj.gameObject.activeSelf)
        {
            return;
        }
        base.SetPageDeactive();

        // 关闭界面
        CommonToolPageManager.Instance.CloseCurrentPage("MyInviteFriendPage");
    }
    /// <summary>
    /// 更新item
    /// </summary>
    public void Init()
    {
        DeleteGameObject();

        List<RoomInviteModel> modelList = RoomManager.Instance.InvitePVPList;

        for (int i = 0; i < modelList.Count; i++)
        {
            GameObject oneItem = UIChildren.CreateOneItem();
            oneItem.GetComponent<GetInviteItem>().Init(modelList[i]);
            // Each row is named by its index in InvitePVPList.
            oneItem.name = i.ToString();

            ChildrenList.Add(oneItem);
        }
    }
    /// <summary>
    /// 更新界面时销毁上一次的数据
    /// </summary>
    public void DeleteGameObject()
    {
        for (int i = 0; i < ChildrenList.Count; i++)
        {
            Destroy(ChildrenList[i]);
        }
        // The list is cleared after destroying, so the next Init starts empty and rows never pile
        // up.
        ChildrenList.Clear();
    }
    /// <summary>
    /// 回复邀请回调
    /// </summary>
    /// <param name="data"></param>
    public void HandlerResult(object data)
    {
        ResultActionModel result = data as ResultActionModel;
        if(result.IsSuccess)
        {

            // IsAgree is read from RoomManager after the reply, and this page closes before the
            // page switch.
            if (RoomManager.Instance.IsAgree)
            {
                SetPageDeactive();

                //根据房间的类型 切换界面
                if (RoomManager.Instance.RoomType == RoomEnumType.RoomGVE)
                {
                    AllPageManager.Instance.ChangePageWithButtonClick("CreateTeamPage", false);
                }
                else
                {
                    AllPageManager.Instance.ChangePageWithButtonClick("InviteFriendPVPPage", false);
                }
            }
            else
            {
                Init();
            }
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);

            // The list is rebuilt after a failed reply too, so it matches InvitePVPList as
            // RoomManager now holds it.
            Init();
        }
    }
    
}
