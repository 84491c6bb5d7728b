/*
 * Drives the page where the player picks a storage weapon to equip, shown beside the weapon being
 * compared. SetPageActive fills the current-weapon panel from CurrentCompare_WeaponId, clears the
 * chosen panel and the focus marks on every entry of the weapon dictionary read from
 * StoragePageWeaponControl, and in mercenary mode shows only the type tab for the mercenary's
 * weapon type. While the page is active, the static CurrentChoose_WeaponIdAction event refreshes
 * the chosen panel and the equip options. The equip click sends the chosen id to the business call
 * picked by Current_EquipMode, then shows a tip. SetPageDeactive clears focus marks, re-shows
 * DeactiveObj and resets the equip mode to None.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvaLio.Model;
using MelvaLio.Bll;

public class StorageChooseWeaponPageControl : BasicPageControl
{
    public GameObject DeactiveObj;
    public WeaponBasicInfoItem NowWeapon;
    public WeaponBasicInfoItem ChooseWeapon;
    public GameObject OnChooseOptions;
    public GroupParent groupParent;
    /// <summary>
    /// Gates the choose-event handler and the wrong-type click, so they act only between
    /// SetPageActive and SetPageDeactive.
    /// </summary>
    private bool isPageActive = false;

    private StoragePageWeaponControl storagePageWeaponControl;
    public GameObject Obj_ChooseWeaponType;
    public GameObject[] Obj_ChooseWeaponTypeButton;

    /// <summary>
    /// Reread from storagePageWeaponControl.AllWeaponDic on every init and resume, so focus changes
    /// here go to the items that control holds.
    /// </summary>
    public Dictionary<long, GoodWeaponItem> WeaponDic = new Dictionary<long, GoodWeaponItem>();
    void OnEnable()
    {
        // Paired with the removal in OnDisable, so a disabled page receives no choose callbacks
        // from the static event.
        UICommonPageData.CurrentChoose_WeaponIdAction += OnCurrentChooseIdChange_Action;
    }

    void OnDisable()
    {
        UICommonPageData.CurrentChoose_WeaponIdAction -= OnCurrentChooseIdChange_Action;
    }

    void Start()
    {
        // Found by scene object name; InitData and ResumeData use this reference, so the page must
        // not be activated before Start has run.
        storagePageWeaponControl = GameObject.Find("StoragePageWeaponControl").GetComponent<StoragePageWeaponControl>();
    }
    public override void SetPageActive()
    {
        // InitData runs before the flag is set, so the reset to "nothing chosen" inside it happens
        // while the page still counts as inactive.
        InitData();
        isPageActive = true;
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        // The flag is cleared first so choose events that arrive during teardown are ignored.
        isPageActive = false;
        ResumeData();
        UICommonPageData.Instance.Current_EquipMode = UICommonPageData.EquipMode.None;
        base.SetPageDeactive();
    }

    void InitData()
    {
        long nowWeaponId = UICommonPageData.Instance.CurrentCompare_WeaponId;
        NowWeapon.UpdateData(nowWeaponId);

        // Zero means no weapon is chosen; the handler also treats id 0 as the case that hides the
        // equip options.
        UICommonPageData.Instance.CurrentChoose_WeaponId = 0;
        if (OnChooseOptions != null)
        {
            OnChooseOptions.SetActive(false);
        }
        // The panel is filled for id 0 and then its name is overwritten with placeholder text.
        ChooseWeapon.UpdateData(0);
        ChooseWeapon.uiWeaponBasicInfoItem.Text_Name.text = "未选择";

        WeaponDic = storagePageWeaponControl.AllWeaponDic;
        foreach (KeyValuePair<long, GoodWeaponItem> kp in WeaponDic)
        {
            kp.Value.UpdateOnFocusData(false);
        }

        if (DeactiveObj)
        {
            DeactiveObj.SetActive(false);
        }

        // Only in mercenary mode: the enum value of the focused employee's weapon type is used as
        // a tab index, e.g. value 2 calls ChangeToggle(2) and leaves only button 2 visible.
        if(UICommonPageData.Instance.Current_EquipMode == UICommonPageData.EquipMode.Merecenary)
        {
            long onfocusteam_id = UICommonPageData.Instance.OnfocusTeam_PlayerId;
            PlayerEmployeeModel m =  PlayerEmployeeBll.GetPlayerEmployeeInfo(onfocusteam_id);
            WeaponTypeEnum weaponType = m.EmployeeBaseProp.WeaponType;

            storagePageWeaponControl.ChangeToggle((int)weaponType);
            for(int ii = 0; ii < Obj_ChooseWeaponTypeButton.Length; ii ++)
            {
                if(ii == (int)weaponType && Obj_ChooseWeaponTypeButton[ii].gameObject != null)
                {
                    Obj_ChooseWeaponTypeButton[ii].gameObject.SetActive(true);
                }
                else
                {
                    Obj_ChooseWeaponTypeButton[ii].gameObject.SetActive(false);
                }
            }

			// groupParent is optional and is initialised with the same type index.
			if(groupParent != null)
			{
				groupParent.InitData((int)weaponType);
			}
        }
    }

    void ResumeData()
    {
        WeaponDic = storagePageWeaponControl.AllWeaponDic;
        foreach (KeyValuePair<long, GoodWeaponItem> kp in WeaponDic)
        {
            kp.Value.UpdateOnFocusData(false);
        }

        if (DeactiveObj)
        {
            DeactiveObj.SetActive(true);
        }
    }

    public void OnCurrentChooseIdChange_Action(long id)
    {
        // The click sound plays before the guards, so it is heard even when the page is inactive.
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        if (isPageActive == false)
        {
            return;
        }

        // Events for other storage choose types are ignored, so only weapon selections update this
        // panel.
        if (UICommonPageData.Instance.OnfocusStorageChoose_Type != UICommonPageData.StorageChooseType.Weapon)
        {
            return;
        }

        ChooseWeapon.UpdateData(id);
        if (OnChooseOptions != null)
        {
            if (id == 0)
            {
                OnChooseOptions.SetActive(false);
            }
            else
            {
                OnChooseOptions.SetActive(true);
            }
        }
    }

    public void OnClick_ChangeToComparePage()
    {
        // The compare page is opened first and its info mode is then set to 0 through its static
        // instance.
        CommonToolPageManager.Instance.OpenToolPageWithName("WeaponComparePage",true);
        WeaponComparePageControl._instance.OnValueChange_InfoMode(0);
    }

    public void OnClick_EquipChooseWeapon()
    {
        // The id comes from the shared CurrentChoose_WeaponId. If the mode matches no case, ram
        // stays the newly created model and its IsSuccess decides which tip is shown.
        long equip_weaponId = UICommonPageData.Instance.CurrentChoose_WeaponId;
        ResultActionModel ram = new ResultActionModel();
        switch (UICommonPageData.Instance.Current_EquipMode)
        {
            case UICommonPageData.EquipMode.Player_Main:
                ram = PlayerWeaponBll.ReplaceLeaderWeapon(equip_weaponId, WeaponOnHandTypeEnum.Primary);
                break;
            case UICommonPageData.EquipMode.Player_Second:
                ram = PlayerWeaponBll.ReplaceLeaderWeapon(equip_weaponId, WeaponOnHandTypeEnum.Secondary);
                break;
			case UICommonPageData.EquipMode.Bag_Main:
				// Both bag modes pass the current mode itself, so the bag call is what tells main
				// from second.
				ram = PlayerBagBll.Instance.SetBagWeapon(UICommonPageData.Instance.CurrentBagId, UICommonPageData.Instance.Current_EquipMode, equip_weaponId);
				break;
			case UICommonPageData.EquipMode.Bag_Second:
				ram = PlayerBagBll.Instance.SetBagWeapon(UICommonPageData.Instance.CurrentBagId, UICommonPageData.Instance.Current_EquipMode, equip_weaponId);
                break;
            case UICommonPageData.EquipMode.Merecenary:
                long playerid = UICommonPageData.Instance.OnfocusTeam_PlayerId;
                ram = PlayerWeaponBll.ReplaceEmployeeWeapon(playerid, equip_weaponId);
                break;
        }
        if (ram.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "武器装备成功!";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
            // On success the weapon-update flag is raised before returning to the previous page.
            UICommonPageData.Instance.IsUpdateWeapon = true;
            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = ram.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
        }
    }

    public void OnClick_ErrorWeaponType()
    {
        if(isPageActive == false)
        {
            return;
        }
        // Shown only while the page is active, as a tip about a weapon type that does not match.
        CommonToolPageManager.Instance.Current_Tips = "不能装备和所持武器类型不匹配的武器";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
    }

}
