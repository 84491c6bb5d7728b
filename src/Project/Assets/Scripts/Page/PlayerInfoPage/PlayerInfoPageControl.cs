/*
 * Drives the player information page: when shown, it fills the basic-info, part and weapon child
 * items from the logic classes, marks the current bag and reveals extra bag buttons by bag count.
 * While active it listens to the team-part update event, and the isPageActive flag turns late
 * events into no-ops. Bag switching is a request/response exchange: a handler is registered before
 * the request is sent, and the callback unregisters it and then refreshes the page and bag marks.
 * Weapon swapping and part selection hand off to the logic layer and to tool pages.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using UnityEngine.UI;

public class PlayerInfoPageControl : BasicPageControl
{
    /// <summary>
    /// Found once in Start; each may stay null if no such child exists, so every use below is
    /// guarded by a Unity null check.
    /// </summary>
    private PlayerBasicInfoItem playerInfoItem;
    private PlayerPartsInfoItem playerPartsInfo;
    private PlayerWeaponInfoItem playerWeaponInfoItem;
    public Image Image_CanUpgrade;
    public ModelRotateControl modelRotateControl;

    /// <summary>
    /// True only between activation (or a successful bag switch) and SetPageDeactive;
    /// UpdateTeamPart_Action returns early while it is false.
    /// </summary>
    private bool isPageActive = false;

    public EventTrigerListener PlayerTrigerListener;

    public Button GotoBagButton;
    /// <summary>
    /// Indexed by bag id: entry i is the highlight object shown when bag i is current.
    /// </summary>
    public List<GameObject> BagButtonCheckInList = new List<GameObject>();

    public GameObject Grow2;
    public Button Button3;
    public Button Button4;

    void Start()
    {
        playerInfoItem = transform.GetComponentInChildren<PlayerBasicInfoItem>();
        playerPartsInfo = transform.GetComponentInChildren<PlayerPartsInfoItem>();
        playerWeaponInfoItem = transform.GetComponentInChildren<PlayerWeaponInfoItem>();
    }

    /// <summary>
    /// Data is loaded before the flag is set and the event subscribed; the += here is matched by
    /// the -= in SetPageDeactive, so the two calls must stay paired.
    /// </summary>
    public override void SetPageActive()
    {
        InitData();
        isPageActive = true;
        UICommonPageData.IsUpdateTeamPart_Action += UpdateTeamPart_Action;
        BagLight();
        UpdateBagNum();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        isPageActive = false;
        UICommonPageData.IsUpdateTeamPart_Action -= UpdateTeamPart_Action;
        base.SetPageDeactive();
    }

    /// <summary>
    /// Refreshes every child item and is called again after weapon and bag switches, so each step
    /// must tolerate repeated calls.
    /// </summary>
    private void InitData()
    {
        if (playerInfoItem)
        {
            playerInfoItem.UpdateData();
        }
        if (playerPartsInfo)
        {
            playerPartsInfo.InitData(PlayerPartsInfoItem.PartInfoType.Player);

            // The upgrade badge follows the parts item's own CanUpGrade check after it has been
            // refreshed for the Player part type.
            if (Image_CanUpgrade)
            {
                if (playerPartsInfo.CanUpGrade())
                {
                    Image_CanUpgrade.gameObject.SetActive(true);
                }
                else
                {
                    Image_CanUpgrade.gameObject.SetActive(false);
                }
            }
        }
        if (playerWeaponInfoItem)
        {
            // 0 is passed for an empty hand, e.g. only a secondary weapon gives UpdateData(0,
            // secondaryId) and no weapons gives UpdateData(0, 0).
            if (PlayerWeaponBll.GetLeaderPrimaryWeapon() != null)
            {
                if (PlayerWeaponBll.GetLeaderSecondaryWeapon() != null)
                {
                    playerWeaponInfoItem.UpdateData(PlayerWeaponBll.GetLeaderPrimaryWeapon().PlayerWeaponId, PlayerWeaponBll.GetLeaderSecondaryWeapon().PlayerWeaponId);
                }
                else
                {
                    playerWeaponInfoItem.UpdateData(PlayerWeaponBll.GetLeaderPrimaryWeapon().PlayerWeaponId, 0);
                }               
            }
            else if (PlayerWeaponBll.GetLeaderSecondaryWeapon() != null)
            {
                playerWeaponInfoItem.UpdateData(0, PlayerWeaponBll.GetLeaderSecondaryWeapon().PlayerWeaponId);
            }
            else
            {
                playerWeaponInfoItem.UpdateData(0, 0);
            }  
        }

        if (GotoBagButton)
        {
            // Removing before adding keeps a single OnClick_GotoBag listener no matter how many
            // times InitData runs.
            GotoBagButton.onClick.RemoveListener(OnClick_GotoBag);
            GotoBagButton.onClick.AddListener(OnClick_GotoBag);
        }
    }

    public void OnClick_ChangeBag(int id)
    {
        SwitchCurrentBag(id);
    }

	/// <summary>
	/// Used after a successful bag switch to reload the page and re-enable event handling.
	/// </summary>
	private void ActiveInitData()
	{
		InitData();
		isPageActive = true;
	}
    /// <summary>
    /// BagNumber 3 shows Grow2 and Button3 and hides Button4; 4 shows all three; any other value
    /// leaves them unchanged.
    /// </summary>
    private void UpdateBagNum()
    {
        PlayerGameDataInfoModel playerinfo = PlayerGameDataInfoBll.GetPlayerInfo();
        switch (playerinfo.BagNumber)
        {
            case 3:
                {
                    if (Grow2)
                    {
                        Grow2.gameObject.SetActive(true);
                    }
                    if (Button3)
                    {
                        Button3.gameObject.SetActive(true);
                    }
                    if (Button4)
                    {
                        Button4.gameObject.SetActive(false);
                    }
                }
                break;
            case 4:
                {
                    if (Grow2)
                    {
                        Grow2.gameObject.SetActive(true);
                    }
                    if (Button3)
                    {
                        Button3.gameObject.SetActive(true);
                    }
                    if (Button4)
                    {
                        Button4.gameObject.SetActive(true);
                    }
                }
                break;
            default:
                {
                }
                break;
        }
    }
    /// <summary>
    /// Only the entry whose index equals CurrentBagId is shown, e.g. CurrentBagId 1 with three
    /// entries shows entry 1 only; an id outside the list hides all.
    /// </summary>
    public void BagLight()
    {
        PlayerGameDataInfoModel playerinfo = PlayerGameDataInfoBll.GetPlayerInfo();
        for (int i = 0; i < BagButtonCheckInList.Count; i++)
        {
            if (i == playerinfo.CurrentBagId)
            {
                BagButtonCheckInList[i].gameObject.SetActive(true);
            }
            else
            {
                BagButtonCheckInList[i].gameObject.SetActive(false);
            }
        }
    }
    public void OnClick_GotoBag()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("BagPage", false);
    }

    public void OnClick_SwitchLeaderHandleWeapon()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // On success the whole page is reloaded and the model viewer told about the weapon change;
        // on failure an error tip page opens instead.
        if (PlayerWeaponBll.SwitchLeaderPrimarySecondaryWeapon().IsSuccess)
        {
            if (playerWeaponInfoItem)
            {
                InitData();
            }

            modelRotateControl.OnChangeWeapon();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "切换主副手失败!";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
        }
    }

    public void OnValueChange_Part(int i)
    {
        // The id and part type are stored before opening the upgrade page so that page can read
        // which part to show.
        UICommonPageData.Instance.OnfocusPlayer_PartId = i;
        UICommonPageData.Instance.currentDefendPartType= UICommonPageData.DefendPartType.Player;
        CommonToolPageManager.Instance.OpenToolPageWithName("PlayerPartUpgradePage", true);

    }

    public void OnClick_Return()
    {
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    /// <summary>
    /// Only the parts item is refreshed; the basic and weapon items keep their current data.
    /// </summary>
    public void UpdateTeamPart_Action(bool isupdate)
    {
        if (!isPageActive)
        {
            return;
        }
        if (playerPartsInfo)
        {
            playerPartsInfo.InitData(PlayerPartsInfoItem.PartInfoType.Player);
        }
    }
    #region Bll
    /// <summary>
    /// Holds the requested bag id until the server response arrives, because the callback receives
    /// only the result object.
    /// </summary>
    int BagId;
    private void SwitchCurrentBag(int id)
    {
        // A null or empty weapon list stops the switch with a tip and sends no request.
        if (Singleton<PlayerBagBll>.Instance.GetWeaponList(id) == null)
        {
            CommonToolPageManager.Instance.Current_Tips = "背包无武器";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        else if (Singleton<PlayerBagBll>.Instance.GetWeaponList(id).Count == 0)
        {
            CommonToolPageManager.Instance.Current_Tips = "背包无武器";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
		}
		BagId = id;
        // Registering before the request ensures the response handler is in place;
        // ActionReplaceWeaponBag removes it again.
        Singleton<PlayerBagBll>.Instance.RegisterHandler(Singleton<PlayerBagBll>.Instance.SwitchCurrentBagResponse, ActionReplaceWeaponBag);

        Singleton<PlayerBagBll>.Instance.RequestReplaceBag(id);
    }

    private void ActionReplaceWeaponBag(object Result)
    {
        
        Singleton<PlayerBagBll>.Instance.UnregisterHandler(Singleton<PlayerBagBll>.Instance.SwitchCurrentBagResponse, ActionReplaceWeaponBag);
        ResultActionModel result = Result as ResultActionModel;
        if (result.IsSuccess)
        {
			ActiveInitData();

			// An id beyond the highlight list skips the highlight update, e.g. id 3 with three
			// entries.
			if (BagId>BagButtonCheckInList.Count-1)
			{
				return;
			}
            for (int i = 0; i < BagButtonCheckInList.Count; i++)
            {
                BagButtonCheckInList[i].gameObject.SetActive(false);
            }
            BagButtonCheckInList[BagId].gameObject.SetActive(true);

            Animator animator = null;
            if (ShowModelController.Instance != null && !animator)
            {
                animator = ShowModelController.Instance.GetAnimation;
            }

            PlayerWeaponModel Primary = PlayerWeaponBll.GetLeaderPrimaryWeapon();
        }
        else
        {
            // The failure code is turned into display text through LocalizationBll.
            CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(result.ErrorCode);
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    #endregion

}
