/*
 * Shows the result of a shop lucky-draw purchase: the title names what was bought and each drawn
 * reward is revealed in turn. SetPageActive sets the title and fills the shared info panel once.
 * The server callback registered in Start fills a pool of reward items, then raises IsDataReady.
 * Update starts the reveal coroutine only while IsActive and IsDataReady are both true, and it
 * runs at most once per ready signal. Weapon rewards pause the reveal until
 * UICommonPageData.IsShowWeap is cleared elsewhere, and the close buttons tear the page down.
 */
using System.Collections;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Scripts.NetScript;
using UnityEngine;
using UnityEngine.UI;

// 商城宝箱
public class ShopTreasureBoxPageControl : BasicPageControl
{
    [SerializeField]
    public UIShopTreasureBoxPageControl uiShopTreasureBoxPageControl;       //  UI模块
    [SerializeField]
    public Text Title_TreasureType;       //  商品详细属性

    /// <summary>
    /// Child spawner that clones a new reward item whenever the pool is smaller than the reward
    /// list.
    /// </summary>
    private UICreateChildren CreateTreasureBox;                             //  生成宝箱实例
    private ShopTreasureBoxInfo currentShopTreasureBoxInfo;                 //  当前显示的景品
    /// <summary>
    /// Reward items are pooled across draws and never destroyed: surplus ones are hidden, not
    /// removed.
    /// </summary>
    private List<ShopGoodTreasureItem> TreasureBoxObjList = new List<ShopGoodTreasureItem>();       //  景品队列
    /// <summary>
    /// Holds the reward list from the last server callback, which WaitShowWeaponPage walks in the
    /// same order as the pool.
    /// </summary>
    private List<LuckDrawRandomMatModel> myTreasureBoxList = new List<LuckDrawRandomMatModel>();    //  景品队列

    /// <summary>
    /// Set true by InitData once the info panel has been filled, and cleared by the callback and by
    /// closing, so the panel refills on the next activation after either.
    /// </summary>
    private bool IsActive;
    /// <summary>
    /// Set by the server callback and consumed by Update, so ShowTreasureBox runs once per
    /// callback.
    /// </summary>
    private bool IsDataReady;

    // Use this for initialization
    void Start()
    {
        IsActive = false;
        IsDataReady = false;

        CreateTreasureBox = GetComponentInChildren<UICreateChildren>();
        currentShopTreasureBoxInfo = GetComponentInChildren<ShopTreasureBoxInfo>();

        // Uses assignment rather than +=, so this page replaces any handler already stored there.
        LuckDrawStoreBll.OnServerLuckDrawRandomMatReturnAction = ShowTreasureBoxDataReady;
    }

    //  页面激活
    public override void SetPageActive()
    {
        if (uiShopTreasureBoxPageControl.Obj_BG)
        {
            uiShopTreasureBoxPageControl.Obj_BG.SetActive(false);
        }
        InitData();
        base.SetPageActive();
    }

    //  数据初始化
    private void InitData()
    {
        // Picks the title from the draw type; any type other than the three named here gets the
        // last text.
        if (UICommonPageData.Instance.CurrentStoreTreasureBox.LuckDrawType == LuckDrawTypeEnum.Diamond_One)
        {
            if (Title_TreasureType)
            {
                Title_TreasureType.text = "成功购买枪械经验卡（中），随机赠送：";
            }
        }
        else if (UICommonPageData.Instance.CurrentStoreTreasureBox.LuckDrawType == LuckDrawTypeEnum.Diamond_Ten)
        {
            if (Title_TreasureType)
            {
                Title_TreasureType.text = "成功购买枪械经验卡（中）X10，随机赠送：";
            }
        }
        else if (UICommonPageData.Instance.CurrentStoreTreasureBox.LuckDrawType == LuckDrawTypeEnum.SoftMoney_One)
        {
            if (Title_TreasureType)
            {
                Title_TreasureType.text = "成功购买枪械经验卡（小），随机赠送：";
            }
        }
        else
        {
            if (Title_TreasureType)
            {
                Title_TreasureType.text = "成功购买枪械经验卡（小）X10，随机赠送：";
            }
        }

        // Skips the refresh when the page is re-activated without the flag having been cleared, so
        // the panel is filled once per open.
        if (IsActive == false)
        {
            currentShopTreasureBoxInfo.UpdateData(UICommonPageData.Instance.CurrentStoreTreasureBox);

            // The option buttons stay hidden until the reveal finishes; SetOptionActive shows them
            // again.
            currentShopTreasureBoxInfo.SetOptionActive(false);

            IsActive = true;
        }
    }

    //  点击
    public void OnClick_CloseItself()
    {
        IsActive = false;
        IsDataReady = false;
        // Hides the pooled items but keeps them in the list so the next draw can reuse them.
        for (int i = 0; i < TreasureBoxObjList.Count; i++)
        {
            TreasureBoxObjList[i].gameObject.SetActive(false);
        }

        CommonToolPageManager.Instance.CloseCurrentPage("ShopTreasureBoxPage");
        CommonToolPageManager.Instance.CloseCurrentPage("ShopBoxShowPage");

        // Clears the manager's current page name after both pages are closed.
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
    }

    /// <summary>
    /// Hides the background and closes both pages, but leaves the flags and pooled items as they
    /// are.
    /// </summary>
    public void OnClick_BuyConfirm()
    {

        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");

        if (uiShopTreasureBoxPageControl.Obj_BG)
        {
            uiShopTreasureBoxPageControl.Obj_BG.SetActive(false);
        }
        CommonToolPageManager.Instance.CloseCurrentPage("ShopBoxShowPage");
        CommonToolPageManager.Instance.CloseCurrentPage("ShopTreasureBoxPage");
    }

    void Update()
    {
        // Runs the reveal only when the page has been activated and fresh data is waiting. The
        // flag is reset right after, so the coroutine is not restarted every frame.
        if (IsActive == true)
        {
            if (IsDataReady)
            {
                ShowTreasureBox();
                IsDataReady = false;
            }
        }
    }


    /// <summary>
    /// Server callback for a draw. It opens the show page, grows the pool to fit the list, binds
    /// each reward to an item, stores the list and raises IsDataReady for Update. IsActive is
    /// cleared first, so the reveal waits until SetPageActive sets it again.
    /// </summary>
    public void ShowTreasureBoxDataReady(List<LuckDrawRandomMatModel> treasureBoxList)
    {
        IsActive = false;
        IsDataReady = false;
        // Records in PlayerPrefs, only once, that a draw has happened.
        if (PlayerPrefs.GetInt("FirstChou") == 0)
        {
            PlayerPrefs.SetInt("FirstChou", 1);
        }
        CommonToolPageManager.Instance.OpenToolPageWithName("ShopBoxShowPage");

        // The callback has arrived, so the failure handler for "TreasureBox" is no longer needed.
        NetSupplement.UnregisterHandler("TreasureBox", TerasureBoxFalse); 
        int showNumber = TreasureBoxObjList.Count;
        int dataNumber = treasureBoxList.Count;

        // Creates only the shortfall: with 3 pooled items and 10 rewards, 7 new items are cloned.
        if (showNumber < dataNumber)
        {
            for (int i = 0; i < dataNumber - showNumber; i++)
            {
                GameObject insBoxObj = CreateTreasureBox.CreateOneItem();
                ShopGoodTreasureItem goodTreasureItem = insBoxObj.GetComponent<ShopGoodTreasureItem>();
                TreasureBoxObjList.Add(goodTreasureItem);
            }
        }

        // Binds and shows the first dataNumber items and hides the rest: with 12 pooled and 10
        // rewards, items 10 and 11 are hidden.
        for (int i = 0; i < TreasureBoxObjList.Count; i++)
        {
            if (i < dataNumber)
            {
                LuckDrawRandomMatModel boxData = treasureBoxList[i];
                TreasureBoxObjList[i].InitData(boxData);

                TreasureBoxObjList[i].gameObject.SetActive(true);
            }
            else
            {
                TreasureBoxObjList[i].gameObject.SetActive(false);
            }
        }

        myTreasureBoxList = treasureBoxList;
        UICommonPageData.Instance.IsUpdataShopTreasureBox = true;

        IsDataReady = true;
    }


    /// <summary>
    /// Network result handler for "TreasureBox". It unregisters itself so it fires once, and closes
    /// the result page when the payload, cast to bool, is false.
    /// </summary>
    public static void TerasureBoxFalse(object isSuccess)
    {
        NetSupplement.UnregisterHandler("TreasureBox", TerasureBoxFalse);
        if (!(bool)isSuccess)
        {
            CommonToolPageManager.Instance.CloseCurrentPage("ShopTreasureBoxPage");
        }

    }

    /// <summary>
    /// Shows the background and starts the staggered reveal.
    /// </summary>
    public void ShowTreasureBox()
    {
        if (uiShopTreasureBoxPageControl.Obj_BG)
        {
            uiShopTreasureBoxPageControl.Obj_BG.SetActive(true);
        }
        StartCoroutine(WaitShowWeaponPage());
    }

    /// <summary>
    /// Reveals each reward whose index has a pooled item. A weapon reward stores its id and data in
    /// UICommonPageData, opens the weapon tip page after i*0.1s, then yields each frame until
    /// IsShowWeap is cleared. Afterwards the option buttons appear after count*0.1s; with 10
    /// rewards that is 1.0s.
    /// </summary>
    IEnumerator WaitShowWeaponPage()
    {
        int treasureNumber = TreasureBoxObjList.Count;
        int count = myTreasureBoxList.Count;
        for (int i = 0; i < count; i++)
        {
            if (i < treasureNumber)
            {
                TreasureBoxObjList[i].BeginShow(i);
                MusicManager.Instance.PlayOnceAudio("Energy_DomeDisperse", true);
                //音乐
                if (myTreasureBoxList[i].MaterialType == MaterialsTypeEnum.Weapon)
                {
                    UICommonPageData.Instance.OnfocusMaterial_Id = myTreasureBoxList[i].MaterialId;
                    UICommonPageData.Instance.TreasureBoxInfo = myTreasureBoxList[i];
                    // Invoke takes the method by its name string, so renaming OpenTipPage or
                    // SetOptionActive stops these calls without a compile error.
                    Invoke("OpenTipPage", i * 0.1f);
                    UICommonPageData.Instance.IsShowWeap = true;
                    while (UICommonPageData.Instance.IsShowWeap == true)
                    {
                        yield return null;
                    }
                }
            }
        }

        Invoke("SetOptionActive", count * 0.1f);
    }
    void OpenTipPage()
    {
        CommonToolPageManager.Instance.OpenToolPageWithName("GiftShowForWeaponPage");
    }

    void SetOptionActive()
    {
        currentShopTreasureBoxInfo.SetOptionActive(true);
    }

    /// <summary>
    /// Serializable so its background reference can be set in the Inspector.
    /// </summary>
    [System.Serializable]
    public class UIShopTreasureBoxPageControl
    {
        public GameObject Obj_BG;
    }
}
