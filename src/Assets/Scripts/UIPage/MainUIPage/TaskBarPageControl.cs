/*
 * Drives the top status bar that stays over other pages. Awake caches the user info item and the
 * TitleBG CanvasGroup, and Start subscribes SetPageName to AllPageManager.OpenNewPage so every
 * page switch updates the title. The buttons go back, open the mail or VIP charge page, or open a
 * currency exchange page only while the day's purchase count is below the VIP limit.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Game.DataAnalytics;

public class TaskBarPageControl : BasicPageControl
{
    //玩家角色基础信息
    UserBasicInfoItem userBasicInfoItem;
    //页面名称
    public Text PageName;
    //返回按钮
    public Button Button_Back;


    //玩家金额info
    public GameObject playerInfoMoney;
    //页面组件
    CanvasGroup canvasGroup;

    void Awake()
    {
        //初始化
        userBasicInfoItem = transform.GetComponentInChildren<UserBasicInfoItem>();
        // Requires a child named "TitleBG" under PageObj.
        canvasGroup = PageObj.transform.FindChild("TitleBG").GetComponent<CanvasGroup>();
    }
    void Start()
    {
        // Title updates begin only with pages opened after Start has run.
        AllPageManager.Instance.OpenNewPage += new System.Action<string>(SetPageName);
    }

    #region Page
    public override void SetPageActive()
    {
        InitData();
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
             
        base.SetPageDeactive();
    }


    #endregion

    #region Init

    private void InitData()
    {
        userBasicInfoItem.InitData();
    }

    public void RefreshDate()
    {
        userBasicInfoItem.InitData();
    }

    #endregion

    public void SetPageName(string Name)
    {
        // An empty name or "主页面" hides the title bar; only "主页面" also turns TopRight off and on
        // again, which reruns its enable handlers to make it shake.
        if (Name == string.Empty || Name == "主页面")
        {
            //隐藏顶部栏
            PageObj.transform.FindChild("TitleBG").gameObject.SetActive(false);
            //顶部栏抖动
            if (Name != string.Empty)
            {
                GameObject TopRight = PageObj.transform.FindChild("TopRight").gameObject;
                TopRight.SetActive(false);
                TopRight.SetActive(true);
            }
        }
        else
        {
            //显示顶部栏
            PageObj.transform.FindChild("TitleBG").gameObject.SetActive(true);
            if (PageName.text != null)
            {
                // The bar is shown and the title text replaced only when the current text is not
                // null.
                PageName.text = Name;
            }
        }
    }

    public void OnClick_ReturnButton()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }

    public void OnClick_HardMoneyToPowerPage()
    {
        // Compares the VIP-level limit with the purchases made today; for example a limit of 3
        // with BatteryBuyCount 3 shows the warning tip page instead.
        if (SimpleDataConfigBll.Instance.GetPlayerCanExchangeBatteryNum(PlayerGameDataInfoBll.GetPlayerInfo().UserVIPLevel) > PlayerGameDataInfoBll.GetPlayerInfo().BatteryBuyCount)
        {
            UICommonPageData.Instance.Current_HardMoneyChangeMode = UICommonPageData.HardMoneyChangeMode.Power;
            CommonToolPageManager.Instance.OpenToolPageWithName("HCToPowerPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "今日可购买的体力次数已用完，可通过提升VIP特权等级新增加购买次数";
            CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
        }
    }
    public void OnClick_HardMoneyToSoftMoneyPage()
    {
        // Same check for gold, using VIP effect 4 as the limit and ExchangeMoneyNum as today's
        // count.
        if (VIPManager.Instance.GetVIPEffectFloatByLevel(4, PlayerData.Instance.UserVipLevel) > PlayerGameDataInfoBll.GetPlayerInfo().ExchangeMoneyNum)
        {
            UICommonPageData.Instance.Current_HardMoneyChangeMode = UICommonPageData.HardMoneyChangeMode.SoftMoney;
            CommonToolPageManager.Instance.OpenToolPageWithName("HCToSCPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "今日可购买的金币次数已用完，可通过提升VIP特权等级新增加购买次数";
            CommonToolPageManager.Instance.OpenToolPageWithName("HCWarmmingPage", true);
        }
    }
    public void OnClick_BuyHardMoney()
    {
        UICommonPageData.Instance.VIPPageType = UICommonPageData.VIPPageEnum.Charge;
        AllPageManager.Instance.ChangePageWithButtonClick("VIP_Page", false);
    }

    public void BlocksRaycasts(bool IsBlock)
    {
    }

    public void Onclick_GoToPage_Mail()
    {
        // The back button is shown before the switch to the mail page.
        Button_Back.gameObject.SetActive(true);
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        AllPageManager.Instance.ChangePageWithButtonClick("Mail_Page",true);
    }
}
