/*
 * Shows a mercenary's weapon together with its bound skill. It reuses the weapon widgets of
 * WeaponImagesInTeamShow and adds skill fields, and MercenaryinfoAtTeam adds the matching skill
 * data to WeaponInfoAtTeam.
 */
using UnityEngine;
using UnityEngine.UI;
public class MercenaryInfoShow : WeaponImagesInTeamShow {

	public Image SkillIcon;//技能的图片
	public Text SkillName;//技能的名字
	public Text SkillDerction;//技能的描述
	public int SkillType;//技能的类型

	/// <summary>
	/// This overload takes the derived info type, so C# picks it over the base SetImages when the
	/// argument is a MercenaryinfoAtTeam. Its weapon lines use the same formats as the base method.
	/// </summary>
	public void SetImages(MercenaryinfoAtTeam MercenaryInfo)
	{
		Level.text = string.Format("LV.{0}",MercenaryInfo.Level);
		WeaponName.text = string.Format("[<color=#008000ff>{0}</color>]",MercenaryInfo.WeaponName);
		WeaponSprite.sprite = MercenaryInfo.WeaponSprite;
		WeaponType.sprite = MercenaryInfo.WeaponTypeSprite;
		Fire.text = string.Format("火力 {0} ",MercenaryInfo.Fire);
		Type = MercenaryInfo.WeaponType;
		//技能信息
		SkillIcon.sprite = MercenaryInfo.SkillSprite;
		SkillName.text = MercenaryInfo.SkillName;
		SkillDerction.text = MercenaryInfo.SkillDecrtion;
		// An int copied as-is with no lookup.
		SkillType = MercenaryInfo.SkillType;
	}
}
public class MercenaryinfoAtTeam:WeaponInfoAtTeam
{
	//雇佣兵的绑定技能信息
	public string SkillName;//技能的名字
	public string SkillDecrtion;//技能的描述
	public Sprite SkillSprite;//技能的图片
	public int SkillType;//技能的类型
}
