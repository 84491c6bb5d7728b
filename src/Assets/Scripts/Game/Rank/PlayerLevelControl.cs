/*
 * Displays the player-level ranking in a scrolling list backed by a fixed pool of three page
 * containers, each holding five RankItemInfo items. Init takes the cached rows from RankBll,
 * subscribes to level-rank server returns and runs UpdateData, which creates the pool on first
 * use, fills pages 0 to 2 and resizes the content. While RootPage is active, each frame the scroll
 * offset is converted to a page index, and the view walks toward it one page at a time, rewriting
 * one container per step. InitItem instead creates a separate item for every row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class PlayerLevelControl : MonoBehaviour
{
    public UICreateChildren uiCreatePlayerLevelChildren;
    public GameObject RootPage;    
    public RectTransform ParentList;    
    /// <summary>
    /// Slot that UpdatePagingInfo fills; it acts as a hidden parameter of that method.
    /// </summary>
    private int RefreshPagingIndex = 0;
    /// <summary>
    /// Slot currently showing currentPaging; it rotates through 0, 1 and 2.
    /// </summary>
    private int CurrentPagingIndex = 0;
    private RefreshPagingType refreshType = RefreshPagingType.None;
    private int currentPaging = 0;  
    private int lastPaging = 0;      
    private int MaxPaging;
    private float extraWidth;    
    private List<Parameters> playerLevel = new List<Parameters>();
    private List<GameObject> playerLevelGameObjectList = new List<GameObject>();
    private bool isResumeData = false;
    public enum RefreshPagingType
    {
        None,
        Left,       
        Right
    }

    /// <summary>
    /// Taken from ParentList's children in order, so ParentList is expected to hold at most three
    /// of them.
    /// </summary>
    GameObject[] PagingInstance = new GameObject[3];
    /// <summary>
    /// Slot index to the five item components created for that container.
    /// </summary>
    public Dictionary<int, List<RankItemInfo>> PagingItemDic = new Dictionary<int, List<RankItemInfo>>();           

    private int PagingItemNumber = 5;
    /// <summary>
    /// One page of five items is pagingHeight * 2 = 450 units tall.
    /// </summary>
    private float pagingHeight = 225;

    private void InitData()
    {
        for (int i = 0; i < ParentList.childCount; i++)
        {
            PagingInstance[i] = ParentList.GetChild(i).gameObject;
        }

        for (int i = 0; i < PagingInstance.Length; i++)
        {
            // Assigned before creating the five items so that each slot is built with its own
            // container as Parent_List.
            uiCreatePlayerLevelChildren.Parent_List = PagingInstance[i].transform;
            List<RankItemInfo> rankItem = new List<RankItemInfo>();
            PagingInstance[i].name = i.ToString();
            for (int j = 0; j < PagingItemNumber; j++)
            {
                Transform childrenTM = uiCreatePlayerLevelChildren.CreateOneItem().transform;
                rankItem.Add(childrenTM.GetComponent<RankItemInfo>());
            }

            PagingItemDic.Add(i, rankItem);
        }
    }

    private void UpdateData()
    {
        // The pool is created once; a second InitData would add keys 0 to 2 to PagingItemDic again
        // and throw.
        if (!isResumeData)
        {
            InitData();
            isResumeData = true;
        }

        ResumePagingData();
        // For example, 10 rows give exactly 2 pages and 11 rows give 3.
        MaxPaging = (int)(Math.Ceiling((float)playerLevel.Count / (float)PagingItemNumber));

        // Slots 0, 1 and 2 receive pages 0, 1 and 2; with 7 rows, page 2 lies past MaxPaging = 2,
        // so slot 2 is only hidden.
        RefreshPagingIndex = 0;
        UpdatePagingInfo(0);
        RefreshPagingIndex = 1;
        UpdatePagingInfo(1);
        RefreshPagingIndex = 2;
        UpdatePagingInfo(2);

        // Content height is rows / 5 * 450, so 12 rows give 1080.
        ParentList.sizeDelta = new Vector2(ParentList.sizeDelta.x, playerLevel.Count / 5f * pagingHeight * 2);
        // Scrolls back to the top to match the page counters reset above.
        ParentList.localPosition = new Vector3(ParentList.localPosition.x, 0);
    }

    private void ResumePagingData()
    {
        RefreshPagingIndex = 0;
        CurrentPagingIndex = 0;
        currentPaging = 0;
        lastPaging = 0;
    }

    private void Update()
    {
        if (RootPage.gameObject.activeSelf)
        {
            CheckCurrentPaging();
        }
    }

    private void CheckCurrentPaging()
    {
        // Converts the offset to a page: y = 1200 gives (1200 - 225) / 450 ≈ 2.17, which rounds to
        // page 2.
        int targetPaging = (int)Math.Round((ParentList.anchoredPosition.y - pagingHeight) / (pagingHeight * 2), 0);

        // Steps one page per iteration toward targetPaging; it stops before any page below 0 or at
        // or above MaxPaging, leaving lastPaging there.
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
    /// <summary>
    /// Moving backward rotates the current slot down by one and picks the slot before it for
    /// refilling. For example, at current slot 0 going back to an earlier page gives current 2 and
    /// refresh 1.
    /// </summary>
    private void GetRefreshListIndex()
    {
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
    /// A single add or subtract of 3 suffices because inputs stay within -2 to 4.
    /// </summary>
    private int ClampIndex(int index)
    {
        if (index > 2)
        {
            index = index - 3;
        }
        else if (index < 0)
        {
            index += 3;
        }

        return index;
    }

    private void UpdatePaging()
    {
        MaxPaging = (int)(Math.Ceiling((float)playerLevel.Count / (float)PagingItemNumber));
        GetRefreshListIndex();

        // Page 0 never triggers a refill; pages 1 to MaxPaging - 1 rewrite one slot.
        if (currentPaging > 0 && currentPaging < MaxPaging)
        {
            if (refreshType == RefreshPagingType.Left)
            {
                // Re-parents the picked slot to ParentList and then loads the page before the
                // current one into it.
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

    private void UpdatePagingInfo(int index)
    {
        // Page 2 begins at row 10 and is positioned at y = -2 * 450 = -900.
        int refreshItemIndex = index * PagingItemNumber;
        float _ypos = index * 2 * -pagingHeight;

        // For out-of-range pages the slot's items are hidden and its position is left unchanged.
        if (index >= MaxPaging || index < 0)
        {
            for (int i = refreshItemIndex, j = 0; i < refreshItemIndex + PagingItemNumber; i++, j++)
            {
                PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(false);
            }

            return;
        }

        PagingInstance[RefreshPagingIndex].transform.localPosition = new Vector3(PagingInstance[RefreshPagingIndex].transform.localPosition.x, _ypos);

        for (int i = refreshItemIndex, j = 0; i < refreshItemIndex + PagingItemNumber; i++, j++)
        {
            // With 12 rows, page 2 shows rows 10 and 11 and hides its remaining three items.
            if (i >= playerLevel.Count)
            {
                PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(false);
            }
            else
            {
                if (!PagingItemDic[RefreshPagingIndex][j].gameObject.activeSelf)
                {
                    PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(true);
                }

                PagingItemDic[RefreshPagingIndex][j].Init(playerLevel[i]);
            }
        }
    }

    public void Init()
    {    
        playerLevel = RankBll.Instance.GetPlayerLevelRankData();
        // Removing the handler before adding it keeps a single registration across repeated Init
        // calls.
        RankBll.Instance.UnregisterHandler(RankBll.Instance.PlayerLevelRankDataServerReturn, PlayerLevelRankDataServerReturn);
        RankBll.Instance.RegisterHandler(RankBll.Instance.PlayerLevelRankDataServerReturn, PlayerLevelRankDataServerReturn);
        // When nothing is cached yet, the list is filled later by PlayerLevelRankDataServerReturn.
        if (playerLevel != null)
            UpdateData();
    }

    public void ClearData()
    {
        foreach (GameObject go in playerLevelGameObjectList)
        {
            Destroy(go);
        }
        playerLevelGameObjectList.Clear();
    }

    /// <summary>
    /// Reloads the rows from RankBll and rebuilds the pages from the top.
    /// </summary>
    public void PlayerLevelRankDataServerReturn(object paramters)
    {
        playerLevel = RankBll.Instance.GetPlayerLevelRankData();
        UpdateData();
    }

    /// <summary>
    /// Destroys the items made by an earlier call, then creates one filled item per row and updates
    /// the grid with the row count.
    /// </summary>
    public void InitItem()
    {
        ClearData();

        if (playerLevel == null)
            return;

        foreach (Parameters p in playerLevel)
        {
            GameObject go = uiCreatePlayerLevelChildren.CreateOneItem();
            go.GetComponent<RankItemInfo>().Init(p);           
            playerLevelGameObjectList.Add(go);
        }

        uiCreatePlayerLevelChildren.UpdateParentGrid(playerLevel.Count);
    }   
}
