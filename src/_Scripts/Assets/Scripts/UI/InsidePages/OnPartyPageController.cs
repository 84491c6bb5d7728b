/*
 * Holds the serializable description layout and a party-activity list page that creates one
 * LableTip entry per notice and tracks which entry is selected.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

/// <summary>
/// Inspector references for a title, three text parts with their rects, and an image.
/// </summary>
[System.Serializable]
public class UIDescrtionTable
{
    public Text Text_Title;
    public RectTransform PartyPart1;
    public Text Part1Decription;

    public RectTransform PartyPart2;
    public Text Part2Decription;

    public RectTransform PartyPart3;
    public Text Part3Decription;

    public Image Image_DescriptionShow;
}

public class OnPartyPageControl : BasicPageControl
{

    #region PUBLIC VARIABLE
    public UICreateChildren CreatPartyList;
    public UIDescrtionTable DescriptionUI;
    #endregion

    #region PRIVATE VARIABLE

    private LableTip NowLableTip;
    private ActivityNoticeModel NowNotice;

    private List<LableTip> PartyALableTipList=new List<LableTip>();
    private List<ActivityNoticeModel> PartyActivityNoticeList = new List<ActivityNoticeModel>();
    #endregion

    #region MonoBehaviour METHOD
    #endregion

    #region PUBLIC METHOD

    /// <summary>
    /// Only activates the page; the list is filled through InitData calls.
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();
    }
    public void InitData(ActivityNoticeModel noticeTemp)
    {
        GameObject itemtemp = CreatPartyList.CreateOneItem();
        LableTip tiptemp = itemtemp.GetComponent<LableTip>();
        tiptemp.InitData(noticeTemp);
        CreatPartyList.UpdateParentGrid();
        Button butTemp =itemtemp.GetComponent<Button>();
        // Each entry's click selects that entry through the captured LableTip.
        butTemp.onClick.AddListener(() =>
        {
            this.Onclick_TipLable(tiptemp);
        });
        this.PartyActivityNoticeList.Add(noticeTemp);
        this.PartyALableTipList.Add(tiptemp);
    }
    #endregion

    #region PRIVATE METHOD
    /// <summary>
    /// Falls back to the first added notice and tip, so it needs at least one InitData call; clicks
    /// do not go through it.
    /// </summary>
    private void FreshDescrtionTable(LableTip TipTemp)
    {
        if (NowNotice==null)
        {
            NowNotice = PartyActivityNoticeList[0];
        }

        if (NowLableTip == null)
        {
            NowLableTip = PartyALableTipList[0];
        }
        NowLableTip.UILableItem.ChageFrame();
    }
    public void Onclick_TipLable(LableTip click_Temp)
    {
        // The previous frame is hidden only when something was selected, so the first click just
        // shows the clicked entry's frame.
        if (this.NowLableTip != null) this.NowLableTip.UILableItem.Clickframe.SetActive(false);
        this.NowLableTip = click_Temp;
        this.NowLableTip.UILableItem.Clickframe.SetActive(true);
    }
    #endregion

    #region INVOKED METHOD
    #endregion
}
