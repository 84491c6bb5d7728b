/*
 * Shows and edits a legion's settings: its emblem, who may join, and the minimum join level.
 * SetPageActive runs Init. Init reads the current values from the HasLegionPage singleton into two
 * private fields and their labels. The arrow buttons then change those fields on this page only.
 * Nothing reaches the server until the change-setting button sends the icon sprite name and both
 * fields. Members whose duty is low get two shield images over the controls. Leaving goes through
 * a confirm dialog, a leader check in OutLegion, and then a quit request whose callback closes the
 * page.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;

public class LegionSettingPage : BasicPageControl
{
    #region 设置2.0
    public Image Icon;//战队icon
    public Image imageShield;//第一个遮罩
    public Image buttonsShield;//第二个遮罩
    public Text LegionJionState;//加入战队状态
    /// <summary>
    /// Join mode being edited. It starts from the legion's JoinCheckMode, and the arrow buttons
    /// cycle it among 1, 2 and 3.
    /// </summary>
    private int IndexJionState;
    public Text LegionJionLv;//加入战队等级限制
    /// <summary>
    /// Minimum join level being edited. The arrow buttons move it along the steps 10, 15, 20, 25,
    /// 30, 40, 50 and 60.
    /// </summary>
    private int IndexJionLv;
    public GameObject LegionIconContorl;
    /// <summary>
    /// Looked up once from LegionIconContorl and cached, so later Init calls reuse it.
    /// </summary>
    private LegionIconPage m_LIPScript;//战队选国徽2.0
    #endregion
    public override void SetPageActive()
    {
        // Init runs before the base activation, so the labels and shields are already set when the
        // page shows.
        Init();
        base.SetPageActive();

    }
    private void Init()
    {
        if (m_LIPScript == null)
        {
            m_LIPScript = LegionIconContorl.GetComponent<LegionIconPage>();
        }
        // Loads a fresh sprite by the name of the emblem HasLegionPage currently shows. This page
        // starts with the same icon, and that sprite name is what the change request sends later.
        Icon.sprite = UICommonUtils.LoadSprite(HasLegionPage.Instance.uiInfo.LegionIcon.sprite.name.ToString());
        LegionCheck();
        LegionJoinLevel();
        // Low-duty members get both shields active; any other duty hides them.
        if (HasLegionPage.Instance.duty == HasLegionPage.Duty.low)
        {
            imageShield.gameObject.SetActive(true);
            buttonsShield.gameObject.SetActive(true);
        }
        else
        {
            imageShield.gameObject.SetActive(false);
            buttonsShield.gameObject.SetActive(false);
        }
    }
    public void LegionCheck()//加入战队状态
    {
        IndexJionState = HasLegionPage.Instance.legionBaseInfo.JoinCheckMode;
        // A value outside 1–3, such as 0, matches no case and leaves the label text as it was.
        switch (IndexJionState)
        {
            //0.不允许获取加入战队状态的加入战队状态(客户端为了优化)  1.允许任何人加入  2.不允许任何人加入  3.需验证申请加入
            case 1:
                LegionJionState.text = "允许任何人加入";
                break;
            case 2:
                LegionJionState.text = "不允许任何人加入";
                break;
            case 3:
                LegionJionState.text = "需验证申请加入";
                break;
        }
    }
    public void LegionJoinLevel()//加入战队等级限制
    {
        IndexJionLv = HasLegionPage.Instance.legionBaseInfo.JoinUserLevel;
        // The server value is shown as it is, even when it is not one of the step values; e.g. 12
        // shows "12级".
        LegionJionLv.text = IndexJionLv.ToString() + "级";
    }
    public void OnClick_Close_Button()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }
    public void OnClick_ExitLegion_Button()
    {
        LegionData.Instance.ShowConfig("确定退出战队吗", LegionData.ComType.COMMON, OutLegion);
    }
    public void OnClick_ChangeSetting_Button()
    {
        // Sends the locally edited values; until this call the arrow buttons only change this
        // page.
        SandRequestChangeLegionSetting(Icon.sprite.name, IndexJionState, IndexJionLv);
    }
    #region 按钮方法
    public void OnClick_ChangeIcon_Button()//替换国徽icon
    {
        CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
        // The icon page is activated right after the tool page opens.
        m_LIPScript.SetPageActive();
    }
    public void OnClick_LeftLegionJionState_Button()//更改加入战队状态
    {
        // The left button cycles 1 → 3 → 2 → 1; a state outside 1–3 is left unchanged.
        if (IndexJionState == 3)
        {
            IndexJionState = 2;
            LegionJionState.text = "不允许任何人加入";
        }
        else
        {
            if (IndexJionState == 1)
            {
                IndexJionState = 3;
                LegionJionState.text = "需验证申请加入";
            }
            else
            {
                if (IndexJionState == 2)
                {
                    IndexJionState = 1;
                    LegionJionState.text = "允许任何人加入";
                }
            }
        }
    }
    public void OnClick_RightLegionJionState_Button()//更改加入战队状态
    {
        // The right button cycles 1 → 2 → 3 → 1, the reverse of the left button.
        if (IndexJionState == 3)
        {
            IndexJionState = 1;
            LegionJionState.text = "允许任何人加入";
        }
        else
        {
            if (IndexJionState == 1)
            {
                IndexJionState = 2;
                LegionJionState.text = "不允许任何人加入";
            }
            else
            {
                if (IndexJionState == 2)
                {
                    IndexJionState = 3;
                    LegionJionState.text = "需验证申请加入";
                }
            }
        }
    }
    public void OnClick_LeftLegionJionLv_Button()//更改战队等级限制
    {
        // Steps one level down. 10 stays 10, and a value that is not a step, e.g. 12, matches no
        // case and stays unchanged.
        switch (IndexJionLv)
        {
            case 10:
                IndexJionLv = 10;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 15:
                IndexJionLv = 10;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 20:
                IndexJionLv = 15;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 25:
                IndexJionLv = 20;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 30:
                IndexJionLv = 25;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 40:
                IndexJionLv = 30;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 50:
                IndexJionLv = 40;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 60:
                IndexJionLv = 50;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
        }

    }
    public void OnClick_RightLegionJionLv_Button()//更改战队等级限制
    {
        // Steps one level up. 60 stays 60, and any value not listed, including 10, goes to 15.
        switch (IndexJionLv)
        {
            case 15:
                IndexJionLv = 20;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 20:
                IndexJionLv = 25;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 25:
                IndexJionLv = 30;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 30:
                IndexJionLv = 40;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 40:
                IndexJionLv = 50;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 50:
                IndexJionLv = 60;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            case 60:
                IndexJionLv = 60;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
            default:
                IndexJionLv = 15;
                LegionJionLv.text = IndexJionLv.ToString() + "级";
                break;
        }
    }
    #endregion
    #region 方法
    /// <summary>
    /// Called as the confirm dialog's callback. A high-duty member whose legion has other members
    /// is refused with a tip, after the shown emblem is reset from legionBaseInfo's icon. Otherwise
    /// the quit request is sent and LegionData's isClick flag is cleared.
    /// </summary>
    public void OutLegion()
    {
        //更改条件2  如果战队人数大于1人且并且为队长则不能退出战队  必须转移队长
        if (HasLegionPage.Instance.allLegionMemberList.Count > 1 && HasLegionPage.Instance.duty == HasLegionPage.Duty.high)
        {
            HasLegionPage.Instance.uiInfo.LegionIcon.sprite = UICommonUtils.LoadSprite(HasLegionPage.Instance.legionBaseInfo.LegionIcon);
            CommonToolPageManager.Instance.Current_Tips = "需转移战队长才可退出战队";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        SandRequestQuitLegion();
        LegionData.Instance.isClick = false;
    }

    #endregion
    #region 请求网络数据
    /// <summary>
    /// The parameters have the same names as the fields and shadow them, so the values passed in
    /// are what is sent.
    /// </summary>
    public void SandRequestChangeLegionSetting(string IconName, int IndexJionState, int IndexJionLv)//请求更改战队信息
    {
        // The handler is registered before the request so the reply is caught. The callback
        // unregisters it, so each request gets one callback.
        LegionSystemManager.Instance.RegisterHandler(
            LegionSystemManager.Instance.ChangeLegionSetting, ActionRequestChangeLegionSetting);
        LegionSystemManager.Instance.RequestChangeLegionSetting(IconName, IndexJionState, IndexJionLv);
    }
    public void ActionRequestChangeLegionSetting(object Result)
    {
        LegionSystemManager.Instance.UnregisterHandler(
            LegionSystemManager.Instance.ChangeLegionSetting, ActionRequestChangeLegionSetting);
        // 更改战队设置信息返回
        ResultActionModel result = Result as ResultActionModel;
        // On success the page closes. On failure it stays open with the server's message, so the
        // edits can be sent again.
        if (result.IsSuccess == true)
        {
            CommonToolPageManager.Instance.Current_Tips = "战队设置更改成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            SetPageDeactive();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    public void SandRequestQuitLegion()//退出战队信息
    {
        LegionSystemManager.Instance.RegisterHandler(
            LegionSystemManager.Instance.QuitLegion, ActionRequestQuitLegion);
        // Only the local player's id is sent.
        LegionSystemManager.Instance.RequestQuitLegion(PlayerData.Instance.BaseData.PlayerId);
    }
    public void ActionRequestQuitLegion(object Result)
    {
        LegionSystemManager.Instance.UnregisterHandler(
                LegionSystemManager.Instance.QuitLegion, ActionRequestQuitLegion);
        // 退出战队信息返回
        ResultActionModel result = Result as ResultActionModel;
        if (result.IsSuccess == true)
        {
            CommonToolPageManager.Instance.Current_Tips = "退出战队成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            // After a successful quit the page closes and AllPageManager switches pages as a
            // return button would.
            SetPageDeactive();
            AllPageManager.Instance.ChangePageWhitReturnButton();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = result.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }
    }
    #endregion
}
