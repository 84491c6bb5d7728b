/*
 * Shows the player's current military rank and grade, each as a name plus score over the tier's
 * maxScore (for example 120/300), and a skin-based portrait when an Image is assigned. Both tier
 * records come from PvpDataBll, keyed by the player's current values.
 */
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// PK界面的玩家荣誉信息界面，这个主要是荣誉战士等级信息
/// </summary>
public class PlayerPKInfo : MonoBehaviour
{
    public Text JunxianName;
    public Text JunxianValue;
    public Text DuanweiName;
    public Text DuanweiValue;
	public Image Image_head;

    public void InitData()
    {
        Parameters _playerRank = Singleton<PvpDataBll>.Instance.GetRankData(PlayerGameDataInfoBll.GetPlayerInfo().MilitaryRank);
        JunxianValue.text = string.Format("{0}/{1}", PlayerGameDataInfoBll.GetPlayerInfo().MilitaryRankScore, _playerRank.GetInt("maxScore")); ;
        JunxianName.text = _playerRank.GetUtfString("name");

        Parameters _playerGrade = Singleton<PvpDataBll>.Instance.GetGradeData(PlayerGameDataInfoBll.GetPlayerInfo().Grade);
        // Same score/maxScore layout as the rank line above.
        DuanweiValue.text =string.Format("{0}/{1}",PlayerGameDataInfoBll.GetPlayerInfo().GradeScore,_playerGrade.GetInt("maxScore"));
        DuanweiName.text = _playerGrade.GetUtfString("name");
		if (Image_head) {
			Image_head.sprite = UICommonUtils.LoadSprite (UICommonUtils.GetPlayerPhoto (PlayerGameDataInfoBll.GetPlayerInfo ().SkinId));
		}
    }
}
