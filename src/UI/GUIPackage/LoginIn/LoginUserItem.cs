/*
 * One row in the account list built by LoginInWithUserNameControl. InitData stores the owning
 * control and shows either an account name with the user layout or the add-user layout. The click
 * handlers forward focus, removal or add-account requests to that owner.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 账户登陆控制UI item
/// </summary>
public class LoginUserItem : MonoBehaviour
{
    /// <summary>
    /// item 种类
    /// </summary>
    public enum LoginUserItemType
    { 
        User,
        AddUser
    }

    public Text TextUserName;
    public GameObject ModeUser;
    public GameObject ModeAddUser;

    #region data
    private string UserName;
    private LoginInWithUserNameControl loginInWithUserNameControl;
    #endregion

    /// <summary>
    /// 初始化UI item 种类和数据
    /// </summary>
    /// <param name="control"></param>
    /// <param name="name"></param>
    /// <param name="type"></param>
    public void InitData(LoginInWithUserNameControl control, string name, LoginUserItemType type)
    {
        loginInWithUserNameControl = control; 
        // Only the User type stores a name, so an AddUser item keeps UserName unset.
        if (type == LoginUserItemType.User)
        {
            UserName = name;
            if (TextUserName)
            {
                TextUserName.text = name;
            }
            if (ModeUser)
            {
                ModeUser.SetActive(true);
            }
            if (ModeAddUser)
            {
                ModeAddUser.SetActive(false);
            }
        }
        else
        {
            if (ModeUser)
            {
                ModeUser.SetActive(false);
            }
            if (ModeAddUser)
            {
                ModeAddUser.SetActive(true);
            }
        }
    }
    //////////////////////////////////// UI Event ///////////////////////////////////
    public void OnClick_AddNewUser()
    {
        loginInWithUserNameControl.AddNewUser();
    }
    public void OnClick_CancleUser()
    {
        // The owner removes the account and refocuses before this row's GameObject is destroyed.
        loginInWithUserNameControl.CancleOldUser(UserName);
        // 删除本 item
        Destroy(gameObject);
    }

    public void OnClick_OnFocus()
    {
        loginInWithUserNameControl.OnfocusUser(UserName);
    }
}
