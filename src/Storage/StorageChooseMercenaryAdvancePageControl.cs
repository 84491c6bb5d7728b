/*
 * Mercenary selection sub-page used for mercenary advancement. Activation hides its tab object,
 * resets the info panel and marks the mercenaries already in ChooseGoodList on the cards of
 * StoragePageMercenaryControl. It also registers the "佣兵选择" page with AllPageManager. While
 * active, each temporary selection event recounts the chosen mercenaries and pushes that count,
 * with a gold cost of 0, to the info panel. Deactivation restores the tab object and clears all
 * marks.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  选择页面——佣兵进阶
/// </summary>
public class StorageChooseMercenaryAdvancePageControl : BasicPageControl
{
    [SerializeField, Header("无背景选中页签")]
    public GameObject DeactiveObj;

    private MercenaryAdvanceInfoItem mercenaryAdvanceInfoItem;       //佣兵进阶信息
    /// <summary>
    /// The event handler ignores the event until this is set, and it is set only after InitData has
    /// run.
    /// </summary>
    private bool isPageActive = false;

	//当前临时佣兵列表
	private List<long> usePlayerEmployeeIdList = new List<long>();

    /// <summary>
    /// Empty until the first activation, so a ResumeData call before that loops over nothing.
    /// </summary>
    private Dictionary<long, GoodPlayerItem> MercenaryDic = new Dictionary<long, GoodPlayerItem>();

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
        mercenaryAdvanceInfoItem = GetComponentInChildren<MercenaryAdvanceInfoItem>();
    }

    //  界面激活
    public override void SetPageActive()
    {
        InitData();
        isPageActive = true;

        // Registers the named page with the page manager on each activation, before the base
        // activation runs.
        AllPageManager.Instance.OpenNewPage("佣兵选择");
        base.SetPageActive();
    }

    //  界面失活
    public override void SetPageDeactive()
    {
        isPageActive = false;
        ResumeData();
        base.SetPageDeactive();
    }

    //  初始化数据
    private void InitData()
    {
        if (DeactiveObj)
        {
            DeactiveObj.SetActive(false);
        }

        if (mercenaryAdvanceInfoItem)
        {
            mercenaryAdvanceInfoItem.InitData();
        }

        MercenaryDic = GameObject.Find("StoragePageMercenaryControl").GetComponent<StoragePageMercenaryControl>().AllMercenaryDic;
        // Resets every card to unmarked before marking the chosen mercenaries, so no mark is left
        // from an earlier selection.
        foreach (KeyValuePair<long, GoodPlayerItem> goodMercenaryItem in MercenaryDic)
        {
            goodMercenaryItem.Value.UpdateOnFocusData(false);
        }

        foreach (UICommonPageData.ChooseGood goodKV in UICommonPageData.Instance.ChooseGoodList)
        {
            if (goodKV.Type == UICommonPageData.ChooseGoodType.Mercenary)
            {
                if (MercenaryDic.ContainsKey(goodKV.Goodid))
                {
                    MercenaryDic[goodKV.Goodid].UpdateOnFocusData(true);
                }
            }
        }
    }

    //  恢复数据
    private void ResumeData()
    {
        if (DeactiveObj)
        {
            DeactiveObj.SetActive(true);
        }

        if (mercenaryAdvanceInfoItem)
        {
            mercenaryAdvanceInfoItem.ResumeData();
        }

        foreach (KeyValuePair<long, GoodPlayerItem> goodMercenaryItem in MercenaryDic)
        {
            goodMercenaryItem.Value.UpdateOnFocusData(false);
        }
    }

    //  选择完成
    public void OnClick_ChooseOver()
    {
        // Only navigates back: this method does not call UpdateChooseGoodList.
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    public void OnCurrentChoose_TempGoodListAction(List<UICommonPageData.ChooseGood> goodlist)
    {
        if (!isPageActive)
        {
            return;
        }

        // Cleared on each event, so the count below reflects only the latest list. Three Mercenary
        // entries among five goods gives mercenaryCount 3.
        usePlayerEmployeeIdList.Clear();
        for (int i = 0; i < goodlist.Count; i++)
        {
            if (goodlist[i].Type == UICommonPageData.ChooseGoodType.Mercenary)
            {
                usePlayerEmployeeIdList.Add(goodlist[i].Goodid);
            }
        }
        
        int mercenaryCount = usePlayerEmployeeIdList.Count;

        // No cost is calculated here; the panel is always told 0 gold.
        int cosumeGold = 0;

        if (mercenaryAdvanceInfoItem)
        {
            mercenaryAdvanceInfoItem.UpdateUpgraeData(mercenaryCount, cosumeGold);
        }
    }

}
