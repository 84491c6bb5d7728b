/*
 * Shows one material cell of one of three kinds: weapon component, defend component or mecha
 * material. Each UpdateData overload stores its record in its own field and looks up the sale
 * price under the matching MaterialsTypeEnum. It then fills the name, quality color, icons, count,
 * price and description. Each click handler reads exactly one of those fields, so it works only
 * after the matching overload has run on the same cell. InitData resets the transform after
 * reparenting.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 材料UI管理脚本
/// </summary>
public class GoodMaterialItem : GoodBasicItem
{
    /// <summary>
    /// Widget references from the prefab; the checks below skip any that are unassigned.
    /// </summary>
    public UIGoodMaterialItem uiGoodMaterialItem = null;

    [Serializable]
    public class UIGoodMaterialItem : UIGoodBasicItem
    {
        public Text Text_Number = null;
        public Text Text_SoldMoney = null;
        public Image Image_SoldIcon = null;
        public Image Image_SoldQuality = null;
        public Image Image_SoldType = null;
        /// <summary>
        /// Written by the defend and mecha overloads only when a price is found, then read to
        /// choose the currency sprite; the weapon component overload neither writes nor reads it.
        /// </summary>
        public ResourceTypeEnum soldType;
    }

    /// <summary>
    /// [数据] 玩家武器配件信息
    /// </summary>
    private PlayerWeaponComponentMatModel weaponComponent = null;

    /// <summary>
    /// [数据] 玩家机甲配件信息
    /// </summary>
    private PlayerDefendComponentMatModel DefendComponent = null;

    /// <summary>
    /// [数据] 玩家机甲材料信息
    /// </summary>
    private PlayerMechaMatModel mechaMaterial = null;

    /// <summary>
    /// 重新设置父节点时，控制是否重置Transform,默认为重置，
    /// </summary>
    public bool IsInitTransform = true;

    /// <summary>
    /// [UI] 初始化
    /// </summary>
    public override void InitData()
    {
        // Same reset as the other cells: unit scale and parent origin, skipped when
        // IsInitTransform is false.
        if (IsInitTransform)
        {
            RectTransform rectTransform = transform.GetComponent<RectTransform>();
            rectTransform.localScale = Vector3.one;
            rectTransform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// [UI] 更新数据
    /// </summary>
    /// <param name="info"></param>
    public void UpdateData(PlayerWeaponComponentMatModel info)
    {
        this.weaponComponent = info;
        this.gameObject.name = string.Format("Good_{0}", this.weaponComponent.ComponentMatId);

        string name = string.Empty;
        string IconName = string.Empty;
        int soldMoney = 0;
        int ColorLevel = 0;
        name = this.weaponComponent.WeaponComponentMatBaseInfo.Name;
        IconName = this.weaponComponent.WeaponComponentMatBaseInfo.IconName;
        // With no sale price, soldMoney stays 0 and the label shows "0".
        var material = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.WeaponComponent, this.weaponComponent.ComponentMatId, PriceTypeEnum.Sale);
        if (material != null)
        {
            soldMoney = material.Price;
        }
        // ColorLevel picks both the name color and the quality sprite name; level 3 gives
        // "Icon_Quality_3".
        ColorLevel = this.weaponComponent.WeaponComponentMatBaseInfo.ColorLevel;

        if (this.uiGoodMaterialItem.Image_Icon)
        {
            this.uiGoodMaterialItem.Image_Icon.sprite = UICommonUtils.LoadSprite(IconName);
        }
        // Of the three overloads, only this one fills the sold-panel icon and quality images.
        if (this.uiGoodMaterialItem.Image_SoldIcon)
        {
            this.uiGoodMaterialItem.Image_SoldIcon.sprite = UICommonUtils.LoadSprite(IconName);
        }

        if (this.uiGoodMaterialItem.Text_Name)
        {
            this.uiGoodMaterialItem.Text_Name.text = name;
            this.uiGoodMaterialItem.Text_Name.color = UICommonUtils.GetColorByQuality(ColorLevel);
        }

        if (this.uiGoodMaterialItem.Text_SoldMoney)
        {
            uiGoodMaterialItem.Text_SoldMoney.text = soldMoney.ToString();
        }

        if (this.uiGoodMaterialItem.Text_Number)
        {
            this.uiGoodMaterialItem.Text_Number.text = this.weaponComponent.Number.ToString();
        }

        if (this.uiGoodMaterialItem.Image_Quality)
        {
            this.uiGoodMaterialItem.Image_Quality.sprite = UICommonUtils.LoadSprite(string.Format("Icon_Quality_{0}", ColorLevel));
        }

        if (this.uiGoodMaterialItem.Image_SoldQuality)
        {
            this.uiGoodMaterialItem.Image_SoldQuality.sprite = UICommonUtils.LoadSprite(string.Format("Icon_Quality_{0}", ColorLevel));
        }

        if (this.uiGoodMaterialItem.Text_Description)
        {
            this.uiGoodMaterialItem.Text_Description.text = this.weaponComponent.WeaponComponentMatBaseInfo.Descript;
        }
    }

    /// <summary>
    /// [UI] 更新数据
    /// </summary>
    /// <param name="info"></param>
    public void UpdateData(PlayerDefendComponentMatModel info)
    {
        this.DefendComponent = info;
        this.gameObject.name = string.Format("Good_{0}", this.DefendComponent.ComponentMatId);

        string name = string.Empty;
        string IconName = string.Empty;
        int soldMoney = 0;
        int ColorLevel = 0;
        name = this.DefendComponent.DefendComponentMatBaseInfo.Name;
        IconName = this.DefendComponent.DefendComponentMatBaseInfo.IconName;
        // Same flow as the weapon overload, but it also stores the currency type and sets the
        // currency sprite, and it leaves the sold-panel icon and quality images alone.
        var material = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.DefendComponen, this.DefendComponent.ComponentMatId, PriceTypeEnum.Sale);
        if (material != null)
        {
            soldMoney = material.Price;
            uiGoodMaterialItem.soldType = material.ResourceType;
        }
        // Quality here is an enum and is cast to int so it feeds the same color and sprite lookups
        // as ColorLevel.
        ColorLevel = (int)this.DefendComponent.DefendComponentMatBaseInfo.Quality;


        // The icon is replaced only when the sprite loads, so a missing icon keeps the prefab's
        // image; the load runs twice, once to test and once to assign.
        if (this.uiGoodMaterialItem.Image_Icon && UICommonUtils.LoadSprite(IconName) != null)
        {
            this.uiGoodMaterialItem.Image_Icon.sprite = UICommonUtils.LoadSprite(IconName);
        }

        if (this.uiGoodMaterialItem.Text_Name)
        {
            this.uiGoodMaterialItem.Text_Name.text = name;
            this.uiGoodMaterialItem.Text_Name.color = UICommonUtils.GetColorByQuality(ColorLevel);
        }

        if (this.uiGoodMaterialItem.Text_SoldMoney)
        {
            uiGoodMaterialItem.Text_SoldMoney.text = soldMoney.ToString();
        }
        if (this.uiGoodMaterialItem.Image_SoldType)
        {
            // Only the two money types change the sprite; when no price was found, the soldType
            // left from an earlier call or the inspector decides what shows.
            switch (uiGoodMaterialItem.soldType)
            {
                case ResourceTypeEnum.SoftMoney:
                    this.uiGoodMaterialItem.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_GoldCoin");
                    break;
                case ResourceTypeEnum.HardMoney:
                    this.uiGoodMaterialItem.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_Gem");
                    break;
            }
        }

        if (this.uiGoodMaterialItem.Text_Number)
        {
            this.uiGoodMaterialItem.Text_Number.text = this.DefendComponent.Number.ToString();
        }

        if (this.uiGoodMaterialItem.Image_Quality)
        {
            this.uiGoodMaterialItem.Image_Quality.sprite = UICommonUtils.LoadSprite(string.Format("Icon_Quality_{0}", ColorLevel));
        }

        if (this.uiGoodMaterialItem.Text_Description)
        {
            this.uiGoodMaterialItem.Text_Description.text = this.DefendComponent.DefendComponentMatBaseInfo.Descript;
        }
    }

    /// <summary>
    /// [UI] 更新数据
    /// </summary>
    /// <param name="info"></param>
    public void UpdateData(PlayerMechaMatModel info)
    {
        // Mirrors the defend overload, keyed by MechaMatId and MaterialsTypeEnum.MechaMat, and
        // reads ColorLevel directly.
        this.mechaMaterial = info;
        this.gameObject.name = string.Format("Good_{0}", this.mechaMaterial.MechaMatId);

        string name = string.Empty;
        string IconName = string.Empty;
        int soldMoney = 0;
        int ColorLevel = 0;
        name = this.mechaMaterial.MechaMatBaseInfo.Name;
        IconName = this.mechaMaterial.MechaMatBaseInfo.IconName;
        var material = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.MechaMat, this.mechaMaterial.MechaMatId, PriceTypeEnum.Sale);
        if (material != null)
        {
            soldMoney = material.Price;
            uiGoodMaterialItem.soldType = material.ResourceType;
        }
        ColorLevel = this.mechaMaterial.MechaMatBaseInfo.ColorLevel;
        if (this.uiGoodMaterialItem.Image_Icon && UICommonUtils.LoadSprite(IconName) != null)
        {
            this.uiGoodMaterialItem.Image_Icon.sprite = UICommonUtils.LoadSprite(IconName);
        }

        if (this.uiGoodMaterialItem.Text_Name)
        {
            this.uiGoodMaterialItem.Text_Name.text = name;
            this.uiGoodMaterialItem.Text_Name.color = UICommonUtils.GetColorByQuality(ColorLevel);
        }

        if (this.uiGoodMaterialItem.Text_SoldMoney)
        {
            uiGoodMaterialItem.Text_SoldMoney.text = soldMoney.ToString();
        }
        if (this.uiGoodMaterialItem.Image_SoldType)
        {
            switch (uiGoodMaterialItem.soldType)
            {
                case ResourceTypeEnum.SoftMoney:
                    this.uiGoodMaterialItem.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_GoldCoin");
                    break;
                case ResourceTypeEnum.HardMoney:
                    this.uiGoodMaterialItem.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_Gem");
                    break;
            }
        }

        if (this.uiGoodMaterialItem.Text_Number)
        {
            this.uiGoodMaterialItem.Text_Number.text = this.mechaMaterial.Number.ToString();
        }

        if (this.uiGoodMaterialItem.Image_Quality)
        {
            this.uiGoodMaterialItem.Image_Quality.sprite = UICommonUtils.LoadSprite(string.Format("Icon_Quality_{0}", ColorLevel));
        }

        if (this.uiGoodMaterialItem.Text_Description)
        {
            // The text comes from the Description property here, not Descript as in the other two
            // overloads.
            this.uiGoodMaterialItem.Text_Description.text = this.mechaMaterial.MechaMatBaseInfo.Description;
        }
    }

    /// <summary>
    /// [Function] 点击自身，跳转到具体页面
    /// </summary>
    public void OnClickWenponConpoent_GoToGoodInfoPage()
    {
        // Reads weaponComponent, so the weapon component overload must have run first; the shared
        // kind and id are set before GoodInfoPage is opened.
        UICommonPageData.Instance.OnfocusMaterial_Type = (int)MaterialsTypeEnum.WeaponComponent;
        UICommonPageData.Instance.OnfocusMaterial_Id = this.weaponComponent.ComponentMatId;
        CommonToolPageManager.Instance.OpenToolPageWithName("GoodInfoPage", true);
    }
    /// <summary>
    /// [Function] 点击自身，跳转到具体页面
    /// </summary>
    public void OnClickDefend_GoToGoodInfoPage()
    {
        // Reads DefendComponent, which only the defend overload sets.
        UICommonPageData.Instance.OnfocusMaterial_Type = (int)MaterialsTypeEnum.DefendComponen;
        UICommonPageData.Instance.OnfocusMaterial_Id = this.DefendComponent.ComponentMatId;
        CommonToolPageManager.Instance.OpenToolPageWithName("GoodInfoPage", true);
    }

    /// <summary>
    /// [Function] 点击自身，跳转到具体页面
    /// </summary>
    public void OnClickMecha_GoToGoodInfoPage()
    {
        // Reads mechaMaterial, which only the mecha overload sets.
        UICommonPageData.Instance.OnfocusMaterial_Type = (int)MaterialsTypeEnum.MechaMat;
        UICommonPageData.Instance.OnfocusMaterial_Id = this.mechaMaterial.MechaMatId;
        CommonToolPageManager.Instance.OpenToolPageWithName("GoodInfoPage", true);
    }
}
