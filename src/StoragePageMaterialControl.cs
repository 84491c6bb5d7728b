/*
 * Builds and refreshes the storage rows for five item groups: weapon fragments, consumables,
 * weapon component materials, defend materials and mecha materials. Each group pairs a
 * UICreateChildren factory with a list of row components, where index i shows the i-th data entry.
 * InitData only creates the rows that are missing for the current data counts. UpdateData binds
 * each row to its data, creating rows as needed. It then destroys surplus fragment rows but hides
 * surplus rows in the other groups. OnConsumableTypeChangeSmallPage filters the consumable rows;
 * the upgrade page reads GoodConsumableItemList directly.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class StoragePageMaterialControl : MonoBehaviour
{
    public UICreateChildren UICreate_Mode3_Patch;
    public UICreateChildren UICreate_Mode4_Consumable;
    public UICreateChildren UICreate_Mode5_Material;
	public UICreateChildren UICreate_Mode6_Material;
	public UICreateChildren UICreate_Mode7_Material;

    /// <summary>
    /// Row index matches data index.
    /// </summary>
    List<GoodPatchItem> GoodPatchItemList = new List<GoodPatchItem>();
    public List<GoodConsumableItem> GoodConsumableItemList = new List<GoodConsumableItem>();
    List<GoodMaterialItem> GoodMaterialItemList = new List<GoodMaterialItem>();
	List<GoodMaterialItem> GoodDefendMaterialItemList = new List<GoodMaterialItem>();
	List<GoodMaterialItem> GoodMechaMaterialItemList = new List<GoodMaterialItem>();
	
	public void InitData()
    {
        //创建武器配件条
        var list3 = PlayerWeaponFragmentBll.GetPlayerAllFragment();
        // Starts at the current row count, so repeated calls create only the shortfall, e.g. 3
        // rows and 5 fragments create 2.
        for (int ii = GoodPatchItemList.Count; ii < list3.Count; ii++)
        {
            CreateOne_PatchItem();
        }

        //创建消耗品条
        var list4 = PlayerConsumeBll.GetPlayerAllConsume();
        for (int ii = GoodConsumableItemList.Count; ii < list4.Count; ii++)
        {
            CreateOne_ConsumptionItem();
        }

        //创建强化材料条
        var list5 = PlayerWeaponComponentMatBll.GetPlayerAllFragment();
        for (int ii = GoodMaterialItemList.Count; ii < list5.Count; ii++)
        {
            CreateOne_WeaponComponentMaterialItem();
        }
		//创建防具材料
		var list6 = PlayerDefendComponentMatBll.GetPlayerAllDefendComponentMat();
		for (int ii = GoodDefendMaterialItemList.Count; ii < list6.Count; ii++)
		{
			CreateOne_DefendMaterialItem();
		}

		//创建机甲材料
		var list7 = PlayerMechaMatBll.GetPlayerAllMechaMatList();
		for (int ii = GoodMechaMaterialItemList.Count; ii < list7.Count; ii++)
		{
			CreateOne_MechaMaterialItem();
		}
    }

    /// <summary>
    /// 创建武器配件条
    /// </summary>
    private void CreateOne_PatchItem()
    {
        GameObject item = UICreate_Mode3_Patch.CreateOneItem();
        GoodPatchItem girt = item.GetComponent<GoodPatchItem>();
        if (girt != null)
        {
            girt.InitData();
        }

        // Added even when GetComponent returns null, so the list stays aligned with the created
        // rows.
        GoodPatchItemList.Add(girt);
    }

    /// <summary>
    /// 创建消耗品条
    /// </summary>
    private void CreateOne_ConsumptionItem()
    {
        GameObject item = UICreate_Mode4_Consumable.CreateOneItem();
        GoodConsumableItem gwi = item.GetComponent<GoodConsumableItem>();
        if (gwi != null)
        {
            gwi.InitData();
        }

        GoodConsumableItemList.Add(gwi);
    }
    /// <summary>
    /// 创建强化材料条
    /// </summary>
    private void CreateOne_WeaponComponentMaterialItem()
    {
        GameObject item = UICreate_Mode5_Material.CreateOneItem();
        GoodMaterialItem gwi = item.GetComponent<GoodMaterialItem>();
        if (gwi != null)
        {
            gwi.InitData();
        }
        GoodMaterialItemList.Add(gwi);
    }
	/// <summary>
	/// 创建防具材料条
	/// </summary>
	private void CreateOne_DefendMaterialItem()
	{
		GameObject item = UICreate_Mode6_Material.CreateOneItem();
		GoodMaterialItem gwi = item.GetComponent<GoodMaterialItem>();
		if (gwi != null)
		{
			gwi.InitData();
		}
		GoodDefendMaterialItemList.Add(gwi);
	}
	/// <summary>
	/// 创建机甲材料条
	/// </summary>
	private void CreateOne_MechaMaterialItem()
	{
		GameObject item = UICreate_Mode7_Material.CreateOneItem();
		GoodMaterialItem gwi = item.GetComponent<GoodMaterialItem>();
		if (gwi != null)
		{
			gwi.InitData();
		}
		
		GoodMechaMaterialItemList.Add(gwi);
	}
    public void UpdateData()
    {
        //武器配件页面
        List<PlayerWeaponFragmentModel> patchList = PlayerWeaponFragmentBll.GetPlayerAllFragment();
        // The count is captured before the loop. Each creation inside the loop appends exactly one
        // row, so the new row lands at index ii.
        int patchnum = GoodPatchItemList.Count;
        for (int ii = 0; ii < patchList.Count; ii++)
        {
            if (ii >= patchnum)
            {
                CreateOne_PatchItem();
            }
            GoodPatchItemList[ii].gameObject.SetActive(true);
            GoodPatchItemList[ii].UpdateData(patchList[ii]);
        }
        // Surplus fragment rows are destroyed and removed from the end backwards, so RemoveAt
        // never shifts an index still to be visited.
        if (patchList.Count < GoodPatchItemList.Count)
        {
            for (int ii = GoodPatchItemList.Count - 1; ii >= patchList.Count; ii--)
            {
                GameObject destoryObj = GoodPatchItemList[ii].gameObject;
                Destroy(destoryObj);
                GoodPatchItemList.RemoveAt(ii);
            }
        }

        //强化材料页面
        List<PlayerWeaponComponentMatModel> materialList = PlayerWeaponComponentMatBll.GetPlayerAllFragment();
        int materialnum = GoodMaterialItemList.Count;
        for (int ii = 0; ii < materialList.Count; ii++)
        {
            if (ii >= materialnum)
            {
                CreateOne_WeaponComponentMaterialItem();
            }
            // Guards the indexing in case a row was not added.
            if (ii < GoodMaterialItemList.Count)
            {
                GoodMaterialItemList[ii].gameObject.SetActive(true);
                GoodMaterialItemList[ii].UpdateData(materialList[ii]);
            }
        }
        if (materialList.Count < GoodMaterialItemList.Count)
        {
            // Surplus rows are hidden, not destroyed, and are reused on the next update.
            for (int ii = materialList.Count; ii < GoodMaterialItemList.Count; ii++)
            {
                GoodMaterialItemList[ii].gameObject.SetActive(false);  
            }
        }

		//防具材料页面
		List<PlayerDefendComponentMatModel> defendmaterialList = PlayerDefendComponentMatBll.GetPlayerAllDefendComponentMat();
		int defendmaterialnum = GoodDefendMaterialItemList.Count;
		for (int ii = 0; ii < defendmaterialList.Count; ii++)
		{
			if (ii >= defendmaterialnum)
			{
				CreateOne_DefendMaterialItem();
			}
			if (ii < GoodDefendMaterialItemList.Count)
			{
				GoodDefendMaterialItemList[ii].gameObject.SetActive(true);
				GoodDefendMaterialItemList[ii].UpdateData(defendmaterialList[ii]);
			}
		}
		if (defendmaterialList.Count < GoodDefendMaterialItemList.Count)
		{
			for (int ii = defendmaterialList.Count; ii < GoodDefendMaterialItemList.Count; ii++)
			{
				GoodDefendMaterialItemList[ii].gameObject.SetActive(false);
			}
		}
		//机甲材料页面
		Dictionary<int,PlayerMechaMatModel> mechamatdic = PlayerMechaMatBll.GetPlayerAllMechaMat();
		int mechamaterialnum = GoodMechaMaterialItemList.Count;
		// cc is the next row slot and ll counts the keys found. Keys are probed upward from 1 and
		// the loop ends once every entry has been found. For example, keys {2,5}: key 1 misses,
		// key 2 fills row 0, keys 3 and 4 miss, key 5 fills row 1, and ll reaches 2.
		int cc = 0;
		// Keys below 1 are never probed. The ii>=1 test ends the loop if ii wraps past
		// int.MaxValue.
		for(int ii = 1,ll = 0; ll <mechamatdic.Count&&ii>=1; ii ++)
		{

			if(mechamatdic.ContainsKey(ii))
			{
				if (cc >= mechamaterialnum)
				{
					CreateOne_MechaMaterialItem();
				}
				if (cc < GoodMechaMaterialItemList.Count)
				{
					GoodMechaMaterialItemList[cc].gameObject.SetActive(true);
					GoodMechaMaterialItemList[cc].UpdateData(mechamatdic[ii]);
				}
				cc ++;
				ll ++;
			}
		}
		// Rows beyond the dictionary size are hidden.
		if (mechamatdic.Count < GoodMechaMaterialItemList.Count)
		{
			for (int ii = mechamatdic.Count; ii < GoodMechaMaterialItemList.Count; ii++)
			{
				GoodMechaMaterialItemList[ii].gameObject.SetActive(false);
			}
		}
        //消耗品页面
        List<PlayerConsumeModel> consumableList = PlayerConsumeBll.GetPlayerAllConsume();
        int consumablenum = GoodConsumableItemList.Count;
        for (int ii = 0; ii < consumableList.Count; ii++)
        {
            if (ii >= consumablenum)
            {
                CreateOne_ConsumptionItem();
            }
            GoodConsumableItemList[ii].gameObject.SetActive(true);
            GoodConsumableItemList[ii].UpdateData(consumableList[ii]);
        }
        if (consumableList.Count < GoodConsumableItemList.Count)
        {
            for (int ii = consumableList.Count; ii < GoodConsumableItemList.Count; ii++)
            {
                GoodConsumableItemList[ii].gameObject.SetActive(false);
            }
        }
        // Only the fragment and consumable grids are resized here. The consumable size includes
        // hidden rows.
        UICreate_Mode3_Patch.UpdateParentGrid(GoodPatchItemList.Count);
		UICreate_Mode4_Consumable.UpdateParentGrid(GoodConsumableItemList.Count);
		
		
    }
	/// <summary>
	/// 消耗品分类
	/// </summary>
	public void OnConsumableTypeChangeSmallPage(int type)
	{
        // The sound plays on every filter change, including the calls made by the upgrade page.
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        int number = 0;
        for (int ii = 0; ii < GoodConsumableItemList.Count; ii++)
		{
			// SetActiveByType reports whether the row stays visible, so the grid is sized to the
			// matches, e.g. 10 rows with 4 matches give 4.
			if(GoodConsumableItemList[ii].SetActiveByType(type))
			{
				number++;
			}
		}
		UICreate_Mode4_Consumable.UpdateParentGrid(number);
	}
}
