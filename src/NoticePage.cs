/*
 * Shows server notices in a page: titles and contents come from the server list held by the data
 * control center, and the page opens only when there is at least one notice. A shared holder keeps
 * a flag and the notice list. After the first load in the main UI, later openings redraw from the
 * kept list instead of reading the server list again. The static showGuide2 is set false when the
 * page is shown and true after it closes.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Lazily created shared holder; OnlyOne marks that notices were already loaded and kept in
/// strNoticeList.
/// </summary>
public class NoticePage_OnlyOne
{
    public bool OnlyOne = false;
    public List<NoticeModel> strNoticeList;

    public static NoticePage_OnlyOne instance = null;
    public static NoticePage_OnlyOne Instance()
    {
        if (instance == null)
        {
            instance = new NoticePage_OnlyOne();
        }
        return instance;
    }
}

public class NoticePageControl : BasicPageControl
{

    public bool isInMainUI = false;//是不是在主界面
    public static NoticePageControl instance;
    public static bool showGuide2;

    List<NoticeModel> strNoticeList = new List<NoticeModel>();
    public Text TextNoticeDescription;
    public Text TextTitle;

    private void Start()
    {
        instance = this;
    }

    public override void SetPageActive()
    {
        bool haveNotice = false;
        // Before the first load, notices are read fresh; the page opens if any exist and closes
        // otherwise.
        if (NoticePage_OnlyOne.Instance().OnlyOne == false)
        {
            haveNotice = InitNoticeData();


            if (haveNotice)
            {
                showGuide2 = false;
                base.SetPageActive();
            }
            else
            {
                SetPageDeactive();
            }
        }


        // In the main UI, the first call keeps the loaded list and sets the flag; later calls
        // rebuild the texts from the kept list.
        if (isInMainUI == true)
        {
            if (NoticePage_OnlyOne.Instance().OnlyOne == false)
            {
                NoticePage_OnlyOne.Instance().strNoticeList = strNoticeList;
                NoticePage_OnlyOne.Instance().OnlyOne = true;
            }
            else
            {
                if (NoticePage_OnlyOne.Instance().strNoticeList.Count > 0)
                {
                    TextNoticeDescription.text = string.Empty;
                    for (int i = 0; i < NoticePage_OnlyOne.Instance().strNoticeList.Count; i++)
                    {
                        // The title ends as the last notice's title, while all contents are joined
                        // in order: for two notices A and B, the text is A's content followed by
                        // B's.
                        TextTitle.text = NoticePage_OnlyOne.Instance().strNoticeList[i].Title;
                        TextNoticeDescription.text += NoticePage_OnlyOne.Instance().strNoticeList[i].Content;
                    }
                    showGuide2 = false;
                    base.SetPageActive();
                }
                else
                {
                    SetPageDeactive();
                }
            }
        }
    }

    public override void SetPageDeactive()
    {
        // Returns if the page is already hidden, so the close request and the showGuide2 reset are
        // skipped.
        if (!PageObj.gameObject.activeSelf) return;
        base.SetPageDeactive();
        if (CommonToolPageManager.Instance)
        {
            CommonToolPageManager.Instance.CloseCurrentPage("NoticePage");
        }
        showGuide2 = true;
    }

    public bool InitNoticeData()
    {
        strNoticeList = new List<NoticeModel>();
        if (TextNoticeDescription != null)
        {
            TextNoticeDescription.text = string.Empty;
        }
        strNoticeList = MonoSingleton<DataControlCenter>.Instance.ServerList.ServerNoticeList;
        for (int i = 0; i < strNoticeList.Count; i++)
        {
            TextTitle.text = strNoticeList[i].Title;
            TextNoticeDescription.text += strNoticeList[i].Content;
        }

        // Returns true only when at least one notice exists; every other path returns false.
        if (strNoticeList.Count > 0)
        {
            return true;
        }
        else
        {
            if (strNoticeList.Count <= 0 || TextNoticeDescription.text == string.Empty)
            {
                return false;
            }
        }
        return false;
    }


}
