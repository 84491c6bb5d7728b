/*
 * Tip dialog whose text is read from CommonToolPageManager.Current_Tips on every activation, so
 * callers must set that string before opening it; it can close itself or jump to the VIP charge
 * page.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class HCWarmmingPageControl : BasicPageControl
{
    public Text Text_Tips;

    public override void SetPageActive()
    {
        InitData();
        base.SetPageActive();
    }

    void InitData()
    {
        string tips = CommonToolPageManager.Instance.Current_Tips;
        if (Text_Tips)
        {
            Text_Tips.text = tips;
        }
    }

    public void OnClick_CloseItself()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("HCWarmmingPage");

        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }

    public void OnClick_ChangePageToVIP()
    {
        ///////跳转到VIP充值界面////////
        UICommonPageData.Instance.VIPPageType = UICommonPageData.VIPPageEnum.Charge;
        // VIPPageType is set just before the switch; this dialog then deactivates through the base
        // call and leaves CurrentPageName unchanged, unlike OnClick_CloseItself.
        AllPageManager.Instance.ChangePageWithButtonClick("VIP_Page", false);
        base.SetPageDeactive();
    }


   
}
