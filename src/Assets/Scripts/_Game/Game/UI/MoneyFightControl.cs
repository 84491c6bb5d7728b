/*
 * Money-zone fight page that keeps the chosen difficulty and refuses a fight request, with an
 * error tip, until a difficulty is chosen.
 */
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;

//金钱核心区战斗的界面控制器
public class MoneyFightControl : BasicPageControl
{
	//战斗所需的电池数目
	public Text Battery;
	//软通货
	public Text SoftMoney;
	//硬通货
	public Text HardMoney;
	//普通战斗所在的房间等级
	public Text FightInBeachCount;
	//快速战斗和深渊战斗推荐战斗力
	public Text GoAndLeaveFightCount;
	//选则的战斗难度
	private int FightDifficul;

	private void InitDate()
	{
		InitFightCount();
	}
	//初始化不同战斗模式的战斗力
	private void InitFightCount()
	{

	}
	//获得玩家信息
	private void InitPlayerInfo()
	{

	}
	public override void SetPageActive()
	{
		base.SetPageActive();
	}
	//按钮事件
	public void OnClick_MoneyFight(int FightMode)
	{
		// 0 is the unset default; only 1, 2 or 3 are stored by OnClick_SetDifficul.
		if (FightDifficul == 0)
		{
			CommonToolPageManager.Instance.Current_Tips = "请选择战斗难度";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
			return;
		}
		switch (FightMode)
		{
			case 1:
				break;
			case 2:
				break;
		}
	}
	//选择战斗难度
	public void OnClick_SetDifficul(int Num)
	{
		// Any other value is ignored and keeps the previous choice.
		if (Num != 1 && Num != 2 && Num != 3)
			return;
		FightDifficul = Num;
	}
}
