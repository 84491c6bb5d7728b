/*
 * Compares the mercenary in a team slot, CurrentCompare_EmployeeId, with a chosen one,
 * CurrentChoose_EmployeeId. Two depth-info views show each mercenary and a compare view shows
 * both. Toggles switch all three views between current and top values. The equip action takes the
 * slot's mercenary out, puts the chosen one into the focused team mode, and reports the result
 * with a tip page.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

using UnityEngine;
using UnityEngine.UI;

public class MercenaryComparePageControl : BasicPageControl
{
    private MercenaryDepthInfoItem currentMercenaryInfo;

    private MercenaryDepthInfoItem chooseMercenaryInfo;

    private MercenaryCompareItem mercenaryCompareInfo;

    public Toggle Toggle_NowInfo;

    public Toggle Toggle_TopInfo;

    public GameObject Page;

    public GameObject Title;

    public override void OnLoad()
    {
        // These children must exist under exactly these names, otherwise GetComponent is called on
        // null and throws.
        currentMercenaryInfo = transform.FindChild("CurrentMercenaryDepthInfo").GetComponent<MercenaryDepthInfoItem>();

        chooseMercenaryInfo = transform.FindChild("ChooseMercenaryDepthInfo").GetComponent<MercenaryDepthInfoItem>();

        mercenaryCompareInfo = transform.GetComponentInChildren<MercenaryCompareItem>();

        base.OnLoad();
    }

    private void Start()
    {
        if (!Loaded)
        {
            OnLoad();
        }
    }

    public override void SetPageActive()
    {
        InitData();

        base.SetPageActive();

    }

    void InitData()
    {
        // Every opening resets the views to the current-value mode.
        Toggle_NowInfo.isOn = true;
        Toggle_TopInfo.isOn = false;


        long empCurId = UICommonPageData.Instance.CurrentCompare_EmployeeId;
        long empChooseId = UICommonPageData.Instance.CurrentChoose_EmployeeId;
        //今日优惠不是佣兵
        if(Page  && empCurId == 0)	
        {
            // An id of 0 means the slot has no mercenary, so the comparison page is hidden and
            // only the title is shown.
            Page.SetActive(false);
            Title.SetActive(true);
        }
        else
        {
            Page.SetActive(true);
            Title.SetActive(false);
        }

        // The three views receive the ids even when the current id is 0.
        currentMercenaryInfo.UpdateData(empCurId);
        chooseMercenaryInfo.UpdateData(empChooseId);
        mercenaryCompareInfo.UpdateData(empCurId, empChooseId);

    }

    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("MercenaryComparePage");

        base.SetPageDeactive();
    }

    /// <summary>
    /// Mode 0 shows current values and mode 1 top values; any other mode changes nothing.
    /// </summary>
    public void OnValueChange_InfoMode(int mode)
    {
        if (mode == 0)
        {
            currentMercenaryInfo.UpdateDataToNow();
            chooseMercenaryInfo.UpdateDataToNow();
            mercenaryCompareInfo.UpdateDataToNow();
        }
        else if (mode == 1)
        {
            currentMercenaryInfo.UpdateDataToTop();
            chooseMercenaryInfo.UpdateDataToTop();
            mercenaryCompareInfo.UpdateDataToTop();
        }
    }

    public void OnClick_EquipChooseMercenary()
    {
        long chooseCmpEmployeeId = UICommonPageData.Instance.CurrentChoose_EmployeeId;

        int curTeamModeId = UICommonPageData.Instance.OnfocusTeam_ModeId;
        long currentEmployeeId = UICommonPageData.Instance.CurrentCompare_EmployeeId;

        //第一个下阵的佣兵
        if (currentEmployeeId != 0)
        {
            // The slot's mercenary leaves first, and only when one exists; the ids are narrowed
            // from long to int for both calls.
            PlayerEmployeeBll.EmployeeOutFightCell((int)currentEmployeeId);
        }

        ResultActionModel result = PlayerEmployeeBll.EmployeeGetInFightCell((int)chooseCmpEmployeeId, curTeamModeId);

        if (result.IsSuccess)
        {
            // On success the tip opens, this page closes, IsUpdateMercenary is raised and
            // navigation returns; failure only shows the tip and closes.
            CommonToolPageManager.Instance.Current_Tips = "上阵成功！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            OnClick_CloseItself();
            UICommonPageData.Instance.IsUpdateMercenary = true;
            AllPageManager.Instance.ChangePageWhitReturnButton();
            return;
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "上阵失败！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            OnClick_CloseItself();
        }
    }
}
