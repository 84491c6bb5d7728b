/*
 * Page for swapping which mercenary is equipped in a team slot. Activation shows the current
 * mercenary from CurrentCompare_EmployeeId next to an empty choice, and hides the confirm and
 * cancel bar. While the page is active, each CurrentChoose_EmployeeIdAction event shows the picked
 * mercenary and toggles that bar. Equipping takes the current mercenary out of the slot if there
 * is one, then puts the chosen mercenary in. It reports success or the error message through the
 * tips page.
 */
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
///  选择页面——CS3-6佣兵装备
/// </summary>
public class StorageChooseMercenaryPageControl : BasicPageControl
{
    [SerializeField, Header("无背景选中页签")]
    public GameObject DeactiveObj;

    /// <summary>
    /// Left-hand panel showing the mercenary that currently holds the slot.
    /// </summary>
    [SerializeField]
    public MercenaryBasicInfoItem NowMercenary;                      //原有佣兵信息
    /// <summary>
    /// Right-hand panel for the newly picked mercenary; 0 shows an empty choice.
    /// </summary>
    [SerializeField]
    public MercenaryBasicInfoItem ChooseMercenary;                   //选择佣兵信息

    [SerializeField]
    public GameObject OnChooseOptions;          //  确定取消选项条

    /// <summary>
    /// Set after InitData, so selection events only affect the page once its panels are reset.
    /// </summary>
    private bool isPageActive = false;
    private Dictionary<long, GoodPlayerItem> MercenaryDic = new Dictionary<long, GoodPlayerItem>();

    // Use this for initialization
    void Start()
    {
    }

    void OnEnable()
    {
        UICommonPageData.CurrentChoose_EmployeeIdAction += OnCurrentChooseIdChange_Action;
    }

    void OnDisable()
    {
        UICommonPageData.CurrentChoose_EmployeeIdAction -= OnCurrentChooseIdChange_Action;
    }

    //  页面激活
    public override void SetPageActive()
    {
        InitData();
        isPageActive = true;
        base.SetPageActive();

        // Here the page is registered after the base activation, not before.
        AllPageManager.Instance.OpenNewPage("佣兵选择");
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

        long nowMercenaryid = UICommonPageData.Instance.CurrentCompare_EmployeeId;

        if (OnChooseOptions != null)
        {
            OnChooseOptions.SetActive(false);
        }

        // Passing 0 clears the chosen panel, so the bar and panel start empty on every activation.
        NowMercenary.UpdateData(nowMercenaryid);
        ChooseMercenary.UpdateData(0);
        // Fetched by scene-object name on each activation, and used only to clear focus marks here
        // and in ResumeData.
        MercenaryDic = GameObject.Find("StoragePageMercenaryControl").GetComponent<StoragePageMercenaryControl>().AllMercenaryDic;
        foreach (KeyValuePair<long, GoodPlayerItem> goodMercenaryItem in MercenaryDic)
        {
            goodMercenaryItem.Value.UpdateOnFocusData(false);
        }
    }


    //  恢复数据
    private void ResumeData()
    {
        if (DeactiveObj)
        {
            DeactiveObj.SetActive(true);
        }

        foreach (KeyValuePair<long, GoodPlayerItem> goodMercenaryItem in MercenaryDic)
        {
            goodMercenaryItem.Value.UpdateOnFocusData(false);
        }
    }

    public void OnCurrentChooseIdChange_Action(long id)
    {
        // The click sound plays even when the page is inactive, because the active check comes
        // after it.
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        if (!isPageActive)
        {
            return;
        }

        ChooseMercenary.UpdateData(id);

        if (OnChooseOptions != null)
        {
            // An id of 0 means nothing is picked, so the confirm bar is hidden; any other id shows
            // it.
            if (id == 0)
            {
                OnChooseOptions.SetActive(false);
            }
            else
            {
                OnChooseOptions.SetActive(true);
            }
        }
    }

    //  选择完成
    public void OnClick_ChangeToComparePage()
    {
        CommonToolPageManager.Instance.OpenToolPageWithName("MercenaryComparePage");
    }

    //  装备选定佣兵
    public void OnClick_EquipChooseMercenary()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Gathers the chosen id, the team slot and the outgoing id from UICommonPageData before
        // any change is made.
        long equipMercenaryId = UICommonPageData.Instance.CurrentChoose_EmployeeId;

        int equipMode_fightPos = UICommonPageData.Instance.OnfocusTeam_ModeId;

        long outMercenaryId = UICommonPageData.Instance.CurrentCompare_EmployeeId;

        // An outgoing id of 0 means the slot is empty, so nothing is taken out.
        if (outMercenaryId != 0)
        {
            // The long ids are narrowed to int for these calls.
            PlayerEmployeeBll.EmployeeOutFightCell((int)outMercenaryId);
        }

        ResultActionModel result = PlayerEmployeeBll.EmployeeGetInFightCell((int)equipMercenaryId, equipMode_fightPos);

        if (result.IsSuccess)
        {
            MusicManager.Instance.PlayAudio("SZ_ywd", false, 0); 
            CommonToolPageManager.Instance.Current_Tips = "上阵成功！！";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");

            // Flags the shared data so mercenary views can see that the team has changed.
            UICommonPageData.Instance.IsUpdateMercenary = true;

            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
        else
        {
            // On failure the page stays open and shows the message from the result.
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
        }
    }

}
