/*
 * Weapon selection sub-page of the storage chooser for weapon advancement. While active, it marks
 * the weapons already in UICommonPageData.ChooseGoodList on the weapon cards of
 * StoragePageWeaponControl, and it hides its tab objects. It gathers the ids of weapons chosen in
 * the temporary selection event. On deactivation it shows the tabs again and clears every card's
 * mark. The choose-over button commits the selection and goes back.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;

/// <summary>
///  选择页面——武器强化
/// </summary>
public class StorageChooseWeaponAdvancePageControl : BasicPageControl
{
    [SerializeField, Header("无背景选中页签")]
    public GameObject[] DeactiveObjs;

    /// <summary>
    /// Child panel found in Start; InitData checks it for null, but ResumeData calls it directly.
    /// </summary>
    private WeaponAdvanceInfoItem weaponAdvanceInfoItem;       //武器强化信息
    /// <summary>
    /// Gates the selection event handler so that only the visible sub-page reacts; it is set after
    /// InitData.
    /// </summary>
    private bool isPageActive = false;                          // 是否已经初始化

    //  用户当前剩余的武器ID列表
    private List<long> usePlayerWeaponIdList = new List<long>();
    /// <summary>
    /// Holds whatever AllWeaponDic returns on the named "StoragePageWeaponControl" object, and is
    /// fetched again on each activation.
    /// </summary>
    public Dictionary<long, GoodWeaponItem> WeaponDic = new Dictionary<long, GoodWeaponItem>();

    /// <summary>
    /// Subscribes on enable and unsubscribes on disable, so the static event never calls a disabled
    /// page.
    /// </summary>
    void OnEnable()
    {
        UICommonPageData.CurrentChoose_TempGoodListAction += OnCurrentChoose_TempGoodListAction;
    }

    void OnDisable()
    {
        UICommonPageData.CurrentChoose_TempGoodListAction -= OnCurrentChoose_TempGoodListAction;
    }

    // Use this for initialization
    void Start()
    {
        weaponAdvanceInfoItem = GetComponentInChildren<WeaponAdvanceInfoItem>();
        // GameObject.Find looks the control up by name, so renaming that scene object breaks this
        // lookup.
        WeaponDic = GameObject.Find("StoragePageWeaponControl").GetComponent<StoragePageWeaponControl>().AllWeaponDic;

        isPageActive = false;
    }

    //  页面激活
    public override void SetPageActive()
    {
        InitData();
        isPageActive = true;
        base.SetPageActive();
    }

    //  页面失活
    public override void SetPageDeactive()
    {
        isPageActive = false;
        ResumeData();
        base.SetPageDeactive();
    }

    //  初始化数据
    private void InitData()
    {
        for (int i = 0; i < DeactiveObjs.Length; i++)
        {
            if (DeactiveObjs[i])
            {
                DeactiveObjs[i].SetActive(false);
            }
        }

        if (weaponAdvanceInfoItem)
        {
            weaponAdvanceInfoItem.InitData();
        }
        WeaponDic = GameObject.Find("StoragePageWeaponControl").GetComponent<StoragePageWeaponControl>().AllWeaponDic;
        // Clears every card's mark first, so that only the weapons in ChooseGoodList remain marked
        // below.
        foreach (KeyValuePair<long, GoodWeaponItem> goodWeaponItem in WeaponDic)
        {
            goodWeaponItem.Value.UpdateOnFocusData(false);
        }

        foreach (UICommonPageData.ChooseGood goodKV in UICommonPageData.Instance.ChooseGoodList)
        {
            if (goodKV.Type == UICommonPageData.ChooseGoodType.Weapon)
            {
                // Skips chosen ids that have no card in the dictionary.
                if (WeaponDic.ContainsKey(goodKV.Goodid))
                {
                    WeaponDic[goodKV.Goodid].UpdateOnFocusData(true);
                }
            }
        }
    }

    //  恢复数据
    private void ResumeData()
    {
        for (int i = 0; i < DeactiveObjs.Length; i++)
        {
            if (DeactiveObjs[i])
            {
                DeactiveObjs[i].SetActive(true);
            }
        }

        weaponAdvanceInfoItem.ResumeData();
        foreach (KeyValuePair<long, GoodWeaponItem> goodWeaponItem in WeaponDic)
        {
            goodWeaponItem.Value.UpdateOnFocusData(false);
        }
    }

    //  选择完成
    public void OnClick_ChooseOver()
    {
        // Commits the temporary selection to the shared list before returning to the previous
        // page.
        UICommonPageData.Instance.UpdateChooseGoodList();

        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    /// <summary>
    /// Rebuilds the chosen weapon id list from scratch on each event, keeping only entries of type
    /// Weapon.
    /// </summary>
    public void OnCurrentChoose_TempGoodListAction(List<UICommonPageData.ChooseGood> goodlist)
    {
        if (!isPageActive)
        {
            return;
        }

        usePlayerWeaponIdList.Clear();
        for (int i = 0; i < goodlist.Count; i++)
        {
            if (goodlist[i].Type == UICommonPageData.ChooseGoodType.Weapon)
            {
                usePlayerWeaponIdList.Add(goodlist[i].Goodid);
            }
        }
    }
}
