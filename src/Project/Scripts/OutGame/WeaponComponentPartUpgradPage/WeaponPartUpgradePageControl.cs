/*
 * Runs the page for upgrading one part of the focused weapon. When the page is activated, it reads
 * the weapon id and part id from UICommonPageData, loads that weapon's model, refreshes the info
 * widgets, and shows the cost and levels for the selected part. The single upgrade and the one-key
 * upgrade each register a network response handler and then send the request through
 * PlayerWeaponBll. When the response arrives, the handler plays particles, reloads the page and
 * records analytics. If the part can no longer be upgraded, it moves focus to the first part that
 * can. Part ids 0 to 5 map to scope, body, clip size, muzzle, bullet and stock, and every switch
 * here uses that same order.
 */
using MelvaLio.Bll;
using MelvaLio.Bll.MF;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Base.Utils;
using MelvaLio.Game.DataAnalytics;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Page controller that keeps the focused weapon model and selected part type as state shared
/// between button handlers and network response handlers.
/// </summary>
public class WeaponPartUpgradePageControl : BasicPageControl
{
    /// <summary>
    /// Inspector-assigned group of UI references; each member is null-checked before use, so any of
    /// them may be left unassigned.
    /// </summary>
    public WeaponPartUpgradePageControl.UIWeaponPartUpgradePageControl uiWeaponPartUpgradePageControl;
    /// <summary>
    /// Weapon model reloaded by InitData; its WeaponComponentDic must contain an entry for every
    /// part type that can be selected, since it is indexed without a check.
    /// </summary>
    PlayerWeaponModel currentWeaponProperty;
    /// <summary>
    /// Part type currently shown; the upgrade requests and their response handlers read it, so it
    /// must not change between a request and its response.
    /// </summary>
    WeaponComponentTypeEnum currentComponentType;
    /// <summary>
    /// Widget showing the weapon's current depth info; weaponAddDepthInfoItem below shows the
    /// preview for the selected part.
    /// </summary>
    WeaponDepthInfoItem weaponDepthInfoItem;
    WeaponDepthInfoItem weaponAddDepthInfoItem;
    WeaponPartsInfoItem weaponPartsInfoItem;
    /// <summary>
    /// Cost of the next level of the selected part, recomputed on every part change and shown in
    /// Text_Cost.
    /// </summary>
    int moneyCost;
    /// <summary>
    /// Gate for OnClick_ChangeWeaponComponentPartId: part changes are ignored while the page is
    /// inactive.
    /// </summary>
    bool isPageActive = false;
    /// <summary>
    /// Resource total for a one-key upgrade, computed when the request succeeds locally and
    /// reported in its response handler.
    /// </summary>
    int AllmoneyCost;
    /// <summary>
    /// Part level captured just before an upgrade request; the response handlers use it as the
    /// lower end of the level range whose materials are logged.
    /// </summary>
    int BeforeLevel;
    /// <summary>
    /// Per-part effect objects; all are hidden when the page opens and before each request, and the
    /// response handler turns on the matching one plus ParticleCommon.
    /// </summary>
    public GameObject ParticleGunscope;
    public GameObject ParticleGunbody;
    public GameObject ParticleClipsize;
    public GameObject ParticleMuzzle;
    public GameObject ParticleBullet;
    public GameObject ParticleGunstock;
    public GameObject ParticleCommon;
    UITogglePage uiToggleWeaponParts;

    /// <summary>
    /// Resolves the widget references. Both named children must exist under this transform, because
    /// GetComponent is called on the result of FindChild without a check.
    /// </summary>
    public override void OnLoad()
    {
        weaponDepthInfoItem = this.transform.FindChild("CurrentWeaponDepthInfo").GetComponent<WeaponDepthInfoItem>();
        weaponAddDepthInfoItem = this.transform.FindChild("AddWeaponDepthInfo").GetComponent<WeaponDepthInfoItem>();
        weaponPartsInfoItem = this.transform.GetComponentInChildren<WeaponPartsInfoItem>();
        uiToggleWeaponParts = this.transform.GetComponent<UITogglePage>();
        base.OnLoad();
    }

    void Start()
    {
        // OnLoad only runs here when Loaded is false, so the lookups are not repeated once the
        // page has been marked loaded.
        if (!this.Loaded) {
            this.OnLoad();
        }
    }

    public override void SetPageActive()
    {
        // This flag must be set before InitData, whose last step calls
        // OnClick_ChangeWeaponComponentPartId; that method returns early while the flag is false.
        isPageActive = true;

        // Each effect is checked with Unity's object truth test, which is false for an unassigned
        // or destroyed GameObject.
        if (ParticleGunstock)
            ParticleGunstock.SetActive(false);

        if (ParticleGunbody)
            ParticleGunbody.SetActive(false);

        if (ParticleGunscope)
            ParticleGunscope.SetActive(false);

        if (ParticleMuzzle)
            ParticleMuzzle.SetActive(false);

        if (ParticleClipsize)
            ParticleClipsize.SetActive(false);

        if (ParticleBullet)
            ParticleBullet.SetActive(false);

        if (ParticleCommon)
            ParticleCommon.SetActive(false);

        InitData();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        // Clearing the flag makes later part toggles on this hidden page no-ops; the manager's
        // current page name is cleared as well.
        isPageActive = false;
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        base.SetPageDeactive();
    }

    /// <summary>
    /// Rebuilds all displayed data from the focus stored in UICommonPageData. It runs on page
    /// activation and again after each successful upgrade response, so it always rereads the weapon
    /// model from PlayerWeaponBll.
    /// </summary>
    void InitData()
    {
        int currentPartId = UICommonPageData.Instance.OnfocusWeapon_PartId;
        // Syncs the part toggle group to the stored part id before the data is shown.
        uiToggleWeaponParts.InitFocusToggle(currentPartId);

        // A part id outside 0 to 5 matches no case and leaves the previous component type in
        // place.
        switch(currentPartId)
        {
            case 0:
                currentComponentType = WeaponComponentTypeEnum.GUNSCOPE;
                break;
            case 1:
                currentComponentType = WeaponComponentTypeEnum.GUNBODY;
                break;
            case 2:
                currentComponentType = WeaponComponentTypeEnum.CLIPSIZE;
                break;
            case 3:
                currentComponentType = WeaponComponentTypeEnum.MUZZLE;
                break;
            case 4:
                currentComponentType = WeaponComponentTypeEnum.BULLET;
                break;
            case 5:
                currentComponentType = WeaponComponentTypeEnum.GUNSTOCK;
                break;
        }

        long playerWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        // The model is refetched here rather than kept, so levels changed by an upgrade show up in
        // the refresh.
        currentWeaponProperty = PlayerWeaponBll.GetPlayerWeaponInfo(playerWeaponId);
        if (weaponDepthInfoItem)
        {
            weaponDepthInfoItem.UpdateData(UICommonPageData.Instance.OnfocusWeapon_Id);
        }

        if (weaponPartsInfoItem)
        {
            weaponPartsInfoItem.UpdateData(UICommonPageData.Instance.OnfocusWeapon_Id);
        }

        // Reuses the part-change handler to fill the preview, cost and level texts for the focused
        // part.
        OnClick_ChangeWeaponComponentPartId(currentPartId);
    }

    /// <summary>
    /// Selects a part by id, stores it as the new focus, and fills the preview widget, cost text,
    /// icon and level texts. Nothing happens if no weapon model is loaded or the page is inactive.
    /// </summary>
    public void OnClick_ChangeWeaponComponentPartId(int partid)
    {
        if (currentWeaponProperty == null || !isPageActive)
            return;

        // Reset first, so an id outside 0 to 5 shows a cost of 0.
        moneyCost = 0;
        // Storing the id lets a later InitData, such as after an upgrade response, return to this
        // part.
        UICommonPageData.Instance.OnfocusWeapon_PartId = partid;
        switch (partid)
        {
            case 0:
                currentComponentType = WeaponComponentTypeEnum.GUNSCOPE;
                // The two branches differ in one way: when the part cannot be upgraded, the
                // preview is filled and then hidden with DontShowDate. In both branches, moneyCost
                // is the next level's cost.
                if (PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, WeaponComponentTypeEnum.GUNSCOPE).IsSuccess)
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.GUNSCOPE);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.GUNSCOPE, false);
                }
                else
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.GUNSCOPE);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.GUNSCOPE, true);
                    weaponAddDepthInfoItem.DontShowDate();
                }
                break;
            case 1:
                currentComponentType = WeaponComponentTypeEnum.GUNBODY;
                if (PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, WeaponComponentTypeEnum.GUNBODY).IsSuccess)
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.GUNBODY);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.GUNBODY, false);
                }
                else
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.GUNBODY);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.GUNBODY, true);
                    weaponAddDepthInfoItem.DontShowDate();
                }
                break;
            case 2:
                currentComponentType = WeaponComponentTypeEnum.CLIPSIZE;
                if (PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, WeaponComponentTypeEnum.CLIPSIZE).IsSuccess)
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.CLIPSIZE);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.CLIPSIZE, false);
                }
                else
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.CLIPSIZE);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.CLIPSIZE, true);
                    weaponAddDepthInfoItem.DontShowDate();
                }
                break;
            case 3:
                currentComponentType =WeaponComponentTypeEnum.MUZZLE;
                if (PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, WeaponComponentTypeEnum.MUZZLE).IsSuccess)
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.MUZZLE);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.MUZZLE, false);
                }
                else
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.MUZZLE);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.MUZZLE, true);
                    weaponAddDepthInfoItem.DontShowDate();
                }
                break;
            case 4:
                currentComponentType = WeaponComponentTypeEnum.BULLET;
                if (PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, WeaponComponentTypeEnum.BULLET).IsSuccess)
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.BULLET);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.BULLET, false);
                }
                else
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.BULLET);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.BULLET, true);
                    weaponAddDepthInfoItem.DontShowDate();
                }
                break;
            case 5:
                currentComponentType = WeaponComponentTypeEnum.GUNSTOCK;
                if (PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, WeaponComponentTypeEnum.GUNSTOCK).IsSuccess)
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.GUNSTOCK);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.GUNSTOCK, false);
                }
                else
                {
                    weaponAddDepthInfoItem.UpdateDataToChooseComponentLevel(currentWeaponProperty, WeaponComponentTypeEnum.GUNSTOCK);
                    moneyCost = GetCompnentUprgLevel(WeaponComponentTypeEnum.GUNSTOCK, true);
                    weaponAddDepthInfoItem.DontShowDate();
                }
                break;
        }
       
        // The texts below read the level from WeaponComponentDic. For a part at level 4, they show
        // "Lv.4", "4" and, when it can still be upgraded, "5".
        if (uiWeaponPartUpgradePageControl.Text_Cost)
        {
            uiWeaponPartUpgradePageControl.Text_Cost.text = moneyCost.ToString(); ;
        }

        if (uiWeaponPartUpgradePageControl.Image_Big_Icon)
        {
            // The big icon sprite depends on both the weapon type and the selected part type.
            uiWeaponPartUpgradePageControl.Image_Big_Icon.sprite = UICommonUtils.LoadWeaponPartSprite(currentWeaponProperty.WeaonBaseInfo.WeaponType, currentComponentType);
        }

        if (uiWeaponPartUpgradePageControl.Text_Big_Icon_Level)
        {
            uiWeaponPartUpgradePageControl.Text_Big_Icon_Level.text = "Lv." + currentWeaponProperty.WeaponComponentDic[currentComponentType].Level;
        }

        if (uiWeaponPartUpgradePageControl.Text_Part_Level)
        {
            uiWeaponPartUpgradePageControl.Text_Part_Level.text = currentWeaponProperty.WeaponComponentDic[currentComponentType].Level.ToString();
        }

        if (uiWeaponPartUpgradePageControl.Text_Part_Add_Level)
        {
            // The next-level text is hidden rather than cleared when the upgrade check fails, for
            // example at the level cap.
            if(PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, currentComponentType).IsSuccess)
            {
                uiWeaponPartUpgradePageControl.Text_Part_Add_Level.gameObject.SetActive(true);
                uiWeaponPartUpgradePageControl.Text_Part_Add_Level.text = (currentWeaponProperty.WeaponComponentDic[currentComponentType].Level + 1).ToString();
            }
            else
            {
                uiWeaponPartUpgradePageControl.Text_Part_Add_Level.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the resource amount for raising the part one level above its current level in
    /// currentWeaponProperty. For a part at level 3, it asks for the level 4 cost. The flag
    /// argument does not enter the calculation.
    /// </summary>
    int GetCompnentUprgLevel(WeaponComponentTypeEnum typeEnum, bool isCurrentLevel)
    {
        // The weapon id comes from the stored focus rather than from currentWeaponProperty; both
        // come from the same UICommonPageData value set in InitData.
        long playerWeaponId = UICommonPageData.Instance.OnfocusWeapon_Id;
        int Level = currentWeaponProperty.WeaponComponentDic[typeEnum].Level + 1;
        int moneyMat = PlayerWeaponBll.GetUpgradeWeaponComponentResourceCost(playerWeaponId, typeEnum, Level).ResourceNum;
        return moneyMat;
    }

    /// <summary>
    /// Sums the per-level costs from the level after the current one up to and including the given
    /// level. With the part at 3 and level 5, it adds the costs of levels 4 and 5. When the given
    /// level is at or below the current one, the loop does not run and the result is 0.
    /// </summary>
    int GetCompentCanUpgradeCost(WeaponComponentTypeEnum typeEnum, int level)
    {
        int UpGradecost = 0;
        for (int i = currentWeaponProperty.WeaponComponentDic[typeEnum].Level + 1; i <= level; i++)
        {
            UpGradecost += PlayerWeaponBll.GetUpgradeWeaponComponentResourceCost(currentWeaponProperty.PlayerWeaponId, typeEnum, i).ResourceNum;
        }
        return UpGradecost;
    }

    /// <summary>
    /// Walks upward from the given level and returns the highest level the player could reach. A
    /// level counts as reachable when its resource cost is covered, it does not exceed the weapon's
    /// own level, and every listed material is held. Each level is checked on its own, not against
    /// a running total.
    /// </summary>
    int WeaponCompentCanUpgradeLevel(WeaponComponentTypeEnum typeEnum,int Level)
    {
        PlayerWeaponComponentLevelModel currentWeaponComponent = currentWeaponProperty.WeaponComponentDic[typeEnum];
        bool isShowValidDepth = true;
        int canUpgradeLevel = Level;
        while (isShowValidDepth)
        {

            // The level is raised before it is checked, so the result is one below the first level
            // that fails. With Level 3, a pass at 4 and a failure at 5, it returns 4.
            canUpgradeLevel += 1;
            WeaponComUpgradeCostResourceModel componentResourceCost = WeaponComUpgradeCostResourceBll.Instance
                .GetWeaponComUpgradeCostResourceModel(canUpgradeLevel, typeEnum, currentWeaponProperty.WeaonBaseInfo.StarLevel);

            ResultActionModel resourceIsEnough = PlayerResourceBll.CheckPlayerResourceIsEnough(componentResourceCost.ResourceId, componentResourceCost.ResourceNum);

            bool hasCompentMat = true;
            bool isLimitLevel = false;
            // A part cannot exceed the weapon's level: with the weapon at level 6, any candidate
            // above 6 ends the walk.
            if (currentWeaponProperty.Level < canUpgradeLevel)
            {
                isLimitLevel = true;
            }
            Dictionary<int, int> upgradeNeeds = WeaponComponentUpgradeCostBll.Instance.
                    GetUpgradeComponetNeeMaterialsMap(currentWeaponComponent.WeaponComponentType, canUpgradeLevel,
                        currentWeaponProperty.WeaonBaseInfo.WeaponType, currentWeaponProperty.WeaonBaseInfo.StarLevel);
            // A missing or empty material table for a level ends the walk at once, so the result
            // is the previous level. When that happens at the first step, the given Level is
            // returned unchanged.
            if (upgradeNeeds == null || upgradeNeeds.Count == 0)
            {
                hasCompentMat = false;
                break;
            }
            // Every material is checked, and one shortfall is enough to fail the level.
            foreach (var item in upgradeNeeds.Keys)
            {
                ResultActionModel compentMatIsEnough = PlayerWeaponComponentMatBll.CheckPlayerWeaponComponentMatIsEnough(item, upgradeNeeds[item]);
                if (!compentMatIsEnough.IsSuccess)
                {
                    hasCompentMat = false;
                }
            }
            isShowValidDepth = resourceIsEnough.IsSuccess && !isLimitLevel && hasCompentMat;
        }
        return canUpgradeLevel - 1;
    }
    /// <summary>
    /// Refreshes the NewWeaponUpGrade page's data before closing this page, so the weapon page
    /// reflects any part upgrades made here.
    /// </summary>
    public void OnClick_CloseItself()
    {
        WeaponUpGradeControl weaponUpGradeControl= CommonToolPageManager.Instance.GetControl("NewWeaponUpGrade") as WeaponUpGradeControl;
        weaponUpGradeControl.InitData();
        CommonToolPageManager.Instance.CloseCurrentPage("WeaponPartUpgradePage");
    }

    void Test(object oldData, DataMonitor nowData, string reson)
    {

    }


    /// <summary>
    /// Starts a single-level upgrade of the selected part. The handler is registered before the
    /// request goes out, so it is in place whenever the response arrives.
    /// </summary>
    public void OnClick_UpgradeWeaponComponent()
    {
        // Kept for the response handler, which logs the materials between this level and the new
        // level.
        BeforeLevel= currentWeaponProperty.WeaponComponentDic[currentComponentType].Level;
        NetSupplement.RegisterHandler("OnWeaponComponentUpgradeResponse", Aciton_WeaponPartResult);
        ResultActionDataModel<UpgradeResultModel> resultActionDataModel = PlayerWeaponBll
            .UpgradeWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, currentComponentType);

        // On a local failure, the error is shown and the handler is removed, so it does not stay
        // attached for a later response.
        if (!resultActionDataModel.IsSuccess)
        {
            ShowPageTip.GetInstance().ShowSimpleErrorTip(resultActionDataModel.ErrorMsg);
            NetSupplement.UnregisterHandler("OnWeaponComponentUpgradeResponse", Aciton_WeaponPartResult);
            return;
        }
        else
        {
            // Effects are hidden while the request is pending, so that only those turned on by the
            // response handler are visible afterwards.
            if (ParticleGunstock)
                ParticleGunstock.SetActive(false);

            if (ParticleGunbody)
                ParticleGunbody.SetActive(false);

            if (ParticleGunscope)
                ParticleGunscope.SetActive(false);

            if (ParticleMuzzle)
                ParticleMuzzle.SetActive(false);

            if (ParticleClipsize)
                ParticleClipsize.SetActive(false);

            if (ParticleBullet)
                ParticleBullet.SetActive(false);

            if (ParticleCommon)
                ParticleCommon.SetActive(false);
        }
    }

    /// <summary>
    /// Starts a one-key upgrade of the selected part; it follows the same register, request and
    /// failure steps as the single upgrade.
    /// </summary>
    public void OnClick_UpgradeWeaponComponent_All()
    {
        BeforeLevel = currentWeaponProperty.WeaponComponentDic[currentComponentType].Level;
        NetSupplement.RegisterHandler("OnPlayerWeaponComponentOneKeyResponse", Action_WeaponPartOneKeysUpResult);
        ResultActionDataModel<UpgradeResultModel> resultActionDataModel = PlayerWeaponBll
            .OneKeyUpgradeWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, currentComponentType);

        if (!resultActionDataModel.IsSuccess)
        {
            ShowPageTip.GetInstance().ShowSimpleErrorTip(resultActionDataModel.ErrorMsg);
            NetSupplement.UnregisterHandler("OnPlayerWeaponComponentOneKeyResponse", Action_WeaponPartOneKeysUpResult);
            return;
        }
        else
        {
            // After local success, the total resource for the range from BeforeLevel up to the
            // highest reachable level is computed and stored in AllmoneyCost for the response
            // handler.
            WeaponComUpgradeCostResourceModel model = WeaponComUpgradeCostResourceBll.Instance.GetWeaponComUpgradeAllCostResourceModel(BeforeLevel,
                WeaponCompentCanUpgradeLevel(currentComponentType,BeforeLevel), currentComponentType, currentWeaponProperty.WeaonBaseInfo.StarLevel);
            AllmoneyCost = model.ResourceNum;

            if (ParticleGunstock)
                ParticleGunstock.SetActive(false);

            if (ParticleGunbody)
                ParticleGunbody.SetActive(false);

            if (ParticleGunscope)
                ParticleGunscope.SetActive(false);

            if (ParticleMuzzle)
                ParticleMuzzle.SetActive(false);

            if (ParticleClipsize)
                ParticleClipsize.SetActive(false);

            if (ParticleBullet)
                ParticleBullet.SetActive(false);

            if (ParticleCommon)
                ParticleCommon.SetActive(false);
        }
    }

    /// <summary>
    /// Handles the single-upgrade response. The handler removes itself first, so it runs once per
    /// request. The result object must be a boxed bool, or the cast throws.
    /// </summary>
    void Aciton_WeaponPartResult(object result)
    {
        NetSupplement.UnregisterHandler("OnWeaponComponentUpgradeResponse", Aciton_WeaponPartResult);

        bool isSuccss = (bool)result;
        if (isSuccss)
        {
            switch(currentComponentType)
            {
                case WeaponComponentTypeEnum.GUNSTOCK:
                    if (ParticleGunstock)
                        ParticleGunstock.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.GUNBODY:
                    if (ParticleGunbody)
                        ParticleGunbody.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.GUNSCOPE:
                    if (ParticleGunscope)
                        ParticleGunscope.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.MUZZLE:
                    if (ParticleMuzzle)
                        ParticleMuzzle.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.CLIPSIZE:
                    if (ParticleClipsize)
                        ParticleClipsize.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.BULLET:
                    if (ParticleBullet)
                        ParticleBullet.SetActive(true);
                    break;

            }

            if (ParticleCommon)
                ParticleCommon.SetActive(true);

            // Notifies any subscriber that a weapon part changed before this page reloads its own
            // data.
            if (UICommonPageData.IsUpdateWeaponPart_Action != null)
            {
                UICommonPageData.IsUpdateWeaponPart_Action();
            }
            //更新当前数据
            InitData();

            // InitData has already run, so these records use the refreshed model and the moneyCost
            // it recomputed. The reason string is set just before the two increments and reset
            // right after them.
            Singleton<DataMonitorManager>.Instance.Reson = string.Format("pve.weaponPartUpgrade.{0}.{1}", currentWeaponProperty, currentComponentType);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.weaponPartUpgrade.num", 1);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.weaponPartUpgrade.cost", moneyCost);
            Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
            // The level range runs from BeforeLevel to the refreshed level, so the logged
            // materials cover exactly the levels gained by this upgrade.
            Dictionary<int, int> nextWeaponLevel = WeaponComponentUpgradeCostBll.Instance.
                    GetUpgradeComponetNeeAllMaterialsMap(currentComponentType, BeforeLevel, currentWeaponProperty.WeaponComponentDic[currentComponentType].Level,
                        currentWeaponProperty.WeaonBaseInfo.WeaponType, currentWeaponProperty.WeaonBaseInfo.StarLevel);
            foreach (var item in nextWeaponLevel.Keys)
            {
                WeaponComponentMatModel model = WeaponComponentMatBll.Instance.GetWeaponComponentInfo(item);
                // Material ids are turned into names through WeaponComponentMatBll, and each
                // material is logged with its quantity.
                Singleton<DataMonitorManager>.Instance.RecordConsume(model.Name, nextWeaponLevel[item], "武器部件升级");
            }
            Singleton<DataMonitorManager>.Instance.RecordWeaponProdUpdatePurchase(currentWeaponProperty.WeaponComponentDic[currentComponentType]
                    .WeaponComponentBaseInfo.Name,moneyCost);
            // Focus only moves when the part just upgraded can go no further.
            if (!PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, currentComponentType).IsSuccess)
            {
                //自动切换到下一个可升级的部件
                int index = 0;
                // The loop runs i from 1 to 6 in the same part order as the part ids, so the part
                // id is i minus 1. If the scope cannot be upgraded but the body can, index becomes
                // 2 and part id 1 is selected.
                for (int i = 1; i <= 6; i++)
                {
                    WeaponComponentTypeEnum type = currentComponentType;
                    switch (i)
                    {
                        case 1:
                            type=WeaponComponentTypeEnum.GUNSCOPE;
                            break;
                        case 2:
                            type = WeaponComponentTypeEnum.GUNBODY;
                            break;
                        case 3:
                            type = WeaponComponentTypeEnum.CLIPSIZE;
                            break;
                        case 4:
                            type = WeaponComponentTypeEnum.MUZZLE;
                            break;
                        case 5:
                            type = WeaponComponentTypeEnum.BULLET;
                            break;
                        case 6:
                            type = WeaponComponentTypeEnum.GUNSTOCK;
                            break;
                    }
                    bool isSuccessShow = PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, type).IsSuccess;
                    if (isSuccessShow)
                    {
                        index = i;
                        break;
                    }
                }

                // When no part can be upgraded, index stays 0 and focus remains on the current
                // part.
                if (index != 0)
                {
                    // The view is switched first and the toggle is synced afterwards; both use the
                    // same part id.
                    OnClick_ChangeWeaponComponentPartId(index - 1);
                    uiToggleWeaponParts.InitFocusToggle(index - 1);
                }
            }
        }
        else
        {
            // A false result shows the system error instead of updating the page.
            SuspendControl.Instance.SystemError();
        }
    }

    /// <summary>
    /// Handles the one-key upgrade response the same way as the single upgrade, but it logs the
    /// equipment level change and AllmoneyCost as the purchase amount. It also searches for the
    /// next upgradable part even when the current part could still be upgraded.
    /// </summary>
    void Action_WeaponPartOneKeysUpResult(object result)
    {
        NetSupplement.UnregisterHandler("OnPlayerWeaponComponentOneKeyResponse", Action_WeaponPartOneKeysUpResult);

        bool isSuccss = (bool)result;
        if (isSuccss)
        {
            switch (currentComponentType)
            {
                case WeaponComponentTypeEnum.GUNSTOCK:
                    if (ParticleGunstock)
                        ParticleGunstock.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.GUNBODY:
                    if (ParticleGunbody)
                        ParticleGunbody.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.GUNSCOPE:
                    if (ParticleGunscope)
                        ParticleGunscope.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.MUZZLE:
                    if (ParticleMuzzle)
                        ParticleMuzzle.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.CLIPSIZE:
                    if (ParticleClipsize)
                        ParticleClipsize.SetActive(true);
                    break;
                case WeaponComponentTypeEnum.BULLET:
                    if (ParticleBullet)
                        ParticleBullet.SetActive(true);
                    break;

            }

            if (ParticleCommon)
                ParticleCommon.SetActive(true);

            if (UICommonPageData.IsUpdateWeaponPart_Action != null)
            {
                UICommonPageData.IsUpdateWeaponPart_Action();
            }
            //更新当前数据
            InitData();
            // BeforeLevel was captured before the one-key request, so this range can span several
            // levels.
            Dictionary<int, int> nextWeaponLevel = WeaponComponentUpgradeCostBll.Instance
                .GetUpgradeComponetNeeAllMaterialsMap(currentComponentType, BeforeLevel, currentWeaponProperty.WeaponComponentDic[currentComponentType].Level,
                currentWeaponProperty.WeaonBaseInfo.WeaponType, currentWeaponProperty.WeaonBaseInfo.StarLevel);
            foreach (var item in nextWeaponLevel.Keys)
            {
                WeaponComponentMatModel model = WeaponComponentMatBll.Instance.GetWeaponComponentInfo(item);
                Singleton<DataMonitorManager>.Instance.RecordConsume(model.Name, nextWeaponLevel[item], "武器部件一键升级");
            }

            // Logs the weapon name, the part name and the part level after the upgrade.
            Singleton<DataMonitorManager>.Instance.RecordWeaponEquipUpdate(currentWeaponProperty.WeaonBaseInfo.Name,currentWeaponProperty.WeaponComponentDic[currentComponentType]
                    .WeaponComponentBaseInfo.Name,currentWeaponProperty.WeaponComponentDic[currentComponentType]
                    .Level);

            Singleton<DataMonitorManager>.Instance.Reson = string.Format("pve.weaponPartUpgrade.{0}.{1}", currentWeaponProperty, currentComponentType);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.weaponPartUpgrade.num", 1);
            Singleton<DataMonitorManager>.Instance.RecordIncrment("Pve.weaponPartUpgrade.cost", moneyCost);
            Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
                
            Singleton<DataMonitorManager>.Instance.RecordWeaponProdUpdatePurchase(currentWeaponProperty.WeaponComponentDic[currentComponentType].WeaponComponentBaseInfo.Name,AllmoneyCost);

            //自动切换到下一个可升级的部件
            int index = 0;
            // Same search as in the single-upgrade handler: i minus 1 is the part id, and an index
            // of 0 leaves focus unchanged.
            for (int i = 1; i <= 6; i++)
            {
                WeaponComponentTypeEnum type = currentComponentType;
                switch (i)
                {
                    case 1:
                        type = WeaponComponentTypeEnum.GUNSCOPE;
                        break;
                    case 2:
                        type = WeaponComponentTypeEnum.GUNBODY;
                        break;
                    case 3:
                        type = WeaponComponentTypeEnum.CLIPSIZE;
                        break;
                    case 4:
                        type = WeaponComponentTypeEnum.MUZZLE;
                        break;
                    case 5:
                        type = WeaponComponentTypeEnum.BULLET;
                        break;
                    case 6:
                        type = WeaponComponentTypeEnum.GUNSTOCK;
                        break;
                }
                bool isSuccessShow = PlayerWeaponBll.CanUpgradWeaponComponentLevel(currentWeaponProperty.PlayerWeaponId, type).IsSuccess;
                if (isSuccessShow)
                {
                    index = i;
                    break;
                }
            }

            if (index != 0)
            {
                OnClick_ChangeWeaponComponentPartId(index - 1);
                uiToggleWeaponParts.InitFocusToggle(index - 1);
            }
        }
        else
        {
            SuspendControl.Instance.SystemError();
        }
    }

    /// <summary>
    /// Serializable so that Unity shows these references in the Inspector under
    /// uiWeaponPartUpgradePageControl.
    /// </summary>
    [System.Serializable]
    public class UIWeaponPartUpgradePageControl
    {
        public Text Text_Cost;
        public Image Image_Big_Icon;
        public Text Text_Big_Icon_Level;
        public Text Text_Part_Level;
        public Text Text_Part_Add_Level;
    }
}
