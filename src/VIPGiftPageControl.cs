/*
 * Runs the claim flow for a VIP level's gift bag on a pop-up page. OnClick_Sure registers
 * ActionGetGiftBag for the gift bag response and sends the request for UICommonPageData's current
 * page VIP level. A successful response shows a tip and queues the reward display. It then adds
 * each gift item to the local store, closes that level's gift and refreshes the VIP page before
 * closing this page.
 */
using System.Collections;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using MonoBehaviour = UnityEngine.MonoBehaviour;

public class VIPGiftPageControl : BasicPageControl
{
	public UICreateChildren uiCreate;
	public GameObject TakeMask;
	[SerializeField]
	public List<GameObject> itemObjList = new List<GameObject>();
	public List<CommonItemModel> itemList = new List<CommonItemModel>();

	public override void SetPageActive()
	{
		base.SetPageActive();
	}

	public void PageDeactive()
	{
		CommonToolPageManager.Instance.CloseCurrentPage("VIPGiftBagPage");
	}

	//得到物品放入本地仓库
	void AddItem(CommonItemModel item)
	{
		// Each item becomes one material entry keyed by type, id and count.
		var parameter = new Parameters();
		parameter.PutInt("matType", item.ItemType);
		parameter.PutInt("matId", item.ItemID);
		parameter.PutInt("matCount", item.ItemNumber);
		PlayerData.Instance.AddMaterial (parameter, 1);
	}

	//把物品放入仓库后，修改本地模块信息，关闭免费开关。
	public void AddItemToStorage()
	{
		itemList = VIPManager.Instance.GetVIPGiftBagInfo(UICommonPageData.Instance.PageCurrentVIPLevel).itemList;
		for (int i = 0;i < itemList.Count;i++) {
			AddItem(itemList[i]);
		}
		VIPManager.Instance.CloseVIPGift(UICommonPageData.Instance.PageCurrentVIPLevel);
		AllPageManager.Instance.GetPageControl<VIPPageControl>("VIP_Page").UpdateVIPLevelInfoData();
		PageDeactive();
	}

	void OnClick_Sure()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		// The handler is registered before the request is sent. If the request fails at once, an
		// error tip is shown and the page closes.
		VIPManager.Instance.RegisterHandler(VIPManager.Instance.GetVIPGiftBag, ActionGetGiftBag);
		ResultActionModel temp =VIPManager.Instance.RequestGetPlayerVIPGift(UICommonPageData.Instance.PageCurrentVIPLevel);
		if(!temp.IsSuccess)
		{
			CommonToolPageManager.Instance.Current_Tips = temp.ErrorMsg;
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
			PageDeactive();
		}
	}

	void ActionGetGiftBag(object Result)
	{
		//take方法只使用一次；
		VIPManager.Instance.UnregisterHandler(VIPManager.Instance.GetVIPGiftBag,ActionGetGiftBag);
		ResultActionModel take = Result as ResultActionModel;
		if(take.IsSuccess)
		{
			CommonToolPageManager.Instance.Current_Tips = "领取成功";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
			// The item list is read again for the same VIP level, so the reward display and the
			// store update use the same items.
			itemList = VIPManager.Instance.GetVIPGiftBagInfo(UICommonPageData.Instance.PageCurrentVIPLevel).itemList;
			StartCoroutine(UICommonUtils.ShowReward(itemList));
			AddItemToStorage();
		}else{
			CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(take.ErrorCode);
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage",true);
		}
	}


	/// <summary>
	/// Shows rewards one at a time. Each item is placed on UICommonPageData and the reward page is
	/// opened; the loop then waits frame by frame until IsShowWeap is cleared before moving to the
	/// next item.
	/// </summary>
	IEnumerator ShowReward(List<CommonItemModel> list)
	{
		list = UICommonUtils.getShowItemList(list);
		foreach (var item in list) {
			UICommonPageData.Instance.commonModel = item;
			UICommonPageData.Instance.IsShowWeap = true;
			CommonToolPageManager.Instance.OpenToolPageWithName("Mail_RewardPage",true);
			while(UICommonPageData.Instance.IsShowWeap) {
				yield return null;
			}
		}
	}

}
