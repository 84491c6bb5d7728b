/*
 * Drives one team-slot cell. InitData records the occupant kind, the slot state and the occupant
 * id, then shows exactly one of three visuals: the locked marker, the empty marker or the occupant
 * icon. ChangeFocus sets the selection toggle and InitQualityBG sets the frame sprite. Neither of
 * those two methods reads the state that InitData stores, so callers may use them in any order.
 */
using MelvaLio.Game.DataAnalytics;
using System;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;


	public class TeamModeItem : MonoBehaviour
	{
    /// <summary>
    /// Scene references for the three visual states. Any of them may be left unassigned, because
    /// every use below is null-checked first.
    /// </summary>
    public UITeamModeItem uiTeamModeItem;

    public enum TeamModeType
    {
        IsLocked,//未解锁
        IsEmpty,//队位空
        IsApply//已上阵
    }

    public enum TeamCaseModeType
    {
        Player,//玩家
        Mercenary,//佣兵
        Car//载具
    }

    public TeamCaseModeType TeamCaseMode;

    public TeamModeType TeamMode;

    private Toggle toggle;

    public Image QualityBG;

    /// <summary>
    /// Id of the occupant. For a mercenary it is the key passed to PlayerEmployeeBll, and 0 means
    /// no mercenary portrait is loaded.
    /// </summary>
    public long ApplyId;

    [Serializable]
    public class UITeamModeItem
    {
        public GameObject IsLockedObj;
        public GameObject IsEmptyObj;
        public Image Image_Icon;
    }

    // Use this for initialization
    void Start ()
    {
        toggle = transform.GetComponent<Toggle>();
    }

    /// <summary>
    /// 设置类型
    /// </summary>
    public void InitData(TeamCaseModeType casemode, TeamModeType mode,long id)
    {
        TeamCaseMode = casemode;
        TeamMode = mode;
        ApplyId = id;
        // Each state turns one visual on and the other two off. Calling InitData again with a new
        // state therefore fully replaces the previous look.
        switch(mode)
        {
            case TeamModeType.IsApply:
                if(uiTeamModeItem.IsEmptyObj)
                {
                    uiTeamModeItem.IsEmptyObj.SetActive(false);
                }
                if(uiTeamModeItem.IsLockedObj)
                {
                    uiTeamModeItem.IsLockedObj.SetActive(false);
                }
                if(uiTeamModeItem.Image_Icon)
                {
                    if(uiTeamModeItem.Image_Icon)
                        uiTeamModeItem.Image_Icon.gameObject.SetActive(true);
                    // Only a mercenary with a nonzero id, or the player, gets a new sprite. For
                    // Car, or a mercenary with id 0, the icon is shown but keeps whatever sprite
                    // it already had.
                    if (TeamCaseMode == TeamModeItem.TeamCaseModeType.Mercenary && ApplyId!=0)
                    {
                        MelvaLio.Model.PlayerEmployeeModel teamPlayerModel = PlayerEmployeeBll.GetPlayerEmployeeInfo(ApplyId);
                        // The small portrait is the employee's base image name with "_S" appended,
                        // e.g. image "abc" loads "abc_S".
                        uiTeamModeItem.Image_Icon.sprite = UICommonUtils.LoadSprite(teamPlayerModel.EmployeeBaseProp.Image+"_S");                        
                    }
                    else if(TeamCaseMode == TeamModeItem.TeamCaseModeType.Player)
                    {
                        MelvaLio.Model.PlayerGameDataInfoModel playerInfoModel = PlayerGameDataInfoBll.GetPlayerInfo();
                        // The player's portrait is picked by the current skin id, not by ApplyId.
                        uiTeamModeItem.Image_Icon.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(playerInfoModel.SkinId));
                    }
                }
                break;
            case TeamModeItem.TeamModeType.IsEmpty:
                if (uiTeamModeItem.IsEmptyObj)
                {
                    uiTeamModeItem.IsEmptyObj.SetActive(true);
                }
                if (uiTeamModeItem.IsLockedObj)
                {
                    uiTeamModeItem.IsLockedObj.SetActive(false);
                }
                if (uiTeamModeItem.Image_Icon)
                {
                    uiTeamModeItem.Image_Icon.gameObject.SetActive(false);
                }
                break;
            case TeamModeItem.TeamModeType.IsLocked:
                if (uiTeamModeItem.IsEmptyObj)
                {
                    uiTeamModeItem.IsEmptyObj.SetActive(false);
                }
                if (uiTeamModeItem.IsLockedObj)
                {
                    uiTeamModeItem.IsLockedObj.SetActive(true);
                }
                if (uiTeamModeItem.Image_Icon)
                {
                    uiTeamModeItem.Image_Icon.gameObject.SetActive(false);
                }
                break;
        }
    }

    public void ChangeFocus(bool ison)
    {
        // Start caches the Toggle, but this may be called before Start has run, so the Toggle is
        // fetched here if it is still missing.
        if(toggle == null)
            toggle = transform.GetComponent<Toggle>();
        toggle.isOn = ison;
    }

    public void InitQualityBG(bool IsPlayer,int quality)
    {
        // The player's frame always uses the fixed value 4 and ignores quality. Others use the
        // given quality, e.g. a mercenary of quality 2 gets GetGoodsRang(2).
        if(IsPlayer)
        {
            QualityBG.sprite = UICommonUtils.GetGoodsRang(4);
        }
        else
        {
            QualityBG.sprite = UICommonUtils.GetGoodsRang(quality);
        }
    }
}
