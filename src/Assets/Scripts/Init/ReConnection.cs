/*
 * Drives a reconnect sequence as a per-frame state machine. TrueReConnectionStart finds or creates
 * the loading manager, shows the tips page and sets loginStatus to Disconnection, and from then on
 * Update calls RefreshStatus each frame while isLinking is true. RefreshStatus first turns
 * failures from the static CheckClientVersionManager.currentStatus and from the DataControlCenter
 * player-data error flag into Error. It then dispatches on loginStatus to one GO_ handler, which
 * does its step and moves loginStatus on, usually to Wait. Error retries the whole sequence up to
 * MaxReConnectionCount times, and TheEnd tears down the loading manager and restores the main
 * scene.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Dal;
using MelvaLio.Model;
using MelvaLio.Scripts.Init;
using UnityEngine;
using MelvaLio.Scripts.NetScript.Connection;
using MelvaLio.Scripts.NetScript;
using MelvaLio.Commom;

public class ReConnection : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so when more than one ReConnection exists, Instance returns the last one
    /// to wake.
    /// </summary>
    private static ReConnection instance;
    public static ReConnection Instance
    {
        get
        {
            return instance;
        }
    }

    public GameObject loadingManagerPrefab;
    private GameObject loadingManager;
    private GameObject versionManager;
    public TipsPageControl tipsPageControl;
    public LoginStatus loginStatus;
    /// <summary>
    /// Set by TrueReConnectionStart only after its setup succeeds. It is cleared when retries run
    /// out, when no network is found and when the reconnect completes.
    /// </summary>
    private bool isLinking = false;
    public bool IsLinking
    {
        get
        {
            return isLinking;
        }
    }
    public bool NetReachability { get; set; }

    /// <summary>
    /// Counts the retries taken in the current reconnect cycle. GO_Error compares it with
    /// MaxReConnectionCount, and completion resets it to 0. With the maximum at 1, one failure
    /// triggers one more full attempt and a second failure gives up.
    /// </summary>
    private int ReConnectionCount = 0;
    private int MaxReConnectionCount = 1;

    /// <summary>
    /// Read and cleared in GO_ReConnectionComplete; no method in this class sets it to true.
    /// </summary>
    public bool NeedLoadLevel = false;  //是否需要加载mainLevel

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        // Polling stops as soon as isLinking is cleared, so whatever state is left in loginStatus
        // then waits for an outside RefreshStatus call or a new start.
        if (isLinking)
        {
            RefreshStatus();
        }
    }

    /// <summary>
    /// 刷新重连页面的状态，将初始化状态和登陆状态映射到重连状态
    /// </summary>
    public void RefreshStatus()
    {
        #region 初始化状态
        // Skipped during Disconnection and ChooseNet, so a failure status left in the shared
        // currentStatus by an earlier attempt does not force Error before GO_ChooseNet overwrites
        // it with Connecting. All six listed failure statuses map to Error, and any other status
        // leaves loginStatus alone.
        if (loginStatus != LoginStatus.Disconnection && loginStatus != LoginStatus.ChooseNet)
        switch (CheckClientVersionManager.currentStatus)
        {
            case CheckClientVersionManager.InitStatusEnum.ConnectFault:
                loginStatus = LoginStatus.Error;
                break;
            case CheckClientVersionManager.InitStatusEnum.CheckVersionFailt:
                loginStatus = LoginStatus.Error;
                break;
            case CheckClientVersionManager.InitStatusEnum.UpdateResourceFailt:
                loginStatus = LoginStatus.Error;
                break;
            case CheckClientVersionManager.InitStatusEnum.LonginError:
                loginStatus = LoginStatus.Error;
                break;
            case CheckClientVersionManager.InitStatusEnum.GetServerListError:
                loginStatus = LoginStatus.Error;
                break;
            case CheckClientVersionManager.InitStatusEnum.NETWORK_FAIL:
                loginStatus = LoginStatus.Error;
                break;
            default:
                break;
        }
        #endregion

        #region 玩家登陆状态
        // Checked only while a LoadingGameManager exists. The flag is cleared after it is read, so
        // one data failure causes a single Error transition instead of one per frame.
        if (LoadingGameManager.Instance && MonoSingleton<DataControlCenter>.Instance.GetPlayerDataIsError)
        {
            loginStatus = LoginStatus.Error;
            MonoSingleton<DataControlCenter>.Instance.GetPlayerDataIsError = false;
        }
        #endregion

        #region 重连状态
        // None, Wait and GetPlayerData do nothing, so the machine idles there until loginStatus is
        // changed from outside. Nothing in this class moves it to CheckLogin or ChooseServer.
        switch (loginStatus)
        {
            case LoginStatus.None:
                break;
            case LoginStatus.Wait:
                break;
            case LoginStatus.Error:
                GO_Error();
                break;
            case LoginStatus.CheckNet:
                GO_CheckNet();
                break;
            case LoginStatus.Disconnection:
                GO_DisConnection();
                break;
            case LoginStatus.ChooseNet:
                GO_ChooseNet();
                break;
            case LoginStatus.CheckLogin:
                GO_CheckLoginInfo();
                break;
            case LoginStatus.ChooseServer:
                GO_ChooseServer();
                break;
            case LoginStatus.GetPlayerData:
                break;
            case LoginStatus.TheEnd:
                GO_ReConnectionComplete();
                break;
            default:
                break;
        }
        #endregion
    }

    /// <summary>
    /// 重连开始
    /// </summary>
    public void ReConnectionStart()
    {
        // Only reloads the InitGame scene; the reconnect state itself is set up by
        // TrueReConnectionStart.
        Application.LoadLevel("InitGame");
    }

    public void TrueReConnectionStart()
    {
        // Falls back to a fixed scene path when the inspector reference is unset. If no object
        // exists at that path, Find returns null and GetComponent throws.
        if (tipsPageControl == null)
        {
            tipsPageControl = GameObject.Find("Canvas/ReConnectionFailed/ReConnectionTipsPageControl").GetComponent<TipsPageControl>();
        }
        DataControlCenter.PlayerLoginSuccess = false;//标识玩家登陆数据链路未完成

        #region 加载初始化管理的GameObject
        // Instantiated copies get the (Clone) suffix in their name, so this reuses a loading
        // manager left from an earlier attempt instead of creating a second one.
        loadingManager = GameObject.Find("LoadingManager(Clone)");
        if (loadingManager == null)
        {
            loadingManager = Instantiate(loadingManagerPrefab) as GameObject;
        }
        #endregion

        #region 寻找版本管理的gameObject
        versionManager = GameObject.Find("LoadingManager(Clone)/NetworkManager/CheckClientVersionManager");
        // Without the version manager the sequence cannot go on, so status becomes Error and
        // isLinking keeps its current value. If this run came from GO_Error, the next polled frame
        // retries or gives up; a fresh start stays idle.
        if (versionManager == null)
        {
            loginStatus = LoginStatus.Error;
            return;
        }
        #endregion

        // Disconnection makes the first polled RefreshStatus call GO_DisConnection. isLinking is
        // set last so that polling starts only after setup has succeeded.
        tipsPageControl.SetTips("重连中.");
        tipsPageControl.SetPageActive();
        loginStatus = LoginStatus.Disconnection;

        isLinking = true;
    }

    #region 各个状态的处理方法

    /// <summary>
    /// Example with MaxReConnectionCount 1: the first Error finds the count at 0, raises it to 1
    /// and restarts. A second Error finds 1 &lt; 1 false, so it stops polling, resets status to
    /// None and shows the restart tip. In MainGameUI the SuspendControl data is reset before
    /// restarting.
    /// </summary>
    private void GO_Error()
    {
        if (ReConnectionCount < MaxReConnectionCount)
        {
            ReConnectionCount++;
            if (Application.loadedLevelName == "MainGameUI")
            {
                SuspendControl.Instance.ReSetData();
            }
            TrueReConnectionStart();
            Debug.Log(string.Format("第{0}次重连开始", ReConnectionCount + 1));
        }
        else
        {
            isLinking = false;
            loginStatus = LoginStatus.None;
            tipsPageControl.SetTips("重连错误，请重启游戏");
        }
    }

    /// <summary>
    /// Reached after GO_DisConnection found no network. It restarts only once reachability reports
    /// a connection of any kind; otherwise it does nothing.
    /// </summary>
    private void GO_CheckNet()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            TrueReConnectionStart();
        }
    }

    /// <summary>
    /// With no network, polling stops and status becomes CheckNet. Otherwise the network layer is
    /// restarted and the client disconnected before moving to ChooseNet.
    /// </summary>
    private void GO_DisConnection()
    {
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            isLinking = false;
            tipsPageControl.SetTips("检测不到可用网络,请打开网络或者退出游戏");
            loginStatus = LoginStatus.CheckNet;
        }
        else//断线重连
        {
            NetSupplement.ReStart();
            VelteviaClient.Instance.Disconnect();
            loginStatus = LoginStatus.ChooseNet;
        }
    }

    /// <summary>
    /// Writing Connecting into the shared static status clears any failure value stored there. As a
    /// result, once status leaves ChooseNet, the first region of RefreshStatus no longer turns that
    /// old failure into Error.
    /// </summary>
    private void GO_ChooseNet()
    {
        tipsPageControl.SetTips("重连中..");
        CheckClientVersionManager.currentStatus = CheckClientVersionManager.InitStatusEnum.Connecting;
        loginStatus = LoginStatus.Wait;
    }

    /// <summary>
    /// An empty PlatForm preference selects account login with stored credentials. Any other value
    /// is passed on as a platform name for platform login with the saved UID and Token.
    /// </summary>
    private void GO_CheckLoginInfo()
    {
        tipsPageControl.SetTips("重连中...");
        string setPlatForm = PlayerPrefs.GetString("PlatForm");
        if (setPlatForm == string.Empty)
        {
            // Stored accounts are indexed from 0, so the last one is UserNumber - 1: with
            // UserNumber 3 the keys read are UserName2 and Passward2.
            int userPosition = PlayerPrefs.GetInt("UserNumber");
            string userName = PlayerPrefs.GetString(string.Format("UserName{0}", userPosition - 1), string.Empty);
            string pwd = PlayerPrefs.GetString(string.Format("Passward{0}", userPosition - 1), string.Empty);

            // With no saved name, status stays CheckLogin, so this branch runs again on every
            // polled frame.
            if (userName == string.Empty)
            {
                return;
            }

            LoadingGameManager.Instance.LoginIn(PlayerLoginTypeEnum.RegisterLogin, userName, pwd);
            loginStatus = LoginStatus.Wait;
        }
        else
        {
            //寻找版本管理的gameObject
            CheckClientVersionManager cc = versionManager.GetComponent<CheckClientVersionManager>();

            // versionManager is non-null here, because TrueReConnectionStart returns before
            // setting isLinking when it is missing.
            string UID = PlayerPrefs.GetString("UID");
            string token = PlayerPrefs.GetString("Token");
            cc.OnOthrePlatformUserLogin(setPlatForm, UID, token);
            loginStatus = LoginStatus.Wait;
        }
    }

    private void GO_ChooseServer()
    {
        tipsPageControl.SetTips("重连中....");
        // Cleared before selecting the server so that readiness reflects the new session only.
        MonoSingleton<DataControlCenter>.Instance.PlayerDataIsReady = false;//重置玩家数据是否获取完成

        //直接连原来的serverId
        LoadingGameManager.Instance.SelectServerOver();
        loginStatus = LoginStatus.Wait;
    }

    private void GO_GetPlayerData()
    {
        loginStatus = LoginStatus.TheEnd;
    }

    private void GO_ReConnectionComplete()
    {
        // Resetting the count gives the next disconnect a fresh retry budget.
        isLinking = false;
        ReConnectionCount = 0;
        // The loading manager is needed only during the reconnect, so it is destroyed when the
        // sequence completes.
        Destroy(loadingManager);
        tipsPageControl.SetPageDeactive();

        //预防犯病MainUI时不会走workChange方法，需要再次注册事件
        if (Application.loadedLevelName == "MainGameUI")
        {
            SuspendControl.Instance.RegisterHandler();
            CommonToolPageManager.Instance.CloseNowCurrentPage();
        }

        // A nonzero RoomId means the player was in a room, so the room is left and the UI is sent
        // back to MainUI_Page.
        if (RoomManager.Instance.RoomId != 0)
        {
            RoomManager.Instance.RequestExitRoom();
            AllPageManager.Instance.ChangePageWithButtonClick("MainUI_Page", false);
        }

        //判断是否需要加载MainGameUI
        if (NeedLoadLevel)
        {
            // NeedLoadLevel is cleared after loading, so the scene loads once per request. If the
            // player is already in MainGameUI and no load was requested, only the guide trigger is
            // started.
            Application.backgroundLoadingPriority = ThreadPriority.High;
            Application.LoadLevel("MainGameUI");
            NeedLoadLevel = false;
        }
        else if(Application.loadedLevelName == "MainGameUI")
        {
            SystemControl.Instance.InitTrigger();//进入主场景后开启人物引导
        }
    }

    private void QuitGame()
    {
        Application.Quit();
    }

    private void NetError()
    {
        NetReachability = false;
    }
    #endregion

    /// <summary>
    /// Explicit values. The path this class drives is Disconnection, ChooseNet, then Wait, after
    /// which CheckLogin, ChooseServer and TheEnd are each followed by Wait until the next step is
    /// set.
    /// </summary>
    public enum LoginStatus
    {
        None = 0,
        CheckNet = 1,
        Wait = 2,
        Error = 3,
        Disconnection = 4,
        ChooseNet = 5,
        CheckLogin = 6,
        ChooseServer = 7,
        GetPlayerData = 8,
        TheEnd = 9,
    }
}
