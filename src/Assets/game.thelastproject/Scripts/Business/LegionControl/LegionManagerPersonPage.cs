/*
 * Management panel for one legion member. LegionOtherControl calls Init with the member model and
 * then SetPageActive. SetPageActive sets the appointment buttons from the member's position and
 * opens the panel only when HasLegionPage reports a duty other than low. Each action button
 * records an OperationIndex, passes Operation to LegionData.ShowConfig with a confirmation text
 * and hides the panel; confirming runs Operation, which sends a kick or a status change request.
 * Each request registers its result handler on LegionSystemManager first, and the handler
 * unregisters itself, shows a tip and, on success, asks HasLegionPage to refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Model;

public class LegionManagerPersonPage: BasicPageControl
{
    public Image Icon;
    public Text PersonName;
    public Text PersonLv;
    public Text ActivePoint;

    public GameObject ButtonOutPerson;
    public GameObject ButtonSetBoss;
    public GameObject ButtonSetSmallBoss;
    public GameObject ButtonRepealSmallBoss;


    private int playerId;
    /// <summary>
    /// Set by Init and read by SetPageActive through CheckDuty, so Init has to run first.
    /// </summary>
    private LegionMemberModel thisModel;
    //当前操作索引 0踢出队伍 1战队转让 2副官任命 3副官撤销
    private int OperationIndex;

    public override void SetPageActive()
    {

        CheckDuty(thisModel);
        // With low duty the panel stays inactive and a tip is shown instead.
        if (HasLegionPage.Instance.duty != HasLegionPage.Duty.low)
        {
            base.SetPageActive();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = "权限不足无法管理";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }

    public void Init(LegionMemberModel model)
    {
        thisModel = model;

        // playerId is the target of every request that Operation sends.
        playerId = model.playerId;
        Icon.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(model.IconID));
        ActivePoint.text = model.ActivePoint.ToString();
        PersonName.text = model.PlayerName;
        PersonLv.text ="Lv."+ model.PlayerLv;
    }


    /// <summary>
    /// 查看职务
    /// </summary>
    public void CheckDuty(LegionMemberModel model)
    {
        // Position 3 offers appointment and position 2 offers repeal; any other position, e.g. 1,
        // leaves both buttons as they were.
        if (model.PlayerPosition == 3)
        {
            ButtonSetSmallBoss.gameObject.SetActive(true);
            ButtonRepealSmallBoss.gameObject.SetActive(false);
        }
        if(model.PlayerPosition == 2)
        {
            ButtonSetSmallBoss.gameObject.SetActive(false);
            ButtonRepealSmallBoss.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 确定执行某项操作
    /// </summary>
    private void Operation()
    {
        // Index 0 sends a kick, and 1, 2 and 3 are passed on unchanged as the duty value of a
        // status change, e.g. index 2 sends duty 2 for playerId.
        switch (OperationIndex)
        {
            case 0:
                //踢出队伍
                SandRequestQuitLegion(playerId);
                break;
            case 1:
                //战队转让
                SandRequestChangeLegionMemberStatus(playerId, 1);
                break;
            case 2:
                //副官任命
                SandRequestChangeLegionMemberStatus(playerId, 2);
                break;
            case 3:
                //副官撤销
                SandRequestChangeLegionMemberStatus(playerId, 3);
                break;
            default:
                CommonToolPageManager.Instance.Current_Tips = "请选择膜拜方式？";
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
                break;;
        }
    }


    #region 点击事件

    /// <summary>
    /// 踢出战队按钮
    /// </summary>
    public void OnClick_OutPerson()
    {
        //操作索引设置为 0
        OperationIndex = 0;
        //显示公用操作配置页面
        LegionData.Instance.ShowConfig("是否踢出该名战队成员",LegionData.ComType.MANAGE,Operation);
        //当前页面关闭
        SetPageDeactive();
    }

    /// <summary>
    /// 战队长转让按钮
    /// </summary>
    public void OnClick_SetBoss()
    {
        //操作索引设置为 1
        OperationIndex = 1;
        //显示公用操作配置页面
        LegionData.Instance.ShowConfig("确认要转移战队长吗？这会使你成为普通成员并失去战队长的权限", LegionData.ComType.MANAGE, Operation);
        //当前页面关闭
        SetPageDeactive();
    }

    /// <summary>
    /// 任命副官按钮
    /// </summary>
    public void OnClick_SetSmallBoss()
    {
        //操作索引设置为 2
        OperationIndex = 2;
        //显示公用操作配置页面
        LegionData.Instance.ShowConfig("是否任命该战队成员为副官", LegionData.ComType.MANAGE, Operation);
        //当前页面关闭
        SetPageDeactive();
    }

    /// <summary>
    /// 撤销副官按钮
    /// </summary>
    public void OnClick_RepealSmallBoss()
    {
        //操作索引设置为 3
        OperationIndex = 3;
        //显示公用操作配置页面
        LegionData.Instance.ShowConfig("是否撤销该战队成员的副官", LegionData.ComType.MANAGE, Operation);
        //当前页面关闭
        SetPageDeactive();
    }


    #endregion

    #region 关闭事件
    /// <summary>
    /// 关闭本页面
    /// </summary>
    public void OnClick_Close()
    {
        // Closes through CommonToolPageManager by the page name "LegionOtherPage" rather than
        // through this panel's SetPageDeactive.
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }
   
    #endregion

    #region 变更成员状态
    /// <summary>
    /// 外部动作申请变更成员状态
    /// </summary>
    /// <param name="playerId">玩家Id</param>
    /// <param name="duty">目标职权值</param>
    public void SandRequestChangeLegionMemberStatus(int playerId, int duty)
    {
        // The handler is registered before the request and removed in
        // ActionRequestChangeLegionMemberStatus, so it stays registered only until the reply.
        Singleton<LegionSystemManager>.Instance.RegisterHandler(Singleton<LegionSystemManager>.Instance.ChangeLegionMemberStatus, ActionRequestChangeLegionMemberStatus);
        Singleton<LegionSystemManager>.Instance.RequestChangeLegionMemberStatus(playerId, duty);
    }

    /// <summary>
    /// 内部动作外部动作申请变更成员状态回调
    /// </summary>
    /// <param name="Result">动作结果</param>
    public void ActionRequestChangeLegionMemberStatus(object Result)
    {
        Singleton<LegionSystemManager>.Instance.UnregisterHandler(Singleton<LegionSystemManager>.Instance.ChangeLegionMemberStatus, ActionRequestChangeLegionMemberStatus);
        ResultActionModel info = Result as ResultActionModel;
        if (info.IsSuccess)
        {
            // On success the legion base info is requested again through HasLegionPage.
            HasLegionPage.Instance.SendRequestGetLegionBaseInfo();
            CommonToolPageManager.Instance.Current_Tips = "成员状态变更成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            // A failure uses the COMMON confirmation with no callback instead of the tips page,
            // and shows fixed text rather than ErrorMsg.
            LegionData.Instance.ShowConfig("成员状态变更失败", LegionData.ComType.COMMON, null);
        }
    }
    #endregion

    #region 剔除战队成员
    /// <summary>
    /// 外部动作申请剔除战队成员
    /// </summary>
    /// <param name="playerId">玩家Id</param>
    public void SandRequestQuitLegion(int playerId)
    {
        // A kick uses the QuitLegion channel with the target member's playerId.
        Singleton<LegionSystemManager>.Instance.RegisterHandler(Singleton<LegionSystemManager>.Instance.QuitLegion, ActionRequestQuitLegion);
        Singleton<LegionSystemManager>.Instance.RequestQuitLegion(playerId);
    }
    /// <summary>
    /// 内部动作外部动作申请剔除战队成员回调
    /// </summary>
    /// <param name="Result">动作结果</param>
    public void ActionRequestQuitLegion(object Result)
    {
        Singleton<LegionSystemManager>.Instance.UnregisterHandler(Singleton<LegionSystemManager>.Instance.QuitLegion, ActionRequestQuitLegion);
        ResultActionModel info = Result as ResultActionModel;
        if (info.IsSuccess)
        {
            // After a kick, the full member list is requested again through HasLegionPage.
            HasLegionPage.Instance.SendRequestGetAllLegionMemberInfo();
            CommonToolPageManager.Instance.Current_Tips = "踢出战队成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = info.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    #endregion
}
