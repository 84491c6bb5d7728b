/*
 * Coordinates startup from network choice through version check, login and server selection to
 * loading player data and entering the main game scene. While enabled it is
 * CheckClientVersionManager's static status callback, and once a server is chosen it is also
 * GetPlayerDataManager's. Each status updates the loading label and may switch pages through
 * AllPageManager, raise an error notice, or call into InitPageControl and LoginInPageControl. Page
 * switches are skipped while a ReConnection instance exists. SetInGame either loads the MainGameUI
 * scene or, during an active reconnection, only marks it finished.
 */
using UnityEngine;
using System;
using MelvaLio.Scripts.Init;
using MelvaLio.Commom;
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine.UI;

public class LoadingGameManager : MonoBehaviour {

    public Text UILoadingStatus;
    /// <summary>
    /// These hold the last status received from each manager; nothing else in this class reads
    /// them.
    /// </summary>
    public CheckClientVersionManager.InitStatusEnum TestStatus;
    public GetPlayerDataManager.GetPlayerDataStatusEnum TestStatus2;
    public static bool isOnKeyLogin;

    private static LoadingGameManager instance = null;
    public static LoadingGameManager Instance
    {
        get
        {
            return instance;
        }
    }

    void Awake()
    {
        // Assigned in Awake, so other components can reach Instance from their Start onward.
        instance = this;
    }
    
    // Use this for initialization
    void Start () {
        // Both page controls are optional; when one is missing, the statuses that use it skip that
        // step.
        if (GameObject.Find("Init_Control") != null)
        {
            initPageCon = GameObject.Find("Init_Control").GetComponent<InitPageControl>();
        }

        if (GameObject.Find("LoginIn_Control") != null)
        {
            loginInPageControl = GameObject.Find("LoginIn_Control").GetComponent<LoginInPageControl>();
        }

        // No ReConnection instance means a fresh start, so the network choice page opens; during a
        // reconnect the current page is kept.
        if (ReConnection.Instance == null)
        {
            AllPageManager.Instance.ChangePageWithButtonClick("TestChooseNetwork_Page", false);
        }
    }

    void OnEnable()
    {
        // The assignment replaces any earlier handler, and OnDisable clears it so no callbacks
        // reach a disabled manager.
        CheckClientVersionManager.CheckClientVersionStatusChangeAction = OnClientVersionStatusChange;
    }

    void OnDisable()
    {
        CheckClientVersionManager.CheckClientVersionStatusChangeAction = null;
    }
    private InitPageControl initPageCon;
    private LoginInPageControl loginInPageControl;

    private void OnClientVersionStatusChange(string data,CheckClientVersionManager.InitStatusEnum status)
    {
        TestStatus = status;
        // The incoming text is shown first. SELECT_NETWORK replaces it with its own text, and
        // statuses with empty cases simply leave it displayed.
        UpdateLoadingStatus(data);
        switch (status)
        {
                //开始初始化游戏，之前需要选择内外网络
            case CheckClientVersionManager.InitStatusEnum.SELECT_NETWORK:
                UpdateLoadingStatus("选择内外网络");
                break;
                //比对内外网络，将其中连接成功的作为最优选择
            case CheckClientVersionManager.InitStatusEnum.CHECK_NETWORK_STATUS:
                break;
                //内外网络连接失败
            case CheckClientVersionManager.InitStatusEnum.NETWORK_FAIL:
                // The one-argument overload keeps ErrorNoticeControl's previous mode, so its
                // buttons act on whatever mode was set last.
                ErrorNoticeControl.Instance.SetErrorNotice("网络连接失败,请检查网络状态，重新进入！！");
                break;
                //连接网络中
            case CheckClientVersionManager.InitStatusEnum.Connecting:
                break;
                //连接网络成功
            case CheckClientVersionManager.InitStatusEnum.Connected:
                break;
                //连接网络失败
            case CheckClientVersionManager.InitStatusEnum.ConnectFault:
                ErrorNoticeControl.Instance.SetErrorNotice("网络连接失败,请关闭游戏进程，重新进入！！");
                break;
                //开始比对版本信息
            case CheckClientVersionManager.InitStatusEnum.CheckVersion:
                break;
                //比对版本信息失败
            case CheckClientVersionManager.InitStatusEnum.CheckVersionFailt:
                ErrorNoticeControl.Instance.SetErrorNotice("比对版本信息失败");
                break;
                //当前游戏版本过低，需要重新下载新版本
            case CheckClientVersionManager.InitStatusEnum.VersionTooOld:
                ErrorNoticeControl.Instance.SetErrorNotice("游戏版本过低，需要从应用商店重新下载");
                break;
                //开始更新资源
            case CheckClientVersionManager.InitStatusEnum.UpdateResource:
                // Starts the resource download through DataControlCenter's version object.
                MonoSingleton<DataControlCenter>.Instance.Version.StartDownLoad();
                break;
                //更新资源失败
            case CheckClientVersionManager.InitStatusEnum.UpdateResourceFailt:
                ErrorNoticeControl.Instance.SetErrorNotice("更新资源失败，请检查网络状态，重新登陆");
                break;
                //等待登陆
            case CheckClientVersionManager.InitStatusEnum.WaitingLogin:
                if (ReConnection.Instance == null)
                {
                    AllPageManager.Instance.ChangePageWithButtonClick("LoginIn_Page", false);
                }
                break;
                //登陆中
            case CheckClientVersionManager.InitStatusEnum.Logining:
                break;
                //登录错误
            case CheckClientVersionManager.InitStatusEnum.LonginError:
                UpdateLoginInError();
                break;
                //登陆成功，获取服务器列表成功
            case CheckClientVersionManager.InitStatusEnum.GetServerList:
                // The login page is told about success before the init page is opened.
                if (loginInPageControl != null)
                {
                    loginInPageControl.LoginInSuccess();
                }
                if (ReConnection.Instance == null)
                {
                    AllPageManager.Instance.ChangePageWithButtonClick("Init_Page", false);
                }
                break;
                //登陆成功，获取服务器列表失败
            case CheckClientVersionManager.InitStatusEnum.GetServerListError:
                ErrorNoticeControl.Instance.SetErrorNotice("获取服务器失败，请检查网络状态，重新登陆");
                break;
            case CheckClientVersionManager.InitStatusEnum.CheckVersionEnd:
                // InitServerData fills in the server info and hides the loading indicator, ending
                // the wait on the server page.
                if (initPageCon != null)
                {
                    initPageCon.InitServerData();
                }
                break;
        }
    }

    /// <summary>
    /// Hooked up by SelectServerOver. Every status updates the label, and only PlayerDataReady
    /// moves on into the game.
    /// </summary>
    private void OnPlayerLoginStatusEnumChange(GetPlayerDataManager.GetPlayerDataStatusEnum status)
    {
        TestStatus2 = status;
        switch (status)
        {
            case GetPlayerDataManager.GetPlayerDataStatusEnum.NetworkFailt:
                UpdateLoadingStatus("连接网络错误");
                break;
            case GetPlayerDataManager.GetPlayerDataStatusEnum.Connecting:
                UpdateLoadingStatus("连接中");
                break;
            case GetPlayerDataManager.GetPlayerDataStatusEnum.Connected:
                UpdateLoadingStatus("连接成功");
                break;
            case GetPlayerDataManager.GetPlayerDataStatusEnum.ConnectFault:
                UpdateLoadingStatus("连接失败");
                break;
            case GetPlayerDataManager.GetPlayerDataStatusEnum.GetPlayerData:
                UpdateLoadingStatus("获取玩家数据中");
                break;
            case GetPlayerDataManager.GetPlayerDataStatusEnum.GetPlayerDataError:
                // Any non-empty message stored on DataControlCenter replaces the generic failure
                // text.
                if (MonoSingleton<DataControlCenter>.Instance.errorMessage == string.Empty)
                {
                  UpdateLoadingStatus("获取玩家数据失败");
                }
                else
                {
                    UpdateLoadingStatus(MonoSingleton<DataControlCenter>.Instance.errorMessage);
                }
                break;
            case GetPlayerDataManager.GetPlayerDataStatusEnum.PlayerDataReady:
                UpdateLoadingStatus("整个操作全部完成");
                SetInGame();
                break;
        }
    }

    private void UpdateLoadingStatus(string description)
    {
        if (UILoadingStatus)
        {
            UILoadingStatus.text = description;
        }
    }

    /// <summary>
    /// Maps the login error recorded on CheckClientVersionManager to the UI. Empty password,
    /// missing user, empty registration fields, wrong password and already-logged-in open the
    /// low-mode notice, whose dismiss button only closes the page. A taken username shows the
    /// two-second floating tip, and every other code shows nothing.
    /// </summary>
    private void UpdateLoginInError()
    {
        switch (CheckClientVersionManager.LoginErrorType)
        {
            case LoginErrorTypeEnum.NotError:
                break;
            case LoginErrorTypeEnum.ParamLoginGuidError:
                break;
            case LoginErrorTypeEnum.ParamLoginTypeError:
                break;
            case LoginErrorTypeEnum.LoginNameEmptyError:
                break;
            case LoginErrorTypeEnum.LoginPasswordEmptyError:
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.Low_Error, "登录密码不能为空!!");
                break;
            case LoginErrorTypeEnum.LoginUserNotExists:
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.Low_Error, "该用户不存在!!");
                break;
            case LoginErrorTypeEnum.RegisterNameEmptyError:
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.Low_Error, "注册用户ID不能为空!!");
                break;
            case LoginErrorTypeEnum.RegisterPasswordEmptyError:
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.Low_Error, "用户注册密码不能为空!!");
                break;
            case LoginErrorTypeEnum.RegisterUserIsexists:
                ErrorNoticeControl.Instance.SetFudongTips("用户名已经存在！！");
                
                break;
            case LoginErrorTypeEnum.SystemError:
                break;
            case LoginErrorTypeEnum.AddNewPlayerIdError:
                break;
            case LoginErrorTypeEnum.PlayerGuidRepeate:
                break;
            case LoginErrorTypeEnum.UpdateOnlineException:
                break;
            case LoginErrorTypeEnum.PlayerUserIdRepeate:
                break;
            case LoginErrorTypeEnum.LoginPasswordError:
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.Low_Error, "登录密码不正确!!");
                break;
            case LoginErrorTypeEnum.LoginTimeout:
                break;
            case LoginErrorTypeEnum.RegisterTimeout:
                break;
            case LoginErrorTypeEnum.AccountAlreadyLongin:
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.Low_Error, "该账号已经登录!!");
                break;
        }
    }

    /// <summary>
    /// Stores the inside or outside network choice, then opens the download page unless
    /// reconnecting.
    /// </summary>
    public void SeleteNetworkOver(bool isOutSideNet)
    {
        MonoSingleton<DataControlCenter>.Instance.SetSelectedNetworkResult(isOutSideNet);
        if (ReConnection.Instance == null)
        {
            AllPageManager.Instance.ChangePageWithButtonClick("Download_Page", false);
        }
    }

    public void SeleteNoticeOver()
    {

    }

    /// <summary>
    /// Each call adds a new GetPlayerDataManager object under the scene's NetworkManager object,
    /// then points that manager's static status callback at this class.
    /// </summary>
    public void SelectServerOver()
    {
        GameObject playerDataManagerObj = new GameObject("GetPlayerDataManager");
        playerDataManagerObj.transform.parent = GameObject.Find("NetworkManager").transform;
        playerDataManagerObj.AddComponent<GetPlayerDataManager>();
        GetPlayerDataManager.PlayerLoginStatusEnumChangeAction = OnPlayerLoginStatusEnumChange;
    }

    private void SetInGame()
    {
        // A successful login is recorded in PlayerPrefs before any scene change.
        PlayerPrefs.SetInt("LoginSuccess", 1);
        if (ReConnection.Instance != null)
        {
            // A reconnection still linking stays in the current scene and is only marked finished.
            // Otherwise all resources are unloaded, background loading priority is raised to High,
            // and MainGameUI is loaded.
            if (!ReConnection.Instance.IsLinking)
            {
                MonoSingleton<GameResourcesSystem>.Instance.UnLoaderAllResources();
                Application.backgroundLoadingPriority = ThreadPriority.High;
                Application.LoadLevel("MainGameUI");
            }
            else
            {
                ReConnection.Instance.loginStatus = ReConnection.LoginStatus.TheEnd;
            }
        }
        else
        {
            // The fresh-start path runs the same steps as the non-linking reconnection branch.
            MonoSingleton<GameResourcesSystem>.Instance.UnLoaderAllResources();
            Application.backgroundLoadingPriority = ThreadPriority.High;
            Application.LoadLevel("MainGameUI");
        }    
    }

    //登录验证
    public void LoginIn(PlayerLoginTypeEnum type, string username, string passward)
    {
        // Passes the login type and credentials to DataControlCenter's static login action.
        DataControlCenter.OnLoginAction(type, username, passward);
    }
}
