/*
 * Rank explanation page that mirrors ChangeRankControl's tab logic: toggles and pages are matched
 * by index, activation syncs pages to toggles, and closing clears the manager's current page name
 * before closing.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;

using MelvaLio.Bll;
using MelvaLio.Model;

//排行榜的说明控制器
public class RankExplainControl : BasicPageControl
{

    //排行榜界面引用
    public List<GameObject> RankPageList;
    //标签引用
    public List<Toggle> ToggleList;

    //改变界面调用
    public void ChangeRankPage(int ModelType)
    {
        if (RankPageList.Count < 3)
            return;
        for (int i = 0; i < RankPageList.Count; i++)
        {
            RankPageList[i].SetActive(false);
        }
        // ModelType is 1-based, so 1 shows RankPageList[0]; with fewer than three pages the call
        // does nothing.
        RankPageList[ModelType - 1].SetActive(true);
    }
    //初始化界面
    public void InitShow()
    {
        for (int i = 0; i < ToggleList.Count; i++)
        {
            if (ToggleList[i].isOn)
                RankPageList[i].SetActive(true);
            else
                RankPageList[i].SetActive(false);
        }
    }

    //设置活跃状态
    public override void SetPageActive()
    {
        // Sync before activating so the page first appears with the tab that is on.
        InitShow();
        base.SetPageActive();
    }
    //关闭按钮
    public void OnClick_CloseButton()
    {
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        base.SetPageDeactive();
        CommonToolPageManager.Instance.CloseCurrentPage("RankExplainPage");
    }
}
