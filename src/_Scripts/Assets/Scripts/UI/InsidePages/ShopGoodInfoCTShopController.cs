/*
 * Shows a purchase detail popup for the shop item focused in UICommonPageData. On activation it
 * copies the focused price type, id, type and price, and takes over the focused item's buy-button
 * click event. It then adds a listener per shop mode that closes the popup after a purchase click.
 * Finally it fills the name, icon, description and quality colour from the material tables, plus
 * the weapon's star level for weapon fragments.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using MelvaLio.Model.MF;
using MelvaLio.Bll.MF;


public class ShopGoodInfoCTShopController : BasicPageControl
{

    #region PUBLIC VARIABLE
    public ShopGoodBasicItem uiCTShopGoodsinfo = new ShopGoodBasicItem();
    #endregion

    #region PRIVATE VARIABLE

    #endregion

    #region MonoBehaviour METHOD
    #endregion

    #region PUBLIC METHOD

    public override void SetPageActive()
    {
        base.SetPageActive();
        this.InitDate();
    }

    #endregion

    #region PRIVATE METHOD
    private void InitDate()
    {
        uiCTShopGoodsinfo.Image_MoneyType.sprite = UICommonUtils.GetCostType(UICommonPageData.Instance.OnfocusMaterial_PriceType);
        uiCTShopGoodsinfo.GoodsId = UICommonPageData.Instance.OnfocusMaterial_Id;
        uiCTShopGoodsinfo.GoodsType = UICommonPageData.Instance.OnfocusMaterial_Type;
        uiCTShopGoodsinfo.GoodsValue = UICommonPageData.Instance.OnfocusMaterial_Price;
        // The buy button gets the focused button's click event, so it runs the same listeners,
        // plus the mode-specific close listener added below.
        uiCTShopGoodsinfo.Button_Buy.onClick = UICommonPageData.Instance.OnfocusMaterial_Button.onClick;
        // Each of the four shop modes ends in the same close; other modes add no listener, so
        // buying leaves the popup open.
        switch (UICommonPageData.Instance.OnfocusMode)
        {
            case UICommonPageData.Mode.CTCommonShop://pvc普通商店
                uiCTShopGoodsinfo.Button_Buy.onClick.AddListener(OnClickPVCBuyGoods);
                break;

            case UICommonPageData.Mode.CTEveryDay://pvc每日商店
                uiCTShopGoodsinfo.Button_Buy.onClick.AddListener(OnClickPVCEverydayBuyGoods);
                break;

            case UICommonPageData.Mode.PKCommonShop://pvp普通商店
                uiCTShopGoodsinfo.Button_Buy.onClick.AddListener(OnClickPVPBuyGoods);
                break;

            case UICommonPageData.Mode.PKEveryDay://pvp每日商店
                uiCTShopGoodsinfo.Button_Buy.onClick.AddListener(OnClickPVPEverydayBuyGoods);
                break;
            default:
                break;
        }
        SetUIBuyType(uiCTShopGoodsinfo);
    }

    private void SetUIBuyType(ShopGoodBasicItem tempshopitem)
    {
        // id holds the goods type and value holds the goods id, matching the (type, id) order of
        // GetMaterialsInfo.
        int id = tempshopitem.GoodsType;
        int value = tempshopitem.GoodsId;

        tempshopitem.Text_MoneyValue.text = uiCTShopGoodsinfo.GoodsValue.ToString();
        Parameters param = Singleton<PrimaryData>.Instance.GetMaterialsInfo((MaterialsTypeEnum)id, value);
        if (param != null)
        {
            tempshopitem.Text_GoodsName.text = param.GetUtfString("name");
            Sprite sprite = UICommonUtils.LoadSprite(param.GetUtfString("iconName"));
            tempshopitem.Text_GoodsDescrption.text = param.GetUtfString("description");
            // The quality colour and star slider are only touched when the material data has a
            // quality key.
            if (param.ContainsKey("quality"))
            {
                uiCTShopGoodsinfo.Qulity.color = UICommonUtils.GetColorByQuality(param.GetInt("quality"));

                if (id == (int)MaterialsTypeEnum.WeaponFragment)
                {
                    // A fragment shows the star level of the weapon it belongs to; if either
                    // lookup returns null, the slider keeps its previous state.
                    WeaponFragmentModel mWeaponFragment = WeaponFragmentBll.Instance.GetWeaponFragmentBaseInfo(value);
                    if (mWeaponFragment != null)
                    {
                        WeaponBaseInfoModel mWeaponInfo = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(mWeaponFragment.WeaponId);
                        if (mWeaponInfo != null)
                        {
                            this.uiCTShopGoodsinfo.star_Slider.gameObject.SetActive(true);

                            this.uiCTShopGoodsinfo.star_Slider.value = mWeaponInfo.StarLevel;
                        }

                    }
                }
                else
                {
                    this.uiCTShopGoodsinfo.star_Slider.gameObject.SetActive(false);
                }
            }
            
            uiCTShopGoodsinfo.Icon_Goods.sprite = sprite;
            // Fragment icons use the sprite's own pixel size; other icons are fixed at 128x128.
            if (id == (int)MaterialsTypeEnum.WeaponFragment)
            {
                uiCTShopGoodsinfo.Icon_Goods.GetComponent<RectTransform>().sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
            }
            else
            {
                uiCTShopGoodsinfo.Icon_Goods.GetComponent<RectTransform>().sizeDelta = new Vector2(128, 128);
            }
            
        }

    }


    #endregion

    #region INVOKED METHOD

    public void OnClickPVCBuyGoods()
    {
        OnClick_ClosePage();
    }

    public void OnClickPVPBuyGoods()
    {
        OnClick_ClosePage();
    }

    public void OnClickPVPEverydayBuyGoods()
    {
        OnClick_ClosePage();
    }

    public void OnClickPVCEverydayBuyGoods()
    {
        OnClick_ClosePage();
    }

    /// <summary>
    /// Plays the cancel sound and closes the page registered as CTShopGoodInfo; every buy handler
    /// ends here.
    /// </summary>
    public void OnClick_ClosePage()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        CommonToolPageManager.Instance.CloseCurrentPage("CTShopGoodInfo");
    }
    #endregion

    /// <summary>
    /// Inspector widgets plus the copied id, type and price of the focused shop item.
    /// </summary>
    [System.Serializable]
    public class ShopGoodBasicItem
    {
        public int GoodsId;
        public int GoodsType;
        public int GoodsValue;
        public Image Icon_Goods;
        public Image Icon_GoodsType;
        public Text Text_GoodsName;
        public Text Text_GoodsDescrption;
        public Image Image_MoneyType;
        public Text Text_MoneyValue;
        public Button Button_Buy;
        public Image Qulity;

        public Slider star_Slider;
    }


}
