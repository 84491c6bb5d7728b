/*
 * Account-list entry page. On its first activation it builds one LoginUserItem per saved account
 * from the parent controller's dictionary and picks a current account, which the login button
 * sends to LoginInPageControl. Items call back to focus or delete an account; deletion updates the
 * shared dictionary and PlayerPrefs through the parent, then refocuses or falls back to the
 * quick-login page. A toggle flag drives the list's open and close animation.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// 本机账号列表，登陆用户账户控制
/// </summary>
public class LoginInWithUserNameControl : BasicPageControl 
{
    private LoginInPageControl loginInPageControl;

    #region UI
    //账户UI复制
    public GameObject SampleUserNameItem;
    public Transform UserListParentObj;
    // 账户列表 UI控制
    public LoginUserNameGroupTransform LoginTransform;
    //账户列表打开动画
    public UICommonAnimation CommonAni;
    // 展开动画按钮角度
    public Transform EffectArrowButton;
    public Image EffectMaskImage;
    // 更换账户按钮显示的账户名
    public Text TextCurrentUserName;
    #endregion
    // 创建UI item 标记
    private bool CreateOnce = true;
    // 账户数据
    public Dictionary<string, string> UserDic = new Dictionary<string, string>();
    // 账户展开列表开启布尔
    private bool userListHide = true;

    // 当前账户信息保存
    private string currentUserName = string.Empty;
    private string currentUserPassward = string.Empty;
    private void Start()
    {
        loginInPageControl = GetComponentInParent<LoginInPageControl>();
    }
    public override void SetPageActive()
    {
        // Items are created only on the first activation; later activations just close the list.
        InitData();
        SetUserListActive(false);
        userListHide = true;
        base.SetPageActive();
        LoginTransform.IniSetPositon();
    }
    /// <summary>
    /// 初始化账户数据，创建UI item.
    /// </summary>
    private void InitData()
    {
        if (!CreateOnce)
        {
            return;
        }
        // Assigns the parent's dictionary object itself, so removals here also change
        // LoginInPageControl.UserDic.
        UserDic = loginInPageControl.UserDic;
        foreach (var item in UserDic)
        {
            GameObject obj = Instantiate(SampleUserNameItem) as GameObject;
            obj.transform.SetParent(UserListParentObj);
            obj.name = item.Key;
            obj.transform.localScale = Vector3.one;
            LoginUserItem controlItem = obj.GetComponent<LoginUserItem>();
            controlItem.InitData(this, item.Key, LoginUserItem.LoginUserItemType.User);
            // Each pass overwrites the current account, so the last entry visited stays selected.
            // With no accounts it stays empty.
            currentUserName = item.Key;
            currentUserPassward = item.Value;
            TextCurrentUserName.text = currentUserName;
        }

        // Cleared after the loop so later activations reuse the items already created.
        CreateOnce = false;
    }
    //////////////////////////////// UI Event //////////////////////////////
    /// <summary>
    /// 点击事件，进入游戏与服务器登陆
    /// </summary>
    public void Onclick_UserNameLoginIn()
    {
        loginInPageControl.LoginInWithUserName(currentUserName, currentUserPassward);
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
        // The flag flips first, so a click while the list is hidden opens it.
        userListHide = !userListHide;
        SetUserListActive(!userListHide);
        LoginTransform.TransPositon();
    }

    private void SetUserListActive(bool active)
    {
        if (active)
        {
            // Opening plays a 0.2 second animation on Y from 360 to 180 and turns the arrow 180
            // degrees. Closing reverses both, and the mask image is enabled only while the list is
            // open.
            CommonAni.Form = new Vector3(0, 360, 0);
            CommonAni.To = new Vector3(0, 180, 0);
            CommonAni.Duration = 0.2f;
            CommonAni.ResetToBeginning();
            CommonAni.PlayForward();
            EffectArrowButton.localEulerAngles = new Vector3(0, 0, 180);
        }
        else
        {
            CommonAni.To = new Vector3(0, 360, 0);
            CommonAni.Form = new Vector3(0, 180, 0);
            CommonAni.Duration = 0.2f;
            CommonAni.ResetToBeginning();
            CommonAni.PlayForward();
            EffectArrowButton.localEulerAngles = new Vector3(0, 0, 0);

        }
        EffectMaskImage.enabled = active;
    }
    /// <summary>
    /// 点击事件，添加账户
    /// </summary>
    public void AddNewUser()
    {
        loginInPageControl.ChangePageTo_LoginInUserName();
    }
    /// <summary>
    /// 点击事件，删除账户
    /// </summary>
    /// <param name="name"></param>
    public void CancleOldUser(string name)
    {
        // Because UserDic is the parent's dictionary, the name is already gone from it when
        // CancleUserDicData runs, which then still removes it from its list and from PlayerPrefs.
        if (UserDic.ContainsKey(name))
        {
            UserDic.Remove(name);
        }

        // 删除本地账户数据
        loginInPageControl.CancleUserDicData(name);

        if (UserDic.Count != 0)
        {
            string usernm = string.Empty;
            //将账户list第一顺位账户赋值到当前账户
            foreach (var item in UserDic)
            {
                // Only the first entry enumerated becomes the new current account. OnfocusUser
                // also toggles the list.
                if (usernm == string.Empty)
                {
                    usernm = item.Key;
                    OnfocusUser(item.Key);
                }
            }
        }
        else
        {
            // With no accounts left, the screen returns to quick login, matching the PlayerPrefs
            // keys CancleUserDicData just deleted.
            loginInPageControl.ReturnPageToTopMain();
        }
    }
    public void OnfocusUser(string name)
    {
        // 更新当前账户
        currentUserName = name;
        // The indexer requires the name to still be in UserDic.
        currentUserPassward = UserDic[currentUserName];
        // 更新当前账户延伸
        TextCurrentUserName.text = currentUserName;
        // Toggles the list, so choosing an account from the open list closes it.
        OnClick_OpenUserList();
    }
    public void OnClick_ChangePageTo_UserNameLogin()
    {
        loginInPageControl.ChangePageTo_LoginInUserName();
        this.SetPageDeactive();
    }
}
