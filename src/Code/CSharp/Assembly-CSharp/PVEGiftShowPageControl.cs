/*
 * Runs the chest page for a PVE chapter. On open it rebuilds the list of reward items for the
 * current chapter, difficulty and chest type, shows whether the chest can be taken or already was,
 * and listens for the server's answer to a take request. Chapter and chest type come from
 * UICommonPageData, and difficulty comes from PlayerPrefs under hardlevel plus the player id,
 * defaulting to 1. A click sends the take request, and OnHandleGetReward then either shows a
 * failure tip or closes the page, runs InstanceGetReward and shows success. The static
 * hideParticle delegate receives -1 on open and 0 on close.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;

public class PVEGiftShowPageControl : BasicPageControl
{

	PveChapterStarNumAwardModel PveChapterStarNum;

	public List<GameObject> GiftItemList = new List<GameObject>();
	public List<PVEGiftItem>	GiftList = new List<PVEGiftItem>();

	public UICreateChildren uiCreateChildren;

    public delegate void GetReward();
    /// <summary>
    /// Static, so one callback is shared by every instance. It runs after a successful take.
    /// </summary>
    public static GetReward InstanceGetReward;

	public Image Image_IsCanGet;

	public Text Text_Get;
	public Text Text_Title;

    public int playerId;

	public GameObject takeParticle;

	public delegate void HideParticle(int layer);
	
	public static HideParticle hideParticle;
	public override void SetPageActive()
	{
        // Must be set before Init, since Init and IsCanGet build the difficulty key from it.
        playerId = PlayerGameDataInfoBll.GetPlayerInfo().PlayerId;
		Init();
        Singleton<PveChapterStarNumAwardBll>.Instance.RegisterHandler(Singleton<PveChapterStarNumAwardBll>.Instance.TakePveStarNumAwardServerResponse, OnHandleGetReward);

		if (hideParticle != null) {
			hideParticle(-1);
		}

		base.SetPageActive();
	}

	public override void SetPageDeactive()
	{
		// Runs before the active check, so listeners get 0 even when the page is already hidden.
		if (hideParticle != null) {
			hideParticle(0);
		}

		if (!PageObj.gameObject.activeSelf)
		{
			return;
		}
        Singleton<PveChapterStarNumAwardBll>.Instance.UnregisterHandler(Singleton<PveChapterStarNumAwardBll>.Instance.TakePveStarNumAwardServerResponse, OnHandleGetReward);

		base.SetPageDeactive();
		CommonToolPageManager.Instance.CloseCurrentPage("PVEGiftShowPage");
	}

    public void OnHandleGetReward(object data)
    {
        // The reply is unboxed to bool, so the server response must carry a boxed bool.
        bool isOk = (bool)data;
        // On failure the page stays open and the handler stays registered, so a later reply is
        // still handled.
        if (!isOk)
        {
            CommonToolPageManager.Instance.Current_Tips = "领取失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
        // Closing first also unregisters this handler before the reward callback and the success
        // tip run.
        SetPageDeactive();

        if (InstanceGetReward != null)
        {
            InstanceGetReward();
        }
        CommonToolPageManager.Instance.Current_Tips = "领取成功";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
    }

	public void Init()
	{
		// Old items are destroyed first, so reopening the page does not stack duplicates.
		DeleteGameObject();
		IsCanGet();
		GetRewardType();

		if (UICommonPageData.Instance) {
			PveChapterStarNum = Singleton<PveChapterStarNumAwardBll>.Instance.GetAwardList(UICommonPageData.Instance.CurrentChapter,PlayerPrefs.GetInt("hardlevel"+playerId,1),UICommonPageData.Instance.CurrentType); //拿到这一章这个宝箱里面有的物品
		}

		if (PveChapterStarNum != null) {
			// AwardMatDic maps a material type to a map of id to count. Each inner entry becomes
			// one item, so type 3 with ids 10 and 11 gives two items.
			foreach (var kv in PveChapterStarNum.AwardMatDic) 
			{
				foreach (var key in kv.Value.Keys){
					GameObject item = uiCreateChildren.CreateOneItem();
					PVEGiftItem pveItem = item.GetComponent<PVEGiftItem>();
					pveItem.Init(kv.Key, key, kv.Value[key]);
					GiftItemList.Add(item);
					GiftList.Add(pveItem);
				}
			}	
		}
    }

	/// <summary>
	/// 获取宝箱类型
	/// </summary>
	private void GetRewardType()
	{
		switch (UICommonPageData.Instance.CurrentType)
		{
			case (int)PveChestTypeEnum.Lower :Text_Title.text = string.Format("{0}","初级奖励");
				break;
			case (int)PveChestTypeEnum.Medium :Text_Title.text = string.Format("{0}","中级奖励");
				break;
			case (int)PveChestTypeEnum.Senior :Text_Title.text = string.Format("{0}","高级奖励");
				break;
			// Unknown chest types leave the title unchanged.
			default :
				break;
		}
	}

	/// <summary>
	/// 销毁物体
	/// </summary>
	public void DeleteGameObject()
	{
		for (int i = 0; i < GiftItemList.Count; i++) 
		{
			Destroy(GiftItemList[i]);
		}
		GiftItemList.Clear();
	}

	/// <summary>
	/// 判断是否能够领取礼包
	/// </summary>
	public void IsCanGet()
	{
		// The can-take check switches the marker and particle only when Image_IsCanGet is
		// assigned.
		if (Singleton<PveChapterStarNumAwardBll>.Instance.CheckPlayerCanTakeAward(UICommonPageData.Instance.CurrentChapter, PlayerPrefs.GetInt("hardlevel"+playerId,1), UICommonPageData.Instance.CurrentType)) {
			if (Image_IsCanGet) {
				Image_IsCanGet.gameObject.SetActive (false);
				takeParticle.gameObject.SetActive(true);
			}
		} else {
			if (Image_IsCanGet) {
				Image_IsCanGet.gameObject.SetActive (true);
				takeParticle.gameObject.SetActive(false);
			}
		}

		var data = Singleton<PveChapterStarNumAwardBll>.Instance.GetAwardList(UICommonPageData.Instance.CurrentChapter,PlayerPrefs.GetInt("hardlevel"+playerId,1),UICommonPageData.Instance.CurrentType);  
		if (data != null) {
			// An already taken chest overrides the state set above and turns the particle off.
			// This too happens only when Text_Get is assigned.
			if (data.PlayerIsTake) {
				if (Text_Get) {
					Text_Get.text = string.Format ("{0}", "已领取");
					takeParticle.gameObject.SetActive(false);
				}
			} else {
				if (Text_Get) {
					Text_Get.text = string.Format ("{0}", "领取");
				}
			}
		}
	}

	public void OnClick_GetRewardButton()
	{
		GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);
        var result = Singleton<PveChapterStarNumAwardBll>.Instance.PlayerTakeAward(UICommonPageData.Instance.CurrentChapter, PlayerPrefs.GetInt("hardlevel"+playerId,1), UICommonPageData.Instance.CurrentType);

		// On success nothing more happens here. The page reacts when OnHandleGetReward receives
		// the reply.
		if (!result.IsSuccess)
        {
            CommonToolPageManager.Instance.Current_Tips = result.LogMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
			return;
		}
	}

    public void Onclick_NotTake()
    {
        CommonToolPageManager.Instance.Current_Tips = "星数不够";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
    }
}
