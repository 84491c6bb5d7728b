/*
 * Builds the upgrade preview for the focused weapon while the player picks weapons and consumables
 * to feed it. SetPageActive hides DeactiveObjs, rereads the shared weapon dictionary, computes the
 * preview from UICommonPageData.ChooseGoodList, marks the chosen weapons, switches the consumable
 * filter and sets the two toggles. While the page is active, the temporary choose-list event
 * recomputes the preview. UpdateUpgradeInfo splits the list into weapon ids and consumable counts,
 * asks PlayerWeaponBll for the level those materials reach, limits it through
 * GetWeaponCanUpgradeToLevel and looks up the resource cost. OnClick_ChooseOver commits the list
 * and goes back; SetPageDeactive undoes the display changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Bll;

/// <summary>
/// 武器升级选择配件和升级道具页面
/// </summary>
public class StorageChooseWeaponUpgradePageControl : BasicPageControl
{
    public GameObject[] DeactiveObjs;
    public StorageChoosePageControl storageChoosePageControl;
    /// <summary>
    /// Found among the children in Start; of the methods here, only UpdateUpgradeInfo checks it for
    /// null.
    /// </summary>
    private WeaponUpgradeInfoItem weaponUpgradeInfoItem;
    private bool isPageActive = false;

    public StoragePageWeaponControl storagePageWeapon;

    public List<Toggle> weaponUpgradeToggleList;

    private StoragePageMaterialControl storagePageMaterialControl;

    /// <summary>
    /// Both collections are cleared and rebuilt on every UpdateUpgradeInfo call.
    /// </summary>
    private List<long> usePlayerWeaponIdList = new List<long>();        //使用武器的playerweaponid列表
    /// <summary>
    /// Keyed by consumable id cast to int. If the same consumable id appears twice in one list,
    /// Dictionary.Add throws.
    /// </summary>
    private Dictionary<int, int> useWeaponExpCardDic = new Dictionary<int, int>();   //选择的武器强化消耗品道具列表

    public List<GoodConsumableItem> GoodConsumableItemList = new List<GoodConsumableItem>();
    
    public Dictionary<long, GoodWeaponItem> WeaponDic = new Dictionary<long, GoodWeaponItem>();

    void OnEnable()
    {
        UICommonPageData.CurrentChoose_TempGoodListAction += OnCurrentChoose_TempGoodListAction;
    }

    void OnDisable()
    {
        UICommonPageData.CurrentChoose_TempGoodListAction -= OnCurrentChoose_TempGoodListAction;
    }

    void Start ()
    {
        weaponUpgradeInfoItem = transform.GetComponentInChildren<WeaponUpgradeInfoItem>();

        storagePageMaterialControl = GameObject.Find("StoragePageMaterialControl").GetComponent<StoragePageMaterialControl>();
        // Cached once here, and ResumeData uses it to clear consumable focus.
        GoodConsumableItemList = storagePageMaterialControl.GoodConsumableItemList;

        storagePageWeapon = GameObject.Find("StoragePageWeaponControl").GetComponent<StoragePageWeaponControl>();
        WeaponDic = storagePageWeapon.AllWeaponDic;

        isPageActive = false;
    }

    public override void SetPageActive()
    {
        InitData();
        isPageActive = true;
        // Runs only when the count label is assigned. It writes the same text to both labels using
        // the dictionary size minus one, e.g. 11 entries show "全部 (10/300)".
        if(storagePageWeapon.count)
        {
            storagePageWeapon.count.text = "全部 (" + (WeaponDic.Count - 1) + "/300)";
            storagePageWeapon.count2.text = "全部 (" + (WeaponDic.Count - 1) + "/300)";
        }
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        isPageActive = false;
        ResumeData();
        base.SetPageDeactive();
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    public void InitData()
    {
        // Null array entries are skipped.
        for (int ii = 0; ii < DeactiveObjs.Length; ii++)
        {
            if (DeactiveObjs[ii])
            {
                DeactiveObjs[ii].SetActive(false);
            }
        }
		// Reread by name lookup on each init, as well as the copy cached in Start.
		WeaponDic = GameObject.Find("StoragePageWeaponControl").GetComponent<StoragePageWeaponControl>().AllWeaponDic;
		weaponUpgradeInfoItem.InitData();

        // The preview is computed before the focus marks are set.
        UpdateUpgradeInfo(UICommonPageData.Instance.ChooseGoodList);

        // All focus marks are cleared first, so only weapons in the current choose list stay
        // marked.
        foreach (KeyValuePair<long, GoodWeaponItem> kp in WeaponDic)
        {
            kp.Value.UpdateOnFocusData(false);
        }

        foreach (var item in UICommonPageData.Instance.ChooseGoodList)
        {
            if (item.Type == UICommonPageData.ChooseGoodType.Consumption)
            {
            }
            else if (item.Type == UICommonPageData.ChooseGoodType.Weapon)
            {
				// Chosen weapon ids that are not in the dictionary are skipped instead of
				// throwing.
				if(WeaponDic.ContainsKey(item.Goodid))
				{
					WeaponDic[item.Goodid].UpdateOnFocusData(true);
				}
            }
        }

        // The consumable list is filtered to type 4 while this page is open; ResumeData switches
        // it back to 0.
        storagePageMaterialControl.OnConsumableTypeChangeSmallPage( 4);

        // Both toggles must exist at index 0 and 1.
        weaponUpgradeToggleList[0].isOn = false;
        weaponUpgradeToggleList[1].isOn = true;
    }
    /// <summary>
    /// 恢复界面
    /// </summary>
    private void ResumeData()
    {
        for (int ii = 0; ii < DeactiveObjs.Length; ii++)
        {
            if (DeactiveObjs[ii])
            {
                DeactiveObjs[ii].SetActive(true);
            }
        }

        weaponUpgradeInfoItem.ResumeData();

        foreach (GoodConsumableItem item in GoodConsumableItemList)
        {
            // Consumable rows are reset to unfocused with a count of 0.
            item.UpdateOnFocusData(false, 0);
        }

        foreach (KeyValuePair<long, GoodWeaponItem> kp in WeaponDic)
        {
            kp.Value.UpdateOnFocusData(false);
        }


        storagePageMaterialControl.OnConsumableTypeChangeSmallPage(0);
    }

    public void OnCurrentChoose_TempGoodListAction(List<UICommonPageData.ChooseGood> goodlist)
    {
        if (isPageActive == false)
        {
            return;
        }

        // Incoming lists are ignored while the page is inactive.
        UpdateUpgradeInfo(goodlist);
    }

    /// <summary>
    /// 后去是否可以武器升级的数据
    /// </summary>
    private void UpdateUpgradeInfo(List<UICommonPageData.ChooseGood> goodlist)
    {
        usePlayerWeaponIdList.Clear();
        useWeaponExpCardDic.Clear();
        for (int ii = 0; ii < goodlist.Count; ii++)
        {
            if(goodlist[ii].Type == UICommonPageData.ChooseGoodType.Weapon)
            {
				usePlayerWeaponIdList.Add(goodlist[ii].Goodid);
            }
            else if (goodlist[ii].Type == UICommonPageData.ChooseGoodType.Consumption)
            {
                useWeaponExpCardDic.Add((int)goodlist[ii].Goodid, goodlist[ii].Number);
            }
        }

        long onfocusweaponid = UICommonPageData.Instance.OnfocusWeapon_Id; //被强化的武器id

        int canupgradeLevel = 0;        //可以升到的等级
        int needMoney = 0;              //升级需要的资源数量
        // The level the materials allow is limited by GetWeaponCanUpgradeToLevel. For example,
        // with the weapon at level 5, materials that reach level 9, and a limit call that returns
        // 8, the cost is read for 5 to 8. If the call fails, canupgradeLevel stays 0 and needMoney
        // stays 0.
        PlayerWeaponModel sourceWeapon = PlayerWeaponBll.GetPlayerWeaponInfo(onfocusweaponid);

        //--------获得所使用道具可以升级到的等级
        int upgradeLevel;                   //道具能升级到的等级
        upgradeLevel =PlayerWeaponBll.GetWeaponUpgradeLevelUseMatExp(usePlayerWeaponIdList, useWeaponExpCardDic);
        ResultActionDataModel<int> ram = PlayerWeaponBll.GetWeaponCanUpgradeToLevel(onfocusweaponid, upgradeLevel);
        if (ram.IsSuccess)
        {
            canupgradeLevel = ram.ResultData;
        }
        
        // A cost is looked up only when the reachable level is above the current one; a null
        // config also leaves it at 0.
        if (canupgradeLevel > sourceWeapon.Level)
        {
            WeaponUpgradeConfigModel wucm = PlayerWeaponBll.GetWeaponUpgradeLevelNeedResourceData(onfocusweaponid, sourceWeapon.Level, canupgradeLevel);
            if (wucm != null)
            {
                needMoney = wucm.NeedResourceVal; 
            }
        }

        // Counts entries, not quantities. For example, two weapons plus one consumable id with
        // Number 5 gives 3.
        int useWeaponComponent = usePlayerWeaponIdList.Count + useWeaponExpCardDic.Count;
        if (weaponUpgradeInfoItem)
        {
            // The info item receives the material-derived level, not the limited canupgradeLevel.
            weaponUpgradeInfoItem.UpdateUpgraeData(useWeaponComponent, needMoney, upgradeLevel);
        }
    }

    /// <summary>
    /// 点击升级武器按钮
    /// </summary>
    public void OnClick_ChooseOver()
    {
        // The chosen list is committed before the page change, so the previous page sees the final
        // selection.
        UICommonPageData.Instance.UpdateChooseGoodList();
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }
}
