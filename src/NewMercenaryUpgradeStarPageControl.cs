/*
 * Runs the mercenary star-upgrade panel. OnLoad takes the parent MercenaryNewUpgradePageControl
 * and its current and next-level info items, so it must run before InitData. InitData reads the
 * focused employee id from UICommonPageData, fills the grade labels and previews, then builds the
 * list of mercenaries to consume and checks whether there are enough.
 * OnClick_UpgradeMercenaryStarConfirm relies on the id, list and flag that InitData set; it sends
 * the upgrade, records analytics and opens the success page, or shows the error. It then refreshes
 * the parent page.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using MelvaLio.Base.Utils;

/// <summary>
/// 佣兵升阶界面
/// </summary>
public class NewMercenaryUpgradeStarPageControl : MonoBehaviour
{

    /// <summary>
    /// Set by InitData and reused by the confirm click, so the confirm acts on the employee that
    /// was last loaded.
    /// </summary>
    private long currentEmployeeID;
    public Text Text_MercenaryNum;
    bool isPageActive;
    /// <summary>
    /// 当前等级
    /// </summary>
    public Text NowGradeNum;
    /// <summary>
    /// 最高等级
    /// </summary>
    public Text MaxGradeNum;

    //角色卡牌
    public List<Transform> goodCard;

    //当前角色佣兵卡牌
    bool IsEnoughEmployee;
    private UpgradeObjectsControl upgradeObjectsControl;
    MercenaryDepthInfoItem currentMercenaryInfo;
    MercenaryDepthInfoItem mercenaryNextLevelInfo;
    MercenaryNewUpgradePageControl mercenaryNewUpgradePageControl;
    private MercenaryAdvanceInfoItem mercenaryAdvanceInfoItem;

    //升阶消耗
    List<long> useMercenaryIdList = new List<long>();
    int moneyCost;

    // Use this for initialization
    public void OnLoad()
    {

        // The component must sit directly under an object that carries
        // MercenaryNewUpgradePageControl; otherwise GetComponent returns null and the next line
        // throws.
        mercenaryNewUpgradePageControl = transform.parent.GetComponent<MercenaryNewUpgradePageControl>();
        mercenaryNextLevelInfo = mercenaryNewUpgradePageControl.nextMercenaryInfo;
        currentMercenaryInfo = mercenaryNewUpgradePageControl.currentMercenaryInfo;
    }
    void Start()
    {
        
        
    }

    /// <summary>
    ///系统根据选择消耗品和释放当前
    /// </summary>
    public void InitData()
    {

        
        // The employee comes from shared page state, not from a parameter, so
        // CurrentCompare_EmployeeId has to be set before this panel is initialised.
        currentEmployeeID = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        PlayerEmployeeModel employee = PlayerEmployeeBll.GetPlayerEmployeeInfo(currentEmployeeID);
        EmployeeLevelMapStarModel upstarCost = PlayerEmployeeBll.GetEmployeeUpgradeStarLevelCost(employee);

        // Uses Unity's null test on the object, so the grade labels are filled only when the
        // current info item exists; each label is also checked on its own.
        if (currentMercenaryInfo) {
            currentMercenaryInfo.UpdateData(currentEmployeeID);

            if (NowGradeNum) {
                NowGradeNum.text = ((int)employee.CurrentStarLevel).ToString();
            }
            if (MaxGradeNum) {
                MaxGradeNum.text = ((int)employee.EmployeeBaseProp.StarLevelLimit).ToString();
            }
        }

        // Stores the level one above the current level and the current level in shared state, for
        // example AddLevel 6 and CurrLevel 5 for a level-5 employee.
        UICommonPageData.Instance.AddLevel = employee.CurrentLevel + 1;
        UICommonPageData.Instance.CurrLevel = employee.CurrentLevel;
        mercenaryNextLevelInfo.UpdataToUpStar(employee);


        // Each pass recomputes the same id list, count label and flag, and only the card init
        // differs per card. Clearing first keeps the list from filling with repeats. If goodCard
        // is empty, none of this runs, so the list, the label and IsEnoughEmployee keep their
        // earlier values.
        for (int i = 0; i < goodCard.Count; i++) {
            useMercenaryIdList.Clear();

            int needEmployeeNum = upstarCost.EmpCount;

            // At least one mercenary is always required: EmpCount 0 gives 1 and EmpCount 3 gives
            // 3.
            int maxnum = Mathf.Max(1, upstarCost.EmpCount);
            List<PlayerEmployeeModel> useList =
                PlayerEmployeeBll.GetUpgradeEmployeeStarLevelUseEmployeeList(employee);

            for (int j = 0; j < useList.Count; j++) {
                useMercenaryIdList.Add(useList[j].playerEmployeeId);
            }

            int chooseNum = useList.Count;

            Parameters Params = new Parameters();
            Params.PutClass("Employee", employee);

            Text_MercenaryNum.text = string.Format("{0}/{1}", chooseNum, maxnum);
            // For example, 2 usable mercenaries against a need of 3 shows "2/3" and leaves the
            // flag false, which makes the confirm click show the shortage tip instead.
            IsEnoughEmployee = chooseNum >= maxnum;

            // Each card receives the employee model under the key "Employee".
            goodCard[i].GetComponent<GoodCardControl>().InitDate(Params);
        }
    }

    /// <summary>
    /// 确定升阶
    /// </summary>
    public void OnClick_UpgradeMercenaryStarConfirm()
    {

        // When there are too few mercenaries, a warning appears with a shop shortcut and the
        // method returns without calling the upgrade.
        if (!IsEnoughEmployee) {
            Dictionary<string, callback> tiplist = new Dictionary<string, callback>();
            tiplist.Add("商城", () => {
                // The shop sub-page id is set before the page switch, and the upgrade popup is
                // then closed.
                UICommonPageData.shopPageID = 2;
                AllPageManager.Instance.ChangePageWithButtonClick("Shop_Page", false);
                CommonToolPageManager.Instance.CloseCurrentPage("MercenaryUpgradePage");


            });
            UICommonPageData.CommonWarmmingActionList(tiplist, "佣兵数量不足，可前往以下途径获取：");
            return;
        }

        // Sends the ids gathered by the last InitData as the mercenaries to consume.
        ResultActionModel result = PlayerEmployeeBll.UpgradeEmployeeStarLevel(currentEmployeeID, useMercenaryIdList);
        //GA RECORD
        if (result.IsSuccess)
        {
            // Fetches the employee again after the upgrade, so the analytics record uses the
            // current model.
            PlayerEmployeeModel empolyee = PlayerEmployeeBll.GetPlayerEmployeeInfo(currentEmployeeID);
            Singleton<MelvaLio.Game.DataAnalytics.DataMonitorManager>.Instance.RecordGoldPurchase("佣兵", string.Format("佣兵 {0} 升阶", empolyee.EmployeeBaseProp.EmployeeName), moneyCost, 1, "佣兵升阶界面");

                // The success type is set before the shared success page is opened.
                CommonToolPageManager.Instance.ThisUpgradeSuccessType = CommonToolPageManager.UpgradeSuccessType.MercenaryAdvance;
                CommonToolPageManager.Instance.OpenToolPageWithName("AdvanceSuccessPage", true);

            foreach (long iter in useMercenaryIdList)
            {
            }

            //这里是刷新组合的Button
            if (UICommonPageData.UpdataMercenaryUI_Action != null)
            {
                // Invoked only when some page has registered the callback.
                UICommonPageData.UpdataMercenaryUI_Action();
            }

            mercenaryNewUpgradePageControl.UpdateData();
            UICommonPageData.Instance.IsUpdateMercenary = true;
        }
        else
        {
            // The error text is handed over through Current_Tips before the tips page opens.
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }

        // Runs for both success and failure, so the parent page shows the server state either way.
        mercenaryNewUpgradePageControl.UpdateData();
    }

    
}
