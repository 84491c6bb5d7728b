/*
 * Carries the detail data for a player or mercenary, and BasiInfoShow writes that data onto the
 * basic-info panel. The isPlayer argument chooses between the rank and tier block and the skill
 * block.
 */
using UnityEngine;
using UnityEngine.UI;
//玩家信息详情控制器---------------------------------------
public class BasiInfoImages
{
	//玩家的详情信息
	public string name;//玩家的名字 
	/// <summary>
	/// A new instance starts with power 0, which MercenaryCamp treats as "nothing chosen".
	/// </summary>
	public int power;//玩家的战力
	public int level;//玩家的等级
	public int nowExp;//玩家当前经验值
	public int nowMaxExp;//玩家当前总经验值

	public int nowRank;//军衔等级
	public string rankName;//军衔名字
	public int nowMaxRank;//最大的经验


	public string duanLevelName;//段位的名字
	public int nowDuanLevel;//现在的段位等级
	public int nowMaxDuanLevel;//段位的最大等级

	public Sprite rankSprite;
	//玩家技能相关----------------------
	public Sprite SkillSprite;//技能的图片
	public int SkillType;//技能的类型
	public string SkillName;//技能的名字
	public string SkillDerction;//技能的描述
	public Sprite MercenaryIcon;//雇佣兵的头像
}
//基础信息赋值显示
public class BasiInfoShow : BasicPageControl {

	//玩家的详情信息
	public Text PowerText;//战力
	public Text LevelText;//角色级别
	/// <summary>
	/// Shows the current and total experience, for example 2412/5000.
	/// </summary>
	public Text EXPDescText;//分子当前经验值/总的经验值——2412/5000

	public Slider ExpSlide;//当前经验值滚动条

	public Text RankDerc;//当前军衔的描述
	public Text DuanLevelDerc;//当前段位的描述

	public Image RankSprite;//军衔的图片

	public GameObject RankActive;//雇佣兵遗俘信息
	public GameObject SkillActive;//玩家的技能信息

	public Text SkillName;//技能的名字
	public Text SkillDerction;//技能的描述
	public GameObject UpgradePartActive;

	public void SetImages( BasiInfoImages basiInfoTemp,bool isPlayer)
	{
		PowerText.text = string.Format("战力      <size=28>   {0}</size>",basiInfoTemp.power);
		LevelText.text =string.Format("LV.{0}", basiInfoTemp.level);
		EXPDescText.text =string.Format("{0}/{1}", basiInfoTemp.nowExp,basiInfoTemp.nowMaxExp);
		// Both values are cast to float before dividing, which avoids integer division. For
		// example, 2412 / 5000 gives 0.4824 rather than 0.
		ExpSlide.value = (float)basiInfoTemp.nowExp/(float)basiInfoTemp.nowMaxExp;

		//更改军衔的信息
		if(isPlayer)
		{
			RankActive.SetActive(true);
			SkillActive.SetActive(false);

			RankDerc.text = string.Format("军衔：<color=green>{0}</color>      ({1}/{2})",basiInfoTemp.rankName,basiInfoTemp.nowRank,basiInfoTemp.nowMaxRank);
			DuanLevelDerc.text = string.Format("段位：<color=green>{0}</color>      ({1}/{2})",basiInfoTemp.duanLevelName,basiInfoTemp.nowDuanLevel,basiInfoTemp.nowMaxDuanLevel);
			RankSprite.sprite = basiInfoTemp.rankSprite;
		}
		else
		{
			RankActive.SetActive(false);
			SkillActive.SetActive(true);
			SkillName.text = basiInfoTemp.SkillName;
			SkillDerction.text = basiInfoTemp.SkillDerction;
		}
	}
}
