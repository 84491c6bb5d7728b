/*
 * Consumable selection sub-page for levelling up a mercenary with experience cards. The mercenary
 * is set through the static setMercenaryId, and each change in the temporary selection recomputes
 * a preview. The preview covers the number of card types chosen, their total experience, the level
 * that experience reaches and the gold that costs. Activation switches the material control to
 * consumable small page 3; deactivation switches it back to 0 and clears the card marks.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  选择页面——佣兵升级
/// </summary>
public class StorageChooseMercenaryUpgradePageControl : BasicPageControl
{
    [SerializeField, Header("无背景选中页签")]
    public GameObject DeactiveObj;

    /// <summary>
    /// Inspector-assigned card items; ResumeData clears each one's mark and count.
    /// </summary>
    [SerializeField]
    public List<GoodConsumableItem> GoodConsumableItemList = new List<GoodConsumableItem>();      //装备点击列表

    private MercenaryUpgradeInfoItem mercenaryUpgradeInfoItem;       //佣兵升级信息
    private bool isPageActive = false;
    

    /// <summary>
    /// Maps card id to the quantity chosen, and is rebuilt on every update.
    /// </summary>
    private Dictionary<int, int> useEmployeeExpCardDic = new Dictionary<int, int>();
    private StoragePageMaterialControl storagePageMaterialControl;

    /// <summary>
    /// Static, so every instance shares the mercenary set by setMercenaryId; 0 means none is set.
    /// </summary>
    private static long Id = 0;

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
        mercenaryUpgradeInfoItem = GetComponentInChildren<MercenaryUpgradeInfoItem>();
        storagePageMaterialControl = GameObject.Find("StoragePageMaterialControl").GetComponent<StoragePageMaterialControl>();
    }

    //  页面激活
    public override void SetPageActive()
    {
        // Unlike the sibling pages, the flag is set before InitData.
        isPageActive = true;


        InitData();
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
        if (DeactiveObj)
        {
            DeactiveObj.SetActive(false);
        }

        mercenaryUpgradeInfoItem.InitData();
        // Computes the preview from the committed list right away, so the panel is filled before
        // any selection event arrives.
        UpdateUpgradeInfo(UICommonPageData.Instance.ChooseGoodList);
        foreach (UICommonPageData.ChooseGood goodKV in UICommonPageData.Instance.ChooseGoodList)
        {
            if (goodKV.Type == UICommonPageData.ChooseGoodType.Consumption)
            {
                continue;
            }
        }

        // Asks the material control to show consumable small page 3 while this page is open.
        storagePageMaterialControl.OnConsumableTypeChangeSmallPage(3);

    }

    //  恢复数据
    private void ResumeData()
    {
        if (DeactiveObj)
        {
            DeactiveObj.SetActive(true);
        }

        mercenaryUpgradeInfoItem.ResumeData();
        foreach (GoodConsumableItem goodConsumableItem in GoodConsumableItemList)
        {
            goodConsumableItem.UpdateOnFocusData(false, 0);
        }

        storagePageMaterialControl.OnConsumableTypeChangeSmallPage(0);

    }

    public void OnCurrentChoose_TempGoodListAction(List<UICommonPageData.ChooseGood> goodlist)
    {
        if (!isPageActive)
        {
            return;
        }

        UpdateUpgradeInfo(goodlist);
    }

    //设置当前要升级的佣兵信息
	public static void setMercenaryId(long EmployeeId){
		Id = EmployeeId;
	}

    /// <summary>
    /// Rebuilds the card dictionary, then stops before any calculation if no mercenary is set.
    /// Otherwise it chains PlayerEmployeeBll calls: total card experience, the level that
    /// experience reaches, then the gold for that level. The results go to the info panel.
    /// </summary>
    private void UpdateUpgradeInfo(List<UICommonPageData.ChooseGood> goodlist)
    {
        useEmployeeExpCardDic.Clear();
        for (int i = 0; i < goodlist.Count; i++)
        {
            if (goodlist[i].Type == UICommonPageData.ChooseGoodType.Consumption)
            {
                // Dictionary.Add throws if the same card id appears twice in the list.
                useEmployeeExpCardDic.Add((int)goodlist[i].Goodid, goodlist[i].Number);
            }
        }
		if (Id == 0) {
			return;
		}
		PlayerEmployeeModel PlayerEmployeeInfoModel = PlayerEmployeeBll.GetPlayerEmployeeInfo (Id);
        // Counts distinct card ids, not cards: 3 of card A and 2 of card B give 2.
        int mercenaryCount = useEmployeeExpCardDic.Count;

		int CardTotalExpVal = PlayerEmployeeBll.GetExpCardTotalsExpVal(useEmployeeExpCardDic).ResultData;

		int mercenaryUpgradeLevel = PlayerEmployeeBll.GetEmployeeCanUpgradeLevel(PlayerEmployeeInfoModel, CardTotalExpVal);

		int cosumeGold = PlayerEmployeeBll.GetEmployeeUpgradeLevelReourceCost(Id, mercenaryUpgradeLevel);
		if (mercenaryUpgradeInfoItem) {
			mercenaryUpgradeInfoItem.UpdateUpgraeData (mercenaryCount, cosumeGold, CardTotalExpVal);
		}
			
    }

    //  选择完成
    public void OnClick_ChooseOver()
    {
        // Navigates back first, then commits the temporary selection to ChooseGoodList.
        AllPageManager.Instance.ChangePageWhitReturnButton();

        UICommonPageData.Instance.UpdateChooseGoodList();
    }
}
