/*
 * Shows the fire power ranking, a list of Parameters from RankBll, with the same three-slot
 * recycling as the other rank pages. Three page objects of five items each are refilled as the
 * list scrolls, so only fifteen items exist at a time. Init reads the cached data, registers a
 * reply handler that stays registered and fills the first three pages, and each reply refills from
 * the top. While RootPage is active, Update converts the scroll offset into a page and walks
 * toward it page by page, rotating slot indexes and refilling the slot left behind. Here the walk
 * stops only below page 0.
 */
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class FireRankControl : MonoBehaviour
{
	public UICreateChildren uiCreatePlayerFireChildren;
	public GameObject RootPage;
	public RectTransform ParentList;

	private List<Parameters> playerFire = new List<Parameters>();
	private List<GameObject> playerLevelGameObjectList = new List<GameObject>();

	//用于刷新Paging的索引数
	private int RefreshPagingIndex;
	//当前Paging的索引数
	private int CurrentPagingIndex;
	//刷新的前后paging标志位
	public enum RefreshPagingType
	{
		None,
		Left,
		Right,
	}
	private RefreshPagingType refreshType;
	/// <summary>
	/// Slot array indexed 0 to 2. CurrentPagingIndex and RefreshPagingIndex point into it, and
	/// PagingItemDic uses the same indexes as keys.
	/// </summary>
	private GameObject[] PagingInstance = new GameObject[3];
	public Dictionary<int, List<RankItemInfo>> PagingItemDic = new Dictionary<int, List<RankItemInfo>>();

	//当前页数
	private int currentPaging;
	//上一页数
	private int lastPaging;
	//最大页数
	private int MaxPaging;
	//每页的Item数量
	private int PagingItemNumber = 5;
	/// <summary>
	/// Pages sit 450 apart at y = -450n, and page detection subtracts one pagingHeight from the
	/// scroll offset.
	/// </summary>
	private float pagingHeight = 225f;
	//添加的Item增加的长度
	private float extraWidth;
	/// <summary>
	/// Guards InitData so the items are created and added to PagingItemDic only once.
	/// </summary>
	private bool isResumeData;

	private void InitData()
	{
		for (int i = 0; i < ParentList.childCount; i++)
		{
			// Fills the array from ParentList's children, so the list is expected to hold its
			// three slots and nothing more.
			PagingInstance[i] = ParentList.GetChild(i).gameObject;
		}

		for (int i = 0; i < PagingInstance.Length; i++)
		{
			uiCreatePlayerFireChildren.Parent_List = PagingInstance[i].transform;
			List<RankItemInfo> tempList = new List<RankItemInfo>();
			PagingInstance[i].name = i.ToString();

			for (int j = 0; j < PagingItemNumber; j++)
			{
				Transform tempTransform = uiCreatePlayerFireChildren.CreateOneItem().transform;
				tempList.Add(tempTransform.GetComponent<RankItemInfo>());
			}
			PagingItemDic.Add(i, tempList);
		}
	}

	void UpdateData()
	{
		if (!isResumeData)
		{
			InitData();
			isResumeData = true;
		}
		ResumePagingData();
		// Ceiling division: 7 entries give 2 pages, so slot 2, which is given page 2, is fully
		// hidden.
		MaxPaging = (int)System.Math.Ceiling(playerFire.Count / (float)PagingItemNumber);
		RefreshPagingIndex = 0;
		UpdatePagingInfo(0);
		RefreshPagingIndex = 1;
		UpdatePagingInfo(1);
		RefreshPagingIndex = 2;
		UpdatePagingInfo(2);
		// About 90 units of content height per entry, for example 20 entries give 1800.
		ParentList.sizeDelta = new Vector2(ParentList.sizeDelta.x, playerFire.Count / (float)5 * pagingHeight * 2);
		ParentList.localPosition = new Vector3(ParentList.localPosition.x, 0);

	}

	/// <summary>
	/// 存档与当前数据不符的时候回复数据
	/// </summary>
	void ResumePagingData()
	{
		RefreshPagingIndex = 0;
		CurrentPagingIndex = 0;
		currentPaging = 0;
		lastPaging = 0;
	}

	void Update()
	{
		//当此UI显示出的时候check函数才运行，不然有漏洞
		if (RootPage.gameObject.activeSelf)
		{
			CheckCurrentPaging();
		}
	}


	void CheckCurrentPaging()
	{
		//当前页数计算
		int targetPaging = (int)System.Math.Round((ParentList.anchoredPosition.y - pagingHeight) / (pagingHeight * 2));


		//如果当前页数不为lastpage并且不小于负一页,逐页刷新页面
		while (lastPaging != targetPaging)
		{
			// Only a negative page ends the walk. Past the last page, GetRefreshListIndex picks
			// None, so UpdatePaging changes nothing and only lastPaging moves forward.
			currentPaging = lastPaging + (targetPaging > lastPaging ? 1 : -1);
			if (currentPaging < 0)
			{
				break;
			}
			UpdatePaging();
			lastPaging = currentPaging;
		}
	}

	/// <summary>
	/// 根据当前当前页左右得到当前该刷新的位置以及当前的位置点
	/// </summary>
	void GetRefreshListIndex()
	{
		if (currentPaging >= 0 && currentPaging < MaxPaging)
		{
			if (currentPaging > lastPaging)//刷新右边Paging
			{
				refreshType = RefreshPagingType.Right;
				// Moving forward makes the next slot current and refills the one after it, the
				// slot that held page currentPaging - 2.
				CurrentPagingIndex = ClampIndex(CurrentPagingIndex + 1);
				RefreshPagingIndex = ClampIndex(CurrentPagingIndex + 1);
			}
			else//刷新左边Paging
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

	//index加减最大值到最大同时0到最大值
	int ClampIndex(int index)
	{
		// One wrap is enough because callers pass a slot index ±1, from -1 to 3.
		if (index > PagingInstance.Length - 1)
		{
			index -= PagingInstance.Length;
		}
		else if (index < 0)
		{
			index += PagingInstance.Length;
		}
		return index;
	}

	void UpdatePaging()
	{
		MaxPaging = (int)System.Math.Ceiling(playerFire.Count / (float)PagingItemNumber);
		GetRefreshListIndex();

		// Page 0 has no previous page, so stepping back onto it rotates indexes without refilling.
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
		int StartNDX = index * PagingItemNumber;
		// Page 2 begins at entry 10 and is placed at y = -900.
		float tempPosition = (index * 2) * -pagingHeight;

		// A page outside the data hides its slot's items and leaves the slot's position as it was.
		if (index >= MaxPaging || index < 0)
		{
			for (int i = StartNDX, j = 0; i < StartNDX + PagingItemNumber; i++, j++)
			{
				PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(false);
			}
			return;
		}

		PagingInstance[RefreshPagingIndex].transform.localPosition = new Vector3(PagingInstance[RefreshPagingIndex].transform.localPosition.x, tempPosition);

		//根据Paging号和Item号排序，将信息添加到Item上
		for (int i = StartNDX, j = 0; i < StartNDX + PagingItemNumber; i++, j++)
		{
			// Items beyond the end of the data are hidden, so a last page with two entries shows
			// only its first two items.
			if (i >= playerFire.Count)
			{
				PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(false);
			}
			else
			{
				if (!PagingItemDic[RefreshPagingIndex][j].gameObject.activeSelf)
				{
					PagingItemDic[RefreshPagingIndex][j].gameObject.SetActive(true);
				}
				PagingItemDic[RefreshPagingIndex][j].Init(playerFire[i]);
			}
		}
	}

	public void Init()
	{

		playerFire = Singleton<RankBll>.Instance.GetPlayerFirePowerRankData();
		// Unregistering before registering keeps repeated Init calls from adding the handler
		// twice. The handler never unregisters, so every later reply redraws the list.
		Singleton<RankBll>.Instance.UnregisterHandler(Singleton<RankBll>.Instance.PlayerFirePowerRankDataServerReturn, PlayerLevelRankDataServerReturn);
		Singleton<RankBll>.Instance.RegisterHandler(Singleton<RankBll>.Instance.PlayerFirePowerRankDataServerReturn, PlayerLevelRankDataServerReturn);


		if (playerFire != null)
		{
			UpdateData();
		}
	}

	public void PlayerLevelRankDataServerReturn(object paramters)
	{
		playerFire = Singleton<RankBll>.Instance.GetPlayerFirePowerRankData();
		// A null reply leaves the pages as they were drawn, but playerFire stays null until the
		// next reply or Init.
		if (playerFire == null)
		{
			return;
		}
		UpdateData();
	}

	public void InitItem()
	{
		// Re-runs UpdateData, which resets to the top and rebinds the first three pages.
		if (playerFire == null)
		{
			return;
		}
		UpdateData();
	}
}
