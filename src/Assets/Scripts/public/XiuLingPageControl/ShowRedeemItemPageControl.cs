/*
 * Page that lists the items held in RedeemKeyBll.commonItemList after a redeem code is exchanged.
 * Activating the page rebuilds one RedeemKeyItem cell per item. Confirming adds every item to the
 * player and closes the page. Type 1 items become weapons, one call per unit, and other types are
 * added as materials. The list must already have been filled by RedeemKeyBll's response handler.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;

public class ShowRedeemItemPageControl : BasicPageControl
{
    public UICreateChildren uiCreate;
    /// <summary>
    /// Holds the cells created last time, so the next InitData can destroy them.
    /// </summary>
    public List<GameObject> itemObjList = new List<GameObject>();


    public override void SetPageActive()
    {
        // Cells are built before the base activation, so the page shows with its content already
        // in place.
        InitData();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        // Returns when the page is already hidden, so repeated calls do not close it twice.
        if (!PageObj.gameObject.activeSelf) return;
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("ShowRedeemItemPage");
    }

    /// <summary>
    /// Old cells are destroyed first. If the list is null, the page is left empty and the grid is
    /// not resized.
    /// </summary>
    private void InitData()
    {
        foreach (var item in itemObjList)
        {
            Destroy(item);
        }
        itemObjList.Clear();
        var redeemKeyItem = RedeemKeyBll.Instance.commonItemList;
        if (redeemKeyItem == null) return;
        for (int i = 0; i < redeemKeyItem.Count; i++)
        {
            CreateOneItem(redeemKeyItem[i]);
        }
        uiCreate.UpdateParentGrid(redeemKeyItem.Count);
    }

    private void CreateOneItem(CommonItemModel item)
    {
        GameObject go = uiCreate.CreateOneItem();
        RedeemKeyItem redeemItem = go.GetComponent<RedeemKeyItem>();
        redeemItem.InitData(item.ItemType, item.ItemID, item.ItemNumber, item.ItemQuality);
        itemObjList.Add(go);
    }

    /// <summary>
    /// param is used only in the material branch. For a type 1 item with ItemNumber 3,
    /// AddWeaponFromNewWay runs three times, each with the item's level, quality, part level and
    /// days, tagged as Redeem.
    /// </summary>
    private void AddItem(CommonItemModel item)
    {
        Parameters param = new Parameters();
        param.PutInt("matType", item.ItemType);
        param.PutInt("matId", item.ItemID);
        param.PutInt("matCount", item.ItemNumber);

        if (item.ItemType == 1)
        {
            for (int i = 0; i < item.ItemNumber; i++)
            {
                PlayerWeaponBll.AddWeaponFromNewWay(item.ItemID, item.InitLevel, item.ItemQuality, item.PartLevel,
                    item.Days, WeaponTakeTypeEnum.Redeem);
            }
        }
        else
        {
            Singleton<PlayerData>.Instance.AddMaterial(param);
        }
    }

    /// <summary>
    /// The shared list is not cleared here, so showing the page again lists the same items until
    /// RedeemKeyBll replaces them.
    /// </summary>
    public void OnClick_Sure()
    {
        List<CommonItemModel> BuyItemList = RedeemKeyBll.Instance.commonItemList;
        for (int i = 0; i < BuyItemList.Count; i++)
        {
            AddItem(BuyItemList[i]);
        }
        SetPageDeactive();
    }
}
