/*
 * Renders a PlayerAttriBute onto the attribute panel, where the isPlayer argument picks which
 * three extra rows appear. PlayerAttriBute is the plain data holder that PlayerInfoController and
 * the compare panels pass in.
 */
using UnityEngine;
using UnityEngine.UI;
public class AttributeInfoShow : BasicPageControl {

	public Text PlayerDerction;//关于角色本身属性的文字说明

	public Text HP;//角色的血量
	public Text Defense;//角色的防御
	public Text CrticalStrike;//角色的暴击概率
	public Text Reload;//角色的换子弹速度
	public Text Coolling;//角色的技能冷却速度
	public Text MoveSpeed;//角色的移动速度
	public Text SkillDeepth;//角色技能的伤害值
	public Text HitRatio;//雇佣兵的命中率
	public Text Evade;//雇佣兵受攻击的时候的躲避率
	public Text AttractTime;//雇佣兵攻击的时间

	public Text IntroductionText;//介绍按钮的文字
	public Text DetailText;//详情按钮的文字
	//拿到角色信息-------------------------------------------------------------------------
	public void GetShowAttributes(PlayerAttriBute MyAttrubutes,bool isPlayer)
	{
		//按钮的默认显示
		IntroductionText.text = "主角介绍";
		// Both button labels are set to the protagonist text whatever isPlayer is.
		DetailText.text = "主角详情";
		//角色的描述
		PlayerDerction.text = MyAttrubutes.PlayerDrction;
		//最大值-------------------------
		//基础属性
		HP.text = string.Format("血量：                {0}",MyAttrubutes.HP);
		Defense.text = string.Format("防御：                 {0}",MyAttrubutes.Defense);
		//战斗属性
		CrticalStrike.text = string.Format("暴击：               {0}%",MyAttrubutes.CrticalStrike);
		Reload.text = string.Format("换弹加速：         {0}%",MyAttrubutes.Reload);

		// The player and mercenary layouts each switch on three rows and switch off the other
		// three. Only the visible rows get their text rewritten, so hidden rows keep whatever text
		// they had before.
		if(isPlayer)
		{
			Coolling.gameObject.SetActive(true);
			MoveSpeed.gameObject.SetActive(true);
			SkillDeepth.gameObject.SetActive(true);
			HitRatio.gameObject.SetActive(false);
			Evade.gameObject.SetActive(false);
			AttractTime.gameObject.SetActive(false);
			//注入参数
			Coolling.text = string.Format("技能冷却：         {0}",MyAttrubutes.Coolling);
			MoveSpeed.text = string.Format("移动速度：         {0}秒",MyAttrubutes.MoveSpeed);
			SkillDeepth.text = string.Format("技能强度：         {0}%",MyAttrubutes.SkillDeepth);
		}
		else
		{
			Coolling.gameObject.SetActive(false);
			MoveSpeed.gameObject.SetActive(false);
			SkillDeepth.gameObject.SetActive(false);
			HitRatio.gameObject.SetActive(true);
			Evade.gameObject.SetActive(true);
			AttractTime.gameObject.SetActive(true);
			//注入参数
			HitRatio.text = string.Format("命中率：         {0}",MyAttrubutes.HitRatio);
			Evade.text = string.Format("受伤躲闪：         {0}",MyAttrubutes.Evade);
			AttractTime.text = string.Format("攻击间隔：         {0}",MyAttrubutes.AttractTime);
		}
	}
}
/// <summary>
/// Holds a plain reference-type record of the values that the attribute and comparison panels show.
/// Power and Level are strings and are inserted as they are.
/// </summary>
public class PlayerAttriBute
{
	public Sprite IconSprite;//角色的图片
	public Sprite TypeSprite;//角色的类型
	public string Power;//玩家的战力   用于对比结算
	public string Level;//玩家的等级   用于对比结算
	public string Name; //玩家的名字

	//玩家的描述
	public string PlayerDrction;

	//基本属性
	public int HP;		//基础的血量值 
	public int Defense; //基础的防御值
	//战斗属性
	public int CrticalStrike;//战略的暴击几率
	/// <summary>
	/// Shown on the panel with a percent sign.
	/// </summary>
	public float Reload;   //换子弹的时间 
	//角色或者是雇佣兵特定属性
	public float Coolling;//技能冷却时间
	public float MoveSpeed;//玩家的移动速度
	public float SkillDeepth;//基础技能伤害

	public float HitRatio;//雇佣兵的命中率
	public float Evade;  //受伤的时候的躲避概率
	public float AttractTime; //攻击间隔
}
