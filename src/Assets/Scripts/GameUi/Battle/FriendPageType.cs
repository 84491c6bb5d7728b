/*
 * Friend-page row layout. It fills the base texts and the nickname, and wires the delete button to
 * GetId, which opens the delete-friend tip.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio;
using UnityEngine.UI;

public class FriendPageType :FriendImages {
	public Text NikeName;
	public Button DeleteButton;
	//好友界面风格
	void Start()
		{
	
		}

	public void GetImages(string name,int level,int power,int fire,string nikename)
		{
		
		NikeName.text = nikename;
		Name.text = name;
		Level.text = "LV. "+level;
		Power.text = "战力 "+power;
		Fire.text = "火力 "+fire;	
		DeleteButton.onClick.AddListener(GetId);
		}
}
