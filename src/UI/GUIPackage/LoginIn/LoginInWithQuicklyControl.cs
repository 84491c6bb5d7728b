/*
 * Quick-login entry page whose three buttons play a click sound and forward to the parent
 * LoginInPageControl for quick login, account login or registration.
 */
using UnityEngine;

/// <summary>
/// 快速登陆UI控制
/// </summary>
public class LoginInWithQuicklyControl : BasicPageControl
{
    LoginInPageControl loginInPageControl;
    private void Start()
    {
        // Found in Start, so the buttons rely on a LoginInPageControl existing above this object
        // in the hierarchy.
        loginInPageControl =  GetComponentInParent<LoginInPageControl>();
    }

    //////////////////////////////// UI Event //////////////////////////////
    /// <summary>
    /// 点击事件，快速登陆
    /// </summary>
    public void Onclick_QuicklyLoginIn()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        loginInPageControl.LoginInQuickly();
    }
    /// <summary>
    /// 点击事件，转换到普通账户登陆
    /// </summary>
    public void Onclick_UserNameLoginIn()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        loginInPageControl.ChangePageTo_LoginInUserName();
    }
    /// <summary>
    /// 点击事件，转换到注册页面
    /// </summary>
    public void Onclick_RegisterLoginIn()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        loginInPageControl.ChangePageTo_LoginInRegister();
    }
}
