/*
 * Runs one shared tip dialog. OpenTipPage hides every child of ShowActive, shows the part for the
 * requested TipType, sets the title and rebinds YesButton to that type's handlers. Start sets
 * Instance, which the friend rows and the friend list use. Most handlers only close the dialog;
 * ChangeMoney checks a diamond amount and the remaining count before it closes or opens another
 * tip. Keys 1 to 5 open five of the tip types.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;

public class TipsController : MonoBehaviour {
	
	private static TipsController instance;
	
	public static TipsController Instance 
	{
		get {return instance;}
	}
	public Text TipTitle;
	public GameObject ShowActive;
	public GameObject ControllerOBJ;
	//部件 
	public GameObject DeleteFriendPart;			//删除好友
	public GameObject NeedMoneyPart;			//点击购买或兑换金币
	public GameObject NeedDiamondPart;			//点击购买钻石
	public GameObject UpgradetipPart;			//点击升级道具
	public GameObject MarkMessagePart;			//显示邮件奖励
	public GameObject SendLiftPart;			//点击赠送好友礼物
	public GameObject NeedEXPCardPart;			//点击添加经验卡
	public GameObject ChangeMoneyPart;			//点金手兑换金币
	public GameObject UpGradeVipPart;			//升级VIP等级

	public Button YesButton;
	/// <summary>
	/// OpenTipPage sets this so that CheckOutMessage can tell which tip the Yes press came from.
	/// </summary>
	private TipType GetNowTipType;
	//读取数据的局部变量
	private int MessageThingsValue;//邮件物品的的数值 
	private int MyChangeCount;//点击金手指的次数限制
	private int MaxChangeCount;//每日最大点击金手指的次数  
	private int ChangeRateForDiamond;//钻石换成金币的兑换率
	private int ChangeRateForMoney;//钻石兑换金币时所得的金币数

	/// <summary>
	/// Starting values for the change-money tip: count 1 of 10, with 60 diamonds for 50000 gold.
	/// </summary>
	void Start () {
		MyChangeCount = 1;
		MaxChangeCount = 10;
		ChangeRateForDiamond = 60;
		ChangeRateForMoney = 50000;
		instance = this;
		// Hides every part and the dialog, so nothing shows until OpenTipPage is called.
		SetDethPage();
	}
	//关闭所有物体的显示
	public void SetDethPage()
		{
		// Hides every child of ShowActive, not only the named parts.
		for(int i=0;i<ShowActive.transform.childCount;i++)
				{
				ShowActive.transform.GetChild(i).gameObject.SetActive(false);
				}
		ControllerOBJ.SetActive(false);
		}
	public void OpenTipPage(TipType nowTipType)
		{
		// Resets first so that only the requested part stays visible.
		SetDethPage();
		GetNowTipType = nowTipType;
		ControllerOBJ.SetActive(true);
		// Removes the previous type's handlers so that Yes runs only the ones added below.
		YesButton.onClick.RemoveAllListeners();
		if(nowTipType == TipType.DeleteFriend)
				{
				DeleteFriendPart.SetActive(true);
				// Listeners run in the order they were added: first the row whose name matches
				// ClickId is removed and the tip closes, then CheckOutMessage runs.
				YesButton.onClick.AddListener(ScrollViewOfFriendsSampleController.Instance.DeleteOneInScorllViewList);
				YesButton.onClick.AddListener(CheckOutMessage);
				TipTitle.text = "删除好友";
				}

		else if(nowTipType == TipType.NeddEXPCard)
				{
				NeedEXPCardPart.SetActive(true);
				YesButton.onClick.AddListener(NeedExpCard);
				TipTitle.text = "添加经验卡";

				}
		else if(nowTipType == TipType.UpGradeForUseMateria)
				{
				UpgradetipPart.SetActive(true);
				YesButton.onClick.AddListener(NeedExpCard);
				TipTitle.text = "物品升级";
				}
		else if(nowTipType == TipType.NeedDiamond)
				{
				NeedDiamondPart.SetActive(true);
				YesButton.onClick.AddListener(NeedDiamond);
				TipTitle.text = "购买钻石";
				}
		else if(nowTipType == TipType.NeedMoney)
				{
				NeedMoneyPart.SetActive(true);
				YesButton.onClick.AddListener(NeedMoney);
				TipTitle.text = "兑换金币";
				}
		else if(nowTipType == TipType.GetLife)
				{
				MarkMessagePart.SetActive(true);
				MessageThingsValue = 3;
				Sprite Genlife = null;
				// GetLife and MarkMessage share MarkMessagePart; only the value, the sprite and
				// the title text differ.
				MarkMessagePart.GetComponent<MarkMessageSampleInTips>().SetValue(Genlife,MessageThingsValue,"送给您"+MessageThingsValue+"点体力");
				YesButton.onClick.AddListener(CheckOutMessage);
				TipTitle.text = "好友邮件";
				}
		else if(nowTipType == TipType.MarkMessage)
				{
				MarkMessagePart.SetActive(true);
				MessageThingsValue = 55443;
				Sprite moneySprite = null;
				MarkMessagePart.GetComponent<MarkMessageSampleInTips>().SetValue(moneySprite,MessageThingsValue,"恭喜您获得今日签到奖励");
				YesButton.onClick.AddListener(CheckOutMessage);
				TipTitle.text = "系统邮件";
				
				}
		else if(nowTipType == TipType.SendLife)
				{
				SendLiftPart.SetActive(true);
				Sprite tempSprite = null;
				string tempName = "测试好友";
				SendLiftPart.GetComponent<SendLiftTipController>().SetFriendImage(tempName,tempSprite);	
				YesButton.onClick.AddListener(ShareImages);
				TipTitle.text = "赠送体力";
				}
		else if(nowTipType == TipType.ChangeMoney)
				{
				TipTitle.text="点金手";
				ChangeMoneyPart.SetActive(true);
				ChangeMoneyPart.GetComponent<ChangeMoneyController>().SetValue(MyChangeCount,MaxChangeCount,ChangeRateForDiamond,ChangeRateForMoney);
				YesButton.onClick.AddListener(ChangeMoney);
				}
		else if(nowTipType == TipType.MustUpgradeVIPLevel)
				{
				TipTitle.text = "VIP等级不足";
				UpGradeVipPart.SetActive(true);
				YesButton.onClick.AddListener(GoUpGradeVIP);
				}
		}
		public void GoUpGradeVIP()
		{
		ClosedTipPage();
		}
	public void ChangeMoney()
		{
		//已经拥有的钻石数量，
		
		int max = 100;
		//如果现有的数量已经不足以兑换，那么就打开兑换钻石的提示界面
		if(max < ChangeRateForDiamond)
				{
				OpenTipPage(TipType.NeedDiamond);
				}
		else if(MyChangeCount <=0)
				{
				MyChangeCount = 0;
				OpenTipPage(TipType.MustUpgradeVIPLevel);
				}
		else 
				{
				
				ClosedTipPage();
				}
		MyChangeCount--;
		}
	//兑换金币
	public void NeedMoney()
		{
		ClosedTipPage();
		}
	//提示购买钻石
	public void NeedDiamond()
		{
		ClosedTipPage();
		}
	//提示购买经验卡
	public void NeedExpCard()
		{
		
		
		ClosedTipPage();
		}
	//提示分享
	public void ShareImages()
		{
		ClosedTipPage();
		}
	public void CheckOutMessage()
		{
		
		
		if(GetNowTipType == TipType.MarkMessage)
				{
				}
		if(GetNowTipType == TipType.GetLife)
				{
				}
		}
	/// <summary>
	/// Closing only hides everything again, the dialog root included.
	/// </summary>
	public void ClosedTipPage()
		{
		SetDethPage();
		}

		void Update()
		{
		// Checked every frame: keys 1 to 5 open DeleteFriend, MarkMessage, GetLife, SendLife and
		// ChangeMoney.
		if(Input.GetKeyDown(KeyCode.Alpha1))
				{
				OpenTipPage(TipType.DeleteFriend);
				}
		if(Input.GetKeyDown(KeyCode.Alpha2))
				{
				OpenTipPage(TipType.MarkMessage);
				}
		if(Input.GetKeyDown(KeyCode.Alpha3))
				{
				OpenTipPage(TipType.GetLife);
				}

			
		if(Input.GetKeyDown(KeyCode.Alpha4))
				{
				OpenTipPage(TipType.SendLife);
				}
		if(Input.GetKeyDown(KeyCode.Alpha5))
				{
				OpenTipPage(TipType.ChangeMoney);
				}
		}
}
