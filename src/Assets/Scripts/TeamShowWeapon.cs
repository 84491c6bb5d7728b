/*
 * Binds a WeaponInfoAtTeam record to the weapon widgets of the team page. The level, name, sprites
 * and fire values are formatted into the labels, and the weapon type code is copied into Type.
 */
using UnityEngine;
using UnityEngine.UI;
public class WeaponImagesInTeamShow : MonoBehaviour {

	public Text WeaponName;//武器的名字
	public Image WeaponType;//武器的类型
	public Text Level;//武器的等级
	public Image WeaponSprite;//武器的图片
	public Text Fire;//武器的火力值
	public bool IsMain;
	/// <summary>
	/// A copy of WeaponInfoAtTeam.WeaponType, set by SetImages.
	/// </summary>
	public int Type;
	public void SetImages(WeaponInfoAtTeam WeaponShowInfo)
	{
		Level.text = string.Format("LV.{0}",WeaponShowInfo.Level);
		// The name is wrapped in brackets and a rich-text color tag, so a name containing markup
		// characters changes how the label renders.
		WeaponName.text = string.Format("[<color=#008000ff>{0}</color>]",WeaponShowInfo.WeaponName);
		WeaponSprite.sprite = WeaponShowInfo.WeaponSprite;
		WeaponType.sprite = WeaponShowInfo.WeaponTypeSprite;
		Fire.text = string.Format("火力 {0} ",WeaponShowInfo.Fire);
		Type = WeaponShowInfo.WeaponType;
	}
	//点击升级武器的按钮
	public void ClickUpGradeButton()
	{

	}
	//点击更换武器按钮
	public void ClickChangeButton()
	{

	}
}
public class WeaponInfoAtTeam
{
	public int Level;//武器的等级
	public string WeaponName;//武器的名字
	public Sprite WeaponSprite;//武器的图片
	public Sprite WeaponTypeSprite;//武器的类型
	public int Fire;//武器的火力值
	public int WeaponType;//武器的类型（手枪，霰射，狙击）

}
