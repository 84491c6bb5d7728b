using UnityEngine;
using UnityEngine.UI;

public class ChangeMoneyController : MonoBehaviour {
	public Text DiamondValue;
	public Text MoneyValue;
	public Text CountTips;
	
	/// <summary>
	/// 第一个参数为我今日的兑换金币的次数
	/// 第二个参数为每天最大可兑换次数
	/// 第三个参数为兑换金币时，使用钻石的兑换率
	/// 第四个参数为，钻石兑换金币时，所兑换到的金币数值
	/// </summary>
	/// <param name="mycount">我今日的次数</param>
	/// <param name="maxcount">最大可兑换次数</param>
	/// <param name="diamondvalue">使用钻石的兑换率</param>
	/// <param name="moneyvalue">钻石兑换金币时，所兑换到的金币数值</param>
	public void SetValue(int mycount,int maxcount,int diamondvalue,int moneyvalue)
		{
		// Values 1 and 10 show as "…次数为1/10". All values are shown as given, with nothing
		// computed.
		CountTips.text = "您今日可购买金币的次数为"+mycount+"/"+maxcount;
		DiamondValue.text = diamondvalue.ToString();
		MoneyValue.text = moneyvalue.ToString();
		
		}
}
