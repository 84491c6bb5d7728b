/*
 * Shows the fight power ranking as a recycled list. Three page containers under ParentList each
 * hold PagingItemNumber RankItemInfo rows, and only these rows are reused while scrolling. Init
 * takes the cached list from RankBll, re-registers the server-return handler and lays out pages
 * 0–2 when data exists; the handler reloads the list and lays it out again. Update reads
 * ParentList's scroll position and moves one page at a time toward the target page. At each step
 * it rewrites the container that fell out of view with the page beyond the current one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;

public class PowerRankControl : MonoBehaviour
{
    public UICreateChildren uiCreatePlayerLevelChildren;
    public GameObject RootPage;
    public enum RefreshPagingType
    {
        None,
        Left,
        Right,
    }
    /// <summary>
    /// 战力排行榜
    /// </summary>
    List<Parameters> playerPower = new List<Parameters>();

    // 容器
    List<GameObject> playerLevelGameObjectList = new List<GameObject>();

    // 分页
    public RectTransform ParentList;
    /// <summary>
    /// Filled from ParentList's children in InitData, so ParentList is expected to have exactly
    /// three children.
    /// </summary>
    GameObject[] PagingInstance = new GameObject[3];
    /// <summary>
    /// Rows of each container, keyed by container index 0–2.
    /// </summary>
    public Dictionary<int, List<RankItemInfo>> PagingItemDic = new Dictionary<int, List<RankItemInfo>>();
    /// <summary>
    /// RefreshPagingIndex picks the container UpdatePagingInfo writes; CurrentPagingIndex is the
    /// container holding the page in view; both wrap within 0–2.
    /// </summary>
    int RefreshPagingIndex = 0;
    int CurrentPagingIndex = 0;
    RefreshPagingType refreshType = RefreshPagingType.None;
    /// <summary>
    /// currentPaging and lastPaging are data page numbers, not container indices.
    /// </summary>
    int currentPaging = 0;
    int lastPaging = 0;
    int MaxPaging = 0;

    int PagingItemNumber = 5;
    /// <summary>
    /// Each page occupies pagingHeight * 2 = 450 units of content height.
    /// </summary>
    float pagingHeight = 225f;

    float extraWidth = 0;

    /// <summary>
    /// Makes InitData run once, so containers and rows are created a single time and later updates
    /// only rewrite them.
    /// </summary>
    bool isResumeData = false;

    #region Paging

    private void InitData()
    {
        for (int i = 0; i < ParentList.childCount; i++)
        {
            PagingInstance[i] = ParentList.GetChild(i).gameObject;
        }
        for (int i = 0; i < PagingInstance.Length; i++)
        {
            uiCreatePlayerLevelChildren.Parent_List = PagingInstance[i].transform;
            List<RankItemInfo> list = new List<RankItemInfo>();
            PagingInstance[i].name = i.ToString();
            for (int j = 0; j < PagingItemNumber; j++)
            {
                Transform node = uiCreatePlayerLevelChildren.CreateOneItem().transform;
                list.Add(node.GetComponent<RankItemInfo>());
            }
            PagingItemDic.Add(i, list);
        }

    }
    private void UpdateData()
    {
        if (!isResumeData)
        {
            InitData();
            isResumeData = true;
        }
        ResumePagingData();
        
        // e.g. 23 entries at 5 per page give ceil(4.6) = 5 pages.
        MaxPaging = (int)Math.Ceiling((playerPower.Count * 1.0f / PagingItemNumber));
        // Containers 0, 1 and 2 are bound to pages 0, 1 and 2; UpdatePagingInfo reads
        // RefreshPagingIndex to choose the container.
        RefreshPagingIndex = 0;
        UpdatePagingInfo(0);
        RefreshPagingIndex = 1;
        UpdatePagingInfo(1);
        RefreshPagingIndex = 2;
        UpdatePagingInfo(2);

        // Content height = count / 5 * 450, e.g. 23 entries give 2070; the scroll is then reset to
        // the top.
        ParentList.sizeDelta = new Vector2(ParentList.sizeDelta.x, playerPower.Count / 5f * pagingHeight * 2);
        ParentList.localPosition = new Vector3(ParentList.localPosition.x, 0);
    }
    void ResumePagingData()
    {
        RefreshPagingIndex = 0;
        CurrentPagingIndex = 0;
        currentPaging = 0;
        lastPaging = 0;

    }
    void Update()
    {
        if (RootPage.gameObject.activeSelf)
        {
            CheckCurrentPaging();
        }
    }
    void CheckCurrentPaging()
    {
        // Page in view = round((y - 225) / 450), e.g. y = 700 gives round(1.06) = 1.
        int targetPaging = (int)Math.Round((ParentList.anchoredPosition.y - pagingHeight) / (pagingHeight * 2), 0);
        // Steps one page at a time so each passed page recycles a container in turn; it stops at
        // the first page outside 0..MaxPaging-1.
        while (lastPaging != targetPaging)
        {
            int nextPaging = lastPaging + (targetPaging > lastPaging ? 1 : -1);
            if (nextPaging < 0 || nextPaging >= MaxPaging)
            {
                break;
            }
            currentPaging = nextPaging;
            UpdatePaging();
            lastPaging = currentPaging;
        }
    }
    void GetRefreshListIndex()
    {
        // Moving forward advances CurrentPagingIndex and targets the container after it, and
        // moving back does the reverse, e.g. current 2 moving forward becomes 0, with refresh 1.
        if (currentPaging >= 0 && currentPaging < MaxPaging)
        {
            if (currentPaging > lastPaging)
            {
                refreshType = RefreshPagingType.Right;
                CurrentPagingIndex = ClampIndex(CurrentPagingIndex + 1);
                RefreshPagingIndex = ClampIndex(CurrentPagingIndex + 1);
            }
            else
            {
                refreshType = RefreshPagingType.Left;
                CurrentPagingIndex = ClampIndex(CurrentPagingIndex - 1);
                RefreshPagingIndex = ClampIndex(CurrentPagingIndex - 1);
            }
        }
        else
        {
            refreshType = RefreshPagingType.None;
        }
    }

    /// <summary>
    /// Wraps by a single step of 3, which covers inputs -3..5.
    /// </summary>
    int ClampIndex(int index)
    {
        if (index > 2)
        {
            index -= 3;
        }
        else if (index < 0)
        {
            index += 3;
        }
        return index;
    }

    // 刷新显示
    void UpdatePaging()
    {
        MaxPaging = (int)Math.Ceiling((playerPower.Count * 1.0f / PagingItemNumber));
        GetRefreshListIndex();

        // Nothing is rewritten when the new page is 0; otherwise the recycled container takes the
        // page next to the current one on the side of movement, and UpdatePagingInfo hides it if
        // that page is past the end.
        if (currentPaging > 0 && currentPaging < MaxPaging)
        {
            if (refreshType == RefreshPagingType.Left)
            {
                PagingInstance[RefreshPagingIndex].transform.SetParent(ParentList.gameObject.transform);
                UpdatePagingInfo(currentPaging - 1);
            }
            else if (refreshType == RefreshPagingType.Right)
            {
                PagingInstance[RefreshPagingIndex].transform.SetParent(ParentList.gameObject.transform);
                UpdatePagingInfo(currentPaging + 1);
            }
        }
    }
    void UpdatePagingInfo(int index)
    {
        int currentCount = index * PagingItemNumber;
        // e.g. page 3 starts at entry 15 and sits at y = -1350.
        float posY = index * 2 * -pagingHeight;
        // For pages out of range, all rows of the selected container are hidden and the container
        // is not moved.
        if (index >= MaxPaging || index < 0)
        {
            for (int i = currentCount, j = 0; i < currentCount + PagingItemNumber; i++, j++)
            {
                PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(false);
            }
            return;
        }
        PagingInstance[RefreshPagingIndex].transform.localPosition = new Vector3(PagingInstance[RefreshPagingIndex].transform.localPosition.x, posY);
        for (int i = currentCount, j = 0; i < currentCount + PagingItemNumber; i++, j++)
        {
            // Rows past the end of the data are hidden, e.g. the last page of 23 entries shows 3
            // rows and hides 2.
            if (i >= playerPower.Count)
            {
                PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(false);
            }
            else
            {
                if (!PagingItemDic[RefreshPagingIndex][j].gameObject.activeSelf)
                {
                    PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(true);
                }

                PagingItemDic[RefreshPagingIndex][j].Init(playerPower[i]);

            }
        }
    }
    #endregion
    public void Init()
    {
        playerPower =  Singleton<RankBll>.Instance.GetPlayerFightPowerRankData();
        // Unregistering before registering leaves one handler after repeated Init calls; cached
        // data, when present, is drawn at once.
        Singleton<RankBll>.Instance.UnregisterHandler(Singleton<RankBll>.Instance.PlayerFightPowerRankDataServerReturn, PlayerLevelRankDataServerReturn);
        Singleton<RankBll>.Instance.RegisterHandler(Singleton<RankBll>.Instance.PlayerFightPowerRankDataServerReturn, PlayerLevelRankDataServerReturn);
        if (playerPower!=null)
            UpdateData();
    }
    public void ClearData()
    {
        foreach (GameObject go in playerLevelGameObjectList)
        {
            GameObject.Destroy(go);
        }
        playerLevelGameObjectList.Clear();
    }
    public void PlayerLevelRankDataServerReturn(object paramters)
    {
        // Unregisters itself so each registration handles one server return, then reloads the list
        // and redraws.
        Singleton<RankBll>.Instance.UnregisterHandler(Singleton<RankBll>.Instance.PlayerFightPowerRankDataServerReturn, PlayerLevelRankDataServerReturn);
        playerPower = Singleton<RankBll>.Instance.GetPlayerFightPowerRankData();
        UpdateData();
    }
    public void InitItem()
    {
        // Builds a flat list of created items, one per entry, separate from the paged containers.
        ClearData();
        if (playerPower == null)
            return;
        foreach (Parameters tempP in playerPower)
        {
            GameObject go = uiCreatePlayerLevelChildren.CreateOneItem();
            go.GetComponent<RankItemInfo>().Init(tempP);
            playerLevelGameObjectList.Add(go);
        }
        uiCreatePlayerLevelChildren.UpdateParentGrid(playerPower.Count);
    }
}
