/*
 * Shows one friend weapon or clears the slot: InitFriendWeaponData fills and shows it, and
 * ReSetWeaponData blanks and hides it. The quality tint and star slider are optional and are
 * touched only when assigned.
 */
using MelvaLio.Model;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using UnityEngine;
//好友武器详情
public class FriendWeaponItem : MonoBehaviour {
	public Text WeaponName;
	public Text WeaponLevel;
	public Text WeaponFirePower;
	public Image WeaponQuality;
	public Image WeaponIcon;
	public Slider slider_Star;

	public void InitFriendWeaponData(PlayerWeaponModel Weapon)
	{
		this.gameObject.SetActive (true);
        // The displayed name combines the base name with the quality, as an int, via GetLevelName.
        WeaponName.text = UICommonUtils.GetLevelName(Weapon.WeaonBaseInfo.Name,(int)Weapon.Quality);
        WeaponLevel.text = Weapon.Level.ToString();
        WeaponFirePower.text = Weapon.WeaponFirePower.ToString();
		if (WeaponQuality) {
			WeaponQuality.color = UICommonUtils.GetColorByQuality((int)Weapon.Quality);
		}
        WeaponIcon.sprite = UICommonUtils.LoadSprite(Weapon.WeaonBaseInfo.Image);
		if (slider_Star) {
			slider_Star.value = Weapon.WeaonBaseInfo.StarLevel;
		}
	}
	public void ReSetWeaponData()
	{
		WeaponName.text = string.Empty;
		WeaponLevel.text = string.Empty;
		WeaponFirePower.text = string.Empty;
		WeaponIcon.sprite = null;
		if (WeaponQuality) {
			// A clear color hides the quality tint until the next fill.
			WeaponQuality.color = Color.clear;
		}
		this.gameObject.SetActive (false);
		if (slider_Star) {
			slider_Star.value = 0;
		}
	}
}
