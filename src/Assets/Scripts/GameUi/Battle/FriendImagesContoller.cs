/*
 * Switches one friend-list row between a choose-before-play layout, a friend-page layout and a
 * rank layout. For each known type it enables one of three child components, disables the other
 * two, passes that component fields from MyImages and returns the matching title through the out
 * parameter. The caller fills MyImages before calling OpenScrollView.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.Base.Utils;
public class FriendImagesContoller : MonoBehaviour {
	public FriendImages ChoiceFriendPart;
	public FriendPageType FriendPagePart;
	public ImagesForChallengeRank ChallengeRank;
	/// <summary>
	/// OpenScrollView reads this row data, so it must be filled first;
	/// ScrollViewOfFriendsSampleController fills it through SetFriendImage.
	/// </summary>
	public TheFriendImages MyImages = new TheFriendImages();

		public void OpenScrollView(ScollViewFirendsType nowType,out string titleText)
		{

		// If no branch below matches the type, the title stays empty and the caller shows an empty
		// title.
		titleText = string.Empty;
		if(nowType == ScollViewFirendsType.ChoiceFriendBeforPlay)
				{
				titleText = "选择好友出战";
				ChoiceFriendPart.gameObject.SetActive(true);
				FriendPagePart.gameObject.SetActive(false);
				ChallengeRank.gameObject.SetActive(false);
				ChoiceFriendPart.GetImages(MyImages.Name,MyImages.Level,MyImages.Power,MyImages.Fire);
				}
		if(nowType == ScollViewFirendsType.FriendPage)
				{
				titleText = "好友界面";
				ChoiceFriendPart.gameObject.SetActive(false);
				FriendPagePart.gameObject.SetActive(true);
				ChallengeRank.gameObject.SetActive(false);
				FriendPagePart.GetImages(MyImages.Name,MyImages.Level,MyImages.Power,MyImages.Fire,MyImages.NickName);
					
				}
		// The title follows MyImages.IsFriend. Inside ImagesForChallengeRank the same flag decides
		// whether the weapon image and the send-life button are shown.
		if(nowType == ScollViewFirendsType.RankImageForChallenge)
				{
				ChoiceFriendPart.gameObject.SetActive(false);
				FriendPagePart.gameObject.SetActive(false);
				ChallengeRank.gameObject.SetActive(true);
				ChallengeRank.GetImages(MyImages.Name,MyImages.ChallengeValue.ToString(),MyImages.MainWeaponSprite,MyImages.IsFriend);
			if(MyImages.IsFriend)
				{
				titleText = "好友挑战榜";
				}else{
				titleText = "全区挑战榜";
				}
					}
		// The PK view sets IsFriend to true before use, so the weapon and send-life button are
		// shown and the friend PK title is chosen. Its second text joins DuanLevel and PKValue
		// with a space: 钻石 and 303 give "钻石 303".
		if(nowType == ScollViewFirendsType.RankImageForPK)
				{
				ChoiceFriendPart.gameObject.SetActive(false);
				FriendPagePart.gameObject.SetActive(false);
				ChallengeRank.gameObject.SetActive(true);
				MyImages.IsFriend = true;
				ChallengeRank.GetImages(MyImages.Name,MyImages.DuanLevel+" "+MyImages.PKValue.ToString(),MyImages.MainWeaponSprite,MyImages.IsFriend);
			if(MyImages.IsFriend)
				{
				titleText = "好友PK榜";
				}else{
				titleText = "全区PK榜";
				}
					
				}	
		}
	
	

}
