/*
 * Host for the legion sub-panels. On activation it fetches each panel's script from its GameObject
 * and hides every panel. It then opens at most one, chosen by
 * UICommonPageData.Instance.LegionOtherPageID, before activating itself. The prostrate function
 * and member management panels take their LegionMemberModel from UICommonPageData and keep it in
 * model. Awake stores the instance so LegionPage can reach LegionComControl through Instance.
 */
using UnityEngine;

public class LegionOtherControl : BasicPageControl {
    /// <summary>
    /// 静态实例
    /// </summary>
    public static LegionOtherControl instance;

    /// <summary>
    /// 战队宣言页面控制
    /// </summary>
    public GameObject AnnouncePageControl;
    /// <summary>
    /// 战队活跃度页面
    /// </summary>
    public GameObject ActivePageControl;
    /// <summary>
    /// 膜拜选择页面
    /// </summary>
    public GameObject ProstrateControl;
    /// <summary>
    /// 膜拜功能页面
    /// </summary>
    public GameObject ProstrateFunControl;
    /// <summary>
    /// 战队签到
    /// </summary>
    public GameObject LegionSignControl;
    /// <summary>
    /// 战队总排行
    /// </summary>
    public GameObject LegionHelpControl;
    /// <summary>
    /// 战队设置界面
    /// </summary>
    public GameObject LegionSettingControl;
    /// <summary>
    /// 战队成员管理
    /// </summary>
    public GameObject LegionManagerPersonControl;
    /// <summary>
    /// 修改头像页面
    /// </summary>
    public GameObject LegionIconControl;

    /// <summary>
    /// 公共操作部分
    /// </summary>
    public GameObject LegionComControl;


    /// <summary>
    /// 战队宣言页面
    /// </summary>
    private AnnounceChangePage m_ACPScript;
    private UICreateChildren m_CreateChildren;
    /// <summary>
    /// 战队活跃度页面
    /// </summary>
    private ActivePage m_ApScript;
    /// <summary>
    /// 膜拜选择页面
    /// </summary>
    private ProstratePage m_PPScript;
    /// <summary>
    /// 膜拜功能页面
    /// </summary>
    private ProstrateFunPage m_PFP;
    /// <summary>
    /// 战队签到
    /// </summary>
    private LegionSignPage m_LSP;
    /// <summary>
    /// 战队总排行
    /// </summary>
    private LegionHelpPage m_LHP;

    /// <summary>
    /// 战队设置界面
    /// </summary>
    private LegionSettingPage m_LSettingPage;

    /// <summary>
    /// 战队成员管理
    /// </summary>
    private LegionManagerPersonPage m_LMPersonScript;

    /// <summary>
    /// 图标选择页面
    /// </summary>
    private LegionIconPage m_LIPScript;

    /// <summary>
    ///传入的对象模型
    /// </summary>
    public MelvaLio.Model.LegionMemberModel model;

    /// <summary>
    /// Returns the component stored in Awake; it is null until a LegionOtherControl has woken, and
    /// the last one to wake replaces earlier ones.
    /// </summary>
    public static LegionOtherControl Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// 当前界面激活
    /// </summary>
    public override void SetPageActive()
    {
        // InitScript hides every panel before InitData opens one, so changing the tag between
        // activations leaves no earlier panel showing.
        InitScript();
        InitData();
        base.SetPageActive();
    }

    /// <summary>
    /// 实例化静态
    /// </summary>
    public void Awake()
    {
        // LegionPage.InitScript reads Instance.LegionComControl, so this Awake must have run
        // before LegionPage is activated.
        instance = this;
    }

    /// <summary>
    /// 初始化脚本
    /// </summary>
    public void InitScript()
    {
        m_ACPScript = AnnouncePageControl.GetComponent<AnnounceChangePage>();
        m_CreateChildren = this.gameObject.GetComponent<UICreateChildren>();
        m_ApScript = ActivePageControl.GetComponent<ActivePage>();
        m_PPScript = ProstrateControl.GetComponent<ProstratePage>();
        m_PFP = ProstrateFunControl.GetComponent<ProstrateFunPage>();
        m_LSP = LegionSignControl.GetComponent<LegionSignPage>();
        m_LHP = LegionHelpControl.GetComponent<LegionHelpPage>();
        m_LSettingPage = LegionSettingControl.GetComponent<LegionSettingPage>();
        m_LMPersonScript = LegionManagerPersonControl.GetComponent<LegionManagerPersonPage>();
        m_LIPScript = LegionIconControl.GetComponent<LegionIconPage>();

        m_ACPScript.SetPageDeactive();
        m_ApScript.SetPageDeactive();
        m_PPScript.SetPageDeactive();
        m_PFP.SetPageDeactive();
        m_LSP.SetPageDeactive();
        m_LHP.SetPageDeactive();
        m_LSettingPage.SetPageDeactive();
        m_LMPersonScript.SetPageDeactive();
        m_LIPScript.SetPageDeactive();
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData()
    {
        // The tag is compared with LegionOtherType values cast to int.
        int tag = UICommonPageData.Instance.LegionOtherPageID;
        switch (tag)
        {
            case (int)UICommonPageData.LegionOtherType.AnnouncePageControl:
                m_ACPScript.SetPageActive();
                m_ACPScript.Init();
                break;
            case (int)UICommonPageData.LegionOtherType.ActivePageControl:
                m_ApScript.SetPageActive();
                break;
            case (int)UICommonPageData.LegionOtherType.ProstrateControl:
                m_PPScript.SetPageActive();
                break;
            case (int)UICommonPageData.LegionOtherType.ProstrateFunControl:
                // SetProstrateId receives the model before the panel is activated.
                model = UICommonPageData.Instance.legionMemberModel;
                m_PFP.SetProstrateId(model);
                m_PFP.SetPageActive();
                break;
            case (int)UICommonPageData.LegionOtherType.LegionSignControl:
                m_LSP.SetPageActive();
                break;
            case (int)UICommonPageData.LegionOtherType.LegionHelpControl:
                m_LHP.SetPageActive();
                break;
            case (int)UICommonPageData.LegionOtherType.LegionSettingControl:
                m_LSettingPage.SetPageActive();
                break;
            case (int)UICommonPageData.LegionOtherType.LegionManagerPersonControl:
                // Init must come before SetPageActive, because
                // LegionManagerPersonPage.SetPageActive passes the stored model to CheckDuty.
                model = UICommonPageData.Instance.legionMemberModel;
                m_LMPersonScript.Init(model);
                m_LMPersonScript.SetPageActive();

                break;
            case (int)UICommonPageData.LegionOtherType.LegionIconPanel:
                m_LIPScript.SetPageActive();
                break;
            // For an unmatched tag every panel stays hidden, while the host itself is still
            // activated after the switch.
            default:
                break;
        }
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
