/*
 * Drives the login screen. When the screen is shown, it hides every sub-page, reloads saved
 * accounts from PlayerPrefs and opens one entry sub-page, chosen by the first-login flag and the
 * account count. Child controls call back into it to switch sub-pages and to start quick, register
 * or account logins through LoadingGameManager, and the credentials are held in LastUserName and
 * LastUserPassward. When LoginInSuccess runs after the server reply, those credentials go into
 * numbered PlayerPrefs slots UserName{i} and Passward{i}, with the count in UserNumber and a cap
 * of four. The most recently used account ends up in the last slot.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Model;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Base.Utils;

/// <summary>
/// 登陆界面主页整体控制
/// </summary>
public class LoginInPageControl : BasicPageControl
{
    #region LoginIn
    /// <summary>
    /// 登陆主页面的模式
    /// </summary>
    public enum LoginInMainMode
    {
        /// <summary>
        /// Quickly is chosen on a first login, Vistor when a login has happened but the stored
        /// account count is zero, and UserName when accounts are stored. ReturnPageToMain reopens
        /// the page that matches this mode.
        /// </summary>
        Quickly,
        Vistor,
        UserName
    }
    // 目前登陆主页的模式
    public LoginInMainMode loginInMainMode = LoginInMainMode.Quickly;
	// 快速登陆按钮控制条
    public BasicPageControl SmallPage_LoginInWithQuickly;
    // 游客登陆按钮控制条
    public BasicPageControl SmallPage_LoginInWithVisitor;
    // 账号登陆按钮控制条
    public BasicPageControl SmallPage_LoginInWithUserName;
    // 账户登陆界面
    public BasicPageControl SmallPage_LoginInUserName;
    // 账户注册界面
    public BasicPageControl SmallPage_LoginInRegister;
    #endregion

    #region 账户列表数据
    //本地账户列表
    public Dictionary<string, string> UserDic = new Dictionary<string, string>();
    //应有顺序的账户名列表（主要传给UI）
    public List<string> UserNumberList = new List<string>();
    // 账户数量限制
    private int MaxUserNumber = 4;
    /// <summary>
    /// Mirrors the PlayerPrefs UserNumber key, which counts slots. It can exceed UserDic.Count when
    /// a slot holds an empty or repeated name.
    /// </summary>
    private int UserNumber = 0;
    // 首次登陆标记
    private bool IsFirstLogin;

    // 最后的账户名和密码
    private string LastUserName;
    private string LastUserPassward;

    // 保存账户参数的下标
    private int currentUserNumber = 0;
    /// <summary>
    /// Set by CheckUserListStatus. isMax means the slot count has reached MaxUserNumber, and
    /// isExist means LastUserName already occupies a slot. Both decide how LoginInSuccess and
    /// AddUserData write.
    /// </summary>
    private bool isMax = false;
    private bool isExist = false;
    #endregion

    #region Init LoginIn Page
    /// <summary>
    /// 游戏进入登陆页面根据PlayerPref初始化登陆主界面
    /// </summary>
    public override void SetPageActive()
    {
        // Every sub-page is hidden first, so only the one InitLoginInData activates is left
        // visible.
        ResumeSmallPageData();
        InitLoginInData();
        base.SetPageActive();
    }
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }
    private void InitLoginInData()
    {
        // 初始化账户数据
        InitUserDicData();

        // Example: after a quick login IsFirstLogin is stored as 0 while UserNumber stays 0, so
        // the next visit opens the visitor page. After one account login it opens the account
        // page.
        if (IsFirstLogin)
        {
            // 如果为第一次登陆，进入“快速登陆”界面
            SmallPage_LoginInWithQuickly.SetPageActive();
            loginInMainMode = LoginInMainMode.Quickly;
        }
        else if (UserNumber == 0)
        {
            // 如果不为第一次登陆，账户数量为0，进入游客界面 
            SmallPage_LoginInWithVisitor.SetPageActive();
            loginInMainMode = LoginInMainMode.Vistor;
        }
        else
        {
            // 否则进入账户登陆界面
            SmallPage_LoginInWithUserName.SetPageActive();
            loginInMainMode = LoginInMainMode.UserName;
        }
    }
    private void InitUserDicData()
    {
        // Cleared first so each activation rebuilds both collections from PlayerPrefs alone.
        UserDic.Clear();
        UserNumberList.Clear();
        // 初始化 IsFirstLogin
        if (PlayerPrefs.GetInt("IsFirstLogin", 1) == 1)
        {
            IsFirstLogin = true;
        }
        else
        {
            IsFirstLogin = false;
        }

        UserNumber = PlayerPrefs.GetInt("UserNumber", 0);

        if (UserNumber != 0)
        {
            for (int i = 0; i < UserNumber; i++)
            {
                string name = PlayerPrefs.GetString(string.Format("UserName{0}", i), string.Empty);
                string passward = PlayerPrefs.GetString(string.Format("Passward{0}", i), string.Empty);
                // Empty or repeated names are skipped, so UserDic and UserNumberList may hold
                // fewer entries than UserNumber. UserNumberList follows slot order, which puts the
                // most recently used account last.
                if (UserDic.ContainsKey(name) || name == string.Empty)
                {
                    continue;
                }
                UserDic.Add(name, passward);
                UserNumberList.Add(name);
            }
        }
    }
    /// <summary>
    /// 账号停用
    /// </summary>
    /// <param name="username"></param>
    public void CancleUserDicData(string username)
    {
        // Removes the account from the in-memory list and dictionary, then from PlayerPrefs,
        // closing the gap in the numbered slots.
        for (int i = 0; i < UserNumberList.Count; i++)
        {
            if (UserNumberList[i] == username)
            {
                UserNumberList.RemoveAt(i);
                UserDic.Remove(username);
                // The slot is looked up by name because list indices skip empty or repeated slots
                // and need not match slot numbers.
                int slot = FindUserSlot(username);
                PlayerPrefs.DeleteKey(string.Format("UserName{0}", slot));
                PlayerPrefs.DeleteKey(string.Format("Passward{0}", slot));
                // When no accounts remain, the count and first-login keys are deleted. The next
                // InitUserDicData then reads the defaults and reopens the quick-login page.
                if (UserDic.Count == 0)
                {
                    PlayerPrefs.DeleteKey("UserNumber");
                    PlayerPrefs.DeleteKey("IsFirstLogin");
                }
                else
                {
                    // Later slots shift down by one and the now-duplicated final slot is deleted.
                    // For example, removing a from slots a, b, c leaves b in slot 0, c in slot 1
                    // and a stored count of 2.
                    for (int j = slot + 1; j < UserNumber; j++)
                    {
                        string name = PlayerPrefs.GetString(string.Format("UserName{0}", j), string.Empty);
                        string passward = PlayerPrefs.GetString(string.Format("Passward{0}", j), string.Empty);
                        PlayerPrefs.SetString(string.Format("UserName{0}", j - 1), name);
                        PlayerPrefs.SetString(string.Format("Passward{0}", j - 1), passward);
                    }
                    PlayerPrefs.DeleteKey(string.Format("UserName{0}", UserNumber - 1));
                    PlayerPrefs.DeleteKey(string.Format("Passward{0}", UserNumber - 1));
                    PlayerPrefs.SetInt("UserNumber", UserNumber - 1);
                }
                // The in-memory count drops in both branches, keeping it equal to the stored count
                // or to the deleted key's default of 0.
                UserNumber -= 1;
            }
        }
    }
    /// <summary>
    /// Returns the first slot index whose stored name matches, or -1 when none matches.
    /// </summary>
    private int FindUserSlot(string username)
    {
        for (int s = 0; s < UserNumber; s++)
        {
            if (PlayerPrefs.GetString(string.Format("UserName{0}", s), string.Empty) == username)
            {
                return s;
            }
        }
        return -1;
    }
    #endregion

    //////////////////////////////// Switch UI Page //////////////////////////////
    private void ResumeSmallPageData()
    {
        // Unity objects test false when unassigned or destroyed, so missing sub-pages are skipped.
        if (SmallPage_LoginInWithQuickly)
        {
            SmallPage_LoginInWithQuickly.SetPageDeactive();
        }
        if (SmallPage_LoginInWithVisitor)
        {
            SmallPage_LoginInWithVisitor.SetPageDeactive();

        }
        if (SmallPage_LoginInWithUserName)
        {
            SmallPage_LoginInWithUserName.SetPageDeactive();
        }
        if (SmallPage_LoginInUserName)
        {
            SmallPage_LoginInUserName.SetPageDeactive();
        }
        if (SmallPage_LoginInRegister)
        {
            SmallPage_LoginInRegister.SetPageDeactive();
        }
    }
    public void ReturnPageToMain()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        ResumeSmallPageData();
        // Reopens the entry sub-page picked by InitLoginInData, or the one last forced by
        // ReturnPageToTopMain.
        switch (loginInMainMode)
        {
            case LoginInMainMode.Quickly:
                if (SmallPage_LoginInWithQuickly)
                {
                    SmallPage_LoginInWithQuickly.SetPageActive();
                }
                break;
            case LoginInMainMode.Vistor:
                if (SmallPage_LoginInWithVisitor)
                {
                    SmallPage_LoginInWithVisitor.SetPageActive();
                }
                break;
            case LoginInMainMode.UserName:
                if (SmallPage_LoginInWithUserName)
                {
                    SmallPage_LoginInWithUserName.SetPageActive();
                }
                break;
            default:
                break;
        }
    }
    public void ReturnPageToTopMain()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        // Forces quick-login mode, so a later ReturnPageToMain also lands on the quick-login page.
        loginInMainMode = LoginInMainMode.Quickly;
        ResumeSmallPageData();
        if (SmallPage_LoginInWithQuickly)
        {
            SmallPage_LoginInWithQuickly.SetPageActive();
        }
    }
    //////////////////////////////// UI Event //////////////////////////////
    /// <summary>
    /// 设置错误提示窗口
    /// </summary>
    /// <param name="tips"></param>
    public void SetErrorTipsActive(string tips)
    {
        ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.Low_Error, tips);
    }
    /// <summary>
    /// 点击事件，转换到账户注册页面
    /// </summary>
    public void ChangePageTo_LoginInRegister()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        ResumeSmallPageData();
        if (SmallPage_LoginInRegister)
        {
            SmallPage_LoginInRegister.SetPageActive();
        }
    }
    /// <summary>
    /// 点击事件，注册服务器
    /// </summary>
    /// <param name="username"></param>
    /// <param name="passward"></param>
    public void Register(string username, string passward)
    {
        // The credentials are kept until the server reply reaches LoginInSuccess, which saves them
        // as a local account.
        LastUserName = username;
        LastUserPassward = passward;
        LoadingGameManager.Instance.LoginIn(PlayerLoginTypeEnum.Register, username, passward);
    }

    /// <summary>
    /// 点击事件，转换到普通账户登陆
    /// </summary>
    public void ChangePageTo_LoginInUserName()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        ResumeSmallPageData();
        if (SmallPage_LoginInUserName)
        {
            SmallPage_LoginInUserName.SetPageActive();
        }
    }
    /// <summary>
    /// 点击事件，快速登陆
    /// </summary>
    public void LoginInQuickly()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        // Empty credentials mark a quick login, so LoginInSuccess counts the login but writes no
        // account slot.
        LastUserName = string.Empty;
        LastUserPassward = string.Empty;
        LoadingGameManager.Instance.LoginIn(PlayerLoginTypeEnum.FastLogin, string.Empty, string.Empty);
    }
    /// <summary>
    /// 点击事件，普通账户登陆
    /// </summary>
    /// <param name="username"></param>
    /// <param name="passward"></param>
    public void LoginInWithUserName(string username, string passward)
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Common");
        LastUserName = username;
        LastUserPassward = passward;
        LoadingGameManager.Instance.LoginIn(PlayerLoginTypeEnum.RegisterLogin, username, passward);
    }
    void Test(object oldData, DataMonitor nowData, string reson)
    {
    }
    /// <summary>
    /// 登陆后的服务器回执，保存数据
    /// </summary>
    public void LoginInSuccess()
    {
        // During a reconnection the reply is ignored, so no flags or account slots change.
        if (ReConnection.Instance != null && ReConnection.Instance.IsLinking)
        {
            return;
        }
        // From here on, InitLoginInData no longer treats the device as a first login.
        PlayerPrefs.SetInt("IsFirstLogin", 0);

        CheckUserListStatus();

        // On a full list with a new name, the loop writes the dictionary entries after the first
        // into one slot lower, and AddUserData then overwrites the last slot. When UserDic
        // enumerates in slot order a, b, c, d, logging in e leaves b, c, d, e.
        if (isMax && LastUserName != string.Empty)
        {
            if (isExist)
            {
                AddDataUserExist();
            }
            else
            {
                int i = 0;
                foreach (var item in UserDic)
                {
                    if (i > 0 && i < MaxUserNumber)
                    {
                        PlayerPrefs.SetString(string.Format("UserName{0}", i - 1), item.Key);
                        PlayerPrefs.SetString(string.Format("Passward{0}", i - 1), item.Value);
                    }
                    i++;
                }
                AddUserData();
            }

        }
        else if (LastUserName != string.Empty)
        {
            if (isExist)
            {
                AddDataUserExist();
            }
            else
            {
                AddUserData();
            }
        }
        // The reason string is set only around this one counter increment and then cleared. It
        // carries the last name (empty for quick logins) and the slot count after saving.
        Singleton<DataMonitorManager>.Instance.Reson = string.Format("pve.loginIn.{0}.{1}", LastUserName, UserNumber);
        Singleton<DataMonitorManager>.Instance.RecordIncrment(string.Format("Pve.loginIn.num"), 1);
        Singleton<DataMonitorManager>.Instance.Reson = string.Empty;
    }

    // 登陆后如果账户数量超过限制，自动覆盖最前账户
    private void CheckUserListStatus()
    {
        // With MaxUserNumber at 4, a fifth distinct account overwrites a slot instead of appending
        // one.
        if (UserNumber >= MaxUserNumber)
        {
            isMax = true;
        }
        else
        {
            isMax = false;
        }

        for (int i = 0; i < UserNumber; i++)
        {
            // The "None" default keeps missing slots from matching an empty LastUserName.
            if (PlayerPrefs.GetString(string.Format("UserName{0}", i), "None") == LastUserName)
            {
                isExist = true;
                return;
            }
        }
        isExist = false;
    }
    private void AddUserData()
    {
        // Both cases keep the count unchanged. A full list overwrites the last slot, which the
        // shift in LoginInSuccess left free, and an existing account is rewritten into the last
        // slot, which AddDataUserExist's shift vacated.
        if (isMax || isExist)
        {
            PlayerPrefs.SetString(string.Format("UserName{0}", UserNumber - 1), LastUserName);
            PlayerPrefs.SetString(string.Format("Passward{0}", UserNumber - 1), LastUserPassward);
        }
        else
        {
            // Otherwise the account is appended at the next free slot and the stored count grows;
            // for example, a count of 2 writes slot 2 and stores 3.
            PlayerPrefs.SetString(string.Format("UserName{0}", UserNumber), LastUserName);
            PlayerPrefs.SetString(string.Format("Passward{0}", UserNumber), LastUserPassward);
            UserNumber += 1;
            PlayerPrefs.SetInt("UserNumber", UserNumber);
        }
    }
    //账户本地已存在，重构账户列表数据
    private void AddDataUserExist()
    {
        // Moves an already saved account to the last slot. Its slot is deleted, later slots shift
        // down one, and AddUserData writes it at UserNumber - 1, so slots a, b, c with b logging
        // in become a, c, b. The stored password is replaced by the one just used.
        for (int i = 0; i < UserNumber; i++)
        {
            if (PlayerPrefs.GetString(string.Format("UserName{0}", i), "None") == LastUserName)
            {
                PlayerPrefs.DeleteKey(string.Format("UserName{0}", i));
                PlayerPrefs.DeleteKey(string.Format("Passward{0}", i));
                for (int j = i + 1; j < UserNumber; j++)  
                {
                    string name = PlayerPrefs.GetString(string.Format("UserName{0}", j), string.Empty);
                    string passward = PlayerPrefs.GetString(string.Format("Passward{0}", j), string.Empty);
                    PlayerPrefs.SetString(string.Format("UserName{0}", j - 1), name);
                    PlayerPrefs.SetString(string.Format("Passward{0}", j - 1), passward);
                }
                AddUserData();
            }
        }

    }
}
