/*
 * Plain per-row data that FriendImagesContoller passes to the layout it shows.
 */
using UnityEngine;
public class TheFriendImages {
	public int Level;
	public string Name;
	public string NickName;
	public string DuanLevel;
	public int Power;
	public int Fire;
	public int ChallengeValue;
	public int PKValue;
	public Sprite MainWeaponSprite;
	public bool IsFriend;
}
