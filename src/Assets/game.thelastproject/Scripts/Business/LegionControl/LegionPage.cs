/*
 * Main legion page that shows the has-legion view or the no-legion view depending on whether the
 * player's LegionID is nonzero. Awake stores the singleton and subscribes to the KickOutArmyGroup
 * and ArmyApplyPass notifications. Each activation fetches the two view scripts and the
 * LegionConPage from LegionOtherControl. It then points LegionData.ShowConfig at
 * LegionConPage.ShowLegionConfig, which other legion panels call for confirmations, and finally
 * chooses the view.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Model;

public class LegionPage : BasicPageControl {

    /// <summary>
    /// 没有战队页面控制
    /// </summary>
    public GameObject NotLegionPageControl;
    /// <summary>
    /// 拥有战队页面控制
    /// </summary>
    public GameObject HasLegionPageControl;

    /// <summary>
    /// 单例
    /// </summary>
    private static LegionPage instance;

    /// <summary>
    /// 没有战队页面的脚本
    /// </summary>
    private NotLegionPage m_NLPScript;
    /// <summary>
    /// 拥有战队页面的脚本
    /// </summary>
    private HasLegionPage m_HLPScript;
    /// <summary>
    /// 战队操作页面脚本
    /// </summary>
    private LegionConPage m_LCPScript;

    /// <summary>
    /// 实例
    /// </summary>
    public static LegionPage Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// 当前页面激活
    /// </summary>
    public override void SetPageActive()
    {
        base.SetPageActive();
        // InitScript must precede InitDate, which dereferences m_LCPScript to build the ShowConfig
        // delegate.
        InitScript();
        InitDate();
        CheckPlayerHaveLegion();
    }


    #region 事件注册
    void Awake()
    {
        instance = this;

        // Registered once in Awake with no matching unregister in this class, so these handlers
        // stay active while the page is hidden.
        Singleton<LegionSystemManager>.Instance.RegisterHandler(Singleton<LegionSystemManager>.Instance.KickOutArmyGroup, ActionKickOutArmyGroup);
        Singleton<LegionSystemManager>.Instance.RegisterHandler(Singleton<LegionSystemManager>.Instance.ArmyApplyPass, ActionArmyApplyPass);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    private void InitDate()
    {
        LegionData.Instance.ShowConfig = new LegionData.ShowConfigBack(m_LCPScript.ShowLegionConfig);
    }

    /// <summary>
    /// 初始化脚本变量
    /// </summary>
    private void InitScript()
    {
        m_NLPScript = NotLegionPageControl.GetComponent<NotLegionPage>();
        m_HLPScript = HasLegionPageControl.GetComponent<HasLegionPage>();
        m_LCPScript = LegionOtherControl.Instance.LegionComControl.GetComponent<LegionConPage>();
    }

    /// <summary>
    /// 检查玩家是否有战队  并开始相关操作
    /// </summary>
    public void CheckPlayerHaveLegion()
    {
        // A LegionID of 0 is treated as having no legion.
        if (Singleton<PlayerData>.Instance.BaseData.LegionID != 0)
        {
            m_HLPScript.SetPageActive();
            m_NLPScript.SetPageDeactive();
        }
        else
        {
            m_NLPScript.SetPageActive();
            m_HLPScript.SetPageDeactive();
        }
    }
    #endregion

    #region 关闭事件
    /// <summary>
    /// 点击淹没背景 关闭此页面
    /// </summary>
    public void OnClick_Back_Button()
    {
        AllPageManager.Instance.ChangePageWhitReturnButton();
    }
    
    /// <summary>
    /// 踢出战队
    /// </summary>
    public void ActionKickOutArmyGroup(object Result)
    {
        ResultActionModel Info = Result as ResultActionModel;
        //关闭本页面
        m_HLPScript.SetPageDeactive();
        //回到战队主页面
        AllPageManager.Instance.ChangePageWhitReturnButton();
        //打开提示
        CommonToolPageManager.Instance.Current_Tips = "你已经被踢出战队";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
    }   

    /// <summary>
    /// 战队申请通过审批
    /// </summary>
    public void ActionArmyApplyPass(object Result)
    {
        ResultActionModel Info = Result as ResultActionModel;

        // Only a tip is shown; the view is not switched here, unlike LegionItem.JoinSucceed, which
        // re-activates this page.
        CommonToolPageManager.Instance.Current_Tips = "你的战队申请已经通过审核";
        CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);

    }

    #endregion
}
