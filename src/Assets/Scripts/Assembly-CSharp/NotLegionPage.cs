/*
 * Lists legions so a player can browse them and create or find one. On activation it resets the
 * rank dropdown and requests the full list. The reply is cached in allLegionList, and at most ten
 * random entries become items in the UICreateChildren grid. The dropdown, the refresh button and
 * the search box all work from that cache, and most of them return early while it is still null.
 * Refresh also starts a ten-second countdown that Update runs through WaitRefreshOpen.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NotLegionPage : BasicPageControl
{
    /// <summary>
    /// Seconds gathered since the countdown last dropped by one.
    /// </summary>
    private float time;
    public Text LegionNameText;
    public Image LegionIcon;
    public Text Text_search;//战队搜索文字框
    public GameObject ChooseLegion;//选择战队

    public LegionCreatePage LegionCreatePage;
    /// <summary>
    /// 刷新
    /// </summary>
    public Button RefreshButton;
    public GameObject RefreshWait;
    /// <summary>
    /// True while the countdown is running; Update only ticks while it is set.
    /// </summary>
    private bool isRefreshWait;

    public GameObject UIList;//下拉列表
    private int rankIndex;//排序后的序号

    private List<LegionSimpleInfoModel> allLegionList;//所有战队List;

    /// <summary>
    /// Items now shown. Each new set of items destroys the old ones first.
    /// </summary>
    public List<GameObject> UILegionList;//战队列表
    private UICreateChildren m_CreateChildren;

    private List<string> list;

    /// <summary>
    /// Countdown value shown on the refresh label; it goes back to 10 when it reaches zero.
    /// </summary>
    private float tempTime = 10.0f;

    public override void SetPageActive()
    {
        base.SetPageActive();
        InitScript();
        SendRequestAllLegionList();
    }
    private void InitScript()
    {
        ChooseLegion.gameObject.SetActive(true);
        // Each time the page opens, the creation panel is hidden and the choosing panel is shown.
        LegionCreatePage.SetPageDeactive();
        //scroll 容器
        m_CreateChildren = this.gameObject.GetComponent<UICreateChildren>();

        //下拉列表
        list = new List<string>();
        // The order matters. Index 0 means all ranks, and SelectLegionList compares every other
        // index to LegionRank; e.g. index 3 keeps the legions whose LegionRank is 3.
        list.Add("全部");
        list.Add("青铜");
        list.Add("白银");
        list.Add("黄金");
        list.Add("白金");
        list.Add("钻石");
        list.Add("金钻");
        UIList.GetComponent<UISelectList>().InitList(list, ListItemBack);
        // Starts the dropdown on the "全部" entry.
        UIList.GetComponent<UISelectList>().SetText(0);


    }
    void ListItemBack(int id)
    {
        rankIndex = UIList.GetComponent<UISelectList>().GetIndex();
        // Before the first list arrives there is nothing to filter, so a selection only records
        // the index.
        if (allLegionList != null)
        {
            OnClick_RefreshButton();
        }
    }

    public void SendRequestAllLegionList()
    {
        LegionSystemManager.Instance.RegisterHandler(
            LegionSystemManager.Instance.GetAllLegionList, ActionAllLegionList);
        LegionSystemManager.Instance.RequestGetAllLegionList();

    }

    public void ActionAllLegionList(object Result)
    {
        LegionSystemManager.Instance.UnregisterHandler(LegionSystemManager.Instance.GetAllLegionList, ActionAllLegionList);
        // 获取战队列表信息返回
        ResultActionModel result = Result as ResultActionModel;
        if (result.IsSuccess == true)
        {
            allLegionList = new List<LegionSimpleInfoModel>();
            //获得全部战队
            allLegionList = LegionSystemManager.Instance.AllLegionList;
            if (allLegionList != null)
            {
                // A null list after a successful reply shows nothing and leaves the cache null, so
                // later clicks do nothing.
                GetTenLegionData(allLegionList);
            }
        }
        else
        {
            LegionData.Instance.ShowConfig("获取战队列表信息失败", LegionData.ComType.COMMON, null);
        }

    }

    /// <summary>
    /// 得到10随机的战队信息
    /// </summary>
    ///<param name="LegionList">需要随机的战队列表</param>
    public void GetTenLegionData(List<LegionSimpleInfoModel> LegionList)
    {
        //初始化默认投放
        if (UILegionList != null)
        {
            for (int i = 0; i < UILegionList.Count; i++)
            {
                GameObject.Destroy(UILegionList[i]);
            }
        }
        UILegionList = new List<GameObject>();
        // With ten or fewer legions, all of them are shown in order.
        if (LegionList.Count <= 10)
        {
            for (int i = 0; i < LegionList.Count; i++)
            {
                GameObject LegionItem = m_CreateChildren.CreateOneItem();
                LegionItem.GetComponent<global::LegionItem>().InitData(LegionList[i]);
                UILegionList.Add(LegionItem);
            }
            m_CreateChildren.UpdateParentGrid();
        }
        else
        {
            List<LegionSimpleInfoModel> tempLegionList = new List<LegionSimpleInfoModel>();

            // Copies the entries so picks can be removed without touching the caller's list.
            for (int i = 0; i < LegionList.Count; i++)
            {
                tempLegionList.Add(LegionList[i]);
            }

            for (int i = 0; i < 10; i++)
            {
                // The integer Range excludes its upper bound, so the index is always valid.
                // Removing each pick means no legion appears twice; e.g. with 25 legions the pool
                // shrinks to 15 after ten picks.
                int tempIndex = UnityEngine.Random.Range(0, tempLegionList.Count);

                GameObject LegionItem = m_CreateChildren.CreateOneItem();
                LegionItem.GetComponent<global::LegionItem>().InitData(tempLegionList[tempIndex]);
                //保存列表对象
                UILegionList.Add(LegionItem);
                //移出对应项
                tempLegionList.RemoveAt(tempIndex);
            }
            m_CreateChildren.UpdateParentGrid();
        }
    }
    /// <summary>
    /// 检查是否有缓存的全部战队列表
    /// </summary>
    private void CheckHaveLegionList()
    {
        // Sends a request only when nothing is cached.
        if (allLegionList == null)
        {
            SendRequestAllLegionList();
        }
    }
    public void OnClick_ShowLegionCreatePage()
    {
        ChooseLegion.gameObject.SetActive(false);
        LegionCreatePage.SetPageActive();
    }
    public void OnClick_RefreshButton()
    {
        if (allLegionList == null)
        {
            return;
        }
        // The filter uses the dropdown's current index, not rankIndex.
        SelectLegionList(UIList.GetComponent<UISelectList>().GetIndex());
        isRefreshWait = true;
        // Refresh picks a new random set at once, then shows the wait overlay and starts the
        // countdown.
        RefreshWait.SetActive(true);
    }
    public void SelectLegionList(int Rank)
    {
        // Rank 0 is the "全部" entry. If no legion has the chosen rank, the filtered list is empty
        // and the old items are cleared with none shown.
        if (Rank == 0)
        {
            GetTenLegionData(allLegionList);
            return;
        }
        List<LegionSimpleInfoModel> tempList = new List<LegionSimpleInfoModel>();
        for (int i = 0; i < allLegionList.Count; i++)
        {
            if (Rank == allLegionList[i].LegionRank)
            {
                tempList.Add(allLegionList[i]);
            }
        }

        GetTenLegionData(tempList);
    }


    /// <summary>
    /// 开启等待刷新时显示的倒计时
    /// </summary>
    private void WaitRefreshOpen()
    {
        if (RefreshWait.GetComponentInChildren<Text>())
        {
            // The label shows the count before this frame's tick, e.g. "刷新(10)". tempTime only
            // holds whole numbers, so it prints without decimals.
            RefreshWait.GetComponentInChildren<Text>().text = "刷新(" + tempTime.ToString() + ")";
        }

        if (isRefreshWait == true)
        {
            float timeTemp = tempTime;

            if (timeTemp > 0)
            {
                time += Time.deltaTime;

                // Once more than one second has built up, the count drops by one and the
                // accumulator resets. It reaches 0 after about ten seconds.
                if (time > 1f)
                {
                    timeTemp -= 1;
                    tempTime = timeTemp;
                    time = 0;
                }
                // At 0 the overlay hides and the count goes back to 10 for the next refresh.
                if (tempTime == 0f)
                {
                    RefreshWait.SetActive(false);
                    tempTime = 10.0f;
                    isRefreshWait = false;
                }
            }
        }

    }
    /// <summary>
    /// 输入搜索框检测敏感词
    /// </summary>
    public void OnInputValueChange()
    {
        if (!Text_search.text.Equals(string.Empty))
        {
            // Runs the sensitive-word filter over the box text and writes the result back. An
            // empty box is skipped.
            this.Text_search.text = NickNameSensitiveBll.Instance.ReturnNewChatText(Text_search.text);
        }
    }
    /// <summary>
    /// 搜索按钮
    /// </summary>
    public void OnClick_Search_Button()
    {
        // Input made only of whitespace counts as empty.
        if (Text_search.text.ToString().Trim() == string.Empty)
        {
            CommonToolPageManager.Instance.Current_Tips = "战队名称或战队ID不能为空";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        if (allLegionList == null)
        {
            return;
        }
        //清空初始化列表
        for (int i = 0; i < UILegionList.Count; i++)
        {
            GameObject.Destroy(UILegionList[i]);
        }
        string tempStr = Text_search.text.ToString();
        LegionSimpleInfoModel tempLegion = new LegionSimpleInfoModel();
        for (int i = 0; i < allLegionList.Count; i++)
        {
            // Matches the full name, or the ID as text, exactly. The first match becomes the only
            // item shown. With no match the list stays cleared and a not-found tip is shown.
            if (tempStr == allLegionList[i].LegionName || tempStr == allLegionList[i].LegionID.ToString())
            {
                tempLegion = allLegionList[i];
                UILegionList = new List<GameObject>();
                GameObject LegionItem = m_CreateChildren.CreateOneItem();
                LegionItem.GetComponent<global::LegionItem>().InitData(tempLegion);
                UILegionList.Add(LegionItem);
                return;
            }
        }
        //提示查找不到该战队
        CommonToolPageManager.Instance.Current_Tips = "查找不到该战队！";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }



    public void Update()
    {
        // The countdown ticks only while a refresh wait is running.
        if (isRefreshWait)
        {
            WaitRefreshOpen();
        }
    }

}
