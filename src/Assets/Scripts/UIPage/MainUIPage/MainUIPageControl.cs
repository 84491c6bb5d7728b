/*
 * Runs the main menu page, where each button plays a click sound and then opens either an overlay
 * tool page through CommonToolPageManager or a full page through AllPageManager. Many transitions
 * first play aniManager's reversal animation and switch only after WaitTime seconds. The delay
 * comes from Invoke by method name, or from OpenPage, which keeps the target in the shared field
 * name for WaitOpen. SetPageActive either sends a player who still needs a skin to CreateRolePage,
 * or shows the page, sets button visibility and opens one-time startup popups guarded by
 * SystemControl flags. The game-mode buttons flash an entry of ParticleItem for one second.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Scripts.NetScript.Connection;


//主页面UI控制脚本
public class MainUIPageControl : BasicPageControl
{
     /// <summary>
     /// Delay in seconds between starting the reversal animation and the page switch; OpenPage also
     /// waits this long when IsWait is true.
     /// </summary>
     const float WaitTime = 0.3f;
    //角色基础数据对象
    PlayerBasicInfoItem playerBasicInfoItem;
    public EventTrigerListener rawImage;
    /// <summary>
    /// Filled in the inspector; the handlers below use index 0 for PVE, 1 for CT, 2 for GVE and 3
    /// for PK.
    /// </summary>
    public List<GameObject> ParticleItem=new List<GameObject>();
    ShowWeaponItem showWeaponItem;
    AnimationManager aniManager;
	public Image Image_NewButton;
	public Button Image_FristButton;
    /// <summary>
    /// Hides the inherited name member and carries the target page from OpenPage to the delayed
    /// WaitOpen call; a second OpenPage within WaitTime overwrites it, so both pending calls open
    /// the later page.
    /// </summary>
    new string name;
    private bool IsCanShowSignInPage = true;

    void Start()
    {

        //初始化对象
        playerBasicInfoItem =transform.GetComponentInChildren<PlayerBasicInfoItem>();
        aniManager = transform.GetComponentInChildren<AnimationManager>();
    }

    #region TeamPage

    //前往选座
    public void OnClick_GoToTeamPage(int mode)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Only stores the mode and plays the sound; the switch itself happens in GotoTeamPage.
        UICommonPageData.Instance.OnfocusTeam_ModeId = mode;
    }
    public void GotoTeamPage()
    {
        aniManager.ExecuteReversalAnimation();
        // Invoke finds the method by its string name, so this string must stay equal to the
        // method's name.
        Invoke("InvokeTeamPage", WaitTime);
    }
    private void InvokeTeamPage()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("Team_Page", false);
    }



    public void OnClick_GoToSalesPage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("OnSalesPage", true);
    }


    public void OnClick_SignInShow()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("SignInPage", true);
    }

    public void OnClick_GoToPlayerMessageSettingPage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("PlayerMessage_Page", false);
    }

    public void OnClick_GoToCTPVEPage()
    {
        // Only sends a network request; no sound plays and no page is opened here.
        NetMessageHandle.Instance.RequestGetChallengeDayShop();
    }


    //前往聊天设置
    public void OnClick_GoToChatPage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("Chat_Page", false);
    }

    public void OnClick_GoToNewRecruitsTask()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("NewRecruitsTask_Page", false);
    }
    #endregion


    public override void  SetPageActive()
    {
        // Red points are refreshed only once the player is above level 1.
        if (PlayerData.Instance.BaseData.UserLevel > 1)
        {
            RedPointControl.Instance.RedPointUpdate();
        }
        // When a skin still has to be set, the player is sent to CreateRolePage and PageObj stays
        // inactive, but the model show and base.SetPageActive at the end still run.
        bool NeedinitSkin = PlayerNickNameBll.Instance.CheckNeedInitSetSkin();
        if (NeedinitSkin)
        {
            AllPageManager.Instance.ChangePageWithButtonClick("CreateRolePage", false);
        }
        else
        {
            PageObj.SetActive(true);

            // The button is shown whenever the record dictionary exists, even if it is empty.
            if (PlayerRecruitSpecialPracticeBll.Instance.PlayerRecruitRecordDic == null)
            {
                Image_NewButton.gameObject.SetActive(false);
            }
            else
            {
                Image_NewButton.gameObject.SetActive(true);
            }

			if (PlayerFirstChargeGiftBll.Instance.GiftIsTaked)
			{
				Image_FristButton.gameObject.SetActive(false);
			}
			else
			{
				Image_FristButton.gameObject.SetActive(true);
			}
            ShowModelController.Instance.SeleteColliderSide(0);
            

            playerBasicInfoItem.UpdateData();

            AllPageManager.Instance.currentPageName = "MainUI_Page";
           

            // Stays true only while the startup popups below are opened, then is reset to false.
            SystemControl.Instance.isHideBefore = true;
            // The flag is set right after this block, so later activations skip it for as long as
            // the flag stays set.
            if(SystemControl.Instance.IsOpenPage("NoticePage") && !SystemControl.Instance.ShowNoticeOncePageFlag)
            {
                // OnSalesPage is opened here unless NoticePage_OnlyOne reports OnlyOne.
                if(!NoticePage_OnlyOne.Instance().OnlyOne)
                {
                    CommonToolPageManager.Instance.OpenToolPageWithName("OnSalesPage", false);
                }
                SystemControl.Instance.ShowNoticeOncePageFlag = true;
            }
            if (SystemControl.Instance.IsOpenPage("NoticePage") &&!SystemControl.Instance.ShowOncePageFlag)
            {
                SystemControl.Instance.ShowOncePageFlag = true;
                // With guide 1002 on, SignInPage opens only if today is not signed in yet, while
                // SevenDaySignIn opens either way.
                if (TechDataConfigBll.Instance.GuideIsToggle(1002))
                {
                    if (!PlayerSignRecordBll.Instance.TodayIsSignIn)
                    {
                        CommonToolPageManager.Instance.OpenToolPageWithName("SignInPage", false);
                    }
                    CommonToolPageManager.Instance.OpenToolPageWithName("SevenDaySignIn", false);
                }
               
            }
            SystemControl.Instance.isHideBefore = false;
            // Records the page name that was set to "MainUI_Page" above.
            DataMonitorManager.Instance.Record("UI.PageName", AllPageManager.Instance.currentPageName);

        }
        // Runs in both branches, including the redirect to CreateRolePage.
        ShowModelController.Instance.MainUI_PlayerModelShow();
        base.SetPageActive();
    }
    public override void SetPageDeactive()
    {
    // Removes the models that MainUI_PlayerModelShow created when the page was shown.
    ShowModelController.Instance.DestroyAllModel();
        base.SetPageDeactive();
    }
    #region RewardPage

    public void OnClick_GoToPage_Reward()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("Reward_Page", false);
    }
    #endregion


    #region LegionPage
    public void GotoLegionPage()
    {
        aniManager.ExecuteReversalAnimation();
        Invoke("InvokeLegionPage",WaitTime);
    }
    private void InvokeLegionPage()
    {
        // Passes false because the WaitTime delay already came from Invoke in GotoLegionPage.
        OpenPage("Legion_Page", false);
    }
    #endregion
    #region StoragePage
    public void GotoStoragePage()
    {
        aniManager.ExecuteReversalAnimation();
        Invoke("InvokeStoragePage", WaitTime);
    }
    private void InvokeStoragePage()
    {
        OpenPage("Storage_Page", false);
    }
    #endregion
    #region MissionPage
    public void GotoMissionPage()
    {
        aniManager.ExecuteReversalAnimation();
        Invoke("InvokeMissionPage", WaitTime);
    }
    private void InvokeMissionPage()
    {
        OpenPage("Mission_Page", false);
    }
    #endregion


    public void OnClick_GoToPage_Chat()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("Chat", true);
    }

    public void Onclick_GoToPage_Mail()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        aniManager.ExecuteReversalAnimation();
        // Passes true, so the switch waits WaitTime through WaitOpen while the animation plays.
        OpenPage("Mail_Page", true);
    }

    public void Onclick_GoToPage_Rank()
    {
         GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        aniManager.ExecuteReversalAnimation();
        OpenPage("Rank_Page", true);
    }

    public void Onclick_GoToPage_NewRecruitsPage()
    {
         GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        aniManager.ExecuteReversalAnimation();
        OpenPage("NewRecruitsTask_Page", true);
    }

	public void Onclick_GoToPage_FirstPay()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("FristPage", true);
	}

	public void Onclick_GoToPage_FundPage()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("FundPage", true);
	}

    public void Onclick_GoToPage_DownloadPage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        CommonToolPageManager.Instance.OpenToolPageWithName("DownloadPage", true);
    }
    public void Onclick_GoToPage_Friend()
    {
    }



    #region FriendPage
    public void GotoFriendPage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        aniManager.ExecuteReversalAnimation();
        OpenPage("Friend_Page", true);
    }
    #endregion


	#region MechaPage

	public void Onclick_GoToPage_Mech(int index)
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		// The int from the button is cast straight to the enum, so button values must match
		// MechaPageIndex.
		MechaPageController.Instance.mechaPageIndex = (MechaPageController.MechaPageIndex)index;
		AllPageManager.Instance.ChangePageWithButtonClick("Mecha_Page", false);
	}
	#endregion

    #region ShopPage
    public void GotoShopPage()
    {
        aniManager.ExecuteReversalAnimation();
        Invoke("InvokeShopPage", WaitTime);
    }

    private void InvokeShopPage()
    {
        OpenPage("Shop_Page", false);
    }
    #endregion

    #region SettingPage
    public void Onclick_GotoPageSetting()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        aniManager.ExecuteReversalAnimation();
        OpenPage("Setting_Page", true);
    }
    #endregion
    /// <summary>
    /// With IsWait the switch goes through WaitOpen after WaitTime; otherwise it happens at once.
    /// Name is stored in both cases.
    /// </summary>
    void OpenPage(string Name,bool IsWait=true)
    {
 
        name = Name;
        if (IsWait)
        {
            Invoke("WaitOpen", WaitTime);
        }
        else
        {
            AllPageManager.Instance.ChangePageWithButtonClick(Name, false);
        }
    }
    void WaitOpen()
    {
        AllPageManager.Instance.ChangePageWithButtonClick(name, false);
    }
		#region GameDown
	//GVE游戏点击放大
	public void Onclick_GoToPage_GVEGameDown()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		// Index 2 needs at least three entries; the activeSelf check keeps a second click from
		// starting another timer while the flash is still showing.
		if (ParticleItem.Count > 2)
		{
			if (!ParticleItem[2].activeSelf)
			{
				ParticleItem[2].gameObject.SetActive(true);
				// InvokeGVEPaticle hides the particle again after one second.
				Invoke("InvokeGVEPaticle", 1f);
			}
		}
	}

	public void SetGveDeActive()
	{
		aniManager.ExecuteReversalAnimation();
		Invoke("InvokeGVEGame", WaitTime);
	}
	private void InvokeGVEGame()
	{
		OpenPage("GVEGame_Page", false);
		// Hides particle 2 at the switch, whether or not its one-second timer is still pending.
		ParticleItem[2].gameObject.SetActive(false);
	}

	private void InvokeGVEPaticle()
	{
		ParticleItem[2].gameObject.SetActive(false);
	}
	//PVE游戏点击放大
	public void Onclick_PVEGameDown()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		if (ParticleItem.Count > 0)
		{
			if (!ParticleItem[0].activeSelf)
			{
				ParticleItem[0].gameObject.SetActive(true);
				Invoke("InvokePaticle", 1f);
			}
		}
	}

	public void SetPveDeActive()
	{
		aniManager.ExecuteReversalAnimation();
		Invoke("InvokePVEGame", WaitTime);
	}
	private void InvokePVEGame()
	{
		// Unlike the GVE, PK and CT switches, this one leaves particle 0 to its own one-second
		// timer.
		OpenPage("PVEGame_Page", false);
	}

	private void InvokePaticle()
	{
		ParticleItem[0].gameObject.SetActive(false);
	}
	//PK游戏点击放大
	public void Onclick_PKGameDown()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		if (ParticleItem.Count > 3)
		{
			if (!ParticleItem[3].activeSelf)
			{
				ParticleItem[3].gameObject.SetActive(true);
				Invoke("InvokePKPaticle", 1f);
			}
		}
	}
	public void SetPKDeActive()
	{
		aniManager.ExecuteReversalAnimation();
		Invoke("InvokePKGame", WaitTime);
	}

	private void InvokePKGame()
	{
		// The PK button opens the page named "PVPGame_Page".
		OpenPage("PVPGame_Page", false);
		ParticleItem[3].gameObject.SetActive(false);
	}

	private void InvokePKPaticle()
	{
		ParticleItem[3].gameObject.SetActive(false);
	}
	//CT游戏点击放大
	public void Onclick_CTGameDown()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		if (ParticleItem.Count > 1)
		{
			if (!ParticleItem[1].activeSelf)
			{
				ParticleItem[1].gameObject.SetActive(true);
				Invoke("InvokeCTPaticle", 1f);
			}
		}
	}

	public void SetCTDeActive()
	{
		aniManager.ExecuteReversalAnimation();
		Invoke("InvokeCTGame", WaitTime);
	}

	private void InvokeCTGame()
	{
		OpenPage("CTGame_Page", false);
		ParticleItem[1].gameObject.SetActive(false);
	}

	private void InvokeCTPaticle()
	{
		ParticleItem[1].gameObject.SetActive(false);
	}
	#endregion

	public void Onclick_StartGVE()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		// Starts the GVE match through GVEManagerBll; no page is switched here.
		GVEManagerBll.Instance.StartOpponent();
	}
}
