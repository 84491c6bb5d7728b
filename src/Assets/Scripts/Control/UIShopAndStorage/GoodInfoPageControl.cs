/*
 * Shows the detail panel for the material the storage UI has focused, reading its type and id from
 * UICommonPageData, and passes the sale data to a child GoodSoldPageControl. SetPageActive fills
 * the panel through InitData. InitData hides all three item sub-panels, shows the one that matches
 * the type, and hands name, owned count, sale price, currency, quality and icon to the sold page.
 * Opening the sold page slides this panel left with SetUIAnimationActive(false), and closing it
 * slides the panel back. The combine button appears only for weapon fragments whose owned count
 * reaches the fragment's required number, and OnClick_CombinWeapon turns those fragments into a
 * weapon.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;
using UnityEngine;

public class GoodInfoPageControl : BasicPageControl
{

    /// <summary>
    /// Child item views found in Awake. Each one shows one family of materials and is paired with a
    /// container object that SetAllSmallPageClose and InitData toggle.
    /// </summary>
    private GoodPatchItem currentGoodPatchItem;
    public GameObject ObjWeaponFragment;

    private GoodConsumableItem currentGoodConsumableItem;
    public GameObject ObjConsumption;

    /// <summary>
    /// Defend components, weapon components and mecha materials all share this view, so
    /// ObjGoodMaterialItem is the container shown for all three types.
    /// </summary>
    private GoodMaterialItem currentGoodMaterialItem;
    public GameObject ObjGoodMaterialItem;

    /// <summary>
    /// InitData pushes sale data into this child page, and the click handlers open and close it.
    /// </summary>
    private GoodSoldPageControl goodSoldPageControl;
    public UICommonAnimation ThisUICommonAnimation;
    /// <summary>
    /// Slide duration in seconds, used for both directions of the panel animation.
    /// </summary>
    private float AnimationTimer = 0.2f;

    public Text TitleText;


    // Use this for initialization
    void Awake()
    {
        // GetComponentInChildren returns the first match on this object or its active children.
        // Each view must exist there when Awake runs, because InitData calls the views without
        // null checks.
        currentGoodPatchItem = transform.GetComponentInChildren<GoodPatchItem>();
        currentGoodConsumableItem = transform.GetComponentInChildren<GoodConsumableItem>();
        currentGoodMaterialItem = transform.GetComponentInChildren<GoodMaterialItem>();
        goodSoldPageControl = transform.GetComponentInChildren<GoodSoldPageControl>();
    }

    public override void SetPageActive()
    {
        // Data is loaded before the base activation so the panel is already filled when it becomes
        // visible. The animated part is then snapped back to its resting position (0,-360) in case
        // an earlier sold-page slide left it at x=-300.
        InitData();
        if (ThisUICommonAnimation)
        {
            ThisUICommonAnimation.transform.localPosition = new Vector3(0f, -360f, 0f);
        }
        if (goodSoldPageControl)
        {
            // RealSetPageDeactive closes the sold page at once, with no slide-out and no delay, so
            // the info page never opens with the sale panel still showing.
            goodSoldPageControl.RealSetPageDeactive();
        }
        base.SetPageActive();
    }

    /// <summary>
    /// Id of the focused material, saved by InitData so that OnClick_GoToSoldPage looks up the same
    /// entry.
    /// </summary>
    private int id = 0;

    public Button Button_Sold;

    private void InitData()
    {
        // Type and id come from shared UI state set before this page opens. The type is cast to
        // MaterialsTypeEnum below, and a value that matches no case leaves every sub-panel hidden.
        int type = UICommonPageData.Instance.OnfocusMaterial_Type;
        id = UICommonPageData.Instance.OnfocusMaterial_Id;
        // The sell button is re-enabled on every open because the consumable branch may have
        // hidden it on an earlier open.
        Button_Sold.gameObject.SetActive(true);
        // Hiding all sub-panels first ensures that only the one for the current type is visible.
        SetAllSmallPageClose();
        switch ((MaterialsTypeEnum)type)
        {
            case MaterialsTypeEnum.WeaponFragment:
                {
                    // If the player has no record for this id, no sub-panel is shown and
                    // UpdateWeaponComponentButton is not called, so the combine button keeps its
                    // previous state.
                    PlayerWeaponFragmentModel playerweaponfragmentmodel = PlayerWeaponFragmentBll.GetPlayerWeaponFragmentModel(id);
                    if (playerweaponfragmentmodel != null)
                    {
                        currentGoodPatchItem.UpdateData(playerweaponfragmentmodel);
                        if (ObjWeaponFragment)
                        {
                            ObjWeaponFragment.SetActive(true);
                        }
                        // When no sale price exists, goodSoldPageControl.InitData is skipped and,
                        // unlike the consumable branch, the sell button stays enabled.
                        MaterialsPriceModel materialspricemodel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.WeaponFragment, id, PriceTypeEnum.Sale);
                        if (materialspricemodel != null)
                        {
                            goodSoldPageControl.InitData(playerweaponfragmentmodel.FragmentBaseInfo.Name, playerweaponfragmentmodel.Number, materialspricemodel.Price, materialspricemodel.ResourceType, playerweaponfragmentmodel.FragmentBaseInfo.ColorLevel, playerweaponfragmentmodel.FragmentBaseInfo.IconName);
                        }
                        // Combining needs the owned count to reach FragmentBaseInfo.Number. With
                        // 10 required, owning 10 or 12 shows the combine button and owning 9 hides
                        // it.
                        if (playerweaponfragmentmodel.Number >= playerweaponfragmentmodel.FragmentBaseInfo.Number)
                        {
                            UpdateWeaponComponentButton(true);
                        }
                        else
                        {
                            UpdateWeaponComponentButton(false);
                        }
                    }
                }
                break;
            case MaterialsTypeEnum.Consumption:
                {
                    PlayerConsumeModel playerconsummodel = PlayerConsumeBll.GetPlayerConsumeModel(id);
                    if (playerconsummodel != null)
                    {
                        currentGoodConsumableItem.UpdateData(playerconsummodel);
                        if (ObjConsumption)
                        {
                            ObjConsumption.SetActive(true);
                        }
                        MaterialsPriceModel materialspricemodel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.Consumption, id, PriceTypeEnum.Sale);
                        if (materialspricemodel != null)
                        {
                            goodSoldPageControl.InitData(playerconsummodel.ConsumeBaseInfo.Name, playerconsummodel.Number, materialspricemodel.Price, materialspricemodel.ResourceType, playerconsummodel.ConsumeBaseInfo.Quality, playerconsummodel.ConsumeBaseInfo.IconName);
                        }
                        else
                        {
                            // This is the only branch where a missing sale price hides the sell
                            // button.
                            Button_Sold.gameObject.SetActive(false);
                        }
                        // Every branch except the weapon fragment one hides the combine button.
                        UpdateWeaponComponentButton(false);
                    }
                }
                break;
            case MaterialsTypeEnum.DefendComponen:
                {
                    PlayerDefendComponentMatModel playerdefendcomponentmodel = PlayerDefendComponentMatBll.GetPlayerDefendComponentMatModel(id);
                    if (playerdefendcomponentmodel != null)
                    {
                        currentGoodMaterialItem.UpdateData(playerdefendcomponentmodel);
                        if (ObjGoodMaterialItem)
                        {
                            ObjGoodMaterialItem.SetActive(true);
                        }
                        MaterialsPriceModel materialspricemodel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.DefendComponen, id, PriceTypeEnum.Sale);
                        if (materialspricemodel != null)
                        {
                            // Quality is cast to int because the sold page takes quality as an int
                            // for the name colour and the quality icon.
                            goodSoldPageControl.InitData(playerdefendcomponentmodel.DefendComponentMatBaseInfo.Name, playerdefendcomponentmodel.Number, materialspricemodel.Price, materialspricemodel.ResourceType, (int)playerdefendcomponentmodel.DefendComponentMatBaseInfo.Quality, playerdefendcomponentmodel.DefendComponentMatBaseInfo.IconName);
                        }
                        UpdateWeaponComponentButton(false);
                    }
                }
                break;
            case MaterialsTypeEnum.WeaponComponent:
                {
                    PlayerWeaponComponentMatModel playerweaponcomponentmodel = PlayerWeaponComponentMatBll.GetPlayerWeaponComponentMatModel(id);
                    if (playerweaponcomponentmodel != null)
                    {
                        // Weapon components, and mecha materials below, reuse the same material
                        // view and container as defend components.
                        currentGoodMaterialItem.UpdateData(playerweaponcomponentmodel);
                        if (ObjGoodMaterialItem)
                        {
                            ObjGoodMaterialItem.SetActive(true);
                        }
                        MaterialsPriceModel materialspricemodel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.WeaponComponent, id, PriceTypeEnum.Sale);
                        if (materialspricemodel != null)
                        {
                            goodSoldPageControl.InitData(playerweaponcomponentmodel.WeaponComponentMatBaseInfo.Name, playerweaponcomponentmodel.Number, materialspricemodel.Price, materialspricemodel.ResourceType, playerweaponcomponentmodel.WeaponComponentMatBaseInfo.ColorLevel, playerweaponcomponentmodel.WeaponComponentMatBaseInfo.IconName);
                        }
                        UpdateWeaponComponentButton(false);
                    }
                }
                break;
            case MaterialsTypeEnum.MechaMat:
                {
                    PlayerMechaMatModel playermechamatmodel = PlayerMechaMatBll.GetPlayerMechaMatById(id);
                    if (playermechamatmodel != null)
                    {
                        currentGoodMaterialItem.UpdateData(playermechamatmodel);
                        if (ObjGoodMaterialItem)
                        {
                            ObjGoodMaterialItem.SetActive(true);
                        }
                        MaterialsPriceModel materialspricemodel = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.MechaMat, id, PriceTypeEnum.Sale);
                        if (materialspricemodel != null)
                        {
                            goodSoldPageControl.InitData(playermechamatmodel.MechaMatBaseInfo.Name, playermechamatmodel.Number, materialspricemodel.Price, materialspricemodel.ResourceType, playermechamatmodel.MechaMatBaseInfo.ColorLevel, playermechamatmodel.MechaMatBaseInfo.IconName);
                        }
                        UpdateWeaponComponentButton(false);
                    }
                }
                break;
        }
    }



    /// <summary>
    /// Hides the three sub-panel containers, skipping any that were not assigned in the inspector.
    /// </summary>
    private void SetAllSmallPageClose()
    {
        if (ObjWeaponFragment)
        {
            ObjWeaponFragment.SetActive(false);
        }
        if (ObjConsumption)
        {
            ObjConsumption.SetActive(false);
        }
        if (ObjGoodMaterialItem)
        {
            ObjGoodMaterialItem.SetActive(false);
        }
    }

    /// <summary>
    /// Slides the animated part between x=0 and x=-300 at y=-360: false moves it out to the left
    /// and true brings it back. Both directions reuse one animation component, so From, To and
    /// Duration are rewritten before every ResetToBeginning and PlayForward.
    /// </summary>
    private void SetUIAnimationActive(bool active)
    {
        if (ThisUICommonAnimation == null)
        {
            return;
        }
        if (!active)
        {
            ThisUICommonAnimation.Form = new Vector3(0f, -360f, 0f);
            ThisUICommonAnimation.To = new Vector3(-300f, -360f, 0f);
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
        else
        {
            ThisUICommonAnimation.To = new Vector3(0f, -360f, 0f);
            ThisUICommonAnimation.Form = new Vector3(-300f, -360f, 0f);
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
    }

    /// <summary>
    /// Combine button toggled by UpdateWeaponComponentButton, which only InitData calls.
    /// </summary>
    public GameObject Obj_CombineButton;
    private void UpdateWeaponComponentButton(bool active)
    {
        if (Obj_CombineButton)
        {
            Obj_CombineButton.SetActive(active);
        }
    }

    /// <summary>
    /// 按钮回调
    /// </summary>
    public void OnClick_CloseItself()
    {
        // Also called at the end of OnClick_CombinWeapon, on both success and failure, to dismiss
        // this page.
        CommonToolPageManager.Instance.CloseCurrentPage("GoodInfoPage");
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }

    /// <summary>
    /// Does the same slide-out and sold-page opening as OnClick_GoToSoldPage, but without its lock
    /// checks or click sound, and changes the title text first.
    /// </summary>
    public void OnClick_GoToGet()
    {
        if (TitleText)
        {
            TitleText.text = "掉落详情";
        }
        SetUIAnimationActive(false);
        if (goodSoldPageControl)
        {
            goodSoldPageControl.SetPageActive();
        }
    }


    public void OnClick_GoToSoldPage()
    {
        // Errinfo is both the input and the output of the SystemControl checks. When bundle ends
        // true, Errinfo becomes the tip text.
        bool bundle = false;
        string Errinfo = string.Empty;
        switch ((MaterialsTypeEnum)UICommonPageData.Instance.OnfocusMaterial_Type)
        {
            case MaterialsTypeEnum.Consumption:
                // Errinfo starts as the consumable's name. The page is blocked when the name
                // contains 枪械经验卡 and IsLockWeaponUp returns true. Otherwise the IsLockProp check
                // runs, and a false result from it blocks the page.
                PlayerConsumeModel playerconsummodel = PlayerConsumeBll.GetPlayerConsumeModel(id);
                Errinfo = playerconsummodel.ConsumeBaseInfo.Name;
                if (Errinfo.Contains("枪械经验卡") && SystemControl.Instance.IsLockWeaponUp(ref Errinfo))
                {
                    bundle = true;
                }
                else if (SystemControl.Instance.IsLockProp(ref Errinfo) == false)
                {
                    bundle = true;
                }
                break;
            // Both component types share one check. Weapon fragments and mecha materials are never
            // blocked here.
            case MaterialsTypeEnum.WeaponComponent:
            case MaterialsTypeEnum.DefendComponen:
                if (SystemControl.Instance.IsLockPropUp(ref Errinfo))
                {
                    bundle = true;
                }
                break;
        }
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        // When blocked, the tip shows whatever text the checks left in Errinfo, and this panel
        // stays in place.
        if (bundle == true)
        {
            CommonToolPageManager.Instance.Current_Tips = Errinfo;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            SetUIAnimationActive(false);
            if (goodSoldPageControl)
            {
                goodSoldPageControl.SetPageActive();
            }
        }

    }


    /// <summary>
    /// Reverses opening the sold page: slides this panel back in and starts the sold page's delayed
    /// close.
    /// </summary>
    public void OnClick_CloseSoldPage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        SetUIAnimationActive(true);
        if (goodSoldPageControl)
        {
            goodSoldPageControl.SetPageDeactive();
        }
    }

    public void OnClick_CombinWeapon()
    {
        // Uses the focused id from shared state rather than the id field. On success, ResultData
        // carries the new weapon's id, which becomes the focused weapon.
        ResultActionDataModel<long> resultactiondatamodel = PlayerWeaponBll.AddCompoundWeapon(UICommonPageData.Instance.OnfocusMaterial_Id);
        if (resultactiondatamodel.IsSuccess)
        {
            // The soft-money cost comes from parsing the price label on the fragment item, so that
            // label must hold a plain integer or int.Parse throws.
            MelvaLio.Base.Utils.Singleton<PlayerData>.Instance.Dec(ResourceTypeEnum.SoftMoney, int.Parse(currentGoodPatchItem.uiGoodPatchItem.Text_SoldMoney.text));

            long newGoodById_Id = resultactiondatamodel.ResultData;//长ID
                                                                   //给UI页面传递ID

            UICommonPageData.Instance.OnfocusWeapon_Id = newGoodById_Id;
            // These flags tell storage views to refresh materials and weapons. The red-point
            // update and the success page follow before this page closes.
            UICommonPageData.Instance.IsUpdateMaterial = true;
            UICommonPageData.Instance.IsUpdateWeapon = true;
            RedPointControl.Instance.UpdateStorage();
            CommonToolPageManager.Instance.OpenToolPageWithName("CombineSuccessPage", true);
            //页面关闭
            OnClick_CloseItself();
        }
        else
        {
            // On failure the error message is shown, and this page still closes.
            CommonToolPageManager.Instance.Current_Tips = resultactiondatamodel.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            OnClick_CloseItself();
        }
    }
}
