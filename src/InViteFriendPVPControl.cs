/*
 * Runs the friend PVP room page. Showing it does three things: it registers RoomManager message
 * handlers, subscribes the static MyInviteFriendControl.updateRoom delegate to the 1v1 or 2v2
 * refresh, and hides the task bar back button. Hiding the page undoes all three. Each refresh
 * clears every PVPItem slot and fills slot i from RoomManager.Instance.MemberDic key i+1.
 * IsFullRoom then chooses between showing the invite button and setting the start permission held
 * in enableStart. Update counts down a timer shared through UICommonPageData and requests an exit
 * when it runs out, but the page only changes once HandlerExitRoom receives a successful exit.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 邀请好友 组队 PVP
/// </summary>
public class InViteFriendPVPControl : BasicPageControl
{
    /************************************ UI *****************************/
    [Serializable]
    public class UIInvite
    {
        public GameObject PVP1V1;
        public GameObject PVP2V2;
        public Button InviteButton;
        public Button FightButton;
        public Text Text_Time;
        public Text Text_ShowPeople;  // 房间玩家数量
        public Text Text_Start;  // 开始 or 准备
    }

    /************************ Public属性Start   *************************/
    public UIInvite uiInvite;
    [HideInInspector]
    public List<PVPItem> OneTeamInfoList = new List<PVPItem>();  // 1V1  两个item
    [HideInInspector]
    public List<PVPItem> TwoTeamInfoList = new List<PVPItem>();  // 2V2  四个item
    /// <summary>
    /// After each refresh this is the same dictionary object as RoomManager.Instance.MemberDic,
    /// whose keys 1..n map to slots 0..n-1.
    /// </summary>
    public Dictionary<int, MemberModel> menberModel = new Dictionary<int, MemberModel>();  // 玩家数据信息
    /// <summary>
    /// Built on the first incoming invite and reused for later ones, then destroyed when a notice
    /// is clicked.
    /// </summary>
    public GameObject tempInviteTip; // 组队邀请Notice
    public BasicPageControl CheckEnimy;  // 匹配对手界面
    /************************ Public属性End *************************/

    /*********************** Private属性Begin ***********************/
    private bool enableStart = false;  // 当房间只有自己时关闭有开始按钮
    private GameObject tempTaskBar; // 返回按钮
    /// <summary>
    /// Reset to true on each SetPageActive, then passed to the second slot's ChangeState and
    /// inverted by HandlePVPGameStart.
    /// </summary>
    [HideInInspector]
    public bool isReadey;
    /*********************** Private属性End ***********************/

    /*********************** API/Event Start ***********************/
    void Awake()
    {
        // Removing the handler before adding it keeps ShowInvite from being added twice if Awake
        // runs again. SetPageDeactive does not remove it, so invites keep arriving while the page
        // is hidden.
        RoomManager.Instance.UnregisterHandler("GetFriendPVPInviteResponce", ShowInvite);
        RoomManager.Instance.RegisterHandler("GetFriendPVPInviteResponce", ShowInvite);

        // The static clickItem event holds a reference to this instance, and a clicked notice runs
        // DestroyGameObject to remove tempInviteTip.
        InviteNoticeItem.clickItem += DestroyGameObject;
    }

    void Start()
    {
        // Looked up once by path. The result can be null, which is why both page events test it
        // before touching the back button.
        tempTaskBar = GameObject.Find("0_TaskBar/TaskBar_Control");
        // 设置监听事件
        uiInvite.InviteButton.onClick.AddListener(() =>
        {
            OnClick_Invite();
        });
    }

    /// <summary>
    /// 界面显示事件
    /// </summary>
    public override void SetPageActive()
    {
        // Every handler is removed here and added again below, so repeated activations leave one
        // registration each instead of stacking them.
        RoomManager.Instance.UnregisterHandler("RefuseInvite", HandlerRefuseInvite);
        RoomManager.Instance.UnregisterHandler("GetNewMemberJoin", HandlerUpdateRoom);
        RoomManager.Instance.UnregisterHandler("OtherExitRomm", HandlerOther);
        RoomManager.Instance.UnregisterHandler("ReadyStatuschange", HandlerReadyRoom);
        RoomManager.Instance.UnregisterHandler("PVPExitRoom", HandlerExitRoom);
        RoomManager.Instance.UnregisterHandler("StartPVP",HandlerPVPStart);
        RoomManager.Instance.UnregisterHandler("PVPGameStart", HandlerStartRoom);
        RoomManager.Instance.UnregisterHandler("StopPVP",HandlerCancel);
        // The 1v1 or 2v2 choice follows the current RoomType, which must match the type used when
        // the delegate was added for this removal to take effect.
        if(IsRoom1v1())
        {
            MyInviteFriendControl.updateRoom -= UpdateOneRoomData;
        }
        else
        {
            MyInviteFriendControl.updateRoom -= UpdateTwoRoomData;
        }

        RoomManager.Instance.RegisterHandler("RefuseInvite", HandlerRefuseInvite);
        RoomManager.Instance.RegisterHandler("GetNewMemberJoin", HandlerUpdateRoom);
        RoomManager.Instance.RegisterHandler("PVPExitRoom", HandlerExitRoom);
        RoomManager.Instance.RegisterHandler("PVPGameStart",HandlerStartRoom);
        RoomManager.Instance.RegisterHandler("ReadyStatuschange", HandlerReadyRoom);
        RoomManager.Instance.RegisterHandler("OtherExitRomm", HandlerOther);
        RoomManager.Instance.RegisterHandler("StartPVP", HandlerPVPStart);
        RoomManager.Instance.RegisterHandler("StopPVP",HandlerCancel);

        if (tempTaskBar)
        {
            tempTaskBar.GetComponent<TaskBarPageControl>().Button_Back.gameObject.SetActive(false);
        }

        if (IsRoom1v1())
        {
            // The PVP game data is set by room size: the last argument is 3 for a 1v1 room and 5
            // for every other type.
            InGameDataSingleton.Instance.GameDataMan.SetGameData(MelvaLio.InGame.Data.MainGameMode.PVP, MelvaLio.InGame.Data.MainGameDifficulty.EASY, 3);
            MyInviteFriendControl.updateRoom += UpdateOneRoomData;
        }
        else
        {
            InGameDataSingleton.Instance.GameDataMan.SetGameData(MelvaLio.InGame.Data.MainGameMode.PVP, MelvaLio.InGame.Data.MainGameDifficulty.EASY, 5);
            MyInviteFriendControl.updateRoom += UpdateTwoRoomData;
        }

        isReadey = true;

        // The opponent matching page is closed whenever the room page is shown; HandlerPVPStart
        // reopens it and HandlerCancel closes it again.
        CheckEnimy.SetPageDeactive(); // 关闭匹配对手界面

        PVPMode();
        base.SetPageActive();
    }

    /// <summary>
    /// 界面隐藏事件
    /// </summary>
    public override void SetPageDeactive()
    {
        RoomManager.Instance.UnregisterHandler("RefuseInvite", HandlerRefuseInvite);
        RoomManager.Instance.UnregisterHandler("GetNewMemberJoin", HandlerUpdateRoom);
        RoomManager.Instance.UnregisterHandler("OtherExitRomm", HandlerOther);
        RoomManager.Instance.UnregisterHandler("ReadyStatuschange", HandlerReadyRoom);
        RoomManager.Instance.UnregisterHandler("PVPExitRoom", HandlerExitRoom);
        RoomManager.Instance.UnregisterHandler("StartPVP",HandlerPVPStart);
        RoomManager.Instance.UnregisterHandler("PVPGameStart", HandlerStartRoom);
        RoomManager.Instance.UnregisterHandler("StopPVP",HandlerCancel);

        // RoomType must be the same as it was in SetPageActive; otherwise the other refresh method
        // is removed and the subscribed one stays on the static delegate.
        if (IsRoom1v1())
        {
            MyInviteFriendControl.updateRoom -= UpdateOneRoomData;
        }
        else
        {
            MyInviteFriendControl.updateRoom -= UpdateTwoRoomData;
        }
        

        if (tempTaskBar)
        {
            tempTaskBar.GetComponent<TaskBarPageControl>().Button_Back.gameObject.SetActive(true);
        }

        base.SetPageDeactive();
    }
    /************************ PVP模式 *************************/
    private bool IsRoom1v1()
    {
        // Only the two 1v1 types return true, so callers that branch on this treat every other
        // RoomType as 2v2.
        bool isRoom1v1 = RoomManager.Instance.RoomType == RoomEnumType.Room1v1_HasFriend || RoomManager.Instance.RoomType == RoomEnumType.Room1v1_NoFriend;
        return isRoom1v1;
    }
    /// <summary>
    /// 刷新页面
    /// </summary>
    public void PVPMode()
    {
        // The countdown is measured from the room's creation time, not from when the page opened.
        // A room created 100 seconds ago starts at 1800 - 100 = 1700 seconds, shown as 28:20.
        // After more than 1800 seconds the value is negative and the next Update leaves the room.
        var crestTime = DateTime.Now;
        // 每次进入这个界面，初始化倒计时
        UICommonPageData.Instance.InPVPRoomTime = 1800 - (crestTime - RoomManager.Instance.RoomCreateTime).TotalSeconds;  // 初始化倒计时时间

        // A plain Member gets the ready label, and every other MemberType gets the start label.
        if (uiInvite.Text_Start)
        {
            if (RoomManager.Instance.MemberType == MemberEnumType.Member)
            {
                uiInvite.Text_Start.text = string.Format("{0}", "准备");
            }
            else
            {
                uiInvite.Text_Start.text = string.Format("{0}", "开始");
            }
        }

        // Only the panel for the room size is shown and its slots refreshed; a RoomType outside
        // the four listed leaves both panels and all slots untouched.
        switch (RoomManager.Instance.RoomType)
        {
            case RoomEnumType.Room1v1_NoFriend:
            case RoomEnumType.Room1v1_HasFriend:
                uiInvite.Text_ShowPeople.text = string.Format("{0}", "1V1");
                uiInvite.PVP1V1.gameObject.SetActive(true);
                uiInvite.PVP2V2.gameObject.SetActive(false);

                // 更新Item
                UpdateOneRoomData();
                break;
            case RoomEnumType.Room2v2_NoFriend:
            case RoomEnumType.Room2v2_HasFriend:
                uiInvite.Text_ShowPeople.text = string.Format("{0}", "2V2");
                uiInvite.PVP1V1.gameObject.SetActive(false);
                uiInvite.PVP2V2.gameObject.SetActive(true);

                // 更新Item
                UpdateTwoRoomData();
                break;
            default:
                break;
        }
    }

    void Update()
    {
        // Counts down by frame time while positive, and the display truncates to whole seconds:
        // 125.7 becomes 125, shown as 02:05. At zero or below ExitRoom runs, which resets the
        // timer to 1800, so the exit request goes out once rather than every frame.
        if (UICommonPageData.Instance.InPVPRoomTime > 0)
        {
            UICommonPageData.Instance.InPVPRoomTime = UICommonPageData.Instance.InPVPRoomTime - Time.deltaTime;
            if (uiInvite.Text_Time)
            {
                uiInvite.Text_Time.text = string.Format("{0:00}:{1:00}", (int)UICommonPageData.Instance.InPVPRoomTime / 60, (int)UICommonPageData.Instance.InPVPRoomTime % 60);
            }
        }
        else
        {
            // 退出房间
            ExitRoom();
        }
    }
    /// <summary>
    /// 邀请朋友
    /// </summary>
    public void OnClick_Invite()
    {
        // 播放音效
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        // 打开组队房间邀请List
        CommonToolPageManager.Instance.OpenToolPageWithName("InviteFriendListPage", true);
    }
    /// <summary>
    /// 开始
    /// </summary>
    public void OnClick_Prepare()
    {
        // 播放音效
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("BattlePrepare_Page", false);
    }
    /// <summary>
    /// 显示Notice
    /// </summary>
    public void ShowInvite(object data)
    {
        // Unity's null comparison treats a destroyed object as null, so after DestroyGameObject
        // the next invite builds a new notice.
        if (tempInviteTip == null)
        {
            tempInviteTip = Instantiate(Resources.Load("Prefabs/Sample_InviteNotice_Item")) as GameObject;
            // The notice is parented two levels above this page's object. SetParent keeps the
            // world position by default, so scale and local position are reset afterwards to put
            // it at the parent's origin at normal size.
            tempInviteTip.gameObject.transform.SetParent(PageObj.transform.parent.parent.transform);
            tempInviteTip.transform.localScale = new Vector3(1, 1, 1);
            tempInviteTip.transform.localPosition = new Vector3(0, 0, 0);
        }

        // 更新数据
        InviteNoticeItem itemTemp = tempInviteTip.GetComponent<InviteNoticeItem>();
        // The message data is not read; each invite only refreshes the count on the notice from
        // RoomManager.Instance.InvitePVPList.
        itemTemp.UpdateData();       
    }
    /// <summary>
    /// 拒绝邀请
    /// </summary>
    /// <param name="data"></param>
    public void HandlerRefuseInvite(object data)
    {
        // The refusing player's name comes from RoomManager.Instance.RefuseInviteName, not from
        // the message data.
        CommonToolPageManager.Instance.Current_Tips = string.Format("{0}拒绝了你的邀请", RoomManager.Instance.RefuseInviteName);
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }
    /// <summary>
    /// 如果有人点击查看邀请，则关闭邀请button
    /// </summary>
    public void DestroyGameObject()
    {
        if (tempInviteTip)
        {
            Destroy(tempInviteTip);
        }
    }
    /// <summary>
    /// 刷新玩家房间信息 1 vs 1的房间信息
    /// </summary>
    public void UpdateOneRoomData()
    {
        // Because slot i takes key i+1, the loop expects keys numbered from 1 without gaps. Keys
        // {1, 2} fill slots 0 and 1, but keys {1, 3} fill only slot 0, since key 2 is missing and
        // key 3 is never checked. MemberDic must not hold more entries than OneTeamInfoList has
        // slots.
        menberModel = RoomManager.Instance.MemberDic;

        // 清除数据
        for (int i = 0; i < OneTeamInfoList.Count; i++)
        {
            OneTeamInfoList[i].EmptyData();
        }

        for (int i = 0; i < menberModel.Count; i++)
        {
            if (menberModel.ContainsKey(i + 1))
            {
                // 执行更新数据
                OneTeamInfoList[i].Init(menberModel[i + 1]);
            }
        }
        // Runs after filling, so the invite button and start permission follow the current member
        // count.
        IsFullRoom(menberModel);
    }
    /// <summary>
    /// 刷新玩家房间信息 2 vs 2的房间信息
    /// </summary>
    public void UpdateTwoRoomData()
    {
        // Same key-to-slot mapping and the same slot-count limit as UpdateOneRoomData, applied to
        // TwoTeamInfoList.
        menberModel = RoomManager.Instance.MemberDic;
        for (int i = 0; i < TwoTeamInfoList.Count; i++)
        {
            TwoTeamInfoList[i].EmptyData();
        }


        for (int i = 0; i < menberModel.Count; i++)
        {
            if (menberModel.ContainsKey(i + 1))
            {
                // 执行更新数据
                TwoTeamInfoList[i].Init(menberModel[i + 1]);
            }
        }
        IsFullRoom(menberModel);
    }
    /// <summary>
    /// 准备游戏
    /// </summary>
    public void ChangeTeamState()
    {
        // A room with one member has enableStart false, so the player gets a tip to invite a
        // friend and no start request is sent.
        if (!enableStart)
        {
            CommonToolPageManager.Instance.Current_Tips = "请邀请好友PK";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        RoomManager.Instance.RequestPVPGameStart();
    }

    public void HandlerStartRoom(object data)
    {
        ResultActionModel result = data as ResultActionModel;
        if(result.IsSuccess)
        {
        }
    }

    public void HandlerPVPStart(object data)
    {
        // The payload is a bool. Only a true value in a 2v2 room opens the opponent matching page;
        // a 1v1 room does nothing here.
        bool isStart = (bool)data;
        if (isStart)
        {
            // 1v1 直接进入关卡 2v2 请求好友之间切换游戏场景
            if (RoomManager.Instance.RoomType == RoomEnumType.Room2v2_HasFriend || RoomManager.Instance.RoomType == RoomEnumType.Room2v2_NoFriend)
            {
                CheckEnimy.SetPageActive();
            }
        }
    }
    /// <summary>
    /// 监听 玩家状态改变
    /// </summary>
    public void HandlerReadyRoom(object data)
    {
        ResultActionModel result = data as ResultActionModel;
        // A failed ready-status result is ignored, and a successful one redraws the slots for the
        // current room size.
        if (result.IsSuccess)
        {
            if (IsRoom1v1())
            {
                UpdateOneRoomData();
            }
            else
            {
                UpdateTwoRoomData();
            }

        }
    }
    /// <summary>
    /// 监听 房间游戏开始
    /// </summary>
    /// <param name="data"></param>
    public void HandlePVPGameStart(object data)
    {
        ResultActionModel result = data as ResultActionModel;
        if (result.IsSuccess)
        {
            // Only a plain Member changes anything. The current isReadey is shown on the slot at
            // index 1 and then inverted, so after SetPageActive the first success shows the ready
            // label and the next clears it.
            if (RoomManager.Instance.MemberType == MemberEnumType.Member)
            {

                if (IsRoom1v1())
                {
                    OneTeamInfoList[1].ChangeState(isReadey);
                    isReadey = !isReadey;
                  

                }
                else
                {
                    TwoTeamInfoList[1].ChangeState(isReadey);
                    isReadey = !isReadey;

                }
            }
        }
        else
        {
            // Failures show the server's ErrorMsg on the shared error tip page.
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    /// <summary>
    /// 监听房间消息：玩家加入
    /// </summary>
    /// <param name="data"></param>
    public void HandlerUpdateRoom(object data)
    {
        ResultActionModel result = data as ResultActionModel;
        // A successful join redraws the slots, which also re-runs IsFullRoom; a failure shows
        // ErrorMsg instead.
        if(result.IsSuccess)
        {
            if (IsRoom1v1())
            {
                UpdateOneRoomData();
            }
            else
            {
                UpdateTwoRoomData();
            }
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    /// <summary>
    /// 退出房间
    /// </summary>
    public void ExitRoom()
    {
        // 播放音效
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");

        // Resetting the timer first stops Update from calling ExitRoom again on later frames. The
        // returned result is not acted on; leaving the page waits for HandlerExitRoom.
        UICommonPageData.Instance.InPVPRoomTime = 1800;
        ResultActionModel result = RoomManager.Instance.RequestExitRoom();

        if (result.IsSuccess)
        {

        }
    }
    /// <summary>
    /// 监听 退出房间
    /// </summary>
    /// <param name="data"></param>
    public void HandlerExitRoom(object data)
    {
        ResultActionModel result = data as ResultActionModel;
        if (result.IsSuccess)
        {
            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
    }
    /// <summary>
    /// 监听其他人退出房间的消息
    /// </summary>
    /// <param name="data"></param>
    public void HandlerOther(object data)
    {
        // The payload is an int. The local player counts as removed when their PlayerId is not
        // among the remaining members, which is also the case when MemberDic is empty.
        int type = (int)data;
        // 更新界面
        // 判断是否仍然还在房间中 如果没有在房间中 show Dialog  退出房间

        bool isKicked = true;

        foreach (MemberModel item in RoomManager.Instance.MemberDic.Values)
        {
            if (item.PlayerID == PlayerData.Instance.BaseData.PlayerId)
            {
                isKicked = false;
                break;
            }
        }

        // A type of 1 or a missing own entry shows the exit tip and returns to the previous page;
        // otherwise the remaining members are redrawn by room size.
        if (type == 1 || isKicked)
        {
            CommonToolPageManager.Instance.Current_Tips = "退出房间";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
        else
        {
            switch (RoomManager.Instance.RoomType)
            {
                case RoomEnumType.Room1v1_NoFriend:
                case RoomEnumType.Room1v1_HasFriend:
                    UpdateOneRoomData();
                    break;
                case RoomEnumType.Room2v2_NoFriend:
                case RoomEnumType.Room2v2_HasFriend:
                    UpdateTwoRoomData();
                    break;
                default:
                    break;
            }
        }

    }
    /// <summary>
    /// 当前房间是否已经满人，如果人数不够不显示开始游戏
    /// </summary>
    /// <param name="menberModel"></param>
    public void IsFullRoom(Dictionary<int, MemberModel> menberModel)
    {
        // More than one member hides the invite button and allows starting, while one or zero
        // members show it and block starting. enableStart only changes when InviteButton is
        // assigned, so without that reference it keeps its previous value.
        if (menberModel.Count > 1)
        {
            if (uiInvite.InviteButton)
            {
                uiInvite.InviteButton.gameObject.SetActive(false);
                enableStart = true;
            }
        }
        else
        {
            if (uiInvite.InviteButton)
            {
                uiInvite.InviteButton.gameObject.SetActive(true);
                enableStart = false;
            }
        }
    }
    /// <summary>
    /// 房主取消游戏
    /// </summary>
    public void HandlerCancel(object data)
    {
        // Closes the opponent matching page that HandlerPVPStart opens for 2v2 rooms.
        CheckEnimy.SetPageDeactive();
    }
    /*********************** API/Event End ***********************/
}
