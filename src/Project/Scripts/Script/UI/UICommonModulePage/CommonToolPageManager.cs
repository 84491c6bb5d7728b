/*
 * Keeps one registry of tool pages (AllPageList) and builds each page from a prefab the first time
 * it is opened, using pagePrefabTable to find the prefab and the child that holds its
 * BasicPageControl. Awake must run before any open, because it sets the singleton and fills the
 * table; Start caches the task bar whose particles are switched off while pages are open. Opening
 * either shows the page at once, records its name in OpenPageName and raises
 * OnPageChangeActiveAction, or, when SystemControl.Instance.isHideBefore is set, pushes it onto
 * ShowOnePageList so that only the newest page is visible. In that mode, closing the visible page
 * brings back the previous one. Closing hides the page, drops its name, turns the particles back
 * on if no other page is visible, and raises the event with false.
 */
using System.Collections.Generic;
using System;
using System.Text;

using MelvaLio;
using MelvaLio.Bll;
using MelvaLio.Model;

using MelvaLio.Base.Utils;


using UnityEngine;

public class CommonToolPageManager : MonoBehaviour
{
    /// <summary>
    /// WeaponGetNew is 0 and the rest follow as 1 to 6; this class only stores the value through
    /// ThisUpgradeSuccessType for other pages to read.
    /// </summary>
    public enum UpgradeSuccessType { WeaponGetNew = 0, WeaponAdvance, WeaponUpgrade, WeaponCombining, MercenaryGetNew, MercenaryAdvance, MercenaryUpgrade };

    /// <summary>
    /// Set in Awake to the most recently awakened instance; Instance is null before any Awake has
    /// run.
    /// </summary>
    private static CommonToolPageManager instance;
    public static CommonToolPageManager Instance
    {
        get { return instance; }
    }
    /// <summary>
    /// Name is the key that every lookup in this class matches against; BasicPageCon may be set in
    /// the inspector or stays null until the first open instantiates the page.
    /// </summary>
    [System.Serializable]
    public class CommonPageItem
    {
        public string Name;
        public string Description;
        public BasicPageControl BasicPageCon;
    }
    public List<CommonPageItem> AllPageList;

    GameObject commonPageManager;                       //实例化3DUI最上层父对象
    public string currentPageName;                      //当前页面名称

    /// <summary>
    /// Acts as a stack for one-page-at-a-time mode: the last element is the page on screen, and the
    /// earlier ones are hidden until it closes.
    /// </summary>
    private List<BasicPageControl> ShowOnePageList = new List<BasicPageControl>();          //一次显示一个页面
    /// <summary>
    /// A name is appended on every direct open, so it can appear more than once; CloseCurrentPage
    /// removes the first match and CloseNowCurrentPage removes the last entry.
    /// </summary>
    public List<string> OpenPageName = new List<string>();                                  //当前已有界面

    private UpgradeSuccessType thisUpgradeSuccessType;        //这次升级的类型
    GameObject tempTaskBar;                                 //把父节点缓存起来

    /// <summary>
    /// Receives the page name with true after a direct open, and with false after either close
    /// method.
    /// </summary>
    public Action<string, bool> OnPageChangeActiveAction;     //当前页面关闭修改回调

    private StringBuilder current_Tips = new StringBuilder(100);


    private Dictionary<string, string> pagePrefabTable;


    public string CurrentPageName { get { return currentPageName; } set { currentPageName = value; } }
    /// <summary>
    /// The setter empties the buffer before writing, so Current_Tips always holds only the last
    /// value set; the getter builds a new string on each read.
    /// </summary>
    public string Current_Tips { get { return current_Tips.ToString(); } set { current_Tips.Remove(0, current_Tips.Length); current_Tips.AppendFormat("{0}",value); } }
    public UpgradeSuccessType ThisUpgradeSuccessType { get { return thisUpgradeSuccessType; } set { thisUpgradeSuccessType = value; } }

    #region Action流程方法

    void Awake()
    {
        instance = this;

        // Pages instantiated later are parented here; if this object is not found, new pages are
        // neither parented nor bound to their entry.
        commonPageManager = GameObject.Find("CommonToolPageManager");     //找到总的父节点实例化2DUI挂点
        OpenPageName.Clear();

        // Each value is "prefab name,child name holding the BasicPageControl", with an optional
        // third part naming a page whose draw order the new page takes; Dictionary.Add throws on a
        // repeated key, so each page name must appear once.
        pagePrefabTable = new Dictionary<string, string>();
        pagePrefabTable.Add("Chat", "27_Chat,Chat_Control");
        pagePrefabTable.Add("SwipOutPage", "1_SwipOut,SwipOutPageControl");
        pagePrefabTable.Add("PVCRulePage", "2_PVCRulePage,PVCRulePageControl");
        pagePrefabTable.Add("GVERulePage", "43_GVERulePage,GVERulePageControl");
        pagePrefabTable.Add("PVPRulePage", "2_PVPRulePage,PVPRulePageControl");
        pagePrefabTable.Add("MercenaryUpgradePage", "48_MercenaryUpgrade,NewMercenaryUpGradeControl");
        pagePrefabTable.Add("NewWeaponUpGrade", "46_WeaponUpGrade,WeaponUpGradeControl");
        pagePrefabTable.Add("WeaponPartUpgradePage", "3_WeaponPartUpgradePage,WeaponPartUpgradePageControl");
        pagePrefabTable.Add("WeaponSoldPage", "4_WeaponSoldPage,WeaponSoldPageControl");
        pagePrefabTable.Add("WeaponSettingPage", "5_WeaponSettingPage,WeaponSettingPageControl");
        pagePrefabTable.Add("WeaponComparePage", "6_WeaponComparePage,WeaponComparePageControl");
        pagePrefabTable.Add("HCWarmmingPage", "7_HCWarmmingPage,HCWarmmingPageControl");
        pagePrefabTable.Add("HCToPowerPage", "8_HCToPowerPage,HCToPowerPageControl");
        pagePrefabTable.Add("HCToSCPage", "9_HCToSCPage,HCToSCPageControl");
        pagePrefabTable.Add("GoodInfoPage", "10_GoodInfoPage,GoodInfoPageControl");
        pagePrefabTable.Add("ShopBoxShowPage", "ShopBoxShowPage,ShopBoxShowPageControl,ShopTreasureBoxPage");
        pagePrefabTable.Add("ShopGoodInfoPage", "11_ShopGoodInfoPage,ShopGoodInfoPageControl");
        pagePrefabTable.Add("ShopTreasureBoxPage", "12_ShopTreasureBoxPage,ShopTreasureBoxPageControl");
        pagePrefabTable.Add("PlayerPartUpgradePage", "16_PlayerPartUpgradePage,PlayerPartUpgradePageControl");
        pagePrefabTable.Add("MercenaryComparePage", "17_MercenaryComparePage,MercenaryComparePageControl");
        pagePrefabTable.Add("CombineSuccessPage", "20_CombineSuccessPage,CombineSuccessPageControl");
        pagePrefabTable.Add("MercenaryPartUpgradePage", "21_MercenaryPartUpgradePage,MercenaryPartUpgradePageControl");
        pagePrefabTable.Add("AdvanceSuccessPage", "18_AdvanceSuccessPage,AdvanceSuccessPageControl");
        pagePrefabTable.Add("UpgradeSuccessPage", "22_UpgradeSuccessPage,UpgradeSuccessPageControl");
        pagePrefabTable.Add("CTShopGoodInfo", "23_CTShopGoodInfo,CTShopGoodInfoPageControl");
        pagePrefabTable.Add("MainShopGoodInfoPage", "24_MainShopGoodInfoPage,MainShopGoodInfoPageControl");
        pagePrefabTable.Add("SkillUpGradePage", "27_SkillUpGradePage,SkillUpGradePageControl");
        pagePrefabTable.Add("ChangePlayerTitlePage", "29_ChangePlayerTitlePage,ChangePlayerTitleControl");
        pagePrefabTable.Add("GiftShowForWeaponPage", "26_GiftShowForWeaponPage,GiftShowForWeaponPageControl");
        pagePrefabTable.Add("ChangePlayerHeadphotoRectPage", "30_ChangePlayerHeadphotoRectPage,ChangePlayerHeadphotoRectControl");
        pagePrefabTable.Add("ChangePlayerheadPhotoPage", "31_ChangePlayerheadPhotoPage,ChangePlayerHeadphotoControl");
        pagePrefabTable.Add("WeaponInfoPage", "33_WeaponInfoPage,WeaponInfoPageControl");
        pagePrefabTable.Add("VIPGiftBagPage", "42_VIPGiftBagPage,VIPGiftBagPageControl");
        pagePrefabTable.Add("BuyChallengePage", "43_BuyChallengePage,BuyChallengePageControl");
        pagePrefabTable.Add("ShowMissionRewardPage", "41_MissionRewardPage,MissionRewardPageControl");
        pagePrefabTable.Add("EmployeeInfoPage", "34_EmployeeInfoPage,EmployeeInfoPageControl");
        pagePrefabTable.Add("RecommendFriendPage", "RecommendFriendPage,RecommendFriendControl");
        pagePrefabTable.Add("AllRankPage", "ID-AllRankPage,AllRankPageControl");
        pagePrefabTable.Add("RankExplainPage", "ID_RankExplain,RankExplainControl");
        pagePrefabTable.Add("CommonWarmmingPage", "13_CommonWarmmingPage,CommonWarmmingPageControl");
        pagePrefabTable.Add("ChangePlayerNamePage", "35_ChangePlayerNamePage,ChangePlayerNameControl");
        pagePrefabTable.Add("NewGuidePage", "36_FreshmanActionPage,FreshmanActionControl");
        pagePrefabTable.Add("Notice_Page", "32_Notice_Page,NoticePageControl");
        pagePrefabTable.Add("SignInPage", "14_SignInPage,SignInPageControl");
        pagePrefabTable.Add("PVEGiftShowPage", "38_PVEGiftShowPage,PVEGiftShowPageControl");
        pagePrefabTable.Add("LevelUpPage", "32_LevelUpPage,LevelUpPageControl");
        pagePrefabTable.Add("OnSalesPage", "15_OnSalesPage,OnSalesPageControl");
        pagePrefabTable.Add("SignInShowPage", "29_SignInShowPage,SignInShowPageControl");
        pagePrefabTable.Add("ExchangePage", "39_KeyPage,KeyControl");
        pagePrefabTable.Add("RandomGiftBagPage", "RandomGiftBagPage,RandomGiftBagPageControlc");
        pagePrefabTable.Add("MechaOtherPage", "45_MechaOtherPage,MechaOtherPageControl");
        pagePrefabTable.Add("ShowRedeemItemPage", "40_ShowRedeemItemPage,ShowRedeemItemPageControl");
        pagePrefabTable.Add("SevenDaySignIn", "37_SevenDaySignIn,SevenDayControl");
        pagePrefabTable.Add("MyInviteFriendPage", "MyInviteFriendPage,MyInviteFriendPageControl");
        pagePrefabTable.Add("InviteFriendListPage", "InviteFriendListPage,InviteFriendListPageControl");
        pagePrefabTable.Add("PVCGradeRewardPage", "PVCGradeRewardPage,PVCGradeRewardPageControl");
        pagePrefabTable.Add("PVCBreakOutRewardPage", "PVCBreakOutRewardPage,PVCBreakoutRewardPageControl");
        pagePrefabTable.Add("CheckEnimyPage", "CheckEnimyPage,CheckEnimyPageControl");
        pagePrefabTable.Add("DropGoodsInfoPage", "25_DropGoodsInfoPage,SmallPage_DropGoodInfoPageController");
        pagePrefabTable.Add("LegionOtherPage", "29_LegionOtherPage,LegionOtherControl");
        pagePrefabTable.Add("SimpleErrorTipsPage", "19_SimpleErrorTipsPage,SimpleErrorTipsPageControl");
        pagePrefabTable.Add("PlayerInfoPage", "50_PlayerInfo,PlayerInfoPageControl");
        pagePrefabTable.Add("Mail_RewardPage", "Mail_RewardPage,Mail_RewardControl");
        pagePrefabTable.Add("IntermediatePageControl", "46_IntermediatePage,IntermediatePageControl");
        pagePrefabTable.Add("FristPage", "FristPay,FristPayControl");
        pagePrefabTable.Add("DownloadPage", "DownloadPage,DownloadPageControl");
        pagePrefabTable.Add("FundPage", "52_FundPage,FundPageControl");
        pagePrefabTable.Add("RelineGVE", "50_RelineGVE,RelineGVEControl");
        pagePrefabTable.Add("MercenaryInfoPage", "49_MercenaryInfo,MercenaryInfoPageControl");
    }
    // Use this for initialization
    void Start()
    {
        // Null if the object is missing or inactive, and every particle toggle checks for that.
        tempTaskBar = GameObject.Find("0_TaskBar/TaskBar_Control");
    }

    #endregion

    #region 命令setting方法
    /// <summary>
    /// 根据页面名称打开一个页面
    /// </summary>
    public void OpenToolPageWithName(string pageName, bool isPlayAudio = true)
    {
        //播放页面出来的音效
        if (isPlayAudio)
        {
            GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        }
        // The two small pages named here leave the task bar particles running, and
        // CloseCurrentPage uses the same exclusions when turning them back on.
        if (tempTaskBar != null && pageName != "DropGoodsInfoPage" && pageName != "SimpleErrorTipsPage")
        {
            tempTaskBar.GetComponent<ParticleSystemManager>().SetParticleDeActive();                    //处理粒子的DE激活
        }


        string realPageName = pageName;
        // A name that is missing from the inspector list makes the call return silently.
        CommonPageItem searchResult = AllPageList.Find((CommonPageItem p) => { return p.Name == realPageName; });
        if (searchResult == null) return;       //检索一个页面

        //判断该页面生成唯一性
        if (searchResult.BasicPageCon == null)           //第一次打开这个界面的时候实例化控制器对象
        {
            string temp_pageName = pageName;
            string resName = string.Empty;
            string ObjName = string.Empty;
            string slibControl = string.Empty;

            // If the name has no table entry, resName, ObjName and slibControl stay empty.
            if (pagePrefabTable.ContainsKey(pageName))
            {
                temp_pageName = pagePrefabTable[pageName];
                // Example: "ShopBoxShowPage,ShopBoxShowPageControl,ShopTreasureBoxPage" gives
                // resName ShopBoxShowPage, ObjName ShopBoxShowPageControl and slibControl
                // ShopTreasureBoxPage.
                string[] resList = temp_pageName.Split(',');
                if (resList.Length == 0)
                {
                    return;
                }
                resName = resList[0];
                ObjName = resList[1];
                if (resList.Length > 2)
                {
                    slibControl = resList[2];
                }
            }

            // When there is no third part, slibControl is empty and only an entry with an empty
            // Name would match.
            CommonPageItem tempControl = AllPageList.Find((CommonPageItem p) => { return p.Name == slibControl; });

            // Looks under Prefabs/CommonToolPage first and then under Prefabs; if both loads fail
            // it returns and leaves BasicPageCon null, so the next open tries again.
            string url = string.Format("Prefabs/CommonToolPage/{0}",resName);
            GameObject prefab = Resources.Load(url) as GameObject;
            if (prefab == null)
            {
                url = string.Format("Prefabs/{0}", resName);
                prefab = Resources.Load(url) as GameObject;
                if (prefab == null)
                {
                    return;
                }
            }
            GameObject tempPage = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            if (commonPageManager != null && tempPage != null)
            {
                // Passing false keeps the prefab's local layout relative to the new parent instead
                // of its world position.
                tempPage.transform.SetParent(commonPageManager.transform, false);

                if (tempControl != null && tempControl.BasicPageCon != null)
                {
                    // The referenced page's controller sits under its instantiated root, so this
                    // takes that root's sibling index; the new page is inserted there, pushing the
                    // other page one index later so it draws on top.
                    tempPage.transform.SetSiblingIndex(tempControl.BasicPageCon.gameObject.transform.parent.transform.GetSiblingIndex());
                }

                tempPage.transform.name = realPageName;          //界面名称就用PageName代替
                // OnLoad runs only here, once per page, right after the controller is bound to its
                // entry.
                BasicPageControl tempControllor = tempPage.transform.FindChild(string.Format("{0}", ObjName)).GetComponent<BasicPageControl>();   //获取控制器对象
                searchResult.BasicPageCon = tempControllor;     //把实例对象赋值到searchResult.BasicPageCon
                tempControllor.OnLoad();
            }
        }
        // Set on both branches, so it names the most recently requested page even when that page
        // is queued.
        currentPageName = realPageName;
        // In this branch the page is pushed and shown by HideBeforePage; OpenPageName is not
        // updated and OnPageChangeActiveAction is not raised.
        if (SystemControl.Instance.isHideBefore && ShowOnePageList != null)
        {
            ShowOnePageList.Add(searchResult.BasicPageCon);
            HideBeforePage();
        }
        else
        {
            searchResult.BasicPageCon.SetPageActive();

            OpenPageName.Add(pageName);

            if (OnPageChangeActiveAction != null)
            {
                OnPageChangeActiveAction(pageName, true);
            }
        }
    }

    /// <summary>
    /// Hides the PageObj of every queued page, then registers ShowNextPage as the close callback of
    /// the last one and activates it. Trace: with the queue [A], opening B gives [A,B], hides A and
    /// shows B; closing B calls ShowNextPage(B), which leaves [A] and shows A again. An empty queue
    /// does nothing.
    /// </summary>
    public void HideBeforePage()
    {
        if (ShowOnePageList.Count >= 1)
        {
            for (int i = 0; i < ShowOnePageList.Count; i++)
            {
                ShowOnePageList[i].PageObj.SetActive(false);

                if (i == ShowOnePageList.Count - 1)
                {
                    ShowOnePageList[i].SetCloseBack(ShowNextPage);

                    ShowOnePageList[i].SetPageActive();
                }
            }
        }
    }

    /// <summary>
    /// Controllers that are not in the queue are ignored, so a close callback from a page already
    /// removed has no effect.
    /// </summary>
    void ShowNextPage(BasicPageControl b)
    {
        if (ShowOnePageList.Contains(b))
        {
            ShowOnePageList.Remove(b);
            HideBeforePage();
        }
    }

    /// <summary>
    /// 接口访问链接示例
    /// </summary>
    public void OpenToolPageWithName(string pagename, string tips)
    {
        // Shows a page that an earlier call to the first overload has already instantiated; it
        // skips the sound, the particle toggle, loading and the change event.
        CommonPageItem searchResult = AllPageList.Find((CommonPageItem p) => { return p.Name == pagename; });
        if (searchResult == null) return;       //检索一个页面

        currentPageName = pagename;
        searchResult.BasicPageCon.SetPageActive();

        OpenPageName.Add(pagename);
    }


    public bool IsCurrentPage(string pagename)
    {
        if (currentPageName == pagename)
        {
            return true;
        }
        return false;
    }

    //判断当前页是否已经打开
    public bool IsOpenCurrentPage()
    {
        // Returns false when the current name matches no entry or the page object is inactive.
        CommonPageItem tempPage = AllPageList.Find((CommonPageItem p) => { return p.Name == currentPageName; });
        if (tempPage == null || !tempPage.BasicPageCon.PageObj.activeSelf)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// 根据页面名称关闭一个页面
    /// </summary>
    public void CloseCurrentPage(string pagename)
    {
        CommonPageItem searchResult = AllPageList.Find((CommonPageItem p) => { return p.Name == pagename; });
        if (searchResult == null) return;           //检索一个页面   

        // Particles are turned back on first; the loop below turns them off again if any other
        // loaded page is still visible.
        if (tempTaskBar != null && pagename != "DropGoodsInfoPage" && pagename != "SimpleErrorTipsPage")
        {
            tempTaskBar.GetComponent<ParticleSystemManager>().SetParticleActive();                    //处理粒子的激活
        }
        // List.Remove drops only the first occurrence of the name.
        OpenPageName.Remove(pagename);
        searchResult.BasicPageCon.SetPageDeactive();

        //关闭当前页面时判断其他页面是否激活
        for (int i = 0; i < AllPageList.Count; i++)
        {
            if (AllPageList[i].Name == "NewGuidePage")
            {
                continue;
            }
            if (AllPageList[i].BasicPageCon)
                if (AllPageList[i].BasicPageCon.PageObj.activeInHierarchy && tempTaskBar != null && pagename != "DropGoodsInfoPage" && pagename != "SimpleErrorTipsPage") tempTaskBar.GetComponent<ParticleSystemManager>().SetParticleDeActive();
        }

        if (OnPageChangeActiveAction != null)
        {
            OnPageChangeActiveAction(pagename, false);
        }
    }



    /// <summary>
    /// 关闭当前页面
    /// </summary>
    public void CloseNowCurrentPage()
    {
        // Closes the page named by currentPageName and pops the newest OpenPageName entry without
        // matching it by name; the task bar particles are not touched here.
        CommonPageItem searchResult = AllPageList.Find((CommonPageItem p) => { return p.Name == currentPageName; });
        if (searchResult == null) return;           //检索一个页面

        if (OpenPageName != null && OpenPageName.Count != 0)
        {
            OpenPageName.Remove(OpenPageName[OpenPageName.Count - 1]);
        }

        searchResult.BasicPageCon.SetPageDeactive();

        if (OnPageChangeActiveAction != null)
        {
            OnPageChangeActiveAction(currentPageName, false);
        }
    }

    #endregion

    #region 查询GetFrom方法
    /// <summary>
    /// 获取pagename对应的控制器对象
    /// </summary>
    public BasicPageControl GetControl(string pagename)
    {
        // For a page that has not been opened yet, this returns the entry's BasicPageCon, which is
        // null unless set in the inspector.
        CommonPageItem searchResult = AllPageList.Find((CommonPageItem p) => { return p.Name == pagename; });
        return searchResult.BasicPageCon;
    }
    #endregion
}
