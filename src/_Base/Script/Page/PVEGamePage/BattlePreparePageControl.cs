/*
 * Runs the pre-battle preparation page. Activation shows bag buttons for the player's bag count
 * and refreshes the weapon slots and prop counts. It then configures the page for the page it came
 * from: revive icon, mode number, confirm text and prop visibility. It marks the current bag and
 * registers a handler for entering PVC. Switching bags sends a request, and ActionReplaceWeaponBag
 * handles the answer. Going to the game checks the primary weapon, any story and resources, then
 * branches by main game mode. Request handlers are registered before the request is sent and
 * unregister themselves on their first call.
 */
using MelvaLio.Game.PVC;
using MelvaLio.Game.PVE;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;


public class BattlePreparePageControl : BasicPageControl
{
    /// <summary>
    /// Indexed by bag id; CheckIn shows only the mark at the index equal to the current bag id.
    /// </summary>
    public List<Image> BagCheck = new List<Image>();

    public GoodWeaponItem MainItem;
    public GoodWeaponItem AssetItem;
    public GameObject Button_SettingTeam;
    public Text TextSure;
    public PreparePropPageControl prepareProp;
    /// <summary>
    /// Player info cached on each activation. SwitchCurrentBag writes the chosen bag id into it
    /// before the server answers.
    /// </summary>
    PlayerGameDataInfoModel Message;

    public  GameObject ReviveB;
    public Text ReviveBNum;
    public Button Button3;
    public Button Button4;
    /// <summary>
    /// Read on activation, and then used by the return and go-to-game buttons.
    /// </summary>
    MainGameMode currentMainGameMode;

    /// <summary>
    /// UpdateBagNum and the weapon refresh run before BattleType, which also shows or hides the
    /// team button. The game mode is read only after the per-page switch.
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();
        UpdateBagNum();
        Message = PlayerGameDataInfoBll.GetPlayerInfo();
        Refresh();
        // The mode numbers set below are 4 for the PVP page, 3 for the GVE and create-team pages,
        // 1 for the choose-friend page and 2 for the CT page.
        switch (BattleType())
        {
            case "PVPGame_Page":
                // Any non-null second argument hides prop 4 in SetReLifeIcon.
                SetReLifeIcon(false, "关闭集火");
                UICommonPageData.Instance.CurrentGameMode = 4;
                this.TextSure.text = "确定";
                if (SystemControl.Instance.GetProp1)
                {
                    SystemControl.Instance.GetProp1.SetActive(false);
                }
              
                break;
            case "GVEGame_Page":
                SetReLifeIcon(true, "关闭集火");
                UICommonPageData.Instance.CurrentGameMode = 3;
                this.TextSure.text = "系统匹配";
                if (SystemControl.Instance.GetProp1)
                {
                    SystemControl.Instance.GetProp1.SetActive(true);
                }
               
                break;
            case "CreateTeamPage":
                SetReLifeIcon(true);
                UICommonPageData.Instance.CurrentGameMode = 3;
                this.TextSure.text = "确定";
                if (SystemControl.Instance.GetProp1)
                {
                    SystemControl.Instance.GetProp1.SetActive(true);
                }
              
                break;
            case "ChooseFriend_Page":
                SetReLifeIcon(false);
                UICommonPageData.Instance.CurrentGameMode = 1;
                this.TextSure.text = "出征";
                if (SystemControl.Instance.GetProp1)
                {
                    SystemControl.Instance.GetProp1.SetActive(true);
                }
                
                break;
            case "CTGame_Page":
                SetReLifeIcon(false);
                UICommonPageData.Instance.CurrentGameMode = 2;
                this.TextSure.text = "确定";
                if (SystemControl.Instance.GetProp1)
                {
                    SystemControl.Instance.GetProp1.SetActive(true);
                }
              
                break;
            // Never reached, because BattleType returns only one of the five names above.
            default:
                break;
        }
        currentMainGameMode = InGameDataSingleton.Instance.GameDataMan.CurrentGameMode;
        UICommonPageData.Instance.UpdateBag();
        CheckIn(Singleton<PlayerBagBll>.Instance.CurrentBagId);
        // Registered on every activation. HandlerEnterPVC unregisters itself when it is called.
        Singleton<PVCManager>.Instance.RegisterHandler(Singleton<PVCManager>.Instance.PlayInPVC, HandlerEnterPVC);
        this.prepareProp.UpdatePropCaseLiseData(currentMainGameMode);
    }
    /// <summary>
    /// Shows or hides the revive node and the revive prop item. For prop id 4, a non-null second
    /// argument hides it. Otherwise it is shown only when its islock is true; when islock is false,
    /// its state is left as it is.
    /// </summary>
    public void SetReLifeIcon(bool isActive, string foucsActive = null)
    {
        this.ReviveB.gameObject.SetActive(isActive);
        // The revive count is refreshed only when the node has just been made active.
        if (this.ReviveB.activeSelf)
        {
            this.prepareProp.UpdateReviveB();
        }
        if(this.prepareProp.PropItemDic.ContainsKey(UICommonPageData.Instance.ReviveBID))
        {
            this.prepareProp.PropItemDic[UICommonPageData.Instance.ReviveBID].gameObject.SetActive(isActive);
        }
       
        if (this.prepareProp.PropItemDic.ContainsKey(4))
        {
            if (foucsActive != null)
            {
                this.prepareProp.PropItemDic[4].gameObject.SetActive(false);
            }
            else if (prepareProp.PropItemDic[4].islock)
            {
                this.prepareProp.PropItemDic[4].gameObject.SetActive(true);
               
            }
        }
    }

    void Refresh()
    {
        RefreshWeapon();
    }

    /// <summary>
    /// A slot gets id 0 when no primary or secondary weapon is equipped.
    /// </summary>
    void RefreshWeapon()
    {
        //////////刷新主武器///////
        long mianWeaponId_main = 0;
        if (PlayerWeaponBll.GetLeaderPrimaryWeapon() != null)
             mianWeaponId_main = PlayerWeaponBll.GetLeaderPrimaryWeapon().PlayerWeaponId;
        //////////刷新支援武器///////
        long mianWeaponId_extra = 0;
        if(PlayerWeaponBll.GetLeaderSecondaryWeapon()!=null)
          mianWeaponId_extra = PlayerWeaponBll.GetLeaderSecondaryWeapon().PlayerWeaponId;

        MainItem.UpdateData(mianWeaponId_main);
        AssetItem.UpdateData(mianWeaponId_extra);
        // Looks up the child PreparePropPageControl instead of using the prepareProp field.
        base.gameObject.GetComponentInChildren<PreparePropPageControl>().RefreshProItemNum();
        base.gameObject.GetComponentInChildren<PreparePropPageControl>().RefreshProCase();
    }

    /// <summary>
    /// Maps ComeFromPage to one of five page names, and any unknown source becomes
    /// "ChooseFriend_Page". It also hides the team-setting button only for the PVP page, so every
    /// call has that side effect.
    /// </summary>
    public string BattleType()
    {
        
        if (ComeFromPage == "PVPGame_Page")
        {
            
            Button_SettingTeam.gameObject.SetActive(false);
            return (ComeFromPage);
        }
        if (ComeFromPage == "GVEGame_Page")
        {
           
            Button_SettingTeam.gameObject.SetActive(true);
            return ComeFromPage;
        }
        if (ComeFromPage=="CreateTeamPage")
        {
            Button_SettingTeam.gameObject.SetActive(true);            
            return ComeFromPage;
        }
        if (ComeFromPage == "CTGame_Page")
        {
            Button_SettingTeam.gameObject.SetActive(true);
            return ComeFromPage;
        }
        Button_SettingTeam.gameObject.SetActive(true);
        return ("ChooseFriend_Page");
    }

    public void OnClick_EquipmentWeaponMode(int mode)
    {
        // The int is cast straight to the enum without a range check.
        UICommonPageData.Instance.Current_EquipMode = (UICommonPageData.EquipMode)mode;
    }

    public void Onclick_Return()
    {
        // Leaving from CT first sets the PVC runtime status back to the battle map.
        if (currentMainGameMode == MainGameMode.CT)
        {
            PVCManager.Instance.ChangeRuntimeStatus(PVC_RUNTIME_STATUS.BATTLE_MAP);
        }
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    public void OnClick_GoUpGradeWeapon()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("WeaponUpgrade_Page");
    }

    public void OnClick_GoTeamPage()
    {
        AllPageManager.Instance.ChangePageWithButtonClick("Team_Page");
    }
    /// <summary>
    /// 前往选择宠物界面
    /// </summary>
    public void Onclick_GoChooseFriendsPage()
    {
        // Navigates to the page named by BattleType, which is the source page or
        // "ChooseFriend_Page".
        base.GetComponentInChildren<CreateParticleItem>().CreateUIParticle(PageObj.transform.gameObject, 0.5f, new Vector3(435, -540, 0));
        AllPageManager.Instance.ChangePageWithButtonClick(this.BattleType());
    }
    /// <summary>
    /// 系统匹配
    /// </summary>
    public void Onclick_GoChooseTeamPage()
    {
        base.GetComponentInChildren<CreateParticleItem>().CreateUIParticle(PageObj.transform.gameObject, 0.5f, new Vector3(435, -540, 0));
        // Only a PVP source goes back to the PVP page; every other source goes to the team page.
        if (ComeFromPage == "PVPGame_Page")
        {
            AllPageManager.Instance.ChangePageWithButtonClick("PVPGame_Page");
        }
        else {
            AllPageManager.Instance.ChangePageWithButtonClick("Team_Page");
        }
       
    }
    public void OnClick_ChangeWeapon(int BagId)
    {
        SwitchCurrentBag(BagId);
    }

    void SwitchCurrentBag(int id)
    {

        // A null or empty weapon list shows the "背包无武器" tip and sends no request.
        if (Singleton<PlayerBagBll>.Instance.GetWeaponList(id) == null)
        {
            CommonToolPageManager.Instance.Current_Tips = "背包无武器";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        if (Singleton<PlayerBagBll>.Instance.GetWeaponList(id).Count == 0)
        {
            CommonToolPageManager.Instance.Current_Tips = "背包无武器";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        Message.CurrentBagId = id;
        // Registered before the request so that the response is not missed.
        Singleton<PlayerBagBll>.Instance.RegisterHandler(Singleton<PlayerBagBll>.Instance.SwitchCurrentBagResponse, ActionReplaceWeaponBag);
        Singleton<PlayerBagBll>.Instance.RequestReplaceBag(id);
    }
 
    void UpdateBagNum()
    {
        PlayerGameDataInfoModel message = PlayerGameDataInfoBll.GetPlayerInfo();
        // A count of 3 shows only Button3, 4 shows both, and any other value hides both.
        switch(message.BagNumber)
        {
            case 3:
               Button3.gameObject.SetActive(true);
               Button4.gameObject.SetActive(false);
                break;
            case 4:
               Button3.gameObject.SetActive(true);
               Button4.gameObject.SetActive(true);
                break;
            default:
               Button3.gameObject.SetActive(false);
               Button4.gameObject.SetActive(false);
               break;
        }
    }

    void ActionReplaceWeaponBag(object Result)
    {
        // Unregisters first so that the handler runs once per request.
        Singleton<PlayerBagBll>.Instance.UnregisterHandler(Singleton<PlayerBagBll>.Instance.SwitchCurrentBagResponse, ActionReplaceWeaponBag);
        ResultActionModel message = Result as ResultActionModel;
        if (message.IsSuccess)
        {
            Refresh();
            // After success the weapons are redrawn and the mark moves to the bag id stored before
            // the request.
            CheckIn(Message.CurrentBagId);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(message.ErrorCode);
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            // On failure, the tip shows the localized error for the response's ErrorCode and the
            // page is deactivated.
            SetPageDeactive();
          
        }
    }

    public void CheckIn(int id)
    {
        // For example, id 2 with four marks shows index 2 and hides 0, 1 and 3. An id outside the
        // list hides every mark.
        for (int i = 0; i < BagCheck.Count; i++)
        {
            if (i == id)
            {
                BagCheck[i].gameObject.SetActive(true);
            }
            else
            {
                BagCheck[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 进战斗界面
    /// </summary>
    public void OnClick_GoToGame()
    {
        // Filled from the PVE check's ErrorMsg and shown as the tip when entry is refused.
        string errorCode = string.Empty;
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_GoToGame");
        // Checks run in order: primary weapon, pending story, props, then resources. A failed
        // check stops the click.
        if (PlayerWeaponBll.GetLeaderPrimaryWeapon() == null)
        {
            CommonToolPageManager.Instance.Current_Tips = "请佩戴主手武器！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        if (StoryManager.Instance.CheckStoryStartIsTrigger())
        {
            StoryManager.Instance.TriggerStory(OnClick_GoToGame);
            return;
        }
        List<int> propList = prepareProp.GetEquipmentPropList();
        PVCManager.Instance.CurrentLevel.Prop = propList;
        // Props are stored before the resource check, so they are set even when a download starts
        // instead of the game.
        Singleton<GamePropBll>.Instance.SetCarriedProp(currentMainGameMode, propList);
        bool isReady = MonoSingleton<GameResourcesSystem>.Instance.CheckGameResourcesIsReady();
        if (!isReady)
        {
            // Starts the download and returns, so the game starts only on a later click.
            MonoSingleton<GameResourcesSystem>.Instance.DownloadGameResources();
            return;
        }
        if (currentMainGameMode == MainGameMode.PVE)
        {
            PVELevelBasicData levelData = InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData;
            bool enable = false;
            // A null check result leaves entry disabled with an empty tip text.
            ResultActionModel isCanResult = Singleton<PVEManager>.Instance.CanEnterPVESection(levelData.Chapter, levelData.Section, levelData.IsSpecial, levelData.HardLevel);
            if (isCanResult != null)
            {
                enable = isCanResult.IsSuccess;
                errorCode = isCanResult.ErrorMsg;
            }
            if (enable)
            {
                Singleton<PVEManager>.Instance.RegisterHandler("OnEnterPVESectionTwoResponse" , Action_EnterPVESection);
                // If the send returns false, the handler is removed and a network tip is shown,
                // because no response will come.
                if (!Singleton<PVEManager>.Instance.EnterIntoPVESection(levelData.Chapter, levelData.Section, levelData.IsSpecial, levelData.HardLevel))
                {
                    Singleton<PVEManager>.Instance.UnregisterHandler("OnEnterPVESectionTwoResponse", Action_EnterPVESection);
                    CommonToolPageManager.Instance.Current_Tips = "网络异常！";
                    CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
                }
            }
            else
            {
                CommonToolPageManager.Instance.Current_Tips = errorCode;
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            }
        }
        else if (currentMainGameMode == MainGameMode.PVP)
        {
            // PVP returns to the previous page instead of starting a battle here.
            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
        else if (currentMainGameMode == MainGameMode.CT)
        {
            // Enters the challenge only when there is enough battery. Loading the scene is left to
            // HandlerEnterPVC.
            bool enoughBattery = PVCManager.Instance.CheckPVCSectionEnoughBattery();
			if (enoughBattery)
			{
				PVCManager.Instance.EnterChallenge(UICommonPageData.Instance.CTSectionId);
			}
        }
        else if (currentMainGameMode == MainGameMode.GVE)
        {
             // GVE from the create-team page returns; any other GVE source opens the
             // CheckEnimyPage tool page.
             if (this.BattleType() == "CreateTeamPage")
             {
                 AllPageManager.Instance.ChangePageWhitReturnButton();
             }
            else
            {
                CommonToolPageManager.Instance.OpenToolPageWithName("CheckEnimyPage", true);
            }
        }
    }

    void Action_EnterPVESection(object result)
    {
        Singleton<PVEManager>.Instance.UnregisterHandler("OnEnterPVESectionTwoResponse", Action_EnterPVESection);
        // Direct cast, so a result of another type throws InvalidCastException.
        ResultActionDataModel<Dictionary<int, List<Parameters>>> eventMessage = (ResultActionDataModel<Dictionary<int, List<Parameters>>>)result;
        if (eventMessage.IsSuccess)
        {
            Application.LoadLevel("InGame");
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "未知错误！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    public void HandlerEnterPVC(object data)
    {
        Singleton<PVCManager>.Instance.UnregisterHandler(Singleton<PVCManager>.Instance.PlayInPVC, HandlerEnterPVC);
        // The data must be a boxed bool. A false value unregisters the handler and does nothing
        // else.
        bool isSuccess = (bool)data;
        if (isSuccess)
        {
            Application.LoadLevel("InGame");
        }
    }
}
