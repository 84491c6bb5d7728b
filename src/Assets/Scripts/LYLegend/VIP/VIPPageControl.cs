/*
 * Drives the VIP page, which swaps between a diamond-charge panel and a per-level gift panel.
 * SetPageActive runs InitData, which picks the panel from UICommonPageData.VIPPageType and builds
 * charge and privilege rows when their data exist. Otherwise it chains two server requests, charge
 * list then gift list, whose callbacks end in UpdateVIPLevelInfoData. That redraw uses two levels:
 * the player's real level for progress, and currentVIPLevel, the browsed level, for gift,
 * privilege and arrow views.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;

public class VIPPageControl : BasicPageControl {
	/// <summary>
	/// UI数据
	/// </summary>
	[System.Serializable]
	public class UIVIPInfo
	{
		//=============充值界面===============
		//钻石充值数量文本组件
		public Text Text_ChargeDiamondCount;
		//玩家VIP等级文本组件
		public Text Text_PlayerVIPLevel;
		//下一级VIP等级文本组件
		public Text Text_NextVIPLevel;
		//VIP 充值钻石数量进度条
		public Slider Slider_VIPDiamond;
		//引导玩家去领取礼包的上锁文本
		public GameObject Obj_GiftBagLock;
		public Text Text_GiftBagLock;
		//距下一级VIP所需钻石数量文本组件
		public Text Text_NextVIPLevel_Need_Count;

		/// <summary>
		/// Hidden all together once the real level reaches GetVIPMaxLevel, shown otherwise; null
		/// entries are skipped.
		/// </summary>
		public List<GameObject> Show_Hiding_ObjList;

		//=============礼包界面===============
		public Text Text_Go_Button;
		public GameObject Image_VIP_In_Gift;
		public GameObject Image_VIP_In_Charge;
		public Text Text_GiftTips;
		public Text Text_VIPLevel;
		public Text Text_VIPKeKeKe;
		public RectTransform Rect_TextList;
		public GameObject Obj_LastButton;
		public GameObject Obj_NextButton;
	}

	//特权列表
	public List<Text> Text_Privilege_List;
	//UI表格生成类
	public UICreateChildren ChargeCreate;
	public UICreateChildren InfoCreate;
	public UICreateChildren GiftCreate;
	public UIVIPInfo uiVIPInfo;
	//礼包界面
	public GameObject Reward;
	//充值界面
	public GameObject Charge;

	//玩家实际VIP等级
	private int PlayerTrueVIPLevel;
	//是否有请求正在等待回调
	private bool requestIsSend;

	//保存当前已生成的充值列表
	private List<GameObject> GoodsList = new List<GameObject>(); 
	//保存当前已生成的礼包列表
	private List<GameObject> GiftList = new List<GameObject>();
	//保存当前已生成的VIP特权信息
	private List<VIPInfoItem> InfoList = new List<VIPInfoItem>();
	//保存当前领取奖励列表
	public List<CommonItemModel> GiftItemList = new List<CommonItemModel>();

	/// <summary>
	/// 钻石充值请求
	/// </summary>
	private string PlayerBuyDiamond = "PlayerBuyDiamondRequest";

	//===========客户端数据，引用于静态数据节点===================
	private bool FirstOpen = true;  //是否第一次开启界面

	// Use this for initialization

	void Awake () {
		// This handler is not unregistered anywhere here, so every charge response while the
		// object lives reaches ActionDiamondCharge, whether or not the page is showing.
		VIPManager.Instance.RegisterHandler(VIPManager.Instance.PlayerDimaondCharge, ActionDiamondCharge);
	}

	public override void SetPageActive () {

		// InitData must run before FirstOpen is cleared, because it uses that flag to set the
		// default panel and to seed the browsed level.
		InitData();

		base.SetPageActive ();

		FirstOpen = false;
	}

	private float originalY = 350f;
	/// <summary>
	/// Browsed level, separate from the player's real level; InitData and the arrow handlers keep
	/// it within 1..10.
	/// </summary>
	public int currentVIPLevel = 1;

	void InitData()
	{
		if (FirstOpen){
			Reward.SetActive(false);
			Charge.SetActive(true);

			uiVIPInfo.Text_Go_Button.text = "查看特权";
			uiVIPInfo.Image_VIP_In_Gift.SetActive(false);
			uiVIPInfo.Image_VIP_In_Charge.SetActive(true);
		}

		//控制显示的界面
		if(UICommonPageData.Instance.VIPPageType == UICommonPageData.VIPPageEnum.Gift) //奖励界面
		{
			// OnClick_ChangeView flips both panels together, so one call brings the requested
			// panel to the front.
			if(! Reward.activeSelf)
			{
				OnClick_ChangeView();
			}
		}
		else	//充值界面
		{
			if(! Charge.activeSelf)
			{
				OnClick_ChangeView();
			}
		}

		// The requested type is consumed. After each open it reverts to Gift, so a caller wanting
		// the charge panel must set VIPPageType again before every open.
		UICommonPageData.Instance.VIPPageType = UICommonPageData.VIPPageEnum.Gift;
		
		if (FirstOpen) {
			// Seeded from the player's level and clamped: a level-0 player starts browsing V1, and
			// a value of 12 starts at V10.
			currentVIPLevel = PlayerData.Instance.UserVipLevel;
			if(currentVIPLevel < 1){
				currentVIPLevel = 1;
			}
			if(currentVIPLevel > 10){
				currentVIPLevel = 10;
			}
		}

		// Rows are built at most once. GoodsList stays filled after the first build, and InfoList
		// is only filled while empty.
		if(GoodsList.Count == 0 && VIPManager.Instance.ChargeList.Count != 0)
		{
			InitChargeItem();
		}
		if(InfoList.Count == 0 && VIPManager.Instance.GetVIPModuleCount() != 0)
		{
			InitVIPInfoItem();
		}

		// No charge data yet, so ask the server. The callback builds the rows, then requests the
		// gift list, and that callback redraws the display.
		if(VIPManager.Instance.ChargeList.Count == 0)
		{
			GetVIPChargeList();
		}

		if(GoodsList.Count != 0)
		{
			UpdateVIPLevelInfoData();
		}
	}

	public void UpdateVIPLevelInfoData()
	{
		// Progress figures below use this real level; gift, privilege and arrow parts use
		// currentVIPLevel.
		PlayerTrueVIPLevel = VIPManager.Instance.GetPlayerVIPLevel();
		string text1 = VIPManager.Instance.PlayerChargeDiamnondCount.ToString();
		string text2 = VIPManager.Instance.GetVIPLevelNeedDiamond(PlayerTrueVIPLevel + 1).ToString();
		// Unity objects test false when unassigned or destroyed, so missing widgets are skipped.
		// Remaining = next threshold minus charged total, e.g. 300 - 200 = 100.
		if(uiVIPInfo.Text_NextVIPLevel_Need_Count)
		{
			uiVIPInfo.Text_NextVIPLevel_Need_Count.text = (VIPManager.Instance.GetVIPLevelNeedDiamond(
				PlayerTrueVIPLevel + 1) - VIPManager.Instance.PlayerChargeDiamnondCount).ToString();
		}
		if(PlayerTrueVIPLevel >= VIPManager.Instance.GetVIPMaxLevel())
		{
			SetObjListStatus(uiVIPInfo.Show_Hiding_ObjList, false);
		}
		else
		{
			SetObjListStatus(uiVIPInfo.Show_Hiding_ObjList, true);
		}
		if(uiVIPInfo.Text_ChargeDiamondCount)
		{
			uiVIPInfo.Text_ChargeDiamondCount.text = text1 + "/" + text2;
		}
		if(uiVIPInfo.Text_PlayerVIPLevel)
		{
			uiVIPInfo.Text_PlayerVIPLevel.text = PlayerTrueVIPLevel.ToString();
		}
		if(uiVIPInfo.Text_NextVIPLevel)
		{
			if(PlayerTrueVIPLevel == VIPManager.Instance.GetVIPMaxLevel()){
				uiVIPInfo.Text_NextVIPLevel.text = VIPManager.Instance.GetVIPMaxLevel().ToString();
			}else{
				uiVIPInfo.Text_NextVIPLevel.text = (PlayerTrueVIPLevel + 1).ToString();
			}

		}
		if(uiVIPInfo.Text_VIPLevel)
		{
			uiVIPInfo.Text_VIPLevel.text = currentVIPLevel.ToString();
		}
		if(uiVIPInfo.Slider_VIPDiamond)
		{
			if(PlayerTrueVIPLevel >= VIPManager.Instance.GetVIPMaxLevel()){
				uiVIPInfo.Slider_VIPDiamond.value = 1;
			}else{
				// Progress inside the current band is (charged - need(L)) / (need(L+1) - need(L)).
				// E.g. need(2)=100, need(3)=300 and charged 200 give 0.5. At or above max it is
				// pinned to 1.
				uiVIPInfo.Slider_VIPDiamond.value = (float)(VIPManager.Instance.PlayerChargeDiamnondCount - 
				                                            VIPManager.Instance.GetVIPLevelNeedDiamond(PlayerTrueVIPLevel))/(float)(
				                                            VIPManager.Instance.GetVIPLevelNeedDiamond(PlayerTrueVIPLevel+1) -
				                                            VIPManager.Instance.GetVIPLevelNeedDiamond(PlayerTrueVIPLevel));
			}
			
		}
		if(uiVIPInfo.Text_GiftTips)
		{
			uiVIPInfo.Text_GiftTips.text = "V" + currentVIPLevel.ToString() + "特权礼包";
		}

		// Rebuilds the gift rows and reloads GiftItemList for the browsed level; ActionGetGiftBag
		// depends on this reload.
		UpdateGiftData(currentVIPLevel);

		if(uiVIPInfo.Obj_GiftBagLock)
		{
			// Lock priority: an already claimed gift comes first, then a browsed level above
			// PlayerData's level. The lock is hidden, leaving the gift claimable, only when
			// neither holds.
			if(VIPManager.Instance.GetVIPGiftBagInfo(currentVIPLevel).isTaked)
			{
				uiVIPInfo.Obj_GiftBagLock.SetActive(true);
				uiVIPInfo.Text_GiftBagLock.text = "已领取";
			}
			else if(currentVIPLevel > PlayerData.Instance.UserVipLevel)
			{
				uiVIPInfo.Obj_GiftBagLock.SetActive(true);
				uiVIPInfo.Text_GiftBagLock.text = "领取";
			}
			else
			{
				uiVIPInfo.Obj_GiftBagLock.SetActive(false);
			}

		}
		if(uiVIPInfo.Text_VIPKeKeKe)
		{
			uiVIPInfo.Text_VIPKeKeKe.text = string.Format("累计充值 <color=#FDC922FF>{0}</color>钻可获得", VIPManager.Instance.GetVIPEffectFloatByLevel(1, currentVIPLevel));
		}

		UpdateVIPInfoItem(currentVIPLevel);

		// Arrow buttons disappear at the ends of the range: Last at level 1, Next at
		// GetVIPMaxLevel.
		if(currentVIPLevel == 1){
			if(uiVIPInfo.Obj_LastButton)
			{
				uiVIPInfo.Obj_LastButton.SetActive(false);
			}
		}else{
			if(uiVIPInfo.Obj_LastButton)
			{
				uiVIPInfo.Obj_LastButton.SetActive(true);
			}
		}
		if(currentVIPLevel == VIPManager.Instance.GetVIPMaxLevel()){
			if(uiVIPInfo.Obj_NextButton)
			{
				uiVIPInfo.Obj_NextButton.SetActive(false);
			}
		}else{
			if(uiVIPInfo.Obj_NextButton)
			{
				uiVIPInfo.Obj_NextButton.SetActive(true);
			}
		}
	}

	/// <summary>
	/// 初始化充值Item
	/// </summary>
	public void InitChargeItem()
	{
		//先清空Item
		for(int i = 0; i < GoodsList.Count; i++)
		{
			GameObject.Destroy(GoodsList[i]);
		}
		GoodsList.Clear();

		for(int i = 0; i < VIPManager.Instance.ChargeList.Count; i++)
		{
			GameObject obj = ChargeCreate.CreateOneItem();
			ChargeMoneyItem item = obj.GetComponent<ChargeMoneyItem>();
			// Index i is passed so that each row shares its position with its ChargeList entry.
			item.InitData(VIPManager.Instance.ChargeList[i], i);
			//在该渠道，6元以下档的充值不显示
			if(NorlaroSDKManager.Instance().LoginInfo.Platform.Equals("XIANYU") && item.DiamondPrice < 6){
				obj.SetActive(false);
			}
			GoodsList.Add(obj);
		}

		ChargeCreate.UpdateParentGrid ();
	}
	
	private void UpdateChargeItem()
	{
		// ChargeItemID addresses both ChargeList and GoodsList, so it must be valid in both. Only
		// the bought row is redrawn, after its IsFirst flag is cleared.
		int id = UICommonPageData.Instance.ChargeItemID;
		VIPManager.Instance.ChargeList [id].SetIsFirst (false);
		GoodsList [id].GetComponent<ChargeMoneyItem>().InitData(VIPManager.Instance.ChargeList [id], id);
	}

	/// <summary>
	/// 初始化VIP信息Item
	/// </summary>
	private void InitVIPInfoItem()
	{
		int i = 0;
		// Module ids run from 2 up to GetVIPModuleCount() inclusive, so module 1 gets no row; a
		// count of 5 visits 2, 3, 4 and 5. Null modules are skipped, and i counts only the rows
		// made, which sizes the grid.
		for(int n = 2; n < VIPManager.Instance.GetVIPModuleCount() + 1; n++)
		{
			VIPModuleModel module = VIPManager.Instance.GetModuleInfo(n);
			if(module == null) continue;
			GameObject obj = InfoCreate.CreateOneItem();
			VIPInfoItem item = obj.GetComponent<VIPInfoItem>();
			item.InitData(n, VIPManager.Instance.PlayerVIPLevel);
			InfoList.Add(item);

			i++;
		}
		InfoCreate.UpdateParentGrid (i);
	}

	private void UpdateVIPInfoItem(int level)
	{
		int result = 0;
		for(int i = 0; i < InfoList.Count; i++)
		{
			// A row counts toward the grid size only when its UpdateData returns true for the
			// browsed level.
			if(InfoList[i].UpdateData(level))
			{
				result++;
			}
		}
		InfoCreate.UpdateParentGrid (result);
	}

	private void UpdateGiftData(int level)
	{
		//先清空软件剩余奖励
		foreach(GameObject obj in GiftList)
		{
			// The previous level's rows are destroyed first, so switching levels never stacks
			// rows.
			GameObject.Destroy(obj);
		}
		GiftList.Clear();
		VIPGiftBagModel tmpModel = VIPManager.Instance.GetVIPGiftBagInfo (level);
		// Kept as a field because the claim callback later hands it to ShowReward. A null list
		// returns before the grid is resized.
		GiftItemList = tmpModel.itemList;

		if(GiftItemList == null)
			return;
		for(int i = 0; i < GiftItemList.Count; i++)
		{
			CreateOneItem(GiftItemList[i]);
		}
		GiftCreate.UpdateParentGrid(GiftItemList.Count);
	}

	private void CreateOneItem(CommonItemModel item)
	{
		GameObject obj = GiftCreate.CreateOneItem () ;
		obj.GetComponent<RedeemKeyItem>().InitData(item.ItemType, item.ItemID, item.ItemNumber, item.ItemQuality);
		GiftList.Add(obj);
	}

	/// <summary>
	/// 设置物体的激活状态
	/// </summary>
	/// <param name="list"></param>
	/// <param name="status"></param>
	private void SetObjListStatus(List<GameObject> list, bool status)
	{
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i] != null)
			{
				list[i].SetActive(status);
			}
		}
	}

	private string GetString(VIPModuleModel vipmodel)
	{
		// Percent effects are multiplied by 100, so 0.15 formats as 15. Other text types give an
		// empty string. The effect array is indexed by currentVIPLevel.
		switch(vipmodel.textType)
		{
		case TextTypeEnum.Int:
			return string.Format(vipmodel.Description, vipmodel.VIPLevelEffect[currentVIPLevel]) + "\n";
		case TextTypeEnum.Percent:
			return string.Format(vipmodel.Description, 
			                              vipmodel.VIPLevelEffect[currentVIPLevel] * 100) + "\n";
		default:
			return string.Empty;
		}
	}

	//================VIP礼包奖励界面================

	private void AddItem(CommonItemModel item)
	{
		Parameters param = new Parameters();
		param.PutInt ("matType", item.ItemType);
		param.PutInt ("matId", item.ItemID);
		param.PutInt ("matCount", item.ItemNumber);
		PlayerData.Instance.AddMaterial(param, 1);
	}
	
	/// <summary>
	/// 添加ITEM到玩家仓库
	/// </summary>
	public void AddItemToStorage()
	{
		// Uses the level from shared page data, not currentVIPLevel. Items are added locally, then
		// CloseVIPGift runs for that level and the page is redrawn.
		List<CommonItemModel> Itemlist = VIPManager.Instance.GetVIPGiftBagInfo(UICommonPageData.Instance.PageCurrentVIPLevel).itemList;
		
		for(int i = 0 ; i < Itemlist.Count ; i++)
		{
			AddItem(Itemlist[i]);
		}
		VIPManager.Instance.CloseVIPGift(UICommonPageData.Instance.PageCurrentVIPLevel);
		UpdateVIPLevelInfoData();
	}

	IEnumerator ShowReward(List<CommonItemModel> list)
	{
		// Items are shown one at a time: after opening each reward page, the loop waits frame by
		// frame until IsShowWeap is cleared.
		list = UICommonUtils.getShowItemList(list);
		foreach(CommonItemModel model in list)
		{
			UICommonPageData.Instance.commonModel = model;
			UICommonPageData.Instance.IsShowWeap = true;
			CommonToolPageManager.Instance.OpenToolPageWithName("Mail_RewardPage", true);
			while(UICommonPageData.Instance.IsShowWeap)
			{
				yield return null;
			}
		}
	}
	/// <summary>
	/// 请求获取钻石充值列表
	/// </summary>
	private void GetVIPChargeList()
	{
		//充值请求是单例的会影响到回调，应作为独立的动作。
		VIPManager.Instance.RegisterHandler(VIPManager.Instance.GetVIPDiamondChargeList, ActionGetVIPChargeList);
		//请求服务器返回充值列表
		ResultActionModel GetVIPChargeList = VIPManager.Instance.RequestGetVIPDiamondChargeList();
	}
	/// <summary>
	/// 在收到服务器回传的充值列表所需数据在，更新充值列表。
	/// </summary>
	/// <param name="Result">Result.</param>
	private void ActionGetVIPChargeList(object Result)
	{
		// Unregistering first makes this a one-shot handler. Success builds the charge rows and
		// chains the gift-list request; failure shows the localized text for ErrorCode.
		VIPManager.Instance.UnregisterHandler(VIPManager.Instance.GetVIPDiamondChargeList, ActionGetVIPChargeList);
		ResultActionModel Temp = Result as ResultActionModel;
		
		if(Temp.IsSuccess)
		{
			InitChargeItem();

			GetGiftList();
		}
		else
		{
			CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(Temp.ErrorCode);
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
			requestIsSend = false;
		}
	}
	/// <summary>
	/// 充值请求回调
	/// </summary>
	/// <param name="Result"></param>
	private void ActionDiamondCharge(object Result){
		
		// On success a tip is shown, then the bought row (via ChargeItemID) and the level display
		// are redrawn.
		ResultActionModel Temp = Result as ResultActionModel;
		if(Temp.IsSuccess)
		{
			//返回成功
			requestIsSend = false;
			CommonToolPageManager.Instance.Current_Tips = "充值成功";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
			UpdateChargeItem();
			UpdateVIPLevelInfoData();
		}
		else
		{
			//返回失败
			CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(Temp.ErrorCode);
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
			requestIsSend = false;
		}
	}

	/// <summary>
	/// 请求获取礼包列表
	/// </summary>
	private void GetGiftList()
	{
		// The handler is registered before the request, and requestIsSend is raised after it;
		// ActionGetGiftList lowers it on both outcomes.
		VIPManager.Instance.RegisterHandler(VIPManager.Instance.PlayerVIPGiftList, ActionGetGiftList);
		ResultActionModel GetGiftBagList = VIPManager.Instance.RequestPlayerVIPGiftBagList();
		requestIsSend = true;
	}

	/// <summary>
	/// 请求获取VIP列表回调。
	/// </summary>
	/// <param name="Result">Result.</param>
	private void ActionGetGiftList(object Result)
	{
		VIPManager.Instance.UnregisterHandler(VIPManager.Instance.PlayerVIPGiftList, ActionGetGiftList);
		ResultActionModel Temp = Result as ResultActionModel;
		
		if(Temp.IsSuccess)
		{
			requestIsSend = false;

			UpdateVIPLevelInfoData();
		}
		else
		{
			CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(Temp.ErrorCode);
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
			requestIsSend = false;
		}
	}

	//==================按钮方法==================
	public void OnClick_Sure()
	{
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
		// The chosen level goes to shared page data before the request, so the callback and other
		// pages use the same level. An immediate failure shows ErrorMsg directly, not a localized
		// code.
		VIPManager.Instance.RegisterHandler (VIPManager.Instance.GetVIPGiftBag,ActionGetGiftBag);
		UICommonPageData.Instance.PageCurrentVIPLevel = currentVIPLevel;
		ResultActionModel TakeGiftBag = VIPManager.Instance.RequestGetPlayerVIPGift (UICommonPageData.Instance.PageCurrentVIPLevel);
		if (!TakeGiftBag.IsSuccess) {
			CommonToolPageManager.Instance.Current_Tips = TakeGiftBag.ErrorMsg;
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
		} 
	}

	void ActionGetGiftBag(object Result)
	{
		VIPManager.Instance.UnregisterHandler (VIPManager.Instance.GetVIPGiftBag,ActionGetGiftBag);
		ResultActionModel GetGiftBagResult = Result as ResultActionModel;
		if (GetGiftBagResult.IsSuccess) {
			//礼包获取成功回调，提示
			PlayerMissionRewardPageControl ShowRewardPage = CommonToolPageManager.Instance.GetControl("ShowMissionRewardPage") as PlayerMissionRewardPageControl;
			// Order matters. The gift is closed and the page redrawn before the coroutine starts,
			// and that redraw reloads GiftItemList for currentVIPLevel, which is the list
			// ShowReward receives.
			ShowRewardPage.InitData(currentVIPLevel , 2);
			ShowRewardPage.SetPageActive();
			VIPManager.Instance.CloseVIPGift (UICommonPageData.Instance.PageCurrentVIPLevel);
			UpdateVIPLevelInfoData();
			StartCoroutine(ShowReward(GiftItemList));
		} else {
			CommonToolPageManager.Instance.Current_Tips = LocalizationBll.Instance.GetContentByCode(GetGiftBagResult.ErrorCode);
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
		}
		
	}

	public void OnClick_ChangeView()
	{
		// The two panels stay opposite only because InitData first sets them opposite; the button
		// text and images follow the charge panel.
		Reward.SetActive(! Reward.activeSelf);
		Charge.SetActive(! Charge.activeSelf);

		if(Charge.activeSelf)
		{
			uiVIPInfo.Text_Go_Button.text = "查看特权";
			uiVIPInfo.Image_VIP_In_Gift.SetActive(false);
			uiVIPInfo.Image_VIP_In_Charge.SetActive(true);
		}
		else
		{
			uiVIPInfo.Text_Go_Button.text = "前往充值";
			uiVIPInfo.Image_VIP_In_Gift.SetActive(true);
			uiVIPInfo.Image_VIP_In_Charge.SetActive(false);
		}
	}

	/// <summary>
	/// 点击"上一级"按钮
	/// </summary>
	public void OnClick_ChangeToLast()
	{
		// Stops at 1; the new level is published to shared data before the redraw.
		if(currentVIPLevel > 1)
		{
			currentVIPLevel --;
		}
		UICommonPageData.Instance.PageCurrentVIPLevel = currentVIPLevel;
		UpdateVIPLevelInfoData();
	}
	/// <summary>
	/// 点击"下一级"按钮
	/// </summary>
	public void OnClick_ChangeToNext()
	{
		// The bound is the literal 10, matching InitData's clamp, while the Next button hides at
		// GetVIPMaxLevel.
		if(currentVIPLevel < 10)
		{
			currentVIPLevel ++;
		}
		UICommonPageData.Instance.PageCurrentVIPLevel = currentVIPLevel;
		UpdateVIPLevelInfoData();
	}

	// 打开VIP礼包界面
	public void OnClick_OpenVIPGiftBag()
	{
		UICommonPageData.Instance.PageCurrentVIPLevel = currentVIPLevel;
		CommonToolPageManager.Instance.OpenToolPageWithName("VIPGiftBagPage",true);

	}

	public void Onclick_Return(){
		
		AllPageManager.Instance.ChangePageWhitReturnButton ();
	}

	
}
