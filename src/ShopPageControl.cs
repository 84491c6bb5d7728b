/*
 * Runs a shop page with four item lists (weapons, mercenaries, consumables, gifts) and a set of
 * treasure-box panels. Each list's data comes from its store Bll. When the data is there, the code
 * resizes a cached list of spawned items to match the store list, refills each item by index and
 * relayouts the grid. When the data is still null, it subscribes a list-taking overload to the
 * Bll's server-return event, which repeats the same resize-and-fill when data arrives. Start and
 * SetPageActive both run a full refresh, and SetPageActive can also jump to a requested tab.
 */
using System;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class ShopPageControl : BasicPageControl
{
    /// <summary>
    /// Each UICreateChildren spawns one item object per CreateOneItem call and lays out its
    /// children through UpdateParentGrid.
    /// </summary>
    public UICreateChildren CreateWeapon;
    public UICreateChildren CreateMercenary;
    public UICreateChildren CreateConsumable;
    public UICreateChildren CreateGift;

    /// <summary>
    /// Its TogglePageList is indexed by UICommonPageData.shopPageID when another page asks to open
    /// a given tab.
    /// </summary>
    public UITogglePage ShopUIToggle; //装备，佣兵，福利
    public GroupParent checkControl;     //单选装备，佣兵，福利
    public ToggleGroup toggleGroup_bottomTask;

    public ToggleGroup toggleGroup_Weapon;
    Toggle[] toggle_Weapons;

    /// <summary>
    /// Kept parallel to the store list: after a refresh, entry j shows store entry j, and the list
    /// has exactly as many entries as the store list.
    /// </summary>
    private List<ShopGoodWeaponItem> CreateWeaponObjList = new List<ShopGoodWeaponItem>();
    private List<ShopGoodMercenaryItem> CreateMercenaryObjList = new List<ShopGoodMercenaryItem>();
    private List<GameObject> CreateConsumableObjList = new List<GameObject>();
    /// <summary>
    /// Indexed by luck-draw type minus one, so the panel order in the inspector must follow the
    /// type numbering.
    /// </summary>
    public List<ShopTreasureBoxInfo> ShopTreasureBoxInfoList = new List<ShopTreasureBoxInfo>();
    private List<ShopGoodGiftItem> CreateGiftObjList = new List<ShopGoodGiftItem>();

    // Use this for initialization
    void Start()
    {
        // Server luck-draw data goes straight to CheckData_TreasureBox, so treasure boxes need no
        // subscription when their data is missing.
        LuckDrawStoreBll.OnServerLuckDrawStoreDataReturnAction = CheckData_TreasureBox;
        // Lets other code trigger a treasure-box refresh through UICommonPageData without holding
        // a reference to this page.
        UICommonPageData.IsUpdataShopTreasureBox_Action = UpdateData_TreasureBox;

        UpdateData();
    }


    /// <summary>
    /// The order matters: the tab is reset to 0 and the data refreshed before the base activation,
    /// and only then is a pending tab request applied, so it overrides the reset.
    /// </summary>
    public override void SetPageActive()
    {
        ResumeData();
        UpdateData();
        base.SetPageActive();

        // -1 means no tab is pending. It is set back to -1 after use so the next activation falls
        // back to tab 0.
        if (UICommonPageData.shopPageID != -1)
        {
            ShopUIToggle.TogglePageList[UICommonPageData.shopPageID].TogglePageButton.isOn = true;
            checkControl.ChangeFocus(UICommonPageData.shopPageID);
            UICommonPageData.shopPageID = -1;
        }
    }

    public void InitData()
    {
        InitData_ShopWeapon();
        InitData_ShopMercenary();
        InitData_ShopConsumable();
        InitData_ShopGift();
    }

    /// <summary>
    /// Resets the focus to the first tab each time the page is shown.
    /// </summary>
    void ResumeData()
    {
        if (ShopUIToggle)
        {

            ShopUIToggle.InitFocusToggle(0); //不能删除
        }
    }

    /// <summary>
    /// 聚焦Toggle
    /// </summary>
    public void FocusToggle(int FocusIndex)
    {
        if (ShopUIToggle)
        {
            ShopUIToggle.InitFocusToggle(FocusIndex); //不能删除
            ShopUIToggle.SetFocusToggle(FocusIndex);  //聚焦
        }
    }



    /// <summary>
    /// Each category refreshes on its own. A category whose store list is still null subscribes to
    /// its server event and leaves its items unchanged.
    /// </summary>
    public void UpdateData()
    {
        UpdateData_ShopConsumable();
        UpdateData_ShopWeapon();
        UpdateData_ShopMercenary();
        UpdateData_ShopGift();
        UpdateData_TreasureBox();
    }

    public void OnClick_ClosePage()
    {
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    #region Weapon
    /// <summary>
    /// Builds one item per store entry and then calls UpdateData_ShopWeapon, which finds the counts
    /// equal and only fills the items.
    /// </summary>
    private void InitData_ShopWeapon()
    {
        CreateWeaponObjList.Clear();
        List<WeaponStoreModel> storeWeaponList = WeaponStoreBll.GetAllStroeWeapon();
        if (storeWeaponList == null)
        {
            return;
        }
        for (int i = 0; i < storeWeaponList.Count; i++)
        {
            GameObject go = CreateWeapon.CreateOneItem();
            CreateWeaponObjList.Add(go.GetComponent<ShopGoodWeaponItem>());
        }
        UpdateData_ShopWeapon();
    }

    /// <summary>
    /// 根据Server刷新数据
    /// </summary>
    void UpdateData_ShopWeapon()
    {
        // A null list means the store data has not arrived. The list overload is subscribed to run
        // the resize when it does.
        List<WeaponStoreModel> storeWeaponList = WeaponStoreBll.GetAllStroeWeapon();
        if (storeWeaponList == null)
        {
            WeaponStoreBll.OnServerWeaponStoreDataReturnAction += InitData_ShopWeapon;
            return;
        }
        if (storeWeaponList.Count > CreateWeaponObjList.Count) //道具商店发生变化
        {
            int addCount = storeWeaponList.Count - CreateWeaponObjList.Count;
            for (int i = 0; i < addCount; i++)
            {
                GameObject go = CreateWeapon.CreateOneItem();
                CreateWeaponObjList.Add(go.GetComponent<ShopGoodWeaponItem>());
            }
        }
        else if (storeWeaponList.Count < CreateWeaponObjList.Count)  //道具商店发生变化
        {
            // Items are removed from the end down to index storeCount. For example, with 5 items
            // and 3 store entries, i is 2 and max goes 4, 3, so indices 4 and 3 are destroyed and
            // 3 items remain. With an empty store, every item is removed.
            int deleteCount = CreateWeaponObjList.Count - 1;
            for (int i = storeWeaponList.Count - 1, max = deleteCount; i < max; max--)  //forDestroy  
            {
                GameObject go = CreateWeaponObjList[max].gameObject;
                Destroy(go);
                CreateWeaponObjList.RemoveAt(max);
            }
        }

        // After resizing, both lists have the same count, so index j is valid for every store
        // entry.
        for (int j = 0; j < storeWeaponList.Count; j++)
        {
            WeaponStoreModel ws = storeWeaponList[j];
            CreateWeaponObjList[j].InitData(ws);
        }

        Update_WeaponParentGrid();
    }

    /// <summary>
    /// Server-return callback. It matches UpdateData_ShopWeapon but works on the list it is passed
    /// instead of fetching one.
    /// </summary>
    void InitData_ShopWeapon(List<WeaponStoreModel> storeWeaponList)
    {
        if (storeWeaponList.Count > CreateWeaponObjList.Count) //道具商店发生变化
        {
            int addCount = storeWeaponList.Count - CreateWeaponObjList.Count;
            for (int i = 0; i < addCount; i++)
            {
                GameObject go = CreateWeapon.CreateOneItem();
                CreateWeaponObjList.Add(go.GetComponent<ShopGoodWeaponItem>());
            }
        }
        else if (storeWeaponList.Count < CreateWeaponObjList.Count)  //道具商店发生变化
        {
            int deleteCount = CreateWeaponObjList.Count - 1;
            for (int i = storeWeaponList.Count - 1, max = deleteCount; i < max; max--)  //forDestroy  
            {
                GameObject go = CreateWeaponObjList[max].gameObject;
                Destroy(go);
                CreateWeaponObjList.RemoveAt(max);
            }
        }

        for (int j = 0; j < storeWeaponList.Count; j++)
        {
            WeaponStoreModel ws = storeWeaponList[j];
            CreateWeaponObjList[j].InitData(ws);
        }

        Update_WeaponParentGrid();
    }

    /// <summary>
    /// 更新 ParentGrid的显示方式 参数为显示子物体的数量
    /// </summary>
    public void Update_WeaponParentGrid()
    {
        // Only active items are counted, so an item that InitData deactivated takes no space in
        // the grid.
        int i = 0;
        for (int j = 0; j < CreateWeaponObjList.Count; j++)
        {
            if (CreateWeaponObjList[j].gameObject.activeSelf)
            {
                i++;
            }
        }
        CreateWeapon.UpdateParentGrid(i);
    }

    #region Enpty
    /// <summary>
    /// 根据武器Id刷新数据
    /// </summary>
    public void Update_WeaponData_ById(int GoodsId)
    {
        // Find returns the first item with this GoodsId, or null when the goods is not shown. In
        // that case nothing happens.
        ShopGoodWeaponItem ShopWeapon = CreateWeaponObjList.Find((w) => w.GoodsId == GoodsId);
        if (ShopWeapon == null)
        {
            return;
        }
        ShopWeapon.UpdateData();
    }

    #endregion
    #endregion

    #region Mercenary
    private void InitData_ShopMercenary()
    {
        CreateMercenaryObjList.Clear();
        List<EmployeeStoreModel> storeMercenaryList = EmployeeStoreBll.GetAllStroeEmployee();
        if (storeMercenaryList == null)
        {
            return;
        }
        for (int i = 0; i < storeMercenaryList.Count; i++)
        {
            GameObject Mer = CreateMercenary.CreateOneItem();
            CreateMercenaryObjList.Add(Mer.GetComponent<ShopGoodMercenaryItem>());
        }
        UpdateData_ShopMercenary();
    }

    /// <summary>
    /// 根据Server刷新数据
    /// </summary>
    void UpdateData_ShopMercenary()
    {
        // Same flow as the weapon list, using the employee store and its server-return event.
        List<EmployeeStoreModel> storeMercenaryList = EmployeeStoreBll.GetAllStroeEmployee();
        if (storeMercenaryList == null) //Server列表为空
        {
            EmployeeStoreBll.OnServerEmployeeStoreDataReturnAction += InitData_ShopMercenary;
            return;
        }
        if (storeMercenaryList.Count > CreateMercenaryObjList.Count) //佣兵商店发生变化
        {
            int addCount = storeMercenaryList.Count - CreateMercenaryObjList.Count;
            for (int i = 0; i < addCount; i++)  //addFor
            {
                GameObject go = CreateMercenary.CreateOneItem();
                CreateMercenaryObjList.Add(go.GetComponent<ShopGoodMercenaryItem>());
            }
        }
        else if (storeMercenaryList.Count < CreateMercenaryObjList.Count)  //佣兵商店发生变化
        {
            int deleteCount = CreateMercenaryObjList.Count - 1;
            for (int i = storeMercenaryList.Count - 1, max = deleteCount; i < max; max--)  //forDestroy  
            {
                GameObject go = CreateMercenaryObjList[max].gameObject;
                Destroy(go);
                CreateMercenaryObjList.RemoveAt(max);
            }
        }

        for (int j = 0; j < storeMercenaryList.Count; j++)
        {
            EmployeeStoreModel em = storeMercenaryList[j];
            CreateMercenaryObjList[j].InitData(em);
        }
        Update_MercenaryParentGrid();
    }

    void InitData_ShopMercenary(List<EmployeeStoreModel> storeMercenaryList)
    {
        if (storeMercenaryList.Count > CreateMercenaryObjList.Count) //佣兵商店发生变化
        {
            int addCount = storeMercenaryList.Count - CreateMercenaryObjList.Count;
            for (int i = 0; i < addCount; i++)  //addFor
            {
                GameObject go = CreateMercenary.CreateOneItem();
                CreateMercenaryObjList.Add(go.GetComponent<ShopGoodMercenaryItem>());
            }
        }
        else if (storeMercenaryList.Count < CreateMercenaryObjList.Count)  //佣兵商店发生变化
        {
            int deleteCount = CreateMercenaryObjList.Count - 1;
            for (int i = storeMercenaryList.Count - 1, max = deleteCount; i < max; max--)  //forDestroy  
            {
                GameObject go = CreateMercenaryObjList[max].gameObject;
                Destroy(go);
                CreateMercenaryObjList.RemoveAt(max);
            }
        }

        for (int j = 0; j < storeMercenaryList.Count; j++)
        {
            EmployeeStoreModel em = storeMercenaryList[j];
            CreateMercenaryObjList[j].InitData(em);
        }
        Update_MercenaryParentGrid();
    }

    /// <summary>
    /// 更新 ParentGrid的显示方式 参数为显示子物体的数量
    /// </summary>
    public void Update_MercenaryParentGrid()
    {
        // The count starts at 1, so the grid gets one more than the number of active mercenaries.
        // For example, 3 active items give 4.
        int i = 1;
        for (int j = 0; j < CreateMercenaryObjList.Count; j++)
        {
            if (CreateMercenaryObjList[j].gameObject.activeSelf)
            {
                i++;
            }
        }
        CreateMercenary.UpdateParentGrid(i);
    }

    #region Enpty
    /// <summary>
    /// 根据雇员ID刷新数据
    /// </summary>
    public void Update_MercenaryData_ById(int employeeid)
    {
        // Matches on MercenaryId. No match makes this a no-op.
        ShopGoodMercenaryItem Mercenary = CreateMercenaryObjList.Find((m) => m.MercenaryId == employeeid);
        if (Mercenary == null)
        {
            return;
        }
        Mercenary.UpdateData();
    }

    #endregion
    #endregion

    #region 消耗品
    private void InitData_ShopConsumable()
    {
        CreateConsumableObjList.Clear();
        // The list holds GameObjects, not components, so the item component is looked up again on
        // every refresh.
        List<ConsumeStoreModel> storeConsumptionList = ConsumeStoreBll.GetAllStroeConsume();
        if (storeConsumptionList == null)
        {
            return;
        }
        for (int i = 0; i < storeConsumptionList.Count; i++)
        {
            GameObject Con = CreateConsumable.CreateOneItem();
            CreateConsumableObjList.Add(Con);
        }
        UpdateData_ShopConsumable();
    }

    public void UpdateData_ShopConsumable()
    {
        List<ConsumeStoreModel> storeConsumptionList = ConsumeStoreBll.GetAllStroeConsume();

        if (storeConsumptionList == null) //Server列表为空
        {
            // Subscribes the list overload InitData_ShopConsumption, which is named differently
            // from the init method above.
            ConsumeStoreBll.OnServerConsumeStoreDataReturnAction += InitData_ShopConsumption;
            return;
        }
        if (storeConsumptionList.Count > CreateConsumableObjList.Count) //消耗品商店发生变化
        {
            int addCount = storeConsumptionList.Count - CreateConsumableObjList.Count;
            for (int i = 0; i < addCount; i++)  //addFor
            {
                GameObject go = CreateConsumable.CreateOneItem();
                CreateConsumableObjList.Add(go);
            }
        }
        else if (storeConsumptionList.Count < CreateConsumableObjList.Count)  //消耗品商店发生变化
        {
            int deleteCount = CreateConsumableObjList.Count - 1;
            for (int i = storeConsumptionList.Count - 1, max = deleteCount; i < max; max--)  //forDestroy  
            {
                GameObject go = CreateConsumableObjList[max];
                Destroy(go);
                CreateConsumableObjList.RemoveAt(max);
            }
        }

        for (int j = 0; j < storeConsumptionList.Count; j++)
        {
            ConsumeStoreModel co = storeConsumptionList[j];
            GameObject gameObject = CreateConsumableObjList[j];
            // GetComponent runs per item on each refresh because only the GameObject is cached.
            ShopGoodConsumptionItem sgc = gameObject.GetComponent<ShopGoodConsumptionItem>();
            sgc.InitData(co);
        }
        // Unlike the other categories, the grid is updated without a visible-item count.
        CreateConsumable.UpdateParentGrid();
    }

    void InitData_ShopConsumption(List<ConsumeStoreModel> storeConsumptionList)
    {
        if (storeConsumptionList.Count > CreateConsumableObjList.Count) //消耗品商店发生变化
        {
            int addCount = storeConsumptionList.Count - CreateConsumableObjList.Count;
            for (int i = 0; i < addCount; i++)  //addFor
            {
                GameObject go = CreateConsumable.CreateOneItem();
                CreateConsumableObjList.Add(go);
            }
        }
        else if (storeConsumptionList.Count < CreateConsumableObjList.Count)  //消耗品商店发生变化
        {
            int deleteCount = CreateConsumableObjList.Count - 1;
            for (int i = storeConsumptionList.Count - 1, max = deleteCount; i < max; max--)  //forDestroy  
            {
                GameObject go = CreateConsumableObjList[max];
                Destroy(go);
                CreateConsumableObjList.RemoveAt(max);
            }
        }

        for (int j = 0; j < storeConsumptionList.Count; j++)
        {
            ConsumeStoreModel co = storeConsumptionList[j];
            GameObject gameObject = CreateConsumableObjList[j];
            ShopGoodConsumptionItem sgc = gameObject.GetComponent<ShopGoodConsumptionItem>();
            sgc.InitData(co);
        }
        CreateConsumable.UpdateParentGrid();
    }

    #endregion
    #region TreasureBox

    public void UpdateData_TreasureBox()
    {
        // Returns without subscribing when there is no data. The luck-draw callback set in Start
        // fills the panels once the server answers.
        List<LuckDrawStoreModel> storeTreasureBoxList = LuckDrawStoreBll.GetAllStroeData();
        if (storeTreasureBoxList == null)
        {
            return;
        }
        CheckData_TreasureBox(storeTreasureBoxList);
    }

    void CheckData_TreasureBox(List<LuckDrawStoreModel> storeTreasureBoxList)
    {
        foreach (LuckDrawStoreModel lds in storeTreasureBoxList)
        {
            // The type value is used as a 1-based panel index. For example, type 2 updates panel
            // index 1, and with 4 panels a type of 5 is skipped.
            int i = (int)lds.LuckDrawType;
            if (i > ShopTreasureBoxInfoList.Count)
                continue;
            ShopTreasureBoxInfoList[i - 1].UpdateData(lds);
        }
    }
    #endregion

    #region Gift
    private void InitData_ShopGift()
    {
        CreateGiftObjList.Clear();
        List<GiftPackageStoreModel> giftpackagestore = GiftPackageStoreBll.GetAllGiftPackageStroe();
        if (giftpackagestore == null)
        {
            return;
        }
        for (int i = 0; i < giftpackagestore.Count; i++)
        {
            GameObject go = CreateGift.CreateOneItem();
            CreateGiftObjList.Add(go.GetComponent<ShopGoodGiftItem>());
        }
        UpdateData_ShopGift();
    }

    /// <summary>
    /// 根据Server刷新数据
    /// </summary>
    void UpdateData_ShopGift()
    {
        // Same resize-and-fill flow as the weapon list, using the gift package store.
        List<GiftPackageStoreModel> giftpackagestore = GiftPackageStoreBll.GetAllGiftPackageStroe();
        if (giftpackagestore == null)
        {
            GiftPackageStoreBll.OnServerGiftPackageStroeDataReturnAction += InitData_ShopGift;
            return;
        }
        if (giftpackagestore.Count > CreateGiftObjList.Count) //商店发生变化
        {
            int addCount = giftpackagestore.Count - CreateGiftObjList.Count;
            for (int i = 0; i < addCount; i++)
            {
                GameObject go = CreateGift.CreateOneItem();
                CreateGiftObjList.Add(go.GetComponent<ShopGoodGiftItem>());
            }
        }
        else if (giftpackagestore.Count < CreateGiftObjList.Count)  //商店发生变化
        {
            int deleteCount = CreateGiftObjList.Count - 1;
            for (int i = giftpackagestore.Count - 1, max = deleteCount; i < max; max--)  //forDestroy  
            {
                GameObject go = CreateGiftObjList[max].gameObject;
                Destroy(go);
                CreateGiftObjList.RemoveAt(max);
            }
        }

        for (int j = 0; j < giftpackagestore.Count; j++)
        {
            GiftPackageStoreModel gps = giftpackagestore[j];
            ShopGoodGiftItem shopGoodGift = CreateGiftObjList[j];
            // Each item object is renamed after its GiftId, so in the hierarchy the name follows
            // the gift now shown in that slot.
            shopGoodGift.name = "Gift_" + giftpackagestore[j].GiftId;
            shopGoodGift.InitData(gps);
        }
        Update_GiftParentGrid();
    }

    /// <summary>
    /// Server-return callback for gifts. It works on the list it is passed.
    /// </summary>
    void InitData_ShopGift(List<GiftPackageStoreModel> giftList)
    {
        if (giftList.Count > CreateGiftObjList.Count) //商店发生变化
        {
            int addCount = giftList.Count - CreateGiftObjList.Count;
            for (int i = 0; i < addCount; i++)
            {
                GameObject go = CreateGift.CreateOneItem();
                CreateGiftObjList.Add(go.GetComponent<ShopGoodGiftItem>());
            }
        }
        else if (giftList.Count < CreateGiftObjList.Count)  //商店发生变化
        {
            int deleteCount = CreateGiftObjList.Count - 1;
            for (int i = giftList.Count - 1, max = deleteCount; i < max; max--)  //forDestroy  
            {
                GameObject go = CreateGiftObjList[max].gameObject;
                Destroy(go);
                CreateGiftObjList.RemoveAt(max);
            }
        }

        for (int j = 0; j < giftList.Count; j++)
        {
            GiftPackageStoreModel gps = giftList[j];
            ShopGoodGiftItem shopGoodGift = CreateGiftObjList[j];
            shopGoodGift.name = "Gift_" + giftList[j].GiftId;
            shopGoodGift.InitData(gps);
        }
        Update_GiftParentGrid();
    }

    /// <summary>
    /// 更新 ParentGrid的显示方式 参数为显示子物体的数量
    /// </summary>
    public void Update_GiftParentGrid()
    {
        int i = 0;
        for (int j = 0; j < CreateGiftObjList.Count; j++)
        {
            if (CreateGiftObjList[j].gameObject.activeSelf)
            {
                i++;
            }
        }
        CreateGift.UpdateParentGrid(i);
    }

    #region Empty
    /// <summary>
    /// 根据Id刷新数据
    /// </summary>
    public void Update_GiftData_ByID(int giftid)
    {
        // Matches on GiftId. A gift that is not shown makes this a no-op.
        ShopGoodGiftItem Gift = CreateGiftObjList.Find((i) => i.GiftId == giftid);
        if (Gift == null)
        {
            return;
        }
        Gift.UpdateData();
    }

    #endregion
    #endregion
}
