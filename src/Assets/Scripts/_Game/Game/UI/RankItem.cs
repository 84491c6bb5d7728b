/*
 * Row in a rank list showing name, level, position and score. The top three positions use an image
 * instead of the number, and ModelType 3 shows a score image instead of the score.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 排行信息Item
/// </summary>
public class RankItem : MonoBehaviour
{
    public class RankInfo
    {
        public string Name;

        public int Level;

        public int RankNum;

        public int ModelType;

		public int Score;
    }
	//排名
    public Text RankNumText;

    public Image RankNumImage;

	//玩家名
    public Text PlayerName;

	//等级
    public Text Level;

	//积分
	public Text ScoreText;

	public Image ScoreImage;

    /// <summary>
    /// Start restores the default text layout, so visibility set by data applied before Start has
    /// run gets overridden.
    /// </summary>
    void Start()
    {
        RankNumText.gameObject.SetActive(true);
        RankNumImage.gameObject.SetActive(false);
		ScoreImage.gameObject.SetActive (false);
		ScoreText.gameObject.SetActive (true);
    }
    /// <summary>
    /// 赋予排名信息数据
    /// </summary>
    /// <param name="RInfo"></param>
	public void InitRankItemData(RankInfo RInfo)
    {
        this.PlayerName.text = RInfo.Name;
        this.Level.text = RInfo.Level.ToString();
        // Above 3 shows the number; 1 to 3 shows RankNumImage, whose sprite is not set here; 0 or
        // less leaves visibility as it was.
        if (RInfo.RankNum > 3)
        {
            RankNumText.gameObject.SetActive(true);
            RankNumImage.gameObject.SetActive(false);
            RankNumText.text = RInfo.RankNum.ToString();
        }
        else if (RInfo.RankNum > 0)
        {
            RankNumText.gameObject.SetActive(false);
            RankNumImage.gameObject.SetActive(true);
        }
		if (RInfo.ModelType == 3) {
			ScoreImage.gameObject.SetActive (true);
			ScoreText.gameObject.SetActive (false);
		}
		else {
			ScoreImage.gameObject.SetActive (false);
			ScoreText.gameObject.SetActive (true);
			this.ScoreText.text = RInfo.Score.ToString ();
		}
    }
}
