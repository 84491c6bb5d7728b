/*
 * Fills the PK honor panel with the current and next tiers of two ladders: military rank and
 * grade. InitData reads the player's info and the rank and grade tables from PvpDataBll, sets
 * names and scores, and stores the four tier ids in public fields. It then calls InitImage, which
 * maps those ids to sprite names, so InitImage relies on the ids that InitData set.
 */
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using UnityEngine;


//PK界面的玩家荣誉信息界面，这个主要是荣誉战士等级信息
public class PlayerPKDepthInfo : MonoBehaviour
{
	//接连胜利数
	public Text PlayerWinCount;
	//积累击杀数
	public Text PlayerKillCount;

    /// <summary>
    /// The Grade* fields show the military rank ladder, filled from GetRankData, while the PKLevel*
    /// fields below show the grade ladder.
    /// </summary>
    public int GradeID;
    public Image GradeImage;
    public Text GradeName;
    public Text GradeValue;

    public int NextGradeID;
    public Image NextGradeImage;
    public Text NextGradeName;
    public Text NextGradeValue;

    public int PKLevelID;
    public Image PKLevelImage;
    public Text PKLevelName;
    public Text PKLevelValue;

    public int NextPKLevelID;
    public Image NextPKLevelImage;
    public Text NextPKLevelName;
    public Text NextPKLevelValue;


    public void InitData()
    {
		PlayerWinCount.text = PlayerGameDataInfoBll.GetPlayerInfo().PvpWinNum.ToString();
		PlayerKillCount.text = PlayerGameDataInfoBll.GetPlayerInfo().PvpKillNum.ToString();

        // Tables are keyed by the player's current value and by that value plus one; the next
        // record must exist, since its fields are read without a check.
        Parameters _playerRank= Singleton<PvpDataBll>.Instance.GetRankData(PlayerGameDataInfoBll.GetPlayerInfo().MilitaryRank);
        Parameters _PlayerNextRank = Singleton<PvpDataBll>.Instance.GetRankData(PlayerGameDataInfoBll.GetPlayerInfo().MilitaryRank+1);

        Parameters _playerGrade = Singleton<PvpDataBll>.Instance.GetGradeData(PlayerGameDataInfoBll.GetPlayerInfo().Grade);
        Parameters _playerNextGrade = Singleton<PvpDataBll>.Instance.GetGradeData(PlayerGameDataInfoBll.GetPlayerInfo().Grade + 1);

        GradeID = _playerRank.GetInt("rank");
        GradeName.text = _playerRank.GetUtfString("name");
        // The current tier shows the player's own score, while the next tier shows the next
        // record's minScore.
        GradeValue.text = PlayerGameDataInfoBll.GetPlayerInfo().MilitaryRankScore.ToString();

        // The next id is the current record's rank plus one, not a value read from the next
        // record; for example, rank 3 gives 4.
        NextGradeID = _playerRank.GetInt("rank") + 1;
        NextGradeName.text = _PlayerNextRank.GetUtfString("name");
        NextGradeValue.text = _PlayerNextRank.GetInt("minScore").ToString();

        PKLevelID = _playerGrade.GetInt("grade");
        PKLevelName.text = _playerGrade.GetUtfString("name");
        PKLevelValue.text = PlayerGameDataInfoBll.GetPlayerInfo().GradeScore.ToString();

        NextPKLevelID = _playerGrade.GetInt("grade") + 1;
        NextPKLevelName.text = _playerNextGrade.GetUtfString("name");
        NextPKLevelValue.text = _playerNextGrade.GetInt("minScore").ToString();

        InitImage();
    }
    /// <summary>
    /// Can also run alone, using whatever ids the fields currently hold, such as values set in the
    /// Inspector.
    /// </summary>
    public void InitImage()
    {
        string _gradeimagestring=string.Empty;
        string _nextgradeimagestring=string.Empty;
        string _pkLevelImagestring=string.Empty;
        string _nextpkLevelImagestring=string.Empty;

        // Ids 1 to 7 map to PKRank_1 through PKRank_7, and 8 reuses PKRank_7; any other id leaves
        // the name empty.
        switch(GradeID)
        {
            case 1:_gradeimagestring="PKRank_1";break;
            case 2:_gradeimagestring="PKRank_2";break;
            case 3:_gradeimagestring="PKRank_3";break;
            case 4:_gradeimagestring="PKRank_4";break;
            case 5:_gradeimagestring="PKRank_5";break;
            case 6:_gradeimagestring="PKRank_6";break;
            case 7:_gradeimagestring="PKRank_7";break;
            case 8:_gradeimagestring="PKRank_7";break;
        }
        switch(NextGradeID)
        {
            case 1: _nextgradeimagestring = "PKRank_1"; break;
            case 2: _nextgradeimagestring = "PKRank_2"; break;
            case 3: _nextgradeimagestring = "PKRank_3"; break;
            case 4: _nextgradeimagestring = "PKRank_4"; break;
            case 5: _nextgradeimagestring = "PKRank_5"; break;
            case 6: _nextgradeimagestring = "PKRank_6"; break;
            case 7: _nextgradeimagestring = "PKRank_7"; break;
            case 8: _nextgradeimagestring = "PKRank_7"; break;
        }
        // Grade ids 1 to 5 map to Dan_1 through Dan_5, and 6 reuses Dan_5; any other id leaves the
        // name empty.
        switch(PKLevelID)
        {
            case 1:_pkLevelImagestring="Dan_1";break;
            case 2:_pkLevelImagestring="Dan_2";break;
            case 3:_pkLevelImagestring="Dan_3";break;
            case 4:_pkLevelImagestring="Dan_4";break;
            case 5:_pkLevelImagestring="Dan_5";break;
            case 6:_pkLevelImagestring="Dan_5";break;
        }
        switch(NextPKLevelID)
        {
            case 1:_nextpkLevelImagestring="Dan_1";break;
            case 2:_nextpkLevelImagestring="Dan_2";break;
            case 3:_nextpkLevelImagestring="Dan_3";break;
            case 4:_nextpkLevelImagestring="Dan_4";break;
            case 5:_nextpkLevelImagestring="Dan_5";break;
            case 6:_nextpkLevelImagestring="Dan_5";break;
        }

        // Sprites are loaded without checks, so all four Image references must be assigned.
        GradeImage.sprite = UICommonUtils.LoadSprite(_gradeimagestring);
        NextGradeImage.sprite = UICommonUtils.LoadSprite(_nextgradeimagestring);
        PKLevelImage.sprite = UICommonUtils.LoadSprite(_pkLevelImagestring);
        NextPKLevelImage.sprite = UICommonUtils.LoadSprite(_nextpkLevelImagestring);
    }

}
