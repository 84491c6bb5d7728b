/*
 * Acts as the root of the storage page, with weapon, mercenary and material tabs. While enabled,
 * it listens to three static update events and refreshes the matching tab's data on each. On
 * activation it sets InitWeaponNumber to 6, forgets the remembered tab index when the previous
 * page was the main UI, clears the chosen weapon id, and initialises and updates the weapon tab.
 * If the remembered index is 1, it loads the mercenary tab and opens that toggle after a short
 * delay. The mercenary and material tabs otherwise load only when their toggles call
 * OnMercenaryToggle or OnMaterialToggle.
 */
using UnityEngine;

/// <summary>
/// 仓库页面控制
/// </summary>
public class StoragePageControl : BasicPageControl
{
    public StoragePageWeaponControl WeaponControl;

    public StoragePageMercenaryControl MercenaryControl;
    public StoragePageMaterialControl MaterialControl;

    public UICreateChildren UICreate_Mode6_Player;

	public GroupParent parentTogg;

	void OnEnable()
    {
        UICommonPageData.IsUpdateWeapon_Action += UpdateWeaponDataAction;
        UICommonPageData.IsUpdateMercenary_Action += UpdateMercenaryDataAction;
        UICommonPageData.IsUpdateMaterial_Action += UpdateMaterialDataAction;
    }

    void OnDisable()
    {
        UICommonPageData.IsUpdateWeapon_Action -= UpdateWeaponDataAction;
        UICommonPageData.IsUpdateMercenary_Action -= UpdateMercenaryDataAction;
        UICommonPageData.IsUpdateMaterial_Action -= UpdateMaterialDataAction;
    }

    public override void SetPageDeactive()
    {
		// Leaving the page forgets which tab to reopen.
		UICommonPageData.Instance.StorageIndex = -1;

		base.SetPageDeactive();
    }
	private void SpecillyFromWeaponUp()
	{
		if(ComeFromPage == "WeaponUpgrade_Page")
		{
			WeaponControl.SetChangeOnFocus(3);
		}
	}
    public override void SetPageActive()
    {
         UICommonPageData.Instance.InitWeaponNumber =6;
        // Entering from the main UI discards any remembered tab, so the jump below happens only
        // when another page set it.
        if(AllPageManager.Instance.lastPageName == "MainUI_Page")
        {
            UICommonPageData.Instance.StorageIndex = -1;
        }
        InitData();
        ResumeData();
        UpdateData();
		if(UICommonPageData.Instance.StorageIndex == 1)
		{
			// The toggle opens after 0.1 s, while the mercenary data is loaded at once.
			Invoke("Openyongbing",0.1f);
			OnMercenaryToggle();
		}
        base.SetPageActive();
    }
	private void Openyongbing()
	{
		if(null != parentTogg)
		{
			parentTogg.OpenToggleItem(UICommonPageData.Instance.StorageIndex);
			// Cleared after use so the jump happens once. If parentTogg is null, the index is
			// kept.
			UICommonPageData.Instance.StorageIndex = -1;
		}
	}
    /// <summary>
    /// 打开页面时，恢复一些临时参数的默认值，
    /// </summary>
    void ResumeData()
    {
        // Clears the chosen weapon id each time the page opens.
        UICommonPageData.Instance.CurrentChoose_WeaponId = 0;
    }

    void InitData()
    {
        WeaponControl.InitData();
    }

    void UpdateData()
    {
        WeaponControl.UpdateData();
    }

    public void OnMercenaryToggle()
    {
        // InitData creates the rows, then UpdateData fills them.
        MercenaryControl.InitData();
        MercenaryControl.UpdateData();
    }
    public void OnMaterialToggle()
    {
        MaterialControl.InitData();
        MaterialControl.UpdateData();
    }

    /// <summary>
    /// Creates two player rows initialised with indexes 0 and 1, then sizes the grid for two.
    /// </summary>
    void InitData_Mode6Player()
    {
        //创建两个雇佣兵信息条
        int Number = 2;
        for (int ii = 0; ii < Number; ii++)
        {
            GameObject item = UICreate_Mode6_Player.CreateOneItem();
            GoodPlayerItem gwi = item.GetComponent<GoodPlayerItem>();
            if (gwi != null)
            {
                gwi.InitData(ii);
            }
        }
        UICreate_Mode6_Player.UpdateParentGrid(Number);
    }

    /// <summary>
    /// 武器页面回调
    /// </summary>
    /// <param name="isupdate"></param>
    public void UpdateWeaponDataAction(bool isupdate)
    {
        WeaponControl.UpdateData();
    }

    /// <summary>
    /// 雇佣兵页面回调
    /// </summary>
    /// <param name="isupdate"></param>
    public void UpdateMercenaryDataAction(bool isupdate)
    {
        MercenaryControl.UpdateData();
    }

    /// <summary>
    /// 配件页面回调
    /// </summary>
    /// <param name="isupdate"></param>
    public void UpdateMaterialDataAction(bool isupdate)
    {
        MaterialControl.UpdateData();
    }
}
