/*
 * Drives a page that opens random gift bags. Activation reads the gift config of the focused
 * consume item and shows the before view. The confirm click asks RandomGiftBll to open the gift,
 * and the bll callback shows a tip and fills the after view with the received items. giftId and
 * number carry the player's choice from InitData to OnClick_Sure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using MelvaLio.Scripts;

public class RandomGiftPageControl : BasicPageControl
{
    public UICreateChildren uiCreate;
    public StoragePageMaterialControl storageConsumeControl;

    public GameObject beforeObject;
    public GameObject afterObject;

    public List<GameObject> itemObjList = new List<GameObject>();

    private int giftId;
    private int number;
    public UnityEngine.UI.Text text_Description;

    public override void SetPageActive()
    {
        base.SetPageActive();
        InitData();
    }

    public override void SetPageDeactive()
    {
        // Returns early when the page is already hidden, so closing twice does not ask
        // CommonToolPageManager to close RandomGiftBagPage again.
        if (!PageObj.gameObject.activeSelf)
        {
            return;
        }
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("RandomGiftBagPage");
    }

    private void InitData()
    {
        int consumeId = UICommonPageData.Instance.OnfocusMaterial_Id;
        RandomGiftConfigModel giftModel = RandomGiftBll.Instance.GetGiftConfigByConsumeId(consumeId);
        beforeObject.SetActive(true);
        afterObject.SetActive(false);
        // With no config for the consume id, the description, giftId and number keep their
        // previous values.
        if (giftModel!=null)
        {
            text_Description.text = giftModel.description;
            giftId = giftModel.giftId;
            number = UICommonPageData.Instance.openGiftNumber;
        }
    }

    /// <summary>
    /// 初始化获得的礼物数据
    /// </summary>
    private void InitGiftData()
    {
        // When this runs from the success callback, RandomGiftBll has already added the items and
        // deducted the gift and keys, so the storage refresh shows the final counts.
        storageConsumeControl.UpdateData();
        beforeObject.SetActive(false);
        afterObject.SetActive(true);
        // Items from an earlier opening are destroyed before the new list is built, so the grid
        // shows only the latest result.
        foreach (GameObject itemObj in itemObjList)
        {
            Destroy(itemObj);
        }
        itemObjList.Clear();
        List<CommonDeepItemModel> itemList = RandomGiftBll.Instance.GiftItemList;
        if (itemList==null)
        {
            return;
        }
        for (int i = 0; i < itemList.Count ; i++)
        {
            CreateOneItem(itemList[i]);
        }
        // The grid is sized to the item count after all children exist.
        uiCreate.UpdateParentGrid(itemList.Count);
    }

    private void CreateOneItem(CommonDeepItemModel item)
    {
        GameObject instance = uiCreate.CreateOneItem();
        instance.GetComponent<RedeemKeyItem>().InitData(item.itemType, item.itemId, item.number, 1);
        itemObjList.Add(instance);
    }
    private void OnClick_Sure()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Unregistering first keeps repeated clicks from adding the same handler twice.
        RandomGiftBll.Instance.UnregisterHandler(RandomGiftBll.Instance.GetRandomGiftItems, ActionGetGiftItem);
        RandomGiftBll.Instance.RegisterHandler(RandomGiftBll.Instance.GetRandomGiftItems, ActionGetGiftItem);
        ResultActionModel resultData = RandomGiftBll.Instance.RequestGetRandomGiftItems(giftId,number);
        // A failed local check reports ErrorMsg and closes the page without sending anything to
        // the server.
        if (!resultData.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = resultData.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            SetPageDeactive();
        }
    }

    private void ActionGetGiftItem(object Result)
    {
        // The handler removes itself first, so one response triggers it only once.
        RandomGiftBll.Instance.UnregisterHandler(RandomGiftBll.Instance.GetRandomGiftItems, ActionGetGiftItem);
        ResultActionModel resultData = Result as ResultActionModel;
        if (resultData.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = "领取成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            InitGiftData();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = resultData.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
}
