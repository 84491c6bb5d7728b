/*
 * Shows a confirm-or-cancel prompt when the player runs short of power, soft money or hard money.
 * Init takes an index from 0 to 2, casts it to IntermediateType, sets the tip text and icon to
 * match, and shows the page. On confirm, the stored type picks one of three follow-up handlers,
 * and the page is then hidden. The power and soft-money handlers compare a VIP-based daily limit
 * with the player's purchase count and open either an exchange page or a warning page. The
 * hard-money handler opens the VIP page on its charge tab.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class IntermediatePageControl : BasicPageControl {

	/// <summary>
	/// Set in Awake, so Instance returns the most recently awoken component and null before any
	/// Awake has run.
	/// </summary>
	private static IntermediatePageControl instance;

	/// <summary>
	/// Written by Init or by the intermediateType setter and read by OnConfirmButton_Click; if
	/// never set it defaults to Power, the first enum member.
	/// </summary>
	private IntermediateType type;

	public Image TipImage;
	public Text TipText;

	public static IntermediatePageControl Instance
	{
		get
		{
			return instance;
		}
	}

	public IntermediateType intermediateType
	{
		set
		{
			type = value;
		}

		get
		{
			return type;
		}
	}
		

	/// <summary>
	/// Member order is relied on: Init casts index 0, 1 and 2 to Power, SoftMoney and HardMoney.
	/// </summary>
	public enum IntermediateType
	{
		Power,
		SoftMoney,
		HardMoney
	}

	public void Awake()
	{
		instance = this;
	}

	public override void SetPageActive()
	{
		base.SetPageActive();
	}

	public override void SetPageDeactive()
	{
		base.SetPageDeactive();
	}
	/// <summary>
	/// Only hides the prompt; no purchase page is opened.
	/// </summary>
	public void OnCancelButton_Click()
	{
		SetPageDeactive();
	}

	public void OnConfirmButton_Click()
	{
		// There is no default case, so an out-of-range type opens no follow-up page and only
		// closes the prompt.
		switch (type)
		{
		case IntermediateType.Power:
			//跳转钻石购买界面
			OnClick_HardMoneyToPowerPage();
			break;
		case IntermediateType.SoftMoney:
			//跳转钻石购买界面
			OnClick_HardMoneyToSoftMoneyPage();
			break;
		case IntermediateType.HardMoney:
			//现金购买钻石界面
			OnClick_BuyHardMoney();
			break;
		}
		base.SetPageDeactive();
	}

	public void Init(int index)
	{
		// The cast is unchecked; an index of 3 gives an unnamed enum value, no switch case runs,
		// and the page still opens with whatever text and sprite it showed before.
		type = (IntermediateType)index;

		switch (index)
		{
		case 0:
			//电池
			TipText.text = "您的体力不足，是否前往购买";
			TipImage.sprite = UICommonUtils.LoadSprite("Icon_Power");
			break;
		case 1:
			//金币
			TipText.text = "您的金币不足，是否前往购买";
			TipImage.sprite = UICommonUtils.LoadSprite("Icon_GoldCoin");
			break;
		case 2:
			//钻石
			TipText.text = "您的钻石不足，是否前往购买";
			TipImage.sprite = UICommonUtils.LoadSprite("Icon_Gem");
			break;
		}

		SetPageActive();

	}

	public void OnClick_HardMoneyToPowerPage()
	{
		// Buying is allowed only while today's count is strictly below the cap for the VIP level;
		// for example, a cap of 3 with a count of 3 goes to the warning page.
		if (SimpleDataConfigBll.Instance.GetPlayerCanExchangeBatteryNum(PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel) > PlayerGameDataInfoBll.GetPlayerInfo().BatteryBuyCount)
		{
			// The mode is written to the shared page data before HCToPowerPage is opened.
			UICommonPageData.Instance.Current_HardMoneyChangeMode = UICommonPageData.HardMoneyChangeMode.Power;
			CommonToolPageManager.Instance.OpenToolPageWithName("HCToPowerPage", true);
		}
		else
		{
			// The tip text is stored on the tool page manager first, then the warning page is
			// opened.
			CommonToolPageManager.Instance.Current_Tips = "今日可购买的体力次数已用完，可通过提升VIP特权等级新增加购买次数";
			CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
		}
	}

	public void OnClick_HardMoneyToSoftMoneyPage()
	{
		// Same limit check, but the cap is VIP effect 4 as a float, read for the PlayerData
		// singleton's VIP level and compared with ExchangeMoneyNum.
		if (VIPManager.Instance.GetVIPEffectFloatByLevel(4, MelvaLio.Base.Utils.Singleton<PlayerData>.Instance.UserVipLevel) > PlayerGameDataInfoBll.GetPlayerInfo().ExchangeMoneyNum)
		{
			UICommonPageData.Instance.Current_HardMoneyChangeMode = UICommonPageData.HardMoneyChangeMode.SoftMoney;
			CommonToolPageManager.Instance.OpenToolPageWithName("HCToSCPage", true);
		}
		else
		{
			CommonToolPageManager.Instance.Current_Tips = "今日可购买的金币次数已用完，可通过提升VIP特权等级新增加购买次数";
			CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
		}
	}

	public void OnClick_BuyHardMoney()
	{
		// The charge tab is selected before switching to the VIP page.
		UICommonPageData.Instance.VIPPageType = UICommonPageData.VIPPageEnum.Charge;
		AllPageManager.Instance.ChangePageWithButtonClick("VIP_Page", false);
	}
}
