/*
 * Builds a list of notice entries, one LableTip per InitData call, and tracks a single selected
 * entry whose click frame is shown.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class OnAdPageControl : BasicPageControl
{

    #region PUBLIC VARIABLE
    public UICreateChildren AdCreatList;
    #endregion

    #region PRIVATE VARIABLE

    private LableTip NowSalesItem;
    private ActivityNoticeModel NowNotice;

    private List<LableTip> PartyASalesItemList = new List<LableTip>();
    private List<ActivityNoticeModel> PartyActivityNoticeList = new List<ActivityNoticeModel>();




    #endregion

    #region MonoBehaviour METHOD
    #endregion

    #region PUBLIC METHOD
    public void InitData(ActivityNoticeModel noticeTemp)
    {
        GameObject itemtemp = AdCreatList.CreateOneItem();
        LableTip tiptemp = itemtemp.GetComponent<LableTip>();
        tiptemp.InitData(noticeTemp);
        AdCreatList.UpdateParentGrid();
        Button butTemp = itemtemp.GetComponent<Button>();
        // The listener captures this entry's LableTip, so a click selects that entry.
        butTemp.onClick.AddListener(() =>
        {
            Onclick_TipLable(tiptemp);
        });
        // Notices and tips are appended in step, so index 0 of each refers to the first added
        // entry.
        this.PartyActivityNoticeList.Add(noticeTemp);
        this.PartyASalesItemList.Add(tiptemp);
    }

    #endregion

    #region PRIVATE METHOD
    private void FreshDescrtionTable(LableTip TipTemp)
    {
        // Defaults to the first entries, so at least one InitData call must come before any click.
        if (NowNotice == null)
        {
            NowNotice = PartyActivityNoticeList[0];
        }

        if (NowSalesItem == null)
        {
            NowSalesItem = PartyASalesItemList[0];
        }
        NowSalesItem.UILableItem.ChageFrame();
    }
    /// <summary>
    /// On the first click, the first entry becomes current and its frame is toggled, then hidden,
    /// before the clicked entry's frame is shown.
    /// </summary>
    public void Onclick_TipLable(LableTip click_Temp)
    {
        FreshDescrtionTable(click_Temp);
        NowSalesItem.UILableItem.Clickframe.SetActive(false);
        NowSalesItem = click_Temp;
        NowSalesItem.UILableItem.Clickframe.SetActive(true);
    }
    #endregion

    #region INVOKED METHOD
    #endregion
}
