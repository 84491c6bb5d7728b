/*
 * Team page controller reached through a static Instance that is set in Start, so it is null
 * before any instance starts and refers to the last one started. It toggles between the player and
 * mercenary weapon panels. Its upgrade buttons hide this page and open either the player info
 * page, refreshing it, or the mercenary camp page.
 */
using UnityEngine;

using System.Collections.Generic;



using UnityEngine.UI;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Base.Utils;
using MelvaLio.Bll.MF;
using MelvaLio.Bll;

public class TeamConntroller : BasicPageControl
{
    #region FIELD

    private static TeamConntroller instance;
    public Button ChangeOtherButton;
    public Text PlayerID;
    public Text PlayerName;
    public Text PlayerLevel;
    public Text PlayerPower;
    public Text PlayerFire;
    public Slider ExpValue;

    public Button UpgradeButton;
    public Button ChangeMarceneryButton;
    public GameObject WeaponAtPlayerActive;
    public GameObject WeaponAtMercenaryActive;
    #endregion
    public bool IsPlayer = false;

    //主器械图片部分
    /// <summary>
    /// 备战队
    /// </summary>
    public List<WeaponImagesInTeamShow> ShowWeapons = new List<WeaponImagesInTeamShow>();

    /// <summary>
    /// 备战预览队
    /// </summary>
    public List<TeamerShowImages> ShowTeamList = new List<TeamerShowImages>();


    #region PUBLIC PROPERTY

    public static TeamConntroller Instance
    {
        get { return instance; }
    }
    #endregion

    #region INVOKED METHOD

	private void Start()
	{
		instance = this;
	}

    /// <summary>
    /// 主角模式
    /// </summary>
    public void SetPlayerWeaponValue()
    {
        // The two weapon panels are kept mutually exclusive.
        WeaponAtPlayerActive.SetActive(true);
        WeaponAtMercenaryActive.SetActive(false);
    }

    /// <summary>
    /// 佣兵点击显示
    /// </summary>
    public void SetMercenaryValue()
    {
        WeaponAtPlayerActive.SetActive(false);
        WeaponAtMercenaryActive.SetActive(true);
    }

    public void ClickChangeOtherButton()
    {
    }

    /// <summary>
    /// /玩家点击升级
    /// </summary>
    public void PlayerUpgradeButton()
    {
        // Switches pages by activating the target's PageObj directly, then refreshes player data
        // with SetAllInfo.
        this.PageObj.SetActive(false);
        PlayerInfoController.Instance.PageObj.SetActive(true);
        PlayerInfoController.Instance.SetAllInfo();
    }

    /// <summary>
    /// 佣兵点击升级
    /// </summary>
    public void ChangeMercenaryButton()
    {
        this.PageObj.SetActive(false);
        // Unlike the player path, the mercenary page is shown without a refresh call.
        MercenaryCamp.Instance.PageObj.SetActive(true);
    }
    #endregion
}
