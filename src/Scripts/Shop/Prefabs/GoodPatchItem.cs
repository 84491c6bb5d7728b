/*
 * Shows one weapon fragment cell. UpdateData combines the player's fragment record with the weapon
 * config it points to and with the fragment's sale price. Progress toward the required fragment
 * count drives the "owned/needed" label, the slider, the can-combine marker and the cell's place
 * among its siblings. A click stores the fragment kind and id in UICommonPageData and opens the
 * detail page.
 */
using MelvaLio.Bll;
using MelvaLio.Bll.MF;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 武器碎片UI管理
/// </summary>
public class GoodPatchItem : GoodBasicItem
{
    
    public UIGoodPatchItem uiGoodPatchItem = null;


    [Serializable]
    public class UIGoodPatchItem : UIGoodBasicItem
    {
        public Text Text_PatchRate = null;
        public Slider Slider_PatchRate = null;
        public Slider Slider_StarRate = null;
        public Image Image_BG = null;
        
        public Text Text_SoldMoney = null;
        public GameObject Obj_CanCombine = null;
        public Image WeaponType = null;
        public Image Image_SoldType = null;
        /// <summary>
        /// Written only when the price label exists and a sale price is found; read below to pick
        /// the currency sprite.
        /// </summary>
        public ResourceTypeEnum soldType;
    }

    /// <summary>
    /// [数据] 玩家武器碎片
    /// </summary>
    private PlayerWeaponFragmentModel playerweaponfragment = null;

    /// <summary>
    /// 重新设置父节点时，控制是否重置Transform,默认为重置，
    /// </summary>
    public bool IsInitTransform = true;
    /// <summary>
    /// 初始化
    /// </summary>
    public override void InitData()
    {
        if (IsInitTransform)
        {
            RectTransform rectTransform = transform.GetComponent<RectTransform>();
            rectTransform.localScale = Vector3.one;
            rectTransform.localPosition = Vector3.zero;
        }
        
    }

    /// <summary>
    /// Same as InitData(), but it also names the object "Good_{goodid}", so id 12 becomes
    /// "Good_12"; with IsInitTransform false neither the name nor the transform changes.
    /// </summary>
    public override void InitData(int goodid)
    {
        if (IsInitTransform)
        {
            RectTransform rectTransform = transform.GetComponent<RectTransform>();
            rectTransform.name = string.Format("Good_{0}", goodid);
            rectTransform.localScale = Vector3.one;
            rectTransform.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 根据数据构建UI
    /// </summary>
    public void UpdateData(PlayerWeaponFragmentModel info)
    {
        this.playerweaponfragment = info;
        // The weapon config supplies star level and weapon type; the fragment record supplies
        // name, icon, color level and both counts.
        WeaponBaseInfoModel weaponbaseinfo = WeaponBaseInfoBll.Instance.GetWeaponBaseInfo(this.playerweaponfragment.FragmentBaseInfo.WeaponId);
        this.gameObject.name = string.Format("Good_{0}", playerweaponfragment.FragmentBaseInfo.Id);
        if (this.uiGoodPatchItem.Image_BG)
        {
            this.uiGoodPatchItem.Image_BG.color = UICommonUtils.GetColorByQuality(this.playerweaponfragment.FragmentBaseInfo.ColorLevel);
        }
        if (this.uiGoodPatchItem.Image_Icon)
        {
            this.uiGoodPatchItem.Image_Icon.sprite = UICommonUtils.LoadSprite(this.playerweaponfragment.FragmentBaseInfo.IconName);
        }

        if (this.uiGoodPatchItem.Text_Name)
        {
            this.uiGoodPatchItem.Text_Name.text = this.playerweaponfragment.FragmentBaseInfo.Name;
        }

        if (this.uiGoodPatchItem.Text_PatchRate)
        {
            // An owned count at or above FragmentBaseInfo.Number gets green tags, otherwise red:
            // 30 owned of 50 needed gives "30/50" in red.
            if (this.playerweaponfragment.Number >= this.playerweaponfragment.FragmentBaseInfo.Number)
            {
                this.uiGoodPatchItem.Text_PatchRate.text = string.Format("<color=#23c408>{0}/{1}</color>", this.playerweaponfragment.Number, this.playerweaponfragment.FragmentBaseInfo.Number);
            }
            else
            {
                this.uiGoodPatchItem.Text_PatchRate.text = string.Format("<color=#f81212>{0}/{1}</color>", this.playerweaponfragment.Number, this.playerweaponfragment.FragmentBaseInfo.Number);
            }
        }

        if (this.uiGoodPatchItem.Slider_PatchRate)
        {
            // Multiplying by 1.0f makes the division float, so 30 of 50 gives 0.6, where integer
            // division would give 0.
            this.uiGoodPatchItem.Slider_PatchRate.value = this.playerweaponfragment.Number / (1.0f * this.playerweaponfragment.FragmentBaseInfo.Number);
        }
        if (this.uiGoodPatchItem.Slider_StarRate)
        {
            // The star slider takes the weapon's star level directly as its value.
            this.uiGoodPatchItem.Slider_StarRate.value = weaponbaseinfo.StarLevel;
        }
        if (this.uiGoodPatchItem.WeaponType)
        {
            this.uiGoodPatchItem.WeaponType.sprite = UICommonUtils.GetWeaponTypeIcon((int)weaponbaseinfo.WeaponType);
        }

        if (this.uiGoodPatchItem.Text_Description)
        {
            this.uiGoodPatchItem.Text_Description.text = this.playerweaponfragment.FragmentBaseInfo.Descript;
        }

        if (this.uiGoodPatchItem.Text_SoldMoney)
        {
            MaterialsPriceModel material = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.WeaponFragment, this.playerweaponfragment.FragmentId, PriceTypeEnum.Sale);
            if (material != null)
            {
                this.uiGoodPatchItem.Text_SoldMoney.text = material.Price.ToString();
                this.uiGoodPatchItem.soldType = material.ResourceType;
            }
        }
        if (this.uiGoodPatchItem.Image_SoldType)
        {
            switch (this.uiGoodPatchItem.soldType)
            {
                case ResourceTypeEnum.SoftMoney:
                    this.uiGoodPatchItem.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_GoldCoin");
                    break;
                case ResourceTypeEnum.HardMoney:
                    this.uiGoodPatchItem.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_Gem");
                    break;
            }
        }

        // Uses the same quality color as the background image.
        if (uiGoodPatchItem.Image_Quality)
        {
            this.uiGoodPatchItem.Image_Quality.color = UICommonUtils.GetColorByQuality(this.playerweaponfragment.FragmentBaseInfo.ColorLevel);
        }
        // A complete fragment shows the combine marker and moves to the first sibling slot, so
        // complete fragments come first; among several, the last one updated ends on top.
        if (this.playerweaponfragment.Number >= this.playerweaponfragment.FragmentBaseInfo.Number)
        {
            if (this.uiGoodPatchItem.Obj_CanCombine)
            {
                this.uiGoodPatchItem.Obj_CanCombine.SetActive(true);
            }
            if (this.uiGoodPatchItem.Text_PatchRate)
            {
                this.uiGoodPatchItem.Text_PatchRate.color = Color.red;
            }
            this.gameObject.transform.SetSiblingIndex(0);
        }
        else
        {
            if (this.uiGoodPatchItem.Obj_CanCombine)
            {
                this.uiGoodPatchItem.Obj_CanCombine.SetActive(false);
            }
            if (this.uiGoodPatchItem.Text_PatchRate)
            {
                this.uiGoodPatchItem.Text_PatchRate.color = Color.white;
            }
        }
    }

    /// <summary>
    /// [Function] 点击武器碎片，跳转到另外的页面
    /// </summary>
    public void OnClick_GoToGoodInfoPage()
    {
        // playerweaponfragment is set only by UpdateData, so this handler must follow it.
        UICommonPageData.Instance.OnfocusMaterial_Type = (int)MaterialsTypeEnum.WeaponFragment;
        UICommonPageData.Instance.OnfocusMaterial_Id = playerweaponfragment.FragmentId;
        CommonToolPageManager.Instance.OpenToolPageWithName("GoodInfoPage", true);
    }
}
