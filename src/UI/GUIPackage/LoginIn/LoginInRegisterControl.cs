/*
 * Collects a new account name and a password entered twice. Value-change events mirror each input
 * field into a private string, and the register click validates those strings before passing them
 * to the parent LoginInPageControl.Register. Inputs and strings are reset each time the page
 * opens.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 注册账户页面控制
/// </summary>
public class LoginInRegisterControl : BasicPageControl
{
    private LoginInPageControl loginInPageControl;

    #region Data
    private string userName;
    private string passward;
    private string passwardConfirm;
    public InputField InputUserName;
    public InputField InputPassward;
    public InputField InputPasswardConfirm;
    #endregion
    private void Start()
    {
        ResumeData();
        // The parent controller is found once here, and every click handler relies on it.
        loginInPageControl = GetComponentInParent<LoginInPageControl>();
    }
    public override void SetPageActive()
    {
        // Clears earlier entries so a reopened form starts empty.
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
        if (InputPasswardConfirm)
        {
            InputPasswardConfirm.text = string.Empty;
        }
        userName = string.Empty;
        passward = string.Empty;
        passwardConfirm = string.Empty;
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
    /// 输入更改事件，输入密码
    /// </summary>
    public void OnValueChange_Passward()
    {
        passward = InputPassward.text;
    }
    /// <summary>
    /// 输入更改事件，确认密码
    /// </summary>
    public void OnValueChange_PasswardConfirm()
    {
        passwardConfirm = InputPasswardConfirm.text;
    }
    /// <summary>
    /// 点击事件，发送注册信息到服务器
    /// </summary>
    public void OnClick_Register()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Checks run in this order and stop at the first failure: empty name, name format, empty
        // password, mismatched confirmation, password format. Only the fields tied to the failure
        // are cleared.
        if (userName == string.Empty)
        {
            loginInPageControl.SetErrorTipsActive("账户名为空");
            return;
        }
        if (!CheckIsAcceptance(userName))
        {

            loginInPageControl.SetErrorTipsActive("用户名格式需为字母和数字，长度为6-16位");
            InputUserName.text = string.Empty;
            return;
        }
        if (passward == string.Empty)
        {
            loginInPageControl.SetErrorTipsActive("密码为空");
            InputPasswardConfirm.text = string.Empty;
            return;
        }
        if (passward != passwardConfirm)
        {
            loginInPageControl.SetErrorTipsActive("两次输入密码不相同");
            InputPasswardConfirm.text = string.Empty;
            return;
        }
        if (!CheckIsAcceptance(passward))
        {

            loginInPageControl.SetErrorTipsActive("密码格式需为字母和数字，长度为6-16位");
            InputPassward.text = string.Empty;
            InputPasswardConfirm.text = string.Empty;
            return;
        }
        loginInPageControl.Register(userName, passward);
    }
    /// <summary>
    /// 字符串规格检测，6-16位数字和字母
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    private bool CheckIsAcceptance(string str)
    {
        // Accepts 6 to 16 characters, each an ASCII digit (48-57), uppercase letter (65-90) or
        // lowercase letter (97-122). For example, Player01 passes, abc12 fails on length, and
        // player_01 fails at the underscore.
        if (str.Length < 6 || str.Length > 16)
        {
            return false;
        }
        char[] arrChar = str.ToCharArray();
        for (int i = 0; i < str.Length; i++)
        {
            int c = arrChar[i];
            // 数字
            if (c >= 48 && c <= 57)
            {
                continue;
            }
            // 大写英文
            if (c >= 65 && c <= 90)
            {
                continue;
            }
            // 小写英文
            if (c >= 97 && c <= 122)
            {
                continue;
            }
            return false;
        } 
        return true;
    }
}
