/*
 * Drives one consumable cell. UpdateData fills the UI from three sources: the player's consume
 * record, the consume config found by its id, and the sale price. It also caches the record in
 * playerConsume, which every later method reads, so UpdateData must run first. A click either
 * opens a detail or gift page through UICommonPageData and CommonToolPageManager, or, in a
 * storage-choose mode, changes a chosen count. That count (ChooseNumber) and the selected flag
 * (isOnFocus) live on the cell, and each change is pushed into the shared temp selection, from
 * which InitItemData restores them.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 消耗品UI管理脚本
/// </summary>
public class GoodConsumableItem : GoodBasicItem
{
    /// <summary>
    /// Holds the prefab's widget references; any of them may be unassigned, and most code below
    /// checks each one before using it.
    /// </summary>
    public UIGoodConsumableItem uiConsumableItem = null;

    [Serializable]
    public class UIGoodConsumableItem : UIGoodBasicItem
    {
        public Text Text_Number = null;
        public Text Text_SoldMoney = null;
        public GameObject Obj_IsOnFocus = null;
        public Image Quality = null;
        public Image Image_SoldIcon = null;
        public Image Image_SoldQuality = null;
        public Image Image_SoldType = null;
        /// <summary>
        /// Sale currency carried between steps of UpdateData: it is written only when a sale price
        /// is found and then read to pick the currency icon, so with no price it keeps its earlier
        /// or inspector value.
        /// </summary>
        public ResourceTypeEnum soldType;
    }

    /// <summary>
    /// [数据] 玩家消耗品
    /// </summary>
    public PlayerConsumeModel playerConsume = null;

    /// <summary>
    /// [数据] 是否被选择中
    /// </summary>
    private bool isOnFocus = false;

    /// <summary>
    /// [数据] 选中数量
    /// </summary>
    private int ChooseNumber = 0;
    
    /// <summary>
    /// 重新设置父节点时，控制是否重置Transform,默认为重置，
    /// </summary>
    public bool IsInitTransform = true; 

    /// <summary>
    /// [UI] 初始化UI
    /// </summary>
    public override void InitData()
    {
        // Puts the cell at unit scale and at its parent's origin after reparenting; set
        // IsInitTransform to false to keep the current transform.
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
    /// <param name="info">玩家消耗品</param>
    public void UpdateData(PlayerConsumeModel info)
    {
        this.playerConsume = info;
        // Quality comes from this config record, while name, icon and description come from
        // ConsumeBaseInfo on the player record.
        ConsumeModel consume = ConsumeBll.Instance.GetConsumeInfo(info.ConsumeId);
        this.gameObject.name = string.Format("Good_{0}", this.playerConsume.ConsumeId);

        if (this.uiConsumableItem.Image_Icon)
        {
            this.uiConsumableItem.Image_Icon.sprite = UICommonUtils.LoadSprite(this.playerConsume.ConsumeBaseInfo.IconName);
        }
        if (this.uiConsumableItem.Image_SoldIcon)
        {
            this.uiConsumableItem.Image_SoldIcon.sprite = UICommonUtils.LoadSprite(this.playerConsume.ConsumeBaseInfo.IconName);
        }

        if (this.uiConsumableItem.Text_Name)
        {
            this.uiConsumableItem.Text_Name.text = this.playerConsume.ConsumeBaseInfo.Name;
            this.uiConsumableItem.Text_Name.color = UICommonUtils.GetColorByQuality(consume.Quality);
        }

        if (this.uiConsumableItem.Quality)
        {
            this.uiConsumableItem.Quality.sprite = UICommonUtils.GetGoodsRang(consume.Quality);
        }

        if (this.uiConsumableItem.Text_Number)
        {
            this.uiConsumableItem.Text_Number.text = this.playerConsume.Number.ToString();
        }

        // The price lookup sits inside this check, so a cell without a sold-money label never
        // updates soldType.
        if (this.uiConsumableItem.Text_SoldMoney)
        {
            MaterialsPriceModel material = MaterialsPriceBll.Instance.GetMateriaslPriceModel(MaterialsTypeEnum.Consumption, this.playerConsume.ConsumeId, PriceTypeEnum.Sale);
            if (material != null)
            {
                this.uiConsumableItem.soldType = material.ResourceType;
                this.uiConsumableItem.Text_SoldMoney.text = material.Price.ToString();
            }
        }

        if (this.uiConsumableItem.Image_SoldType)
        {
            // Only the two money types get a sprite; any other value leaves the current sprite.
            switch (this.uiConsumableItem.soldType)
            {
                case ResourceTypeEnum.SoftMoney:
                    this.uiConsumableItem.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_GoldCoin");
                    break;
                case ResourceTypeEnum.HardMoney:
                    this.uiConsumableItem.Image_SoldType.sprite = UICommonUtils.LoadSprite("Icon_Gem");
                    break;
            }
        }

        if (this.uiConsumableItem.Text_Description)
        {
            this.uiConsumableItem.Text_Description.text = this.playerConsume.ConsumeBaseInfo.descript;
        }

        if (this.uiConsumableItem.Image_Quality)
        {
            this.uiConsumableItem.Image_Quality.sprite = UICommonUtils.GetGoodsRang(consume.Quality);
        }

        if (this.uiConsumableItem.Image_SoldQuality)
        {
            this.uiConsumableItem.Image_SoldQuality.sprite = UICommonUtils.GetGoodsRang(consume.Quality);
        }
        // In these four choose modes the cell restores its chosen count from the shared temp list,
        // so a rebuilt cell shows e.g. "2/5" rather than the bare total.
        if (UICommonPageData.Instance.OnfocusStorageChoose_Type == UICommonPageData.StorageChooseType.WeaponUpgrade ||
            UICommonPageData.Instance.OnfocusStorageChoose_Type == UICommonPageData.StorageChooseType.WeaponAdvance ||
            UICommonPageData.Instance.OnfocusStorageChoose_Type == UICommonPageData.StorageChooseType.MercenaryUpgrade ||
            UICommonPageData.Instance.OnfocusStorageChoose_Type == UICommonPageData.StorageChooseType.MercenaryAdvance)
        {
            InitItemData();
        }
    }

    /// <summary>
    /// [UI] 设置是否被选中
    /// </summary>
    /// <param name="active"></param>
    /// <param name="number"></param>
    public void UpdateOnFocusData(bool active, int number)
    {
        // Takes both values from the caller without comparing number to the owned count; the label
        // becomes "chosen/owned", such as "3/7".
        this.isOnFocus = active;
        this.ChooseNumber = number;

        if (this.uiConsumableItem.Obj_IsOnFocus)
        {
            this.uiConsumableItem.Obj_IsOnFocus.SetActive(this.isOnFocus);
        }
        if (this.uiConsumableItem.Text_Number)
        {
            this.uiConsumableItem.Text_Number.text = string.Format("{0}/{1}", ChooseNumber, playerConsume.Number);
        }
    }

    /// <summary>
    /// [UI] 根据类型刷新显示
    /// </summary>
    /// <param name="type">显示类型</param>
    /// <returns>是否显示 仅在放在对象池时有用</returns>
    public bool SetActiveByType(int type)
    {
        bool isShow = false;
        // Type 0 shows every item. Any other value shows only items whose ConsumeType converts to
        // that int and whose owned Number is not zero, so a matching type with Number 0 is hidden.
        // The result is returned as well as applied.
        if (type == 0)//Default
        {
            isShow = true;
        }
        else if (type != (int)this.playerConsume.ConsumeBaseInfo.ConsumeType || this.playerConsume.Number == 0)
        {
            isShow = false;
        }
        else
        {
            isShow = true;
        }
        this.gameObject.SetActive(isShow);
        return isShow;
    }

    /// <summary>
    /// [Function] 对物品点击
    /// </summary>
    public void OnClick_Consumable()
    {
        // Outside any choose mode a click opens a page; in a choose mode it adds one to the chosen
        // count instead.
        if (UICommonPageData.Instance.OnfocusStorageChoose_Type == UICommonPageData.StorageChooseType.Default)
        {
            switch (this.playerConsume.ConsumeBaseInfo.ConsumeType)
            {
                // Unlisted consume types fall through to the same detail page as materials and
                // instance props.
                default:
                case ConsumeTypeEnum.Material:
                case ConsumeTypeEnum.InstanceProp:
                    OnClick_GoToGoodInfoPage();
                    break;
                case ConsumeTypeEnum.GiftBox:
                    {
                        OnClick_GoToGiftInfoPage();
                        break;
                    }
            }
        }
        else
        {
            OnClick_AddChooseNumber();
        }
    }

    /// <summary>
    /// [Function] 跳转到随机礼包页面
    /// </summary>
    public void OnClick_GoToGiftInfoPage()
    {
        // The shared id and an open count of one are written before the page is opened.
        UICommonPageData.Instance.OnfocusMaterial_Id = playerConsume.ConsumeId;
        UICommonPageData.Instance.openGiftNumber = 1;
        CommonToolPageManager.Instance.OpenToolPageWithName("RandomGiftBagPage", true);
    }
    /// <summary>
    /// [Function] 调转到消耗品详情
    /// </summary>
    public void OnClick_GoToGoodInfoPage()
    {
        // Stores both the material kind and the id, so the shared detail page gets consumables
        // marked apart from other material kinds.
        UICommonPageData.Instance.OnfocusMaterial_Type = (int)MaterialsTypeEnum.Consumption;
        UICommonPageData.Instance.OnfocusMaterial_Id = playerConsume.ConsumeId;
        CommonToolPageManager.Instance.OpenToolPageWithName("GoodInfoPage", true);
    }

    /// <summary>
    /// 点击+号时增加并刷新
    /// </summary>
    public void OnClick_AddChooseNumber()
    {
        // Stops at the owned count (owned 5, chosen 5 returns) and blocks a new selection when the
        // shared list reports full; an item already selected can still go up while the list is
        // full.
        if ((isOnFocus && ChooseNumber >= playerConsume.Number) || (!isOnFocus && UICommonPageData.Instance.IsChooseGoodFull))
        {
            return;
        }
        if (!isOnFocus)
        {
            if (this.uiConsumableItem.Obj_IsOnFocus)
            {
                this.uiConsumableItem.Obj_IsOnFocus.SetActive(true);
            }
            isOnFocus = true;
        }
        // Each accepted click adds exactly one, after which the label reads e.g. "4/5".
        ChooseNumber += 1;
        if (this.uiConsumableItem.Text_Number)
        {
            this.uiConsumableItem.Text_Number.text = string.Format("{0}/{1}", ChooseNumber, playerConsume.Number);
        }
        // Pushes the new count to the shared temp selection.
        UpdateChooseGoodData();
    }

    /// <summary>
    /// 点击-号时减少并刷新
    /// </summary>
    public void OnClick_DecreasChooseNumber()
    {
        // An unselected item with no count has nothing to decrease.
        if (!isOnFocus && ChooseNumber <= 0)
        {
            return;
        }
        // An unselected item with a positive count is marked selected again before decrementing,
        // unless the shared list is full.
        if (!isOnFocus)
        {
            if (UICommonPageData.Instance.IsChooseGoodFull)
            {
                return;
            }
            if (this.uiConsumableItem.Obj_IsOnFocus)
            {
                this.uiConsumableItem.Obj_IsOnFocus.SetActive(true);
            }
            isOnFocus = true;
        }
        ChooseNumber -= 1;
        // Dropping to zero clears the selection: the marker is hidden, the label goes back to the
        // owned total alone (e.g. "5") and the flag is reset.
        if (ChooseNumber == 0)
        {
            if (this.uiConsumableItem.Obj_IsOnFocus)
            {
                this.uiConsumableItem.Obj_IsOnFocus.SetActive(false);
            }
            if (this.uiConsumableItem.Text_Number)
            {
                this.uiConsumableItem.Text_Number.text = string.Format("{0}", playerConsume.Number);
            }
            isOnFocus = false;
        }
        else
        {
            if (this.uiConsumableItem.Text_Number)
            {
                this.uiConsumableItem.Text_Number.text = string.Format("{0}/{1}", ChooseNumber, playerConsume.Number);
            }
        }
        // The record is sent even when the count is zero, so the shared list also receives the
        // cleared count.
        UpdateChooseGoodData();
    }

    /// <summary>
    /// 重新设置父节点时，数据初始化
    /// </summary>
    public void InitItemData()
    {
        // Uses Text_Number and Obj_IsOnFocus without the null checks used elsewhere, so both must
        // be assigned. An empty list leaves count, flag and display unchanged.
        foreach (var tempitem in UICommonPageData.Instance.TempChooseGoodList)
        {
            // On a match the stored count is applied and the loop stops; each earlier non-matching
            // entry resets the cell to zero first, so the end state is the matched count or, with
            // no match, zero.
            if (tempitem.Goodid == playerConsume.ConsumeId)
            {
                ChooseNumber = tempitem.Number;
                uiConsumableItem.Text_Number.text = string.Format("{0}/{1}", ChooseNumber, playerConsume.Number);
                isOnFocus = true;
                uiConsumableItem.Obj_IsOnFocus.SetActive(isOnFocus);
                break;
            }
            else
            {
                ChooseNumber = 0;
                uiConsumableItem.Text_Number.text = string.Format("{0}", playerConsume.Number);
                isOnFocus = false;
                uiConsumableItem.Obj_IsOnFocus.SetActive(isOnFocus);
            }
        }
    }

    /// <summary>
    /// 刷新TempChooseGood添加物品里的数据
    /// </summary>
    private void UpdateChooseGoodData()
    {
        // Builds a fresh record on each call from the id, kind, current count and icon name, and
        // hands it to UpdateTempChooseGoodDic without keeping it on the cell.
        UICommonPageData.ChooseGood tempchoosegood = new UICommonPageData.ChooseGood();
        tempchoosegood.Goodid = this.playerConsume.ConsumeId;
        tempchoosegood.Type = UICommonPageData.ChooseGoodType.Consumption;
        tempchoosegood.Number = this.ChooseNumber;
        tempchoosegood.IconName = this.playerConsume.ConsumeBaseInfo.IconName;
        UICommonPageData.Instance.UpdateTempChooseGoodDic(tempchoosegood);
    }
}
