/*
 * Hosts the rank page, which holds several ranking boards behind tabs. On activation it refreshes
 * the level, PVC and PVP boards and binds each tab's OnClick to the matching board's Init. It then
 * focuses the first toggle and group. Each tab handler only re-runs its board's Init, so every
 * board fetches and redraws its own data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.Base;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class RankPageControl : BasicPageControl
{

    #region 中间排名内容

    //玩家等级排行榜
    public PlayerLevelControl playerLevelControl;
    //PVC排行榜
    public PVCRankControl playerPVC;
    //PVP排行榜
    public PVPRankControl playerPVP;
    //玩家战力排行榜
    public PowerRankControl playerPower;
    //开火率排行榜
    public FireRankControl playerFire;
    public ArmyPageControl playerArmy;
    private UITogglePage thisUITogglePage;
    public GroupParent thisGroupParent;

    #endregion


    public SignInGoodsEvent playerLevel;

    public SignInGoodsEvent PVC;
    public SignInGoodsEvent PVP;
    public SignInGoodsEvent Fire;
    public SignInGoodsEvent Army;
    public SignInGoodsEvent Power;

    public GroupParent parent;
    public List<Button> modeList = new List<Button>();
    public override void SetPageActive()
    {
        playerLevelControl.Init();
        playerPVC.Init();
        playerPVP.Init();

        // Tab callbacks are assigned with = on every activation, so opening the page again
        // replaces each callback rather than adding another.
        playerLevel.OnClick = () => { OnClick_PlayerLevel(); };
        PVC.OnClick = () => { OnClick_PVCRank(); };
        PVP.OnClick = () => { OnClick_PKRank(); };
        Fire.OnClick = () => { OnClick_FireRank(); };
        Army.OnClick = () => { OnClick_ArmyRank(); };
        Power.OnClick = () => { OnClick_PowerRank(); };
        base.SetPageActive();
        // The UITogglePage is looked up once, on first activation, and cached for later
        // activations.
        if (thisUITogglePage == null)
        {
            thisUITogglePage = GetComponent<UITogglePage>();
        }
        // Focus returns to the first tab each time the page opens; the group is reset to index 0
        // only when one is assigned in the inspector.
        thisUITogglePage.SetFocusToggle(0);
        if (thisGroupParent)
        {
            thisGroupParent.InitData(0);
        }

    }
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }


    #region Rank
    /// <summary>
    /// Each tab handler only re-runs the corresponding board's Init, which reloads and redraws that
    /// board.
    /// </summary>
    public void OnClick_PlayerLevel()
    {
        playerLevelControl.Init();
    }

    public void OnClick_PVCRank()
    {
        playerPVC.Init();
    }
    public void OnClick_PKRank()
    {
        playerPVP.Init();
    }
    public void OnClick_PowerRank()
    {
        playerPower.Init();
    }
    public void OnClick_FireRank()
    {
        playerFire.Init();
    }
    public void OnClick_TeamWorkRank()
    {
    }
    public void OnClick_ArmyRank()
    {
        playerArmy.Init();
    }
    #endregion


    public void ShowMode(int id)
    {
    }

}
