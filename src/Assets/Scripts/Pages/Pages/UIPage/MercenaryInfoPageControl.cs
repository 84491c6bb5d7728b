/*
 * Shows the team member whose id is in UICommonPageData.OnfocusTeam_PlayerId: portrait, basic
 * info, parts, weapon and two upgrade indicators. SetPageActive runs InitData to fill every child
 * panel from the business-layer classes. Start must run first so that the child panel references
 * are found. The static IsUpdateTeamPart_Action event refreshes the parts panel, but only while
 * isPageActive is set. The button handlers reuse the employee loaded by InitData to open the
 * storage chooser, take the member out of its fight cell or open part upgrades.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;


public class MercenaryInfoPageControl : BasicPageControl
{
    /// <summary>
    /// Found in a parent in Start; OnClick_EmptyMercenary reactivates it so the team page rebuilds
    /// after a member is removed.
    /// </summary>
    private TeamPageControl teamPageControl;

	public Image Image_Icon;
    private MercenaryBasicInfoItem mercenaryInfoItem;
    private MercenaryDepthInfoItem mercenaryInfo;
    private PlayerPartsInfoItem playerPartsInfo;
    private PlayerWeaponInfoItem mercenaryWeaponInfoItem;
    private PlayerEmployeeModel employeeProperty;

    public GameObject Obj_CanUpgrade;
    public GameObject EquipmentCanUpgrade;

    /// <summary>
    /// Set and cleared by SetPageActive and SetPageDeactive, so hidden pages ignore the static
    /// refresh event.
    /// </summary>
    bool isPageActive;
    public EventTrigerListener MercenaryTrigerListener;

    #region 界面管理

    /// <summary>
    /// Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler count at one, even
    /// when the object is toggled repeatedly.
    /// </summary>
    private void OnEnable()
    {
        UICommonPageData.IsUpdateTeamPart_Action += UpdateTeamPart_Action;
    }
    private void OnDisable()
    {

        UICommonPageData.IsUpdateTeamPart_Action -= UpdateTeamPart_Action;
    }

    #endregion

    #region 界面初始化

    private void Start()
    {
        if (MercenaryTrigerListener)
        {
            // ModelActivating stays true only between press and release on the model area.
            MercenaryTrigerListener.OnDown = (() => UICommonPageData.ModelActivating = true);
            MercenaryTrigerListener.OnUp = (() => UICommonPageData.ModelActivating = false);
        }
        // Any of these lookups may return null, which is why every later use is guarded.
        mercenaryInfoItem = transform.GetComponentInChildren<MercenaryBasicInfoItem>();
        mercenaryInfo = transform.GetComponentInChildren<MercenaryDepthInfoItem>();
        mercenaryWeaponInfoItem = transform.GetComponentInChildren<PlayerWeaponInfoItem>();
        playerPartsInfo = transform.GetComponentInChildren<PlayerPartsInfoItem>();
        teamPageControl = transform.GetComponentInParent<TeamPageControl>();

        if (mercenaryInfo)
        {
            // Plain assignment replaces any earlier handler, so the last instance to run Start
            // owns this callback.
            UICommonPageData.IsUpdateMercenaryPart_Action = mercenaryInfo.UpdateDataToNow;
        }
    }

    #endregion

    #region 重写页面管理

    public override void SetPageActive()
    {
        // Data is filled before the page is flagged active, so an event arriving during the fill
        // is still ignored.
        InitData();
        isPageActive = true;
        UICommonPageData.Instance.ClearChooseGoodList();
        UICommonPageData.Instance.ClearTempChooseGoodList();
        base.SetPageActive();
    }


    public override void SetPageDeactive()
    {
        isPageActive = false;
        base.SetPageDeactive();
    }

    #endregion

    private void InitData()
    {
        long playerId = UICommonPageData.Instance.OnfocusTeam_PlayerId;

        // With no employee record the method returns early, and the panels keep whatever they
        // showed before.
        if (PlayerEmployeeBll.GetPlayerEmployeeInfo(playerId) == null)
        {
            return;
        }
        employeeProperty = PlayerEmployeeBll.GetPlayerEmployeeInfo(playerId);

        UICommonPageData.Instance.CurrentCompare_EmployeeId = playerId;
		if(Image_Icon != null){
		// The portrait sprite name is the employee's base image name with "_M" appended.
		Image_Icon.sprite =  UICommonUtils.LoadSprite(employeeProperty.EmployeeBaseProp.Image + "_M");
		}
        if (mercenaryInfoItem)
        {
            mercenaryInfoItem.UpdateData(playerId);
        }
        if (playerPartsInfo)
        {
            playerPartsInfo.InitData(PlayerPartsInfoItem.PartInfoType.Employee);
        }

        PlayerWeaponModel tempModel = PlayerWeaponBll.GetEmployeeUseWeapon(employeeProperty.playerEmployeeId);
        if (tempModel == null)
        {
            if (mercenaryWeaponInfoItem)
            {
                // A weapon id of 0 is passed when the employee has no weapon.
                mercenaryWeaponInfoItem.UpdateData(0, 0);
            }
        }
        else
        {
            if (mercenaryWeaponInfoItem)
            {
                mercenaryWeaponInfoItem.UpdateData(tempModel.PlayerWeaponId, 0);
            }
        }

        if (Obj_CanUpgrade)
        {
            ResultActionDataModel<OnKeyAddEmployeeExpCardResultModel> tempModel2 = PlayerEmployeeBll.OnKeyAddEmployeeExpCard(playerId);
            // The indicator follows only the IsSuccess flag of the result.
            Obj_CanUpgrade.SetActive(tempModel2.IsSuccess);
        }

        if (EquipmentCanUpgrade)
        {
            // Checks DefendTypeEnum values 1 through 5. The first success shows the indicator and
            // stops the loop; if all five fail, the indicator ends hidden.
            for (int i = 1; i < 6; i++)
            {
                if ((PlayerDefendBll.CheckCanUpgradeEmployeeDefend(playerId, (DefendTypeEnum)i).IsSuccess))
                {
                    EquipmentCanUpgrade.SetActive(true);
                    break;
                }
                else
                {
                    EquipmentCanUpgrade.SetActive(false);
                }
            }
        }
    }

    #region 控件响应方法
    public void OnClick_ChooseMercenary()
    {
        UICommonPageData.Instance.CurrentCompare_EmployeeId = UICommonPageData.Instance.OnfocusTeam_PlayerId;
        UICommonPageData.Instance.OnfocusStorageChoose_Type = UICommonPageData.StorageChooseType.Mercenary;

        AllPageManager.Instance.ChangePageWithButtonClick("StorageChoose_Page", false);
        // GameObject.Find only finds active objects, so this lookup runs after the page switch.
        GameObject.Find("StoragePageMercenaryControl").GetComponent<StoragePageMercenaryControl>().UpdateData();
    }

    public void OnClick_EmptyMercenary()
    {
        // Uses the employee loaded by InitData, with its long id narrowed to int for this call.
        ResultActionModel tempModel = PlayerEmployeeBll.EmployeeOutFightCell((int)employeeProperty.playerEmployeeId);
        if (tempModel.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "下阵成功！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            UICommonPageData.Instance.IsUpdateMercenary = true;
            teamPageControl.SetPageActive();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = tempModel.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    public void OnValueChange_Part(int i)
    {
        // i is the part index sent by the UI; the upgrade page reads it from the shared data.
        UICommonPageData.Instance.OnfocusPlayer_PartId = i;
        UICommonPageData.Instance.currentDefendPartType = UICommonPageData.DefendPartType.Employee;
        CommonToolPageManager.Instance.OpenToolPageWithName("PlayerPartUpgradePage", true);
    }
    #endregion

    public void UpdateTeamPart_Action(bool isupdate)
    {
        // Events raised while the page is hidden are dropped.
        if (!isPageActive)
        {
            return;
        }
        if (playerPartsInfo)
        {
            playerPartsInfo.InitData(PlayerPartsInfoItem.PartInfoType.Employee);
        }
    }
}
