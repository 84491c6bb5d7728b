/*
 * Visitor entry page, shown when a login has happened but no account is saved. Its buttons forward
 * to the parent LoginInPageControl for quick login, account login, registration or a return to the
 * quick-login page. A flag toggles an open and close animation.
 */
using UnityEngine;

/// <summary>
/// 游客登陆页面控制
/// </summary>
public class LoginInWithVisitorControl : BasicPageControl
{
    private LoginInPageControl loginInPageControl;

    // 账户列表打开动画
    public UICommonAnimation CommonAni;
    // 展开动画按钮角度
    public Transform EffectArrowButton;
    // 账户列表开启布尔
    private bool userListHide = true;
    private void Start()
    {
        loginInPageControl = GetComponentInParent<LoginInPageControl>();
    }
    public override void SetPageActive()
    {
        // The page always opens with the list closed and the flag set to match.
        SetUserListActive(false);
        userListHide = true;
        base.SetPageActive();
    }
    //////////////////////////////// UI Event //////////////////////////////
    /// <summary>
    /// 点击事件，取消游客账户模式，跳转到进入界面
    /// </summary>
    public void OnClick_CancleVistor()
    {
        // This also resets the parent's mode to quick login.
        loginInPageControl.ReturnPageToTopMain();
    }
    /// <summary>
    /// 点击事件，添加账户，跳转到账户登陆界面
    /// </summary>
    public void OnClick_AddNewUser()
    {
        loginInPageControl.ChangePageTo_LoginInUserName();
    }
    /// <summary>
    /// 点击事件，快速登陆
    /// </summary>
    public void Onclick_VistorLoginIn()
    {
        // Uses the quick-login path with empty credentials, so no account is saved on success.
        loginInPageControl.LoginInQuickly();
    }
    /// <summary>
    /// 点击事件，转换到注册页面
    /// </summary>
    public void Onclick_RegisterLoginIn()
    {
        loginInPageControl.ChangePageTo_LoginInRegister();
    }
    /// <summary>
    /// 展开账户列表
    /// </summary>
    public void OnClick_OpenUserList()
    {
        userListHide = !userListHide;
        SetUserListActive(!userListHide);
    }

    private void SetUserListActive(bool active)
    {
        if (active)
        {
            // Opening animates on Y from 150 to -12 over 0.2 seconds and turns the arrow 180
            // degrees. Closing swaps the ends and resets the arrow.
            CommonAni.Form = new Vector3(0, 150, 0);
            CommonAni.To = new Vector3(0, -12, 0);
            CommonAni.Duration = 0.2f;
            CommonAni.ResetToBeginning();
            CommonAni.PlayForward();
            EffectArrowButton.localEulerAngles = new Vector3(0, 0, 180);
        }
        else
        {
            CommonAni.To = new Vector3(0, 150, 0);
            CommonAni.Form = new Vector3(0, -12, 0);
            CommonAni.Duration = 0.2f;
            CommonAni.ResetToBeginning();
            CommonAni.PlayForward();
            EffectArrowButton.localEulerAngles = new Vector3(0, 0, 0);

        }
    }
}
