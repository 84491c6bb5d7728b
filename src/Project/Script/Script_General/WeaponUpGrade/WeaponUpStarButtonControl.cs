/*
 * Drives the star (quality) upgrade panel for the weapon whose id is in
 * UICommonPageData.Instance.OnfocusWeapon_Id. InitData refreshes the info items, the material cost
 * slots and usePlayerWeaponIdList, the weapons the business layer selects as material. The confirm
 * click registers a network response handler, checks that the required materials are held, and
 * asks PlayerWeaponBll to send the upgrade. The response handler removes itself, reloads the
 * parent upgrade page and records analytics. If the weapon is then at max level and cannot move up
 * another tier, it navigates back.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Scripts;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Bll.MF;
using MelvaLio.Model.MF;
using MelvaLio.Scripts.NetScript;

public class WeaponUpStarButtonControl : MonoBehaviour {

    /// <summary>
    /// Player weapon ids passed as sacrificed material in the upgrade request; rebuilt by
    /// GetColorLevelUpgradeCost and by the shared selection event.
    /// </summary>
    private List<long> usePlayerWeaponIdList = new List<long>();
    /// <summary>
    /// Extra material map passed to the upgrade call as is; emptied by ResumeData after each
    /// refresh or failed attempt.
    /// </summary>
    private Dictionary<int, int> usedExtendsMatDic = new Dictionary<int, int>();

    private PlayerWeaponModel currentWeaponProperty;

    /// <summary>
    /// Cost slot views set in the Unity inspector; slot i shows cost entry i, so the list is filled
    /// in order from index 0.
    /// </summary>
    public List<GoodColorLevelCost> Costlist = new List<GoodColorLevelCost>();

    private bool isPageActive = false;

    private WeaponDepthInfoItem weaponDepthInfoItem;

    private WeaponBasicInfoItem weaponBasicInfoItem;

    private WeaponDepthInfoItem WeaponMaxSliderControl;

    private WeaponAdvanceInfoItem weaponAdvanceInfoItem;
    
    private WeaponColorLevelUpgradeCostBll weaponStarLevelData;

    private List<WeaponColorLevelUpgradeCostModel> weaponColorLevelUpgradeCostList = new List<WeaponColorLevelUpgradeCostModel>();

    private WeaponUpGradeControl myWeaponUpGradeControl;

    public static ShowUplevelUI WillBeUpLevel;
                 
    public delegate void ShowUplevelUI();


    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means the static event keeps no reference to
    /// this component while it is disabled.
    /// </summary>
    private void OnEnable()
    {
        UICommonPageData.CurrentChoose_GoodListAction += OnCurrentChoose_GoodListAction;
    }

    private void OnDisable()
    {
        UICommonPageData.CurrentChoose_GoodListAction -= OnCurrentChoose_GoodListAction;
    }

    private void Start()
    {
        // The parent object must carry a WeaponUpGradeControl, as the success handler calls
        // InitData on it to reload the whole upgrade page.
        myWeaponUpGradeControl = transform.parent.GetComponent<WeaponUpGradeControl>();
    }

    public void InitData()
    {
        // Clears leftover extra materials before the focused weapon is read, so a previous
        // attempt's choices do not carry over.
        ResumeData();

        long onFocusWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;

        if (weaponAdvanceInfoItem)
        {
            weaponAdvanceInfoItem.InitData();
        }

        currentWeaponProperty = PlayerWeaponBll.GetPlayerWeaponInfo(onFocusWeaponId);

        if (weaponDepthInfoItem)
        {
            // If the weapon cannot move up a tier, the damage, power and level texts are hidden
            // and the money cost shows zero; otherwise the texts are shown again.
            var uiGainModel = PlayerWeaponBll.CheckCanUpgradePlayerWeaponColorLevel(onFocusWeaponId);
            if (!uiGainModel.IsSuccess)
            {
                if (weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Damage)
                {
                    weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(false);
                }
                if (weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Power)
                {
                    weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(false);
                }
                if (weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Level)
                {
                    weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Level.gameObject.SetActive(false);
                }
                if (weaponAdvanceInfoItem.uiWeaponAdvanceInfoItem.Text_MoneyCost)
                {
                    weaponAdvanceInfoItem.uiWeaponAdvanceInfoItem.Text_MoneyCost.text = "0";
                }
            }
            else
            {
                if (weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Damage)
                {
                    weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Damage.gameObject.SetActive(true);
                }
                if (weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Power)
                {
                    weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Power.gameObject.SetActive(true);
                }
                if (weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Level)
                {
                    weaponBasicInfoItem.uiWeaponBasicInfoItem.Text_Level.gameObject.SetActive(true);
                }
            }

            weaponDepthInfoItem.UpdateData(onFocusWeaponId);
        }

        if (WeaponMaxSliderControl)
        {
            WeaponMaxSliderControl.MaxPropSilder(currentWeaponProperty);
        }

        // Rebuilds the cost slots and replaces usePlayerWeaponIdList with the weapons chosen for
        // this upgrade.
        GetColorLevelUpgradeCost();

        //显示升星后图标
        if (weaponBasicInfoItem)
        {
            //限制，升到最大阶数的时不再显示下级图标
            if ((int)currentWeaponProperty.Quality + 1 < currentWeaponProperty.WeaonBaseInfo.ColorLevelLimit)
            {
                // Example: Quality 2 with ColorLevelLimit 5 gives 3 < 5, so the tier 3 look is
                // previewed; Quality 4 gives 5, which is not below 5, so nothing is previewed.
                weaponBasicInfoItem.UpdateDataToChooseStarLevel(currentWeaponProperty, (int)currentWeaponProperty.Quality + 1);
            }
        }
    }

    public void ResumeData()
    {
        if (weaponAdvanceInfoItem)
        {
            weaponAdvanceInfoItem.ResumeData();
        }

        // Only the extra material map is reset here; usePlayerWeaponIdList is rebuilt elsewhere.
        usedExtendsMatDic.Clear();
    }

    public void OnCurrentChoose_GoodListAction(List<UICommonPageData.ChooseGood> goodlist)
    {
        // Selection events are ignored unless isPageActive is true, so other pages' selections do
        // not alter this list.
        if (!isPageActive)
        {
            return;
        }

        // Replaces the whole list with the weapon entries of the selection; chosen goods of any
        // other type are dropped.
        usePlayerWeaponIdList.Clear();
        for (int i = 0; i < goodlist.Count; i++)
        {
            if (goodlist[i].Type == ChooseMode.Weapon)
            {
                usePlayerWeaponIdList.Add(goodlist[i].Goodid);
            }
        }
    }

    public void GetColorLevelUpgradeCost()
    {
        long onFocusWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        weaponColorLevelUpgradeCostList = PlayerWeaponBll.GetWeaponUpgradeColorLevelMatCost(onFocusWeaponId);

        // Every slot is hidden first, so slots left over from a weapon with more cost entries do
        // not stay visible.
        for (int i = 0; i < Costlist.Count; i++)
        {
            Costlist[i].gameObject.SetActive(false);
        }
        // A null or empty cost list leaves all slots hidden.
        if (weaponColorLevelUpgradeCostList != null && weaponColorLevelUpgradeCostList.Count != 0)
        {
            for (int i = 0; i < weaponColorLevelUpgradeCostList.Count; i++)
            {
                Costlist[i].gameObject.SetActive(true);
                Costlist[i].Init(weaponColorLevelUpgradeCostList[i]);
            }
        }

        //消耗枪械列表
        var useWeaponModelList = PlayerWeaponBll.GetWeaponColorLevelUpgradeMatWeaponList(onFocusWeaponId);
        usePlayerWeaponIdList.Clear();
        foreach (var model in useWeaponModelList)
        {
            usePlayerWeaponIdList.Add(model.PlayerWeaponId);
        }
    }

    public void OnClick_AdvanceWeaponStarConfirm()
    {
        // Registered before any check or request so the server's reply reaches
        // AdvanceWeaponQualityResult, which unregisters it.
        NetSupplement.RegisterHandler("OnWeaponUpgradeQualityResponse", AdvanceWeaponQualityResult);
        long onFocusWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        // Costs are fetched again at click time rather than reusing the list shown by InitData.
        weaponColorLevelUpgradeCostList = PlayerWeaponBll.GetWeaponUpgradeColorLevelMatCost(onFocusWeaponId);
        for (int i = 0; i < weaponColorLevelUpgradeCostList.Count; i++)
        {
            if (weaponColorLevelUpgradeCostList[i].MatType == (int)BllLocalData.MaterialType.Weapon)
            {
                List<PlayerWeaponModel> weaponModelList = PlayerWeaponBll.GetWeaponColorLevelUpgradeMatWeaponList(onFocusWeaponId);
                // Example: a cost of MatNum 2 weapons while only 1 is available shows the warning
                // with a shop shortcut and stops before any request.
                if (weaponModelList.Count < weaponColorLevelUpgradeCostList[i].MatNum)
                {
                    Dictionary<string, callback> actionDic = new Dictionary<string, callback>();
                    actionDic.Add("商城", delegate
                    {
                        AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page", false);
                        CommonToolPageManager.Instance.CloseCurrentPage("NewWeaponUpGrade");
                    });
                    UICommonPageData.CommonWarmmingActionList(actionDic, "所需枪械不足，可前往以下途径获取：");
                    return;
                }
            }
            else if (weaponColorLevelUpgradeCostList[i].MatType == (int)BllLocalData.MaterialType.Consume)
            {
                PlayerConsumeModel consumeModel = PlayerConsumeBll.GetPlayerConsumeModel(weaponColorLevelUpgradeCostList[i].MatId);
                // A held consumable that meets MatNum ends the check loop at once and goes on to
                // the request.
                if (consumeModel != null && consumeModel.Number >= weaponColorLevelUpgradeCostList[i].MatNum)
                {
                    break;
                }
                Dictionary<string, callback> actionDic = new Dictionary<string, callback>();
                actionDic.Add("商城", delegate
                {
                    UICommonPageData.shopPageID = 3;
                    AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page", false);
                    CommonToolPageManager.Instance.CloseCurrentPage("NewWeaponUpGrade");
                });
                UICommonPageData.CommonWarmmingActionList(actionDic, "消耗品数量不足，可前往以下途径获取：");
                NetSupplement.UnregisterHandler("OnWeaponUpgradeQualityResponse", AdvanceWeaponQualityResult);
                return;
            }
        }

        // Sends the upgrade with the current material weapon ids and extra map; a success result
        // here only means the request went out, and the outcome arrives through the registered
        // handler.
        ResultActionModel resultModel = PlayerWeaponBll.PlayerWeaponUpgradeStarLevel(onFocusWeaponId, usePlayerWeaponIdList, usedExtendsMatDic);
        if (!resultModel.IsSuccess)
        {
            NetSupplement.UnregisterHandler("OnWeaponUpgradeQualityResponse", AdvanceWeaponQualityResult);
            // The generic failure text is used when either the message is empty or the code is 0;
            // otherwise the server's message is shown.
            if (resultModel.ErrorMsg == string.Empty || resultModel.ErrorCode == 0)
            {
                ShowPageTip.GetInstance().ShowSimpleErrorTip("升星失败!");
            }
            else
            {
                ShowPageTip.GetInstance().ShowSimpleErrorTip(resultModel.ErrorMsg);
            }
            ResumeData();
        }
    }

    public void AdvanceWeaponQualityResult(object result)
    {
        NetSupplement.UnregisterHandler("OnWeaponUpgradeQualityResponse", AdvanceWeaponQualityResult);
        // The response payload is cast straight to bool, so any other payload type throws an
        // InvalidCastException here.
        bool success = (bool)result;
        if (success)
        {
            // The weapon is read again after the upgrade so analytics and the max checks see the
            // new level, star level and quality.
            PlayerWeaponModel playerWeapon = PlayerWeaponBll.GetPlayerWeaponInfo(UICommonPageData.Instance.OnfocusWeapon_Id);

            CommonToolPageManager.Instance.ThisUpgradeSuccessType = CommonToolPageManager.UpgradeSuccessType.WeaponAdvance;
            CommonToolPageManager.Instance.OpenToolPageWithName("AdvanceSuccessPage", true);

            // Local and shared selections are cleared before the parent reload, so the new tier
            // starts with no chosen materials.
            ResumeData();

            UICommonPageData.Instance.ClearChooseGoodList();

            myWeaponUpGradeControl.InitData();

            UICommonPageData.Instance.IsUpdateWeapon = true;
            Singleton<DataMonitorManager>.Instance.RecordWeaponUpdate(eWeaponOpType.StepUp, (int)playerWeapon.PlayerWeaponId, playerWeapon.WeaonBaseInfo.Name, playerWeapon.Level, (int)playerWeapon.StarLevel, (int)playerWeapon.Quality);

            // The level page's static hook runs only when something has assigned it.
            if (WeaponUpgradeLevelPageControl.WillbeUp != null)
            {
                WeaponUpgradeLevelPageControl.WillbeUp();
            }
            //升星后如果满级，跳转到前一个界面，要满足满级且不可继续升星
            bool weaponmaxlv = PlayerWeaponBll.CheckWeaponIsMaxlevel(playerWeapon.PlayerWeaponId);
            // Navigation back happens only when both hold: the weapon is at max level and no
            // further tier upgrade is allowed.
            bool weaponStarcangoon = PlayerWeaponBll.CheckCanUpgradePlayerWeaponColorLevel(playerWeapon.PlayerWeaponId).IsSuccess;
            if (weaponmaxlv && (!weaponStarcangoon))
            {
                AllPageManager.Instance.ChangePageWhitReturnButton();
            }
        }
    }
}
