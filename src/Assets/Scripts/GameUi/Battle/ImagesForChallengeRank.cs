/*
 * Rank row layout. It shows a name and a score string that the caller has already formatted. Only
 * when the entry is a friend does it show the weapon sprite and a send-life button that opens the
 * send-life tip; otherwise both are hidden.
 */
using UnityEngine;
using UnityEngine.UI;
public class ImagesForChallengeRank : FriendImages {
	public Button SendLifeButton;
	public Image WeaponImage;
	public Text ChallengeValue;

	public void GetImages(string name,string challengeValue,Sprite weapon,bool isFriend)
		{
		Name.text = name;
		ChallengeValue.text = challengeValue;
		if(isFriend)
				{
				WeaponImage.gameObject.SetActive(true);
				WeaponImage.sprite = weapon;
				SendLifeButton.gameObject.SetActive(true);
				SendLifeButton.onClick.AddListener(OpenSendLifeTip);
				
				}else{
				WeaponImage.gameObject.SetActive(false);
				SendLifeButton.gameObject.SetActive(false);
				}
		
		
		}
	public void OpenSendLifeTip()
		{
		TipsController.Instance.OpenTipPage(TipType.SendLife);
		}
}
