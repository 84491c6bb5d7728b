/*
 * Container page of the storage chooser, holding one sub-page per choose type. On activation it
 * maps UICommonPageData.OnfocusStorageChoose_Type to an index in SmallPageChooseList and
 * deactivates sub-page 0. It then focuses the matching storage tab, activates that sub-page, and
 * refreshes the weapon and mercenary controls. Deactivation resets the shared choose state, the
 * title and the tab, then returns to sub-page 0. ChangeStorageChooseFocus switches tabs and, on
 * tab 3, filters the consumable list of sub-page 5.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

public class StorageChoosePageControl : BasicPageControl
{
    /// <summary>
    /// Indexed by the integer value of StorageChooseType, so the Inspector order has to match the
    /// enum order, with index 0 as the default page.
    /// </summary>
    public BasicPageControl[] SmallPageChooseList;          //选择页页签

    /// <summary>
    /// Kept from InitData so that ResumeData deactivates the same sub-page it activated.
    /// </summary>
    private int currentSmallPagenumber;                       //当前选择的页面编号

    [SerializeField]
    public UIStorageChoosePageControl uiStorageChoosePageControl;             //第二级选择页面容器

    public StoragePageWeaponControl storePageWeaponControl;
    public StoragePageMercenaryControl storagePageMercenaryControl;
    public StoragePageMaterialControl storagePageMaterialControl;

    [System.Serializable]
    public class UIStorageChoosePageControl
    {
        public Text Text_PageName;          //页面显示的名字
        public UITogglePage UIToggleInStorage;
    }

    public override void SetPageActive()
    {
        // Selects the sub-page before the weapon and mercenary controls refresh their data.
        InitData();
        if (storePageWeaponControl)
        {
            storePageWeaponControl.UpdateData();
        }

        if (storagePageMercenaryControl)
        {
            storagePageMercenaryControl.UpdateData();
        }

        base.SetPageActive();
    }

    //  页面失活
    public override void SetPageDeactive()
    {
        ResumeData();
        base.SetPageDeactive();
    }

    //  初始化数据
    private void InitData()
    {

        UICommonPageData.StorageChooseType focusType = UICommonPageData.Instance.OnfocusStorageChoose_Type;
        currentSmallPagenumber = (int)focusType;

        // Changes pages only for a type above 0 that has a matching entry. Otherwise the current
        // sub-page stays as it is, though its index is still stored.
        if ((int)focusType > 0 && currentSmallPagenumber < SmallPageChooseList.Length)
        {
            SmallPageChooseList[0].SetPageDeactive();

            if (uiStorageChoosePageControl.UIToggleInStorage)
            {
                // Maps the choose type to a storage tab: mercenary types use 1, weapon and weapon
                // advance use 0, and both upgrade types use 3.
                switch (focusType)
                {
                    case UICommonPageData.StorageChooseType.Mercenary:
                    case UICommonPageData.StorageChooseType.MercenaryAdvance:
                        uiStorageChoosePageControl.UIToggleInStorage.InitFocusToggle(1);
                        break;
                    case UICommonPageData.StorageChooseType.MercenaryUpgrade:
                        uiStorageChoosePageControl.UIToggleInStorage.InitFocusToggle(3);
                        break;
                    case UICommonPageData.StorageChooseType.Weapon:
                        uiStorageChoosePageControl.UIToggleInStorage.InitFocusToggle(0);
                        break;
                    case UICommonPageData.StorageChooseType.WeaponUpgrade:
                        uiStorageChoosePageControl.UIToggleInStorage.InitFocusToggle(3);
                        break;
                    case UICommonPageData.StorageChooseType.WeaponAdvance:
                        uiStorageChoosePageControl.UIToggleInStorage.InitFocusToggle(0);
                        break;
                }
            }

            SmallPageChooseList[currentSmallPagenumber].SetPageActive();
        }
    }

    //  恢复数据
    private void ResumeData()
    {
        //将选择数据清零
        UICommonPageData.Instance.OnfocusStorageChoose_Type = UICommonPageData.StorageChooseType.None;
        // Clears the chosen ids so that the next chooser opening starts with nothing selected.
        UICommonPageData.Instance.CurrentChoose_EmployeeId = 0;
        UICommonPageData.Instance.CurrentChoose_WeaponId = 0;

        if (uiStorageChoosePageControl.Text_PageName)
        {
            uiStorageChoosePageControl.Text_PageName.text = "仓库系统";
        }

        if (uiStorageChoosePageControl.UIToggleInStorage)
        {
            uiStorageChoosePageControl.UIToggleInStorage.InitFocusToggle(0);
        }

        UICommonPageData.Instance.CurrentChoose_WeaponId = 0;

        //选择第0个页面
        if (currentSmallPagenumber < SmallPageChooseList.Length)
        {
            SmallPageChooseList[currentSmallPagenumber].SetPageDeactive();
        }
        SmallPageChooseList[0].SetPageActive();
    }

    /// <summary>
    /// Focuses the given storage tab; the filtering below applies only to tab 3.
    /// </summary>
    public void ChangeStorageChooseFocus(int focusid)
    {
        if (uiStorageChoosePageControl.UIToggleInStorage)
        {
            uiStorageChoosePageControl.UIToggleInStorage.InitFocusToggle(focusid);
        }

        if (focusid == 3)
        {
            // Sub-page 5 must carry a StorageChooseWeaponUpgradePageControl. Its consumable items
            // whose name text lacks the label "枪械经验卡" are hidden, and the matching items are left
            // as they are, not shown.
            if (SmallPageChooseList[5].GetComponent<StorageChooseWeaponUpgradePageControl>() != null)
            {
                for (int i = 0; i < SmallPageChooseList[5].GetComponent<StorageChooseWeaponUpgradePageControl>().GoodConsumableItemList.Count; i++)
                {
                    if (SmallPageChooseList[5].GetComponent<StorageChooseWeaponUpgradePageControl>().GoodConsumableItemList[i].GetComponent<GoodConsumableItem>() != null && !SmallPageChooseList[5].GetComponent<StorageChooseWeaponUpgradePageControl>().GoodConsumableItemList[i].GetComponent<GoodConsumableItem>().uiConsumableItem.Text_Name.text.Contains("枪械经验卡"))
                    {
                        SmallPageChooseList[5].GetComponent<StorageChooseWeaponUpgradePageControl>().GoodConsumableItemList[i].gameObject.SetActive(false);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Discards the temporary selection through UICommonPageData.
    /// </summary>
    public void OnClick_ClearChooseData()
    {
        UICommonPageData.Instance.ClearTempChooseGoodList();
    }

}
