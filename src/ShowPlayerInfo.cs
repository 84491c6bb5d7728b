/*
 * Player detail popup. On activation it refreshes the PlayerDepthInfoItem on the same object and
 * chooses the large hero sprite from the player's skin id, using the same sprite for the portrait
 * and the background.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Bll;

public class ShowPlayerInfo : BasicPageControl {

    PlayerDepthInfoItem currentPlayerInfo;
    public Image Image_picture;
    public Image PlayerBG;

    // Use this for initialization
    void Start()
    {
        // Resolved in Start; activating the page earlier would reach a null info item.
        currentPlayerInfo = transform.GetComponent<PlayerDepthInfoItem>();
    }
    void InitDate()
    {
        long currentEmployeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        currentPlayerInfo.UpdateData();

        PlayerGameDataInfoModel playerInfo = PlayerGameDataInfoBll.GetPlayerInfo();
        int curSkin = playerInfo.SkinId;
        // Skin 1 loads "Hero1_L". Every other value, including 0, loads "Hero2_L".
        if (curSkin == 1)
        {
            Image_picture.sprite = UICommonUtils.LoadSprite("Hero1_L");
            PlayerBG.sprite = UICommonUtils.LoadSprite("Hero1_L");
        }
        else
        {
            Image_picture.sprite = UICommonUtils.LoadSprite("Hero2_L");
            PlayerBG.sprite = UICommonUtils.LoadSprite("Hero2_L");
        }
    }

    public override void SetPageActive()
    {

        InitDate();

        base.SetPageActive();
    }

	public override void SetPageDeactive()
	{
		base.SetPageDeactive ();
	}
}
