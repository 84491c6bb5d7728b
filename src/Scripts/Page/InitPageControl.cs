/*
 * Drives the server-select page shown after login. It fills in the current server's name and
 * status, shows the login and notice panels, and on confirmation starts loading player data. If
 * the chosen server differs from the default, it reconnects instead. A loading indicator shows
 * during either path and is hidden again by InitServerData, which LoadingGameManager calls when
 * version checking ends.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Commom;
using MelvaLio.Bll;
using MelvaLio.Scripts.Init;
using MelvaLio.Model;

public class InitPageControl : BasicPageControl {

    public Text TextCurrentServerName;
    public Image Image_CurrentServerStatus;
    public Text Text_CurrentServerStatus;
    public BasicPageControl serverListControl;
    public GameObject ServerListPage;
    public CreateRolePageControl createRole;

    public GameObject LoginInObj;
    public GameObject LoadingTipsObj;
    public GameObject NoticePagObj;
    public NoticePageControl NoticePagCon;
    public LoadingAnimationControl Ani_Loading;

    private static InitPageControl instance;
    public static InitPageControl Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// The server list control is shown before the page itself.
    /// </summary>
    public override void SetPageActive()
    {
        serverListControl.SetPageActive();
        base.SetPageActive();
    }
    
    void Start () {
        // Instance is assigned in Start, not Awake, so anything reading it earlier gets null.
        instance = this;
    }

    public void InitServerData()
    {
        InitDefaultListData();
        if (LoginInObj)
        {
            // NoticePage_OnlyOne's flag is reset before the notice page is shown.
            NoticePage_OnlyOne.Instance().OnlyOne = false;
            LoginInObj.SetActive(true);
            NoticePagObj.gameObject.SetActive(true);
            NoticePagCon.SetPageActive();
        }

        // The loading animation is stopped only when LoadingTipsObj is assigned.
        if (LoadingTipsObj)
        {
            LoadingTipsObj.SetActive(false);
            if (Ani_Loading)
            {
                Ani_Loading.StopPlay();
            }
        }
    }

    public void InitDefaultListData()
    {
        ServerListModel currentChooseServerModel = MonoSingleton<DataControlCenter>.Instance.ServerList.CurrentServer;
        // With no current server, the labels keep their previous text.
        if (currentChooseServerModel != null && TextCurrentServerName != null)
        {
            TextCurrentServerName.text = currentChooseServerModel.ServerName;
            UICommonUtils.UpdateServerStatus(Text_CurrentServerStatus, Image_CurrentServerStatus, currentChooseServerModel.Status);
        }
    }

    public void OnClick_SelectServerOver()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        ServerListModel newChooseServerModel = MonoSingleton<DataControlCenter>.Instance.ServerList.CurrentServer;
        var isSameWithLatest = MonoSingleton<DataControlCenter>.Instance.ServerList.IsCurrentServerTheSameWithDefaultServer();
        // If the choice matches the default server, loading goes straight to player data;
        // otherwise it goes through CheckClientVersionManager.ReConnect. Both paths show the
        // loading indicator.
        if (isSameWithLatest)
        {
            LoadingGameManager.Instance.SelectServerOver();
            if (LoadingTipsObj)
            {
                LoadingTipsObj.SetActive(true);
                if (Ani_Loading)
                {
                    Ani_Loading.StartPlay();
                }
            }
        }
        else
        {
            CheckClientVersionManager.ReConnect();
            if (LoadingTipsObj)
            {
                LoadingTipsObj.SetActive(true);
                if (Ani_Loading)
                {
                    Ani_Loading.StartPlay();
                }
            }
        }
    }

    /// <summary>
    /// Same as the same-server branch above, without the click sound or the server comparison.
    /// </summary>
    public void InGame()
    {
        LoadingGameManager.Instance.SelectServerOver();

        if (LoadingTipsObj)
        {
            LoadingTipsObj.SetActive(true);
            if (Ani_Loading)
            {
                Ani_Loading.StartPlay();
            }
        }

    }

    public void OnClick_ServerListPage()
    {
        if (ServerListPage)
        {
            // The toggle reads activeInHierarchy, so under an inactive parent every click sets the
            // page active.
            ServerListPage.SetActive(!ServerListPage.activeInHierarchy);
        }
    }

}
