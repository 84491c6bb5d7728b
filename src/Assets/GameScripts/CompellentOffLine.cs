/*
 * Shows a blocking notice and then logs the player out when the server forces the session off or
 * reports a locked account. Awake hooks both events. Each handler sets the tip text, shows
 * OffLineMask and schedules QuitGame through Invoke by name, after 5 s or 15 s. QuitGame clears
 * the login state, disconnects, runs the platform SDK logout and reloads the "InitGame" scene.
 * Update also polls key chords that send mecha upgrade requests and a transform request. The
 * transform flow is guarded by SaiYanTranfoming and a one-shot "SuperSaiYan" handler that clears
 * the flag when the response comes back.
 */
using MelvaLio.Base.Utils;
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Scripts.NetScript;
using UnityEngine.UI;
using System;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;


public class CompellentOffLine : MonoBehaviour
{
    public GameObject OffLineMask;//强制下线的遮罩,承装后续的提示信息
    public Text text_tips;//提示框
    /// <summary>
    /// Awake passes this to DontDestroyOnLoad, so it outlives the scene change that QuitGame
    /// starts.
    /// </summary>
    public GameObject Canves;

    /// <summary>
    /// Set right after a transform request is sent and cleared when its response arrives. While it
    /// is set, another attempt only shows a wait tip.
    /// </summary>
    public bool SaiYanTranfoming = false;
    void Awake()
    {
        // Both subscriptions are made once per instance. Each later event reaches this component
        // until it is destroyed.
        NetResponseHandler.OnPlayerAccountLockAction += new Action<string, DateTime, DateTime>(HandleLockedAccountResponse);
        NetSupplement.RegisterHandler("GetOffLineMsg", new ResponseHandlerDelegate(HandleCompellentOffLineResponse));
        DontDestroyOnLoad(Canves);
    }
    /// <summary>
    /// Registered for the "GetOffLineMsg" push. The parameter is ignored, and the player gets 5
    /// seconds to read the tip before QuitGame runs.
    /// </summary>
    public void HandleCompellentOffLineResponse(object parameter)
    {
        text_tips.text = "账号在其他地方登录";
        OffLineMask.SetActive(true);
        Invoke("QuitGame", 5.0f);
    }
    public void HandleLockedAccountResponse(string reseaon, DateTime begainTime, DateTime endTime)
    {
        string text = "对不起,您的帐号已被封停\n";
        text += "封号原因: " + reseaon + "\n";
        // Joining a DateTime to a string formats it with the current culture, so the period text
        // depends on the device locale.
        text += "从" + begainTime + "\n至 " + endTime;
        text_tips.text = text.ToString();
        OffLineMask.SetActive(true);
        // The lock notice waits 15 s, three times the forced-offline delay, because it carries a
        // reason and a period.
        Invoke("QuitGame", 15.0f);
    }
    /// <summary>
    /// QuitGame is only reached through Invoke("QuitGame", ...), so renaming it breaks both delayed
    /// calls without a compile error. FirstNoticePageControl in the reloaded scene reads the Logout
    /// flag set here and closes its notice at once instead of confirming the network mode.
    /// </summary>
    void QuitGame()
    {
        NorlaroSDKManager.Instance().Logout = true;
        DataControlCenter.PlayerLoginSuccess = false;
        VelteviaClient.Instance.Disconnect();
        DataControlCenter.Instance.PlayerDataIsReady = false;
        // Only Android and iPhone get a channel SDK logout. Other platforms, such as the editor,
        // go straight to the scene load.
        if (Application.platform == RuntimePlatform.Android)
        {
            ChannelSDK.Instance.MyLogout();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOS_SDK.Instance.Send_IOS_Logout();
        }
        Application.LoadLevel("InitGame");
        OffLineMask.SetActive(false);
    }
    /// <summary>
    /// GetKey stays true every frame while a key is held. Holding K with C, Q, W or E therefore
    /// sends the matching request on every frame, not once.
    /// </summary>
    void Update()
    {
        if (Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.C))
        {
            Singleton< MechaSystemManager >.Instance.RequestPlayerMechaLevelUpGrade(254801L);
        }
        if (Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.Q))
        {
            Singleton< MechaSystemManager >.Instance.RequestPlayerMechaStarUpGrade(254801L);
        }
        if (Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.W))
        {
            Singleton< MechaSystemManager >.Instance.RequestPlayerMechaUnitUpGrade(254801L, 1);
        }
        if (Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.E))
        {
            Singleton< MechaSystemManager >.Instance.RequestPlayerMechaCannonUpGrade(1, 1,1);
        }
        if (Input.GetKey(KeyCode.K) && Input.GetKey(KeyCode.R))
        {
         
        }

        // GetKeyDown is true only in the frame a key went down, so S and Y must land in the same
        // frame to trigger the transform.
        if (Input.GetKeyDown(KeyCode.S)&& Input.GetKeyDown(KeyCode.Y))//变身
        {
            TransFormSuperSaiYan();
        }
    }

    /// <summary>
    /// Checks run in order: a pending request first, then the already-transformed case, and only
    /// then is the one-shot handler registered and the request sent. The flag is set last, after
    /// the request has gone out.
    /// </summary>
    private void TransFormSuperSaiYan()
    {
        if (SaiYanTranfoming)
        {
            CommonToolPageManager.Instance.Current_Tips = "正在变身中,请耐心等待";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
        // Only the exact pair of user level 50 and VIP level 10 counts as already transformed.
        if (Singleton<PlayerData>.Instance.BaseData.UserLevel == 50 && Singleton<PlayerData>.Instance.UserVipLevel == 10)
        {
            CommonToolPageManager.Instance.Current_Tips = "你已经是赛亚人了,不要再调皮了";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            return;
        }
        NetSupplement.UnregisterHandler("SuperSaiYan", new ResponseHandlerDelegate(Action));
        NetSupplement.RegisterHandler("SuperSaiYan", new ResponseHandlerDelegate(Action));
        NetMessageHandle.Instance.RequestTransFormSuperSaiYan();
        SaiYanTranfoming = true;
    }

    /// <summary>
    /// The handler removes itself before reading the result, so each request is handled once. The
    /// busy flag is cleared whatever the outcome, which allows a retry after a failure.
    /// </summary>
    private void Action(object obj)
    {
        NetSupplement.UnregisterHandler("SuperSaiYan", new ResponseHandlerDelegate(Action));
        ISFSObject so = obj as ISFSObject;
        SaiYanTranfoming = false;
        if (so.GetBool("success"))
        {

            CommonToolPageManager.Instance.Current_Tips = "变身成功";
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
            //重新连接并且重新加载界面
            ReConnection.Instance.NeedLoadLevel = true;
            // On success, NeedLoadLevel makes the reconnect reload the scene, so the UI is rebuilt
            // from the server's new player state.
            ReConnection.Instance.TrueReConnectionStart();
        }
        else
        {
            // errorCode 1 and 2 each have their own tip. Any other value, such as 3, shows the
            // generic failure text.
            int code = so.GetInt("errorCode");
            string tips = string.Empty;
            if (code == 1)
            {
                //没有血统还想变身,你是在作弊啊
                tips = "没有血统还想变身,你是在作弊啊";
            }
            else if (code == 2)
            {
                tips = "你以为突破前端就能再变身一次吗";
            }
            else
            {
                tips = "由于未知原因变身失败";
            }
            CommonToolPageManager.Instance.Current_Tips = tips;
            CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage");
        }
    }
}
