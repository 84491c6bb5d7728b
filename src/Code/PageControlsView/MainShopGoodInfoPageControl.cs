/*
 * Detail popup for the shop good currently in focus. It holds four item views, for consumables,
 * weapons, mercenaries and gifts, each inside its own container object. OnLoad locates the item
 * components among the children, and Start runs OnLoad if it has not run yet. Each activation
 * first hides every container. It then fills and shows the container matching
 * UICommonPageData.CurrentShopOnfocusType from the model stored there.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Game;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

public class MainShopGoodInfoPageControl : BasicPageControl
{
    // 消耗品======================================
    //已做出选择的item
    private ShopGoodConsumptionItem currentShopGoodConsumptionItem;

    /// <summary>
    /// Container toggled for consumables; the item component filled with data is located separately
    /// in OnLoad.
    /// </summary>
    public GameObject ObjShopGoodConsumption;

    // 武器==========================================
    //已做出选择的item
    private ShopGoodWeaponItem currentShopGoodWeaponItem;

    public GameObject ObjShopGoodWeapon;

    // 佣兵==========================================
    //已做出选择的item
    private ShopGoodMercenaryItem currentShopGoodMercenaryItem;

    public GameObject ObjShopGoodMercenary;

    // 礼包==========================================
    //已做出选择的item
    private ShopGoodGiftItem currentShopGoodGiftItem;

    public GameObject ObjShopGoodGiftItem;


    void Awake()
    {
    }

    public override void OnLoad()
    {

        // By default GetComponentInChildren only finds components on active objects, so an item
        // under an inactive container leaves its field null, and InitData then skips that case.
        currentShopGoodConsumptionItem = transform.GetComponentInChildren<ShopGoodConsumptionItem>();
        currentShopGoodWeaponItem = transform.GetComponentInChildren<ShopGoodWeaponItem>();
        currentShopGoodMercenaryItem = transform.GetComponentInChildren<ShopGoodMercenaryItem>();
        currentShopGoodGiftItem = transform.GetComponentInChildren<ShopGoodGiftItem>();
        base.OnLoad();
    }

    void Start()
    {
        // Start calls OnLoad only while Loaded is false, covering a page that was not loaded
        // before its first frame.
        if (!Loaded)
        {
            OnLoad();
        }
    }

    public override void SetPageActive()
    {
        // Content is prepared before the base activation runs.
        InitData();
        base.SetPageActive();

    }

    void InitData()
    {
        UICommonPageData.ShopOnfocusType currentType = UICommonPageData.Instance.CurrentShopOnfocusType;
        //关闭所有小页面
        SetAllSmallPageClose();
        // A case shows its container only when both the selected model and its item component are
        // non-null; otherwise, and for unknown types, every container stays hidden.
        switch (currentType)
        {
            case UICommonPageData.ShopOnfocusType.StoreConsumption:

                ConsumeStoreModel consumeStoreModel = UICommonPageData.Instance.CurrentStoreConsumption;
                if (consumeStoreModel != null && currentShopGoodConsumptionItem != null)
                {
                    currentShopGoodConsumptionItem.InitData(consumeStoreModel);
                    if (ObjShopGoodConsumption)
                    {
                        ObjShopGoodConsumption.SetActive(true);
                    }
                }

                break;
            case UICommonPageData.ShopOnfocusType.StoreWeapon:
                WeaponStoreModel weaponStoreModel = UICommonPageData.Instance.CurrentStoreWeapon;
                if (weaponStoreModel != null && currentShopGoodWeaponItem != null)
                {
                    currentShopGoodWeaponItem.InitData(weaponStoreModel);
                    if (ObjShopGoodWeapon)
                    {
                        ObjShopGoodWeapon.SetActive(true);
                    }
                }

                break;
            case UICommonPageData.ShopOnfocusType.StoreEmployee:
                EmployeeStoreModel employeeStoreModel = UICommonPageData.Instance.CurrentStoreEmployee;
                if (employeeStoreModel != null && currentShopGoodMercenaryItem != null)
                {
                    currentShopGoodMercenaryItem.InitData(employeeStoreModel);
                    if (ObjShopGoodMercenary)
                    {
                        ObjShopGoodMercenary.SetActive(true);
                    }
                }
                break;
            case UICommonPageData.ShopOnfocusType.StoreGift:
                GiftPackageStoreModel giftStoreModel = UICommonPageData.Instance.CurrentShopGiftPackage;
                if (giftStoreModel != null && currentShopGoodGiftItem != null)
                {
                    currentShopGoodGiftItem.InitData(giftStoreModel);
                    if (ObjShopGoodGiftItem)
                    {
                        ObjShopGoodGiftItem.SetActive(true);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each container is hidden only if assigned, so unset references are skipped.
    /// </summary>
    private void SetAllSmallPageClose()
    {
        if (ObjShopGoodConsumption)
        {
            ObjShopGoodConsumption.SetActive(false);
        }

        if (ObjShopGoodWeapon)
        {
            ObjShopGoodWeapon.SetActive(false);
        }

        if (ObjShopGoodMercenary)
        {
            ObjShopGoodMercenary.SetActive(false);
        }

        if (ObjShopGoodGiftItem)
        {
            ObjShopGoodGiftItem.SetActive(false);
        }
    }

    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("MainShopGoodInfoPage");

        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }

    public void OnClick_BuyConfirm()
    {

    }
}
