/*
 * Switches between scene pages by the name of each page's object and keeps a stack of pages to go
 * back to. ChangePageWithButtonClick pushes the page being left, and ChangePageWhitReturnButton
 * pops the newest entry. Both go through ChangePage, which hides the old page, shows the new one,
 * records where it came from and raises OpenNewPage. Pages are looked up again on every call
 * through FindPage, and none are cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//主界面页面管理：按场景中页面对象的名字切换页面，记录返回顺序
public class AllPageManager : MonoBehaviour
{
    private static AllPageManager instance;
    public static AllPageManager Instance
    {
        get { return instance; }
    }

    public string currentPageName = string.Empty;          //当前页面名称
    public string lastPageName = string.Empty;             //上一个页面名称
    public Action<string> OpenNewPage;                      //打开新页面时的回调

    private List<string> returnPageList = new List<string>();   //返回按钮的页面顺序

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// 按页面名称切换页面
    /// </summary>
    public void ChangePageWithButtonClick(string pageName, bool isPlayAudio = true)
    {
        // Nothing is pushed on the first change (current name empty), when reopening the page
        // already shown, or when the target does not exist. Example: opening A, then B, then C
        // leaves the stack as [A, B].
        if (!string.IsNullOrEmpty(currentPageName) && currentPageName != pageName && FindPage(pageName) != null)
        {
            returnPageList.Add(currentPageName);
        }
        ChangePage(pageName, isPlayAudio);
    }

    /// <summary>
    /// 返回按钮：回到上一个页面
    /// </summary>
    public void ChangePageWhitReturnButton()
    {
        if (returnPageList.Count == 0)
        {
            return;
        }
        // Pops the newest entry without pushing the current page, and plays no click sound.
        // Example: going back from C with [A, B] shows B and leaves [A].
        string pageName = returnPageList[returnPageList.Count - 1];
        returnPageList.RemoveAt(returnPageList.Count - 1);
        ChangePage(pageName, false);
    }

    public T GetPageControl<T>(string pageName) where T : BasicPageControl
    {
        return FindPage(pageName) as T;
    }

    private void ChangePage(string pageName, bool isPlayAudio)
    {
        // The sound comes before the lookup, so it plays even when no page has that name.
        if (isPlayAudio)
        {
            GameAudioManager.Instance.PlayAudionOnce(GameAudioManager.UI_Button_Common);
        }
        BasicPageControl nextPage = FindPage(pageName);
        if (nextPage == null)
        {
            return;
        }
        BasicPageControl oldPage = FindPage(currentPageName);
        // Reopening the page already shown skips hiding it, so it is not deactivated and its back
        // callbacks do not fire.
        if (oldPage != null && oldPage != nextPage)
        {
            oldPage.SetPageDeactive();
            oldPage.SetPageReturn();
        }
        lastPageName = currentPageName;
        currentPageName = pageName;
        nextPage.ComeFromPage = lastPageName;
        nextPage.SetPageActive();
        if (OpenNewPage != null)
        {
            OpenNewPage(pageName);
        }
    }

    //页面名称就是场景中页面对象的名称
    private BasicPageControl FindPage(string pageName)
    {
        if (string.IsNullOrEmpty(pageName))
        {
            return null;
        }
        // FindObjectsOfType searches again on every call and returns only components on active
        // objects. If two pages share a name, whichever it lists first wins.
        foreach (BasicPageControl page in FindObjectsOfType<BasicPageControl>())
        {
            if (page.PageObj != null && page.PageObj.name == pageName)
            {
                return page;
            }
        }
        return null;
    }
}
