/*
 * Shows the player's weapons on the storage page as a horizontally scrolled list that reuses three
 * page objects of six weapon cells each. InitData builds that pool once, loads and sorts the
 * weapons, and drops expired ones. UpdateData picks the list for the current choose mode, indexes
 * it by weapon type, fills pages 0 to 2 and scrolls back to the start. While the storage page is
 * active, Update works out the visible page from the scroll offset; when the page changes, the
 * page object that fell behind is moved ahead of the view and refilled. Changing the type tab sets
 * showWeaponType and reruns UpdateData.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 仓库页计数器
/// </summary>
public class StoragePageWeaponControl : MonoBehaviour
{
    List<GoodWeaponItem> AllWeaponObjList = new List<GoodWeaponItem>();

    public GameObject chooseWeapon;
    //显示计数器
    public Text count;
    public Text count2;

    /// <summary>
    /// Per-type counters that ResumeData zeroes.
    /// </summary>
    int[] WeaponTypeNumber = new int[5];

    /// <summary>
    /// 玩家武器列表
    /// </summary>
    List<PlayerWeaponModel> playerWeaponCurrentPropertyMap;

    public Dictionary<long, GoodWeaponItem> AllWeaponDic = new Dictionary<long, GoodWeaponItem>();

    /// <summary>
    /// Maps each weapon type to indices into playerWeaponCurrentPropertyMap. None holds every
    /// index, and each other type holds only the indices of its own weapons.
    /// </summary>
    Dictionary<WeaponTypeEnum, List<int>> ShowWeaponIndexDic = new Dictionary<WeaponTypeEnum, List<int>>();

    int currentType = 0;
    public List<GameObject> WeaponButtonList;

    /// <summary>
    /// Set once InitData finishes, so UpdateData runs InitData only on its first call or when the
    /// weapon list is null.
    /// </summary>
    bool isResumeData;
    public GroupParent groupParent;
    private WeaponTypeEnum showWeaponType;
    public WeaponTypeEnum ShowWeaponType
    {
        get { return showWeaponType; }
        set { showWeaponType = value; }
    }

    public GameObject StoragePage;
    public GameObject[] PagingInstance = new GameObject[3];
    public GridLayoutGroup Grid;
    public RectTransform ParentList;
    public GameObject PagingParent;

    public List<UICreateChildren> UICreateWeaponList;

    /// <summary>
    /// Maps a page object index (0 to 2) to its six cells, in slot order.
    /// </summary>
    public Dictionary<int, List<GoodWeaponItem>> PagingWeaponDic = new Dictionary<int, List<GoodWeaponItem>>();

    /// <summary>
    /// Cells per page. A page is two pagingWidth wide, so page n starts at n * 1346.
    /// </summary>
    private int PagingWeaponNumber = 6;
    private float pagingWidth = 673f;

    /// <summary>
    /// RefreshPagingIndex is the page object about to be filled, and CurrentPagingIndex is the one
    /// holding the visible page. Both stay within 0..2.
    /// </summary>
    int RefreshPagingIndex = 0;
    int CurrentPagingIndex = 0;
    RefreshPagingType refreshType;
    int currentPaging = 0;
    int lastPaging = 0;
    int MaxPaging;
    float extraWidth = 0f;

    private void InitDic()
    {
        // Each of the three page objects gets six cells from its own creator. The pages are named
        // by index.
        for (int i = 0; i < PagingInstance.Length; i++)
        {
            List<GoodWeaponItem> pagingList = new List<GoodWeaponItem>();
            PagingInstance[i].name = i.ToString();
            for (int j = 0; j < PagingWeaponNumber; j++)
            {
                Transform weapon = UICreateWeaponList[i].CreateOneItem().transform;
                pagingList.Add(weapon.GetComponent<GoodWeaponItem>());
            }
            PagingWeaponDic.Add(i, pagingList);
        }

        // Every type key up to Max is created here, which SortWeaponByType relies on when it
        // clears by cast index.
        for (int i = 0; i < (int)WeaponTypeEnum.Max; i++)
        {
            ShowWeaponIndexDic[(WeaponTypeEnum)i] = new List<int>();
        }
    }

    private void Update()
    {
        if (StoragePage.gameObject.activeSelf)
        {        
            // Runs every frame while the storage page is shown, because scrolling changes the
            // visible page with no callback.
            CheckCurrentPaging();    
        }
    }

    void CheckCurrentPaging()
    {
        // The page number is the scroll offset divided by the page width, rounded. For example, x
        // = -2000 gives 2000 / 1346 ≈ 1.49, which rounds to page 1.
        currentPaging = (int)System.Math.Round((-ParentList.anchoredPosition.x / (pagingWidth * 2f)), 0);
        if (lastPaging != currentPaging && currentPaging >= 0)
        {
            // lastPaging is updated only after UpdatePaging, because GetRefreshListIndex compares
            // the new page with the old one to find the scroll direction.
            UpdatePaging();
            lastPaging = currentPaging;
        }
    }

    void GetRefreshListIndex()
    {
        if (currentPaging >= 0 && currentPaging < MaxPaging)
        {
            // Moving right advances the current page object by one, and the page object to refill
            // becomes the one after it. Moving left does the same in reverse.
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
    /// Wraps an index into 0..2 for inputs from -3 to 5. For example, 3 becomes 0 and -1 becomes 2.
    /// </summary>
    int ClampIndex(int index)
    {
        if (index > 2)
        {
            index = index - 3;
        }
        else if (index < 0)
        {
            index = index + 3;
        }
        return index;
    }

    void UpdatePaging()
    {
        // Page count is rounded up. For example, 13 weapons with 6 per page gives 3 pages.
        MaxPaging = (int)Math.Ceiling(ShowWeaponIndexDic[showWeaponType].Count / (float)PagingWeaponNumber);
        GetRefreshListIndex();
        // Page 0 and pages past the end trigger no refill. Otherwise the neighbour page on the
        // side being scrolled toward is filled.
        if (currentPaging > 0 && currentPaging < MaxPaging)
        {
            if (refreshType == RefreshPagingType.Left)
            {
                PagingInstance[RefreshPagingIndex].transform.SetParent(PagingParent.transform);
                UpdatePagingInfo(currentPaging - 1);
            }
            else if (refreshType == RefreshPagingType.Right)
            {
                PagingInstance[RefreshPagingIndex].transform.SetParent(PagingParent.transform);
                UpdatePagingInfo(currentPaging + 1);
            }
        }
    }

    
    void UpdatePagingInfo(int index)
    {
        // First list position on this page, and the page's x centre. For example, index 2 starts
        // at item 12 and is placed at 5 * 673 = 3365.
        int count = index * PagingWeaponNumber;
        float offsetX = (index * 2 + 1) * pagingWidth;
        // For a page outside the range, all six cells of the target page object are hidden and the
        // object is left where it is.
        if (index >= MaxPaging || index < 0)
        {
            for (int i = count , j = 0; i < count + PagingWeaponNumber; i++, j++)
            {
                PagingWeaponDic[RefreshPagingIndex][j].gameObject.SetActive(false);
            }
            return;
        }

        PagingInstance[RefreshPagingIndex].transform.localPosition = new Vector3(offsetX, PagingInstance[RefreshPagingIndex].transform.localPosition.y);

        for (int i = count,j = 0; i < count + PagingWeaponNumber; i++,j++)
        {
            // Slots past the end of the filtered list are hidden, so a final page with fewer than
            // six weapons shows only its filled slots.
            if (i >= ShowWeaponIndexDic[showWeaponType].Count)
            {
                PagingWeaponDic[RefreshPagingIndex][j].gameObject.SetActive(false);
            }
            else
            {
                if (PagingWeaponDic[RefreshPagingIndex][j].gameObject.activeSelf == false)
                {
                    PagingWeaponDic[RefreshPagingIndex][j].gameObject.SetActive(true);
                }
                // Slot i is a position in the type's index list, which is mapped back to the
                // weapon list to get the id.
                PagingWeaponDic[RefreshPagingIndex][j].UpdateData(GetShowWeaponDicInfo(showWeaponType, i).PlayerWeaponId);
            }    
        }
    }
    
    void SortWeaponByType()
    {
        // Every index list is cleared first so that repeated calls do not duplicate entries.
        for (int i = 0; i < ShowWeaponIndexDic.Count; i++)
        {
            ShowWeaponIndexDic[(WeaponTypeEnum)i].Clear();
        }
        for (int i = 0; i < playerWeaponCurrentPropertyMap.Count; i++)
        {
            ShowWeaponIndexDic[WeaponTypeEnum.None].Add(i);
            // A weapon goes into the first type from 1 upward whose value equals its WeaponType. A
            // type outside that range appears only under None.
            for (int j = 1; j < (int)WeaponTypeEnum.Max; j++)
            {
                if ((int)playerWeaponCurrentPropertyMap[i].WeaonBaseInfo.WeaponType == j)
                {
                    ShowWeaponIndexDic[(WeaponTypeEnum)j].Add(i);
                    break;
                }
            }
        }
    }
    public void InitData()
    {
        playerWeaponCurrentPropertyMap = PlayerWeaponBll.GetPlayerAllWeapon();
        // The pool is built only once. If there are no page objects, nothing can be shown and
        // setup stops.
        if (PagingWeaponDic.Count == 0)
        {
            InitDic();
        }
        if (PagingWeaponDic.Count == 0)
        {
            return;
        }
        if (AllPageManager.Instance.lastPageName == "MainUI_Page")
        {
            showWeaponType = WeaponTypeEnum.None;
        }
        //删除已经过期的武器
        playerWeaponCurrentPropertyMap = SortWeapon();
        playerWeaponCurrentPropertyMap = DeleteOverTimeWeapon(playerWeaponCurrentPropertyMap);
        SortWeaponByType();
        MaxPaging = (int)Math.Ceiling(ShowWeaponIndexDic[showWeaponType].Count / (float)PagingWeaponNumber);
        // Content width is ceil(count / 2) columns, three columns per page, two pagingWidth per
        // page. For example, 13 weapons gives 7 / 3 * 1346 ≈ 3140.7.
        ParentList.sizeDelta = new Vector2((float)Math.Ceiling(ShowWeaponIndexDic[showWeaponType].Count * 0.5f) / 3 * pagingWidth * 2, ParentList.sizeDelta.y);
        isResumeData = true;
    }

    public void UpdateData()
    {
        if (!isResumeData)
        {
            InitData();
        }

        // Only the Weapon, WeaponUpgrade and WeaponAdvance modes replace the sorted,
        // expiry-filtered list. Every other mode keeps the current list.
        switch (UICommonPageData.Instance.OnfocusStorageChoose_Type)
        {
            case UICommonPageData.StorageChooseType.None:
                break;
            case UICommonPageData.StorageChooseType.Mercenary:
                break;
            case UICommonPageData.StorageChooseType.Weapon:
                playerWeaponCurrentPropertyMap = GetChooseWeaponList();
                break;
            case UICommonPageData.StorageChooseType.MercenaryUpgrade:
                break;
            case UICommonPageData.StorageChooseType.MercenaryAdvance:
                break;
            case UICommonPageData.StorageChooseType.WeaponUpgrade:
                playerWeaponCurrentPropertyMap = PlayerWeaponBll.GetWeaponLevelUpgradeMatWeaponList(UICommonPageData.Instance.OnfocusWeapon_Id);
                break;
            case UICommonPageData.StorageChooseType.WeaponAdvance:
                playerWeaponCurrentPropertyMap = PlayerWeaponBll.GetWeaponColorLevelUpgradeMatWeaponList(UICommonPageData.Instance.OnfocusWeapon_Id);
                break;
            case UICommonPageData.StorageChooseType.WeaponSetting:
                break;
            default:
                break;
        }
        if (UICommonPageData.Instance.Current_EquipMode == UICommonPageData.EquipMode.Merecenary)
        {
            groupParent.InitDataSpecial((int)showWeaponType);
        }
        else
        {
            groupParent.InitData((int)showWeaponType);
        }
      
        if (playerWeaponCurrentPropertyMap == null)
        {
            InitData();
        }
        if (count)
        {
            count.text = string.Format("全部 ({0}/300)", playerWeaponCurrentPropertyMap.Count);
            count2.text = string.Format("全部 ({0}/300)", playerWeaponCurrentPropertyMap.Count);
        }
        // The scroll state is reset before the index is rebuilt, because the list, the type or
        // both may have changed.
        ResumePagingData();
        SortWeaponByType();
        MaxPaging = (int)Math.Ceiling(ShowWeaponIndexDic[showWeaponType].Count / (float)PagingWeaponNumber);
        RefreshPagingIndex = 0;
        // Page objects 0 to 2 are loaded with pages 0 to 2. Any that lie past the last page are
        // hidden.
        UpdatePagingInfo(0);
        RefreshPagingIndex = 1;
        UpdatePagingInfo(1);
        RefreshPagingIndex = 2;
        UpdatePagingInfo(2);
        ParentList.sizeDelta = new Vector2((float)Math.Ceiling(ShowWeaponIndexDic[showWeaponType].Count * 0.5f) / 3 * pagingWidth * 2, ParentList.sizeDelta.y);
        // Scrolls back to the start to match the reset page state.
        ParentList.localPosition = new Vector3(0,ParentList.localPosition.y);
    }

    public List<PlayerWeaponModel> SortWeapon()
    {
        List<PlayerWeaponModel> sortList = PlayerWeaponBll.GetPlayerAllWeapon();
        // Sorts by CompareQuality, best first. The leader's primary and secondary weapons are then
        // pinned to positions 0 and 1, and employees' weapons follow from position 2 in their
        // sorted order.
        sortList.Sort(CompareQuality);
        PlayerWeaponModel LeaderPrimaryWeapon = sortList.Find(p => (p.UserType == RoleTypeEnum.Leader && p.OnhandType == WeaponOnHandTypeEnum.Primary));
        if (LeaderPrimaryWeapon != null)
        {
            PlayerWeaponModel weapon = LeaderPrimaryWeapon;
            sortList.Remove(LeaderPrimaryWeapon);
            sortList.Insert(0, weapon);
        }
        PlayerWeaponModel LeaderSecondaryWeapon = sortList.Find(p => (p.UserType == RoleTypeEnum.Leader && p.OnhandType == WeaponOnHandTypeEnum.Secondary));
        if (LeaderSecondaryWeapon != null)
        {
            PlayerWeaponModel weapon = LeaderSecondaryWeapon;
            sortList.Remove(LeaderSecondaryWeapon);
            sortList.Insert(1, weapon);
        }
        List<PlayerWeaponModel> EmployeeWeaponList = sortList.FindAll(p => p.UserType == RoleTypeEnum.Employee);
        for (int i = 0; i < EmployeeWeaponList.Count; i++)
        {
            PlayerWeaponModel p = EmployeeWeaponList[i];
            sortList.Remove(EmployeeWeaponList[i]);
            // Math.Min keeps the insert index within the list length after the removal.
            sortList.Insert(Math.Min(i + 2, sortList.Count), p);
        }
        return sortList;
    }

    public List<PlayerWeaponModel> GetChooseWeaponList()
    {
        List<PlayerWeaponModel> weaponNotEquipedList = PlayerWeaponBll.GetPlayerAllWeapon();
        // Starts with every weapon not used by an employee, then removes the two weapons in hand
        // from the relevant bag. The bag id comes from the page data when arriving from BagPage,
        // and from PlayerBagBll otherwise.
        List<PlayerWeaponModel> playerEmployeeWeaponList = weaponNotEquipedList.FindAll(p => p.UserType != RoleTypeEnum.Employee);
        Dictionary<WeaponOnHandTypeEnum,PlayerWeaponModel> playerOnHandWeapon;
        if (AllPageManager.Instance.lastPageName == "BagPage")
        {
           playerOnHandWeapon = Singleton<PlayerBagBll>.Instance.GetWeaponList(UICommonPageData.Instance.CurrentBagId);
        }
        else
        {
            playerOnHandWeapon = Singleton<PlayerBagBll>.Instance.GetWeaponList(Singleton<PlayerBagBll>.Instance.CurrentBagId);
        }
        if (playerOnHandWeapon.ContainsKey(WeaponOnHandTypeEnum.Primary) && playerOnHandWeapon[WeaponOnHandTypeEnum.Primary] != null)
        {
            playerEmployeeWeaponList.Remove(playerOnHandWeapon[WeaponOnHandTypeEnum.Primary]);
        }
        if (playerOnHandWeapon.ContainsKey(WeaponOnHandTypeEnum.Secondary) && playerOnHandWeapon[WeaponOnHandTypeEnum.Secondary] != null)
        {
            playerEmployeeWeaponList.Remove(playerOnHandWeapon[WeaponOnHandTypeEnum.Secondary]);
        }
        return playerEmployeeWeaponList;
    }

    void CreateOneWeaponItem()
    {
    }

    void ResumeData()
    {
        for (int i = 0; i < WeaponTypeNumber.Length; i++)
        {
            WeaponTypeNumber[i] = 0;
        }
        AllWeaponDic.Clear();
    }

    void ResumePagingData()
    {
        RefreshPagingIndex = 0;
        CurrentPagingIndex = 0;
        currentPaging = 0;
        lastPaging = 0;
    }

    /// <summary>
    /// 如果武器有使用时限，且时限已经过期销毁该武器
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    List<PlayerWeaponModel> DeleteOverTimeWeapon(List<PlayerWeaponModel> list)
    {
        // Removes expired weapons from the given list in place and returns that same list. Weapons
        // with no UseOverTime are kept.
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].UseOverTime != null)
            {
                if (UICommonUtils.IsTimeout((DateTime)list[i].UseOverTime))
                {
                    list.RemoveAt(i);
                    // Steps back so that the element shifted into position i is checked next.
                    i--;
                }
            }
        }
        return list;
    }

    /// <summary>
    /// 切换小页
    /// </summary>
    public void OnValueChange_SmallPage(int type)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        // When a mercenary is choosing a weapon and the chooseWeapon panel is active, switching to
        // a different type only shows an error tip. Outside that mode, the tab changes.
        if (UICommonPageData.Instance.Current_EquipMode == UICommonPageData.EquipMode.Merecenary &&
            UICommonPageData.Instance.OnfocusStorageChoose_Type == UICommonPageData.StorageChooseType.Weapon)
        {
            if (currentType != type && chooseWeapon.activeSelf)
            {
                CommonToolPageManager.Instance.Current_Tips = "不能使用与佣兵类型不符的武器";
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            }
        }
        else
        {
            ChangeToggle(type);
        }
    }

    public void ChangeToggle(int type)
    {
        // Selecting the current type again does nothing, which avoids a full rebuild.
        if (currentType == type)
        {
            return;
        }
        this.currentType = type;
        groupParent.ChangeFocus(type);
        showWeaponType = (WeaponTypeEnum)type;
        UpdateData();
    }
    public void SetChangeOnFocus(long weaponid)
    {
        if (AllWeaponDic.ContainsKey(weaponid))
        {
            AllWeaponDic[weaponid].SetChangeOnFocus();
        }
    }

    PlayerWeaponModel GetShowWeaponDicInfo(WeaponTypeEnum type ,int id)
    {
        // Converts a position in the type's index list into the weapon at that index of the full
        // list.
        return playerWeaponCurrentPropertyMap[ShowWeaponIndexDic[type][id]];
    }

    /// <summary>
    /// Orders higher star level first, then higher quality, then higher attack (compared as int),
    /// then higher level. It returns -1 when a ranks higher. For example, star 5 against star 4
    /// returns -1, so the star 5 weapon sorts earlier.
    /// </summary>
    public int CompareQuality(PlayerWeaponModel a, PlayerWeaponModel b)
    {
        if (a.WeaonBaseInfo.StarLevel > b.WeaonBaseInfo.StarLevel)
        {
            return -1;
        }
        else if (a.WeaonBaseInfo.StarLevel == b.WeaonBaseInfo.StarLevel)
        {
            if ((int)a.Quality > (int)b.Quality)
            {
                return -1;
            }
            else if (a.Quality == b.Quality)
            {
                if ((int)a.WeaponAttack > (int)b.WeaponAttack)
                {
                    return -1;
                }
                else if ((int)a.WeaponAttack == (int)b.WeaponAttack)
                {
                    if (a.Level > b.Level)
                    {
                        return -1;
                    }
                    else if (a.Level == b.Level)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                return 1;
            }
        }
        else
        {
            return 1;
        }
    }

    public void SetToggleIsOn(int i)
    {
        // An index past the list leaves every button as it is. Otherwise only button i stays
        // active.
        if(i >= WeaponButtonList.Count)
        {
            return;
        }

        for(int p = 0; p < WeaponButtonList.Count; p++)
        {
            WeaponButtonList[p].SetActive(false);
        }

        WeaponButtonList[i].SetActive(true);
    }

    public List<PlayerWeaponModel> RemoveSelectWeapons(List<PlayerWeaponModel> pList)
    {
        for(int i = 0; i < UICommonPageData.Instance.TempChooseGoodList.Count; i++)
        {
            // For each chosen good, removes the first weapon whose WeaponId equals its Goodid. The
            // passed list is changed and returned.
            pList.Remove(pList.Find((PlayerWeaponModel RemoveItem) => { return RemoveItem.WeaponId == UICommonPageData.Instance.TempChooseGoodList[i].Goodid;}));
        }
        return pList;
    }
    public enum RefreshPagingType
    {
        None,
        Left,
        Right
    }

}
