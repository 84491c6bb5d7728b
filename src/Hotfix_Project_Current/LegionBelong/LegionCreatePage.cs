/*
 * Team-creation form. Activating it resets the icon to a default sprite, clears the name field and
 * shows the fixed 200-diamond cost. The create button checks the name and the player's diamonds
 * locally, then sends a create request; its callback either switches to HasLegionPage or shows the
 * server's error. The icon is chosen on LegionIconPage, which writes back into legionIcon and Icon
 * through the static instance.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;


public class LegionCreatePage : BasicPageControl
{
    /// <summary>
    /// Set in Awake; LegionIconPage writes the chosen icon through it.
    /// </summary>
    public static LegionCreatePage instance;
    public GameObject NotLegionPageControl;
    public GameObject HasLegionPageControl;
    public GameObject ChooseLegion;

    private LegionIconPage m_LIPScript;
    private NotLegionPage m_NLPScript;
    private HasLegionPage m_HLPScript;

    LegionSimpleInfoModel creatLegion;
    public Text Text_createLegionCostDiamond;
    public static LegionCreatePage Instance
    {
        get { return instance; }
    }
    public InputField inputNameField;
    public Text legionName;
    public Image legionIcon;

    public string Name { get; set; }
    public string Icon { get; set; }

    /// <summary>
    /// Fixed cost in diamonds, compared with PlayerData.HardMoney and shown when the page
    /// activates.
    /// </summary>
    private int createLegionCostDiamond { get { return 200; } }

    public void Awake()
    {
        instance = this;
    }

    public override void SetPageActive()
    {
        legionIcon.sprite = UICommonUtils.LoadSprite("CorpsHz_1");
        if (inputNameField)
        {
            inputNameField.text = string.Empty;
        }
        base.SetPageActive();
        Text_createLegionCostDiamond.text = createLegionCostDiamond.ToString();
    }

    /// <summary>
    /// Caches the icon page once, and later calls return early.
    /// </summary>
    private void Init()
    {
        if (m_LIPScript != null) return;

        m_LIPScript = LegionOtherControl.instance.LegionIconControl.GetComponent<LegionIconPage>();
    }

    /// <summary>
    /// Runs the displayed name through the sensitive-word filter on every change, skipping an empty
    /// name.
    /// </summary>
    public void OnInputValueChange()
    {
        if (!legionName.text.Equals(string.Empty))
        {
            legionName.text = NickNameSensitiveBll.Instance.ReturnNewChatText(legionName.text);
        }
    }

    /// <summary>
    /// Checks run in order and stop at the first failure with a tip: filtered name empty after
    /// trimming, characters outside the allowed set, length over 7, fewer than 200 diamonds, then
    /// the sensitive-name check. Name comes from the displayed text and Icon from the current
    /// sprite's name, and the request is sent only when both are non-null.
    /// </summary>
    public void OnClick_CreateLegionButton()
    {
        legionName.text = NickNameSensitiveBll.Instance.ReturnNewChatText(legionName.text);

        if (legionName.text.ToString().Trim() == string.Empty)
        {
            CommonToolPageManager.Instance.Current_Tips = "战队名称不能为空";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        // Allows only the middle dot, ASCII letters and digits, and characters in the CJK range 一
        // to 龥, with at least one character; spaces and punctuation fail.
        string pattern = @"^[·A-Za-z0-9一-龥]+$";
        Regex r = new Regex(pattern);
        if (!r.IsMatch(legionName.text))
        {
            CommonToolPageManager.Instance.Current_Tips = "战队名称有非法字符";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        if (legionName.text.ToString().Trim() == string.Empty)
        {
            CommonToolPageManager.Instance.Current_Tips = "战队名称不能添加特殊符号";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        // Length counts UTF-16 chars, so seven ideographs pass and eight fail.
        if (legionName.text.ToString().Length > 7)
        {
            CommonToolPageManager.Instance.Current_Tips = "战队名称不得超过7个字符";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        if (PlayerData.Instance.HardMoney < createLegionCostDiamond)
        {
            CommonToolPageManager.Instance.Current_Tips = "钻石不足，创建失败";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }

        if (!NickNameSensitiveBll.Instance.CheckLegionNameIsRight(legionName.text.ToString()))
        {
            CommonToolPageManager.Instance.Current_Tips = "战队名称包含敏感字符";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            return;
        }
        if (legionName)
        {
            Name = legionName.text;
        }
        if (legionIcon)
        {
            Icon = legionIcon.sprite.name;
        }
        if (Name != null && Icon != null)
        {
            SendRequestCreateLegion(Name, Icon);
        }
    }

    public void OnClick_CloseButton()
    {
        ChooseLegion.gameObject.SetActive(true);
        SetPageDeactive();
    }

    public void OnClick_ChangeLegionIconButton()
    {
        UICommonPageData.Instance.LegionOtherPageID = 8;
        CommonToolPageManager.Instance.OpenToolPageWithName("LegionOtherPage", true);
    }

    /// <summary>
    /// Activates HasLegionPage, which starts its own info requests, then hides this form and the
    /// no-team page.
    /// </summary>
    public void CreateLegionSuccess()
    {
        m_NLPScript = NotLegionPageControl.GetComponent<NotLegionPage>();
        m_HLPScript = HasLegionPageControl.GetComponent<HasLegionPage>();
        m_HLPScript.SetPageActive();
        SetPageDeactive();
        m_NLPScript.SetPageDeactive();
    }

    #region 网络请求方法
    /// <summary>
    /// These parameters shadow the legionName and legionIcon fields; here they are the strings
    /// built by the create button.
    /// </summary>
    public void SendRequestCreateLegion(string legionName, string legionIcon) //创建战队
    {
        LegionSystemManager.Instance.RegisterHandler(
    LegionSystemManager.Instance.CreateLegion, ActionCreateLegion);
        LegionSystemManager.Instance.RequestCreateLegion(legionName, legionIcon);
    }

    /// <summary>
    /// Unregisters before reading the result; on failure it shows the server's ErrorMsg as a tip.
    /// </summary>
    public void ActionCreateLegion(System.Object Result)//创建战队回调
    {
        LegionSystemManager.Instance.UnregisterHandler(
            LegionSystemManager.Instance.CreateLegion, ActionCreateLegion);
        ResultActionModel actionResult = Result as ResultActionModel;

        if (actionResult.IsSuccess)
        {
            CreateLegionSuccess();
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = actionResult.ErrorMsg;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
        }

    }
    #endregion

}
