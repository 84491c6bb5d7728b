/*
 * Runs the team room page for GVE mode, covering the level summary, the member slots and a room
 * countdown. SetPageActive subscribes the room and GVE event handlers and ties the task bar back
 * button to ExitRoom, then fills the level panel through Init and the member slots through
 * UpdateOneRoomData. Update counts down InGveRoomTime, which is shared through UICommonPageData,
 * and leaves the room when it runs out. Room results come back through the Handler methods. These
 * refresh the slots, open an error tip page or change pages. SetPageDeactive removes the same
 * subscriptions and listener.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Bll;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;
using MelvaLio.Model;
using System;

public class CreateTeamControl : BasicPageControl
{
	public UICreateTeam uiCreateTeam;
	/// <summary>
	/// After UpdateOneRoomData this refers to RoomManager.MemberDic itself. Its keys are 1-based
	/// seat numbers, so key 1 maps to TeamInfoList[0]. IsFullRoom and HanlderStartGve read its
	/// Count.
	/// </summary>
	public Dictionary<int ,MemberModel> menberModel=new Dictionary<int, MemberModel>();
	private GameObject tempTaskBar;
	/// <summary>
	/// The delegate is created once and kept so that RemoveListener receives the same instance that
	/// AddListener registered. A new lambda on each activation would not match and could not be
	/// removed.
	/// </summary>
	private UnityEngine.Events.UnityAction backClickAction;
	
	/// <summary>
	/// Serializable lets Unity show and save these widget references in the inspector on the page
	/// component.
	/// </summary>
	[System.Serializable]
	
	public class UICreateTeam
	{
		public Button InviteButton;
		public Text Text_Time;
		public Button PrepareButton;
		public Text TextGetTeam;
		public Button ButtonGetTeam;
		public Text Text_LevelName;
		public Text Text_Now;
		public Text Text_recommend;
		public Text Text_Story;
		public Text Text_ReviveBNum;

        public Text Text_Hardlevel;

        public GameObject EasyItem;
        public GameObject HardItem;
        public GameObject EvilItem;

        /// <summary>
        /// Init indexes these lists with the positions of the current model's smallsectionIdlist.
        /// Each list therefore needs at least as many entries as that list has small sections.
        /// </summary>
        public List<SmallLevelItem> EasyItemList = new List<SmallLevelItem>();
        public List<SmallLevelItem> HardItemList = new List<SmallLevelItem>();
        public List<SmallLevelItem> EvilItemList = new List<SmallLevelItem>();
		
	}
	/// <summary>
	/// Holds one slot object per seat. Slot i shows the member in seat i+1 and is hidden when that
	/// seat is empty.
	/// </summary>
	public List<GameObject> TeamInfoList=new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        // If this path is not found, the field stays null and SetPageActive skips the back button
        // binding.
        tempTaskBar = GameObject.Find("0_TaskBar/TaskBar_Control");
    }

    // Update is called once per frame
    void Update()
    {
        // InGveRoomTime is the number of seconds left in the room. Init sets it from the room
        // creation time.
        if(UICommonPageData.Instance.InGveRoomTime>0)
        {
            UICommonPageData.Instance.InGveRoomTime -= Time.deltaTime;
            if (uiCreateTeam.Text_Time)
            {
                // The cast applies before the division. For 125.7 seconds, 125/60 gives 2 and
                // 125%60 gives 5, so the text shows "02:05".
                uiCreateTeam.Text_Time.text = string.Format("{0:00}:{1:00}", (int)UICommonPageData.Instance.InGveRoomTime/60, (int)UICommonPageData.Instance.InGveRoomTime % 60);
            }
        }
        else
        {
            // ExitRoom resets the timer to 30 minutes. This branch therefore fires once per expiry
            // rather than on every frame.
            ExitRoom();
        }
    }

    public override void SetPageActive()
    {
        // Each handler is removed before it is added. Activating the page again then leaves one
        // subscription per event instead of stacking duplicates.
        Singleton<RoomManager>.Instance.UnregisterHandler("RefuseInvite", HandlerRefuseInvite);
        Singleton<GVEManagerBll>.Instance.UnregisterHandler(Singleton<GVEManagerBll>.Instance.startopponent, HanlderStartGve);
        Singleton<RoomManager>.Instance.UnregisterHandler("PVPGameStart", HandlerStartRoom);
        Singleton<RoomManager>.Instance.UnregisterHandler("ReadyStatuschange", HandlerReadyRoom);
        Singleton<RoomManager>.Instance.UnregisterHandler("PVPExitRoom", HandlerExitRoom);
        Singleton<RoomManager>.Instance.UnregisterHandler("OtherExitRomm", HandlerOther);
        Singleton<RoomManager>.Instance.UnregisterHandler("GetNewMemberJoin", HandlerUpdateRoom);
        Singleton<RoomManager>.Instance.UnregisterHandler("KickOutRoom", HandlerLetOut);
        // Removing a delegate built from the same method matches the earlier subscription, because
        // delegate equality compares target and method.
        MyInviteFriendControl.updateRoom -= new MyInviteFriendControl.UpdateRoom(UpdateOneRoomData);
        Singleton<RoomManager>.Instance.RegisterHandler("RefuseInvite", HandlerRefuseInvite);
        Singleton<RoomManager>.Instance.RegisterHandler("PVPExitRoom", HandlerExitRoom);        
        Singleton<RoomManager>.Instance.RegisterHandler("OtherExitRomm", HandlerOther);
        Singleton<RoomManager>.Instance.RegisterHandler("ReadyStatuschange", HandlerReadyRoom);
        Singleton<RoomManager>.Instance.RegisterHandler("KickOutRoom", HandlerLetOut);
        Singleton<RoomManager>.Instance.RegisterHandler("GetNewMemberJoin", HandlerUpdateRoom);
        Singleton<RoomManager>.Instance.RegisterHandler("PVPGameStart", HandlerStartRoom);
        Singleton<GVEManagerBll>.Instance.RegisterHandler(Singleton<GVEManagerBll>.Instance.startopponent, HanlderStartGve);
        MyInviteFriendControl.updateRoom += new MyInviteFriendControl.UpdateRoom(UpdateOneRoomData);

        InGameDataSingleton.Instance.GameDataMan.SetGameData(MainGameMode.GVE, MainGameDifficulty.EASY, 4);

        if (tempTaskBar)
        {
            if (backClickAction == null)
            {
                backClickAction = () =>
                {
                    ExitRoom();
                };
            }
            // The listener is removed before it is added, so repeated activations keep one
            // back-button listener.
            tempTaskBar.GetComponent<TaskBarPageControl>().Button_Back.GetComponent<Button>().onClick.RemoveListener(backClickAction);
            tempTaskBar.GetComponent<TaskBarPageControl>().Button_Back.GetComponent<Button>().onClick.AddListener(backClickAction);
        }

        UICommonPageData.Instance.CurrentGveMode = 2;

        // Init sets the countdown and the level panel. UpdateOneRoomData then fills the member
        // slots and sets the button labels.
        Init();

        UpdateOneRoomData();

        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        if (tempTaskBar && backClickAction != null)
        {
            // This removes the cached delegate, so the back button stops leaving the room once the
            // page is hidden.
            tempTaskBar.GetComponent<TaskBarPageControl>().Button_Back.GetComponent<Button>().onClick.RemoveListener(backClickAction);
        }
        Singleton<RoomManager>.Instance.UnregisterHandler("RefuseInvite", HandlerRefuseInvite);
        Singleton<GVEManagerBll>.Instance.UnregisterHandler(Singleton<GVEManagerBll>.Instance.startopponent, HanlderStartGve);
        Singleton<RoomManager>.Instance.UnregisterHandler("PVPGameStart", HandlerStartRoom);
        Singleton<RoomManager>.Instance.UnregisterHandler("ReadyStatuschange", HandlerReadyRoom);
        Singleton<RoomManager>.Instance.UnregisterHandler("PVPExitRoom", HandlerExitRoom);
        Singleton<RoomManager>.Instance.UnregisterHandler("OtherExitRomm", HandlerOther);
        Singleton<RoomManager>.Instance.UnregisterHandler("GetNewMemberJoin", HandlerUpdateRoom);
        Singleton<RoomManager>.Instance.UnregisterHandler("KickOutRoom", HandlerLetOut);
        MyInviteFriendControl.updateRoom -= new MyInviteFriendControl.UpdateRoom(UpdateOneRoomData);
        base.SetPageDeactive();
    }

    public void Init()
    {
        // The selection has to be set first, because GetBigSectionDataByNowSelect reads whatever
        // this call selected.
        Singleton<GVEManagerBll>.Instance.InitSelectSectionData(1, UICommonPageData.Instance.CurrentGveHardlevel);

        GVEConfigmodel currentGveModel = Singleton<GVEManagerBll>.Instance.GetBigSectionDataByNowSelect();

        DateTime lastupdatetime = DateTime.Now;
        // The room lasts 30 minutes from RoomCreateTime. For a room created 5 minutes ago this
        // gives 1800 - 300 = 1500 seconds. A room older than 30 minutes gives a negative value,
        // and Update then calls ExitRoom.
        UICommonPageData.Instance.InGveRoomTime = 30 * 60 - (lastupdatetime - Singleton<RoomManager>.Instance.RoomCreateTime).TotalSeconds;

        if (uiCreateTeam.Text_Hardlevel)
        {
            // Only levels 1, 2 and 3 have a label. Any other value leaves the previous text in
            // place.
            switch (UICommonPageData.Instance.CurrentGveHardlevel)
            {
                case 1:
                    uiCreateTeam.Text_Hardlevel.text = string.Format("{0}", "简单");
                    break;
                case 2:
                    uiCreateTeam.Text_Hardlevel.text = string.Format("{0}", "困难");
                    break;
                case 3:
                    uiCreateTeam.Text_Hardlevel.text = string.Format("{0}", "噩梦");
                    break;
            }
        }

        if (uiCreateTeam.Text_LevelName)
        {
            uiCreateTeam.Text_LevelName.text = string.Format("{0}", currentGveModel.name);
        }

        // The leader's fight power and fire power are each coloured red when below the level's
        // recommended force or fire, and green otherwise. For example, power 900 against force
        // 1000 is red, while fire 50 against fire 40 is green.
        if (uiCreateTeam.Text_Now)
        {
            PlayerWeaponModel primaryWeapon = PlayerWeaponBll.GetLeaderPrimaryWeapon();
            double bulletPower = 0;
            // With no primary weapon the fire power stays 0, so it shows red whenever the
            // recommended fire is above 0.
            if (primaryWeapon != null) bulletPower = primaryWeapon.WeaponFirePower;
            double combateffeciveness = PlayerGameDataInfoBll.GetLeaderFightPower();

            if (combateffeciveness < currentGveModel.force)
            {
                if (bulletPower < currentGveModel.fire)
                {
                    uiCreateTeam.Text_Now.text = string.Format("<color=#ff2e2e>战力{0}</color>+<color=#ff2e2e>火力{1}</color>", combateffeciveness, bulletPower);
                }
                else
                {
                    uiCreateTeam.Text_Now.text = string.Format("<color=#ff2e2e>战力{0}</color>+<color=#62ff4e>火力{1}</color>", combateffeciveness, bulletPower);
                }
            }
            else
            {
                if (bulletPower < currentGveModel.fire)
                {
                    uiCreateTeam.Text_Now.text = string.Format("<color=#62ff4e>战力{0}</color>+<color=#ff2e2e>火力{1}</color>", combateffeciveness, bulletPower);
                }
                else
                {
                    uiCreateTeam.Text_Now.text = string.Format("<color=#62ff4e>战力{0}</color>+<color=#62ff4e>火力{1}</color>", combateffeciveness, bulletPower);
                }
            }
            
        }

        if (uiCreateTeam.Text_recommend)
        {
            uiCreateTeam.Text_recommend.text = string.Format("战力{0}+火力{1}",currentGveModel.force,currentGveModel.fire);
        }

        if (uiCreateTeam.Text_ReviveBNum)
        {
            // A missing consumable record displays as a count of 0.
            PlayerConsumeModel ReviveB = PlayerConsumeBll.GetPlayerConsumeModel(UICommonPageData.Instance.ReviveBID);
            if (ReviveB != null)
            {
                uiCreateTeam.Text_ReviveBNum.text = string.Format("{0}", ReviveB.Number);
            }
            else
            {
                uiCreateTeam.Text_ReviveBNum.text = string.Format("{0}", 0);
            }
        }

        if (uiCreateTeam.Text_Story)
        {
            uiCreateTeam.Text_Story.text = string.Format("{0}", currentGveModel.description);
        }

        

        // Values other than 1 and 2 fall through to the third group, unlike the label switch
        // above, which leaves those values unlabelled. Only the first smallsectionIdlist.Count
        // items of the shown group are initialised.
        switch (UICommonPageData.Instance.CurrentGveHardlevel)
        {
            case 1:
                uiCreateTeam.EasyItem.gameObject.SetActive(true);
                uiCreateTeam.HardItem.gameObject.SetActive(false);
                uiCreateTeam.EvilItem.gameObject.SetActive(false);
                
                for (int i = 0; i < currentGveModel.smallsectionIdlist.Count; i ++)
                {
                    uiCreateTeam.EasyItemList[i].Init();
                }

                break;
            case 2:
                uiCreateTeam.EasyItem.gameObject.SetActive(false);
                uiCreateTeam.EvilItem.gameObject.SetActive(false);
                uiCreateTeam.HardItem.gameObject.SetActive(true);               

                for (int i = 0; i < currentGveModel.smallsectionIdlist.Count; i++)
                {
                    uiCreateTeam.HardItemList[i].Init();
                }
                break;
            default:
                uiCreateTeam.EasyItem.gameObject.SetActive(false);
                uiCreateTeam.EvilItem.gameObject.SetActive(true);
                uiCreateTeam.HardItem.gameObject.SetActive(false);

                for (int i = 0; i < currentGveModel.smallsectionIdlist.Count; i++)
                {
                    uiCreateTeam.EvilItemList[i].Init();
                }
                break;
        }
                
    }

    public void UpdateOneRoomData()
    {
        menberModel = Singleton<RoomManager>.Instance.MemberDic;

        // Each occupied seat hides its kick button, shows the slot and initialises it with the
        // member and the slot index. A captain then sees the kick button again, rebound to that
        // member.
        foreach (int key in menberModel.Keys)
        {
            if (TeamInfoList[key - 1].GetComponent<GveFriendItem>() != null)
            {
                if (TeamInfoList[key - 1].GetComponent<GveFriendItem>().uiGve.Button_Out)
                {
                    TeamInfoList[key - 1].GetComponent<GveFriendItem>().uiGve.Button_Out.gameObject.SetActive(false);
                }
                TeamInfoList[key - 1].gameObject.SetActive(true);
                TeamInfoList[key - 1].GetComponent<GveFriendItem>().Init(menberModel[key], key - 1);
                
                if (Singleton<RoomManager>.Instance.MemberType == MemberEnumType.Captain)
                {
                    if (TeamInfoList[key - 1].GetComponent<GveFriendItem>().uiGve.Button_Out)
                    {
                        TeamInfoList[key - 1].GetComponent<GveFriendItem>().uiGve.Button_Out.gameObject.SetActive(true);
                        // The ID is copied into a local so the click handler keeps this member's
                        // ID even if MemberDic changes before the click.
                        int playerID = menberModel[key].PlayerID;
                        // Clearing the listeners first means repeated refreshes leave one kick
                        // listener per button.
                        TeamInfoList[key - 1].GetComponent<GveFriendItem>().uiGve.Button_Out.onClick.RemoveAllListeners();
                        TeamInfoList[key - 1].GetComponent<GveFriendItem>().uiGve.Button_Out.onClick.AddListener(() => {
                            OnClick_LetOut(playerID);
                        });
                    }
                }
            }
        }
        // This hides slots whose seat has no member. With members in seats 1 and 3, slots 0 and 2
        // stay visible and slot 1 is hidden.
        for (int i = 0; i < TeamInfoList.Count; i++)
        {
            if (!menberModel.ContainsKey(i + 1))
            {
                TeamInfoList[i].gameObject.SetActive(false);
            }
        }

        IsFullRoom(menberModel);
        
    }

    /// <summary>
    /// More than 3 members counts as a full room. The captain's button label depends on that count,
    /// while other members always get the same waiting label. The invite button is hidden only when
    /// the room is full.
    /// </summary>
    public void IsFullRoom(Dictionary<int, MemberModel> menberModel)
    {
        if (Singleton<RoomManager>.Instance.MemberType == MemberEnumType.Captain)
        {
            if (menberModel.Count > 3)
            {
                if (uiCreateTeam.TextGetTeam)
                {
                    uiCreateTeam.TextGetTeam.text = string.Format("{0}", "开始战斗");
                }
            }
            else
            {
                if (uiCreateTeam.TextGetTeam)
                {
                    uiCreateTeam.TextGetTeam.text = string.Format("{0}", "匹配队友");
                }
            }
        }
        else
        {
            if (uiCreateTeam.TextGetTeam)
            {
                uiCreateTeam.TextGetTeam.text = string.Format("{0}", "准备中");
            }
        }

        if (menberModel.Count > 3)
        {
            if (uiCreateTeam.InviteButton)
            {
                uiCreateTeam.InviteButton.gameObject.SetActive(false);
            }
        }
        else
        {
            if (uiCreateTeam.InviteButton)
            {
                uiCreateTeam.InviteButton.gameObject.SetActive(true);
            }
        }
    }

    public void ExitRoom()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        // The timer is reset to 30 minutes before the exit request. The page change happens later
        // in HandlerExitRoom.
        UICommonPageData.Instance.InGveRoomTime = 30 * 60;
        ResultActionModel result = Singleton<RoomManager>.Instance.RequestExitRoom();
        if (result.IsSuccess)
        {
        }
    }

    public void HandlerExitRoom(object data)
    {
        // The page changes only when the exit result reports success.
        ResultActionModel model = data as ResultActionModel;
        if (model.IsSuccess)
        {
            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
    }

    public void HandlerOther(object data)
    {
        // The unboxing cast requires data to be a boxed int. Type 1, or the local player's ID
        // being absent from MemberDic, closes the page with a tip. Otherwise the slots are just
        // refreshed.
        int type = (int)data;
        bool tempbool = true;//false没选中状态，表示不是自己退出
        foreach (MemberModel model in Singleton<RoomManager>.Instance.MemberDic.Values)
        {
            if (model.PlayerID == Singleton<PlayerData>.Instance.BaseData.PlayerId)
            {
                tempbool = false;
                break;
            }
        }

        if (type == 1 || tempbool)
        {
            CommonToolPageManager.Instance.Current_Tips = "退出房间";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
        else
        {
            UpdateOneRoomData();
        }
    }

    public void HandlerReadyRoom(object data)
    {
        ResultActionModel model = data as ResultActionModel;
        if (model.IsSuccess)
        {
            PlayerGameDataInfoModel Playerself = PlayerGameDataInfoBll.GetPlayerInfo();
            // UpdateOneRoomData already sets the labels through IsFullRoom. The non-captain branch
            // below then replaces the waiting label with one that follows the local member's own
            // IsReady flag.
            UpdateOneRoomData();
            menberModel = Singleton<RoomManager>.Instance.MemberDic;
            if (Singleton<RoomManager>.Instance.MemberType == MemberEnumType.Captain)
            {
                if (menberModel.Count > 3)
                {
                    if (uiCreateTeam.TextGetTeam)
                    {
                        uiCreateTeam.TextGetTeam.text = string.Format("{0}", "开始战斗");
                    }
                }
                else
                {
                    if (uiCreateTeam.TextGetTeam)
                    {
                        uiCreateTeam.TextGetTeam.text = string.Format("{0}", "匹配队友");
                    }
                }
            }
            else
            {
                foreach (int key in menberModel.Keys)
                {
                    if (menberModel[key].PlayerID == Playerself.PlayerId)
                    {
                        if (menberModel[key].IsReady)
                        {
                            if (uiCreateTeam.TextGetTeam)
                            {
                                uiCreateTeam.TextGetTeam.text = "取消准备";
                            }
                        }
                        else
                        {
                            if (uiCreateTeam.TextGetTeam)
                            {
                                uiCreateTeam.TextGetTeam.text = "准备中";
                            }
                        }
                    }
                }
            }

        }
    }

    public void HandlerUpdateRoom(object data)
    {
        ResultActionModel model = data as ResultActionModel;
        if (model.IsSuccess)
        {
            UpdateOneRoomData();    
        }
        else
        {
            // On failure the result's ErrorMsg is shown in the simple error tip page.
            CommonToolPageManager.Instance.Current_Tips = model.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
        }
    }

    public void HandlerRefuseInvite(object data)
    {
        // The name shown is read from RoomManager, not from the event data.
        CommonToolPageManager.Instance.Current_Tips = string.Format("{0}拒绝了你的邀请",Singleton<RoomManager>.Instance.RefuseInviteName);
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
    }

    public void OnClick_InviteFriend()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("InviteFriendListPage");            
    }

    public void OnClick_Prepare()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("BattlePrepare_Page");
    }

    public void OnClick_StartGve()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        Singleton<RoomManager>.Instance.RequestPVPGameStart();
    }

    public void HanlderStartGve(object data)
    {
        // menberModel is whatever the last slot refresh stored. With fewer than 4 members the
        // check page opens, and a full room does nothing here.
        if (menberModel.Count < 4)
        {
            CommonToolPageManager.Instance.OpenToolPageWithName("CheckEnimyPage");
        }        
    }

    public void HandlerStartRoom(object data)
    {
        ResultActionModel model = data as ResultActionModel;
        if (model.IsSuccess)
        {
            
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = model.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
        }
    }
    
    public void OnClick_LetOut(int playerId)
    {
        // The outcome arrives in HandlerLetOut, which refreshes the slots on success or shows
        // ErrorMsg on failure.
        Singleton<RoomManager>.Instance.RequestKickOutRoom(playerId);
    }

    public void HandlerLetOut(object data)
    {
        ResultActionModel model = data as ResultActionModel;
        if (model.IsSuccess)
        {
            UpdateOneRoomData();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = model.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
        }
    }

    public void SeleteSection(int Section)
    {        
        // GVEGiftShowPage.Init uses this value as a 0-based index into the per-section reward
        // list, so it must be set before that page opens.
        UICommonPageData.Instance.CurrentGveSectonId = Section;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("GVEGiftShowPage");        
    }

    public void OnClick_GoToPage_Chat()
    {        
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("Chat");
    }
}
