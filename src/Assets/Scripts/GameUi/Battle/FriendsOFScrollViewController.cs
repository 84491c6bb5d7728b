/*
 * FriendImages holds the shared row texts. GetImages writes them and hooks the parent's button.
 * GetId stores the parent's name as ClickId on ScrollViewOfFriendsSampleController and opens the
 * delete tip; the delete step then looks up the row by that name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
public class FriendImages : MonoBehaviour {
	public Text Name;
	public Text Level;
	public Text Power;
	public Text Fire;


	void Start()
		{
	
		}
	public virtual void GetImages(string name,int level,int power,int fire)
		{
		Name.text = name;
		Level.text = "LV. "+level;
		Power.text = "战力 "+power;
		Fire.text = "火力 "+fire;
		transform.parent.GetComponent<Button>().onClick.AddListener(ChoiceMe);

		}
	public void ChoiceMe()
		{
		
		}
	public void GetId()
		{
		TipsController.Instance.OpenTipPage(TipType.DeleteFriend);
		// The parent's name is used because DeleteOneInScorllViewList compares ClickId with the
		// names of the FriendsList entries.
		ScrollViewOfFriendsSampleController.Instance.ClickId = transform.parent.name;
		}

}
public class FriendsImages {
	public string Name;
	public int Level;
	public int Power;
	public int Fire;
	public int IconSpriteId;
}
