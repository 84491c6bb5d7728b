/*
 * Account login form. Value-change events mirror the name and password inputs into private
 * strings, and the server field and serverId are reset to 1 whenever the page opens. The login
 * click checks the values before calling the parent LoginInPageControl.LoginInWithUserName.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 账户登陆页面控制
/// </summary>
public class LoginInUserNameControl : BasicPageControl
{
    private LoginInPageControl loginInPageControl;
    #region Data
    private string userName;
    private string passward;
    private int serverId;
    public InputField InputUserName;
    public InputField InputPassward;
    public InputField InputServerId;
    #endregion
    private void Start()
    {
        ResumeData();
        loginInPageControl = GetComponentInParent<LoginInPageControl>();
    }
    public override void SetPageActive()
    {
        ResumeData();
        base.SetPageActive();
    }
    // 重置数据
    private void ResumeData()
    {
        if (InputUserName)
        {
            InputUserName.text = string.Empty;
        }
        if (InputPassward)
        {
            InputPassward.text = string.Empty;
        }
        if (InputServerId)
        {
            // The server input shows 1, and serverId is set to match.
            InputServerId.text = 1.ToString();
        }
        userName = string.Empty;
        passward = string.Empty;
        serverId = 1;
    }
    //////////////////////////////// UI Event //////////////////////////////
    /// <summary>
    /// 返回登陆主页
    /// </summary>
    public void OnClick_ReturnMain()
    {
        loginInPageControl.ReturnPageToMain();
    }
    /// <summary>
    /// 输入更改事件，输入账户名
    /// </summary>
    public void OnValueChange_UserName()
    {
        userName = InputUserName.text;
    }
    /// <summary>
    /// 输入更改事件，输入账户密码
    /// </summary>
    public void OnValueChange_Passward()
    {
        passward = InputPassward.text;
    }
    /// <summary>
    /// 点击事件，发送登陆信息
    /// </summary>
    public void OnClick_LoginInWithUserName()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Checks stop at the first failure, in this order: empty name, empty password, server id
        // of zero. The inputs are not cleared.
        if (userName == string.Empty)
        {
            loginInPageControl.SetErrorTipsActive("账户名为空");
            return;
        }
        if (passward == string.Empty)
        {
            loginInPageControl.SetErrorTipsActive("密码为空");
            return;
        }
        if (serverId == 0)
        {
            loginInPageControl.SetErrorTipsActive("服务器为空");
            return;
        }
        loginInPageControl.LoginInWithUserName(userName, passward);
    }
}
