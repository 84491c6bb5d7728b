/*
 * Drives the page shown to a player who belongs to a team. Activating it starts a chain of two
 * server requests, base info first and then the full member list, and only the second callback
 * fills the UI. That callback works out the local player's duty from their member entry, rebuilds
 * one list item per member, then writes the header fields, so the personal activity captured while
 * building the items is ready when the header is drawn. Item buttons and page buttons store a page
 * ID, and sometimes a member, in UICommonPageData before opening the shared LegionOtherPage. A
 * static Instance set in Awake lets other pages update this page's icon.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HasLegionPage : BasicPageControl
{
    /// <summary>
    /// Assigned in Awake and read through Instance by other pages such as the icon picker, so it is
    /// null until this component has awoken.
    /// </summary>
    private static HasLegionPage instance;

    private UICreateChildren m_CreateChildren;

    public GameObject LockForPKbtn;
    public GameObject LockForGVEbtn;

    /// <summary>
    /// Holds Duty.high, the zero enum value, until CheckIsCanHandle finds the local player in the
    /// member list.
    /// </summary>
    public Duty duty;

    public Text text_LegionPersonNum;
    public LegionBaseInfoModel legionBaseInfo;
    public GameObject legionMemberPanel;
    /// <summary>
    /// Taken from LegionSystemManager in the member-info callback; CheckIsCanHandle and
    /// InitLegionPerson both walk it.
    /// </summary>
    public List<LegionMemberModel> allLegionMemberList;
    /// <summary>
    /// Items spawned by the last InitLegionPerson call, kept so the next call can destroy them
    /// before rebuilding.
    /// </summary>
    public List<GameObject> UILegionMemberList;
    public UIInfo uiInfo;

    [Serializable]
    public class UIInfo
    {
        public Text legionID;
        public Text legionName;
        public Image LegionIcon;

        public Text legionMemberNum;

        public Text rank;
        public Image imageRank;

        public Text legionNotice;       //战队公告

        public Text legionActive;       //战队活跃度
        public Text personActive;

        public GameObject SignButton;
        public GameObject SignImage;

    }

    public enum Duty
    {
        high,
        middling,
        low
    }

    public static HasLegionPage Instance
    {
        get { return instance; }
    }

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Caches the child factory first because the member-list callback spawns items through it, and
    /// hides the member panel until InitLegionPerson shows it again once the data has arrived.
    /// </summary>
    public override void SetPageActive()
    {
        InitScript();
        legionMemberPanel.SetActive(false);
        SendRequestGetLegionBaseInfo();
        base.SetPageActive();
    }

    /// <summary>
    /// Finds the local player's entry by id and maps PlayerPosition 1, 2 and 3 to high, middling
    /// and low; any other value leaves duty unchanged. The raw position is also saved to
    /// PlayerPrefs under a key made of a fixed prefix, the device MAC address and the player id.
    /// For example, position 2 stores 2 and sets Duty.middling.
    /// </summary>
    public void CheckIsCanHandle()
    {
        for (int i = 0; i < Instance.allLegionMemberList.Count; i++)
        {
            if (PlayerData.Instance.BaseData.PlayerId == Instance.allLegionMemberList[i].playerId)
            {
                switch (Instance.allLegionMemberList[i].PlayerPosition)
                {
                    case 1:
                        duty = Duty.high;
                        break;
                    case 2:
                        duty = Duty.middling;
                        break;
                    case 3:
                        duty = Duty.low;
                        break;
                }
                string legionDuty = "PlayerLegionDuty" + PlayerData.Instance.BaseData.MACAddress + PlayerData.Instance.BaseData.PlayerId;
                PlayerPrefs.SetInt(legionDuty, Instance.allLegionMemberList[i].PlayerPosition);
            }
        }
    }

    private void InitScript()
    {
        m_CreateChildren = this.gameObject.GetComponent<UICreateChildren>();
    }

    /// <summary>
    /// Spawns ten items that have both callbacks wired but no member data, then lays out the grid
    /// again.
    /// </summary>
    private void InitData()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject go = m_CreateChildren.CreateOneItem();
            go.GetComponent<LegionPersonItem>().SetCallBack(OpenProstrateFunPage);
            go.GetComponent<LegionPersonItem>().SetManagerCallBack(OpenManagerPersonPage);
        }
        m_CreateChildren.UpdateParentGrid();
    }


    /// <summary>
    /// Hands the chosen member to the shared page data and opens LegionOtherPage with ID 7; it is
    /// wired as the item's manager callback.
    /// </summary>
    private void OpenManagerPersonPage(LegionMemberModel model)
    {
        UICommonPageData.Instance.LegionOtherPageID = 7;
        UICommonPageData.Instance.legionMemberModel = model;
        CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
    }

    /// <summary>
    /// Same hand-off as OpenManagerPersonPage but with ID 3; it is wired as the item's main
    /// callback.
    /// </summary>
    private void OpenProstrateFunPage(LegionMemberModel model)
    {
        UICommonPageData.Instance.LegionOtherPageID = 3;
        UICommonPageData.Instance.legionMemberModel = model;
        CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
    }

    /// <summary>
    /// ------------------------------------------------(按钮方法)
    /// </summary>
    public void OnClick_LegionManager_Button()
    {
    }
    public void OnClick_LegionActive_Button()
    {
        UICommonPageData.Instance.LegionOtherPageID = 1;
        CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
    }

    public void OnClick_LegionProstrate_Button()
    {
        UICommonPageData.Instance.LegionOtherPageID = 2;
        CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
    }

    public void OnClick_LegionChat_Button()
    {
        CommonToolPageManager.Instance.OpenToolPageWithName("Chat", true);
    }

    /// <summary>
    /// Switches away to the PvP page through the page manager instead of opening a tool page on top
    /// of this one.
    /// </summary>
    public void OnClick_LegionPK_Button()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("PVPGame_Page", false);
    }

    /// <summary>
    /// Shows each lock overlay while SystemControl reports that mode as locked and hides it
    /// otherwise; it runs on every header refresh.
    /// </summary>
    public void CheckOpenPVP()
    {
        if (SystemControl.Instance.IsLockPVP())
        {
            LockForPKbtn.SetActive(true);
        }
        else
        {
            LockForPKbtn.SetActive(false);
        }

        if (SystemControl.Instance.IsLockGVE())
        {
            LockForGVEbtn.SetActive(true);
        }
        else
        {
            LockForGVEbtn.SetActive(false);
        }

    }

    public void OnClick_LegionCooperation_Button()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("GVEGame_Page", false);
    }

    public void OnClick_LegionSign_Button()
    {
        SendRequestSignInLegion();
    }

    public void OnClick_Help_Button()
    {
        UICommonPageData.Instance.LegionOtherPageID = 5;
        CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
    }
    /// <summary>
    /// Only high and middling duty open the notice editor (ID 0); a click at low duty does nothing.
    /// Because duty starts as high, this check passes before the member data has loaded.
    /// </summary>
    public void OnClick_LegionChangeAnnounce_Button()
    {
        if (duty != Duty.low)
        {
            UICommonPageData.Instance.LegionOtherPageID = 0;
            CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
        }
    }

    public void OnClick_LegionSetting_Button()
    {
        UICommonPageData.Instance.LegionOtherPageID = 6;
        CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
    }

    /// <summary>
    /// Runs when the locked overlay is clicked and shows a tip naming the stage that unlocks the
    /// mode.
    /// </summary>
    public void OnClick_LockGVEButton()
    {
        CommonToolPageManager.Instance.Current_Tips = "通关\"闯关模式3-5\"解锁";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }

    public void OnClick_LockPVPButton()
    {
        CommonToolPageManager.Instance.Current_Tips = "通关\"闯关模式2-3\"解锁";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }

    /// <summary>
    /// The local player's ActivePoint, written by InitLegionPerson and shown by InitAllData, so the
    /// rebuild has to run first.
    /// </summary>
    public int priveteActive;
    #region 请求修改UI内容

    /// <summary>
    /// Writes every header field from legionBaseInfo, and the member count is always shown out of a
    /// fixed 50. The rank sets both the name text and a sprite named Dan_ plus the rank, so Rank 3
    /// loads Dan_3. The sign-in state decides whether the image or the button is visible, and
    /// base.SetPageActive runs again after the data is applied.
    /// </summary>
    private void InitAllData()
    {
        uiInfo.legionID.text = "ID：" + legionBaseInfo.LegionID.ToString();
        uiInfo.legionName.text = legionBaseInfo.LegionName;
        uiInfo.legionNotice.text = legionBaseInfo.LegionNotice;
        uiInfo.legionActive.text = legionBaseInfo.LegionActivePoint.ToString();
        uiInfo.legionMemberNum.text = "成员数量：" + legionBaseInfo.LegionMemberNumber.ToString() + "/50";

        UIRankSetActive(legionBaseInfo.Rank);
        string tmpIconStr = legionBaseInfo.LegionIcon;
        uiInfo.imageRank.sprite = UICommonUtils.LoadSprite("Dan_" + legionBaseInfo.Rank);
        uiInfo.LegionIcon.sprite = UICommonUtils.LoadSprite(tmpIconStr);
        uiInfo.legionActive.text = legionBaseInfo.LegionActivePoint.ToString();
        uiInfo.personActive.text = priveteActive.ToString();
        CheckOpenPVP();

        if (legionBaseInfo.IsSignIn == true)
        {
            uiInfo.SignImage.SetActive(true);
            uiInfo.SignButton.SetActive(false);
        }
        else
        {
            uiInfo.SignImage.SetActive(false);
            uiInfo.SignButton.SetActive(true);
        }
        base.SetPageActive();


    }

    /// <summary>
    /// Maps ranks 1 to 6 to tier names; any other value, including 0 or 7, falls to the default
    /// tier name.
    /// </summary>
    private void UIRankSetActive(int rankIndex)
    {
        switch (rankIndex)
        {
            case 1:
                uiInfo.rank.text = "青铜";
                break;
            case 2:
                uiInfo.rank.text = "白银";
                break;
            case 3:
                uiInfo.rank.text = "黄金";
                break;
            case 4:
                uiInfo.rank.text = "白金";
                break;
            case 5:
                uiInfo.rank.text = "钻石";
                break;
            case 6:
                uiInfo.rank.text = "金钻";
                break;
            default:
                uiInfo.rank.text = "金刚石";
                break;
        }
    }

    /// <summary>
    /// Destroys the previous items, then spawns one per member with both callbacks wired. On the
    /// local player's own row both buttons are hidden, and their ActivePoint is kept in
    /// priveteActive; if no entry matches, the old value stays. The grid is laid out again before
    /// the panel is shown.
    /// </summary>
    public void InitLegionPerson()
    {
        if (UILegionMemberList != null)
        {
            for (int i = 0; i < UILegionMemberList.Count; i++)
            {
                GameObject.Destroy(UILegionMemberList[i]);
            }
        }

        UILegionMemberList = new List<GameObject>();

        for (int i = 0; i < allLegionMemberList.Count; i++)
        {
            GameObject go = m_CreateChildren.CreateOneItem();
            go.GetComponent<LegionPersonItem>().InitData(allLegionMemberList[i]);
            go.GetComponent<LegionPersonItem>().SetCallBack(OpenProstrateFunPage);
            go.GetComponent<LegionPersonItem>().SetManagerCallBack(OpenManagerPersonPage);
            UILegionMemberList.Add(go);
            if (PlayerData.Instance.BaseData.PlayerId == allLegionMemberList[i].playerId)
            {
                go.GetComponent<LegionPersonItem>().PersonButton.gameObject.SetActive(false);
                go.GetComponent<LegionPersonItem>().ManagerButton.gameObject.SetActive(false);
                priveteActive = allLegionMemberList[i].ActivePoint;
            }
        }
        m_CreateChildren.UpdateParentGrid();
        legionMemberPanel.SetActive(true);
    }



    #endregion

    #region 网络请求方法
    /// <summary>
    /// Starts the refresh chain. It runs on activation and again after a successful sign-in.
    /// </summary>
    public void SendRequestGetLegionBaseInfo() //请求战队基础信息表
    {
        LegionSystemManager.Instance.RegisterHandler(
    LegionSystemManager.Instance.GetLegionBaseInfo, ActionRequestGetLegionBaseInfo);
        LegionSystemManager.Instance.RequestGetLegionBaseInfo();
    }

    /// <summary>
    /// Unregisters itself first, matching the registration in SendRequestGetLegionBaseInfo. On
    /// success it copies the manager's base info and requests the member list. On failure it shows
    /// a common-type notice through LegionData.ShowConfig, which must already be assigned.
    /// </summary>
    public void ActionRequestGetLegionBaseInfo(System.Object Result)//请求战队基础信息表回调
    {
        LegionSystemManager.Instance.UnregisterHandler(
            LegionSystemManager.Instance.GetLegionBaseInfo, ActionRequestGetLegionBaseInfo);
        ResultActionModel actionResult = Result as ResultActionModel;

        if (actionResult.IsSuccess)
        {
            legionBaseInfo = LegionSystemManager.Instance.LegionBaseInfo;
            SendRequestGetAllLegionMemberInfo();
        }
        else
        {
            LegionData.Instance.ShowConfig("获取战队基础信息表失败", LegionData.ComType.COMMON);
        }

    }

    /// <summary>
    /// Requests the member list with argument 0; its callback is where the page is finally drawn.
    /// </summary>
    public void SendRequestGetAllLegionMemberInfo() //请求所有战队成员详细信息表
    {
        LegionSystemManager.Instance.RegisterHandler(
    LegionSystemManager.Instance.GetAllLegionMemberInfo, ActionRequestGetAllLegionMemberInfo);
        LegionSystemManager.Instance.RequestGetAllLegionMemberInfo(0);
    }

    /// <summary>
    /// On success takes the manager's list, then runs the duty lookup, the item rebuild and the
    /// header fill in that order, because the header needs priveteActive from the rebuild.
    /// </summary>
    public void ActionRequestGetAllLegionMemberInfo(System.Object Result)//请求所有战队成员详细信息表回调
    {
        LegionSystemManager.Instance.UnregisterHandler(
            LegionSystemManager.Instance.GetAllLegionMemberInfo, ActionRequestGetAllLegionMemberInfo);
        ResultActionModel actionResult = Result as ResultActionModel;

        if (actionResult.IsSuccess)
        {
            allLegionMemberList = new List<LegionMemberModel>();
            allLegionMemberList = LegionSystemManager.Instance.LegionMemberList;
            CheckIsCanHandle();
            InitLegionPerson();
            InitAllData();
           
        }
        else
        {
            LegionData.Instance.ShowConfig("获取战队成员详细信息表失败", LegionData.ComType.COMMON);
        }
    }

    public void SendRequestSignInLegion() //请求战队签到
    {
        LegionSystemManager.Instance.RegisterHandler(
    LegionSystemManager.Instance.SignInLegion, ActionRequestSignInLegion);
        LegionSystemManager.Instance.RequestSignInLegion();
    }

    /// <summary>
    /// On success opens LegionOtherPage with ID 4, switches the sign-in controls at once and
    /// requests base info again, so the whole page refreshes. Any failure is shown as a tip saying
    /// the player already signed in today, whatever the server returned.
    /// </summary>
    public void ActionRequestSignInLegion(System.Object Result)//请求战队签到回调
    {
        LegionSystemManager.Instance.UnregisterHandler(
            LegionSystemManager.Instance.SignInLegion, ActionRequestSignInLegion);
        ResultActionModel actionResult = Result as ResultActionModel;

        if (actionResult.IsSuccess)
        {
            UICommonPageData.Instance.LegionOtherPageID = 4;
            CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);

            uiInfo.SignImage.SetActive(true);
            uiInfo.SignButton.SetActive(false);
            SendRequestGetLegionBaseInfo();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "今天已经签到过了";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    #endregion


}
