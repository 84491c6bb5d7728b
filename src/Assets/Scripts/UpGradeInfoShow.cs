/*
 * Shows an upgrade preview. SetImageValue fills power, level and the current-experience slider
 * from a BasiInfoImages record and stores its max experience. CheckUpgradeExp then adds the gained
 * experience onto a second slider, and ClickUpgrade copies that projection onto the first.
 */
using UnityEngine;
using UnityEngine.UI;
//升级信息预览---
public class UpGradeInfoShow :BasicPageControl {

	//基础的显示界面
	public Text Power;
	public Text Level;
	//分别代表本次获得的经验值和即将升满级还有多少经验值需要获得
	public Text UpGradeExpValue;  
	public Text RemainExpValue;
	//当前经验的滚动条
	public Slider NowSlider;
	public Slider UpGradeSlider;

	//设置记录值
	int MaxExp;
	public int UpgradeExp;//本次获得的经验


	public Image WichOneForUpgrade;//当前所选择的装备
	public Image NoSprite;//没有放置卡片的时候的样式

	public bool isAnycard;//是否已经放置了卡片
	//赋值
	public void SetImageValue(BasiInfoImages basiInfoTemp)
	{
		MaxExp = basiInfoTemp.nowMaxExp;
		Power.text = string.Format("战力      <size=28>   {0}</size>",basiInfoTemp.power);
		Level.text =string.Format("LV.{0}", basiInfoTemp.level);
		NowSlider.value = (float)basiInfoTemp.nowExp/(float)MaxExp;
		RemainExpValue.text = string.Format("满级所需要的经验： {0}",MaxExp);
	}
	//计算升级之前要拿到的值的------有关数值
	public void CheckUpgradeExp()
	{
		RemainExpValue.text = string.Format("本次获得的经验： {0}",UpgradeExp);
		// The gain is added as a fraction of MaxExp, so SetImageValue must run first; e.g. slider
		// 0.25, UpgradeExp 50 and MaxExp 200 give 0.25 + 0.25 = 0.5.
		UpGradeSlider.value = NowSlider.value + (float)UpgradeExp/MaxExp;
	}
	//点击升级按钮的响应
	public void ClickUpgrade()
	{
		//滚动条根据计算滚动
		NowSlider.value = UpGradeSlider.value;
	}
	//选择升级的方式
	public void ClickQalityUpGradeButton(Image theIcon)
	{
		isAnycard = false;
		WichOneForUpgrade = theIcon;
	}
}
