/*
 * Sets the friend name and icon in the send-life tip; TipsController calls it.
 */
using UnityEngine;
using UnityEngine.UI;
public class SendLiftTipController : MonoBehaviour {
	public Text FriendName;
	public Image FriendIcon;
	public void SetFriendImage(string name,Sprite friendSprite)
		{
		FriendName.text = name;
		FriendIcon.sprite = friendSprite;
		}
}
