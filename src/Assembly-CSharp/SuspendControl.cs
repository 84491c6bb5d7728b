/*
 * Shows a full-screen waiting overlay between hang-up request and response network events, and
 * escalates when no response arrives. The spinner appears after 2 seconds, and a retry prompt
 * appears after WaitTimerLimit seconds. Used-up retries, a system error, or lost internet while
 * waiting reset the wait state and start a full reconnection through ReConnection. Response errors
 * either feed a running reconnection or open an error tips page.
 */
using MelvaLio.Scripts.NetScript;
using MelvaLio.Scripts.NetScript.Connection;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

public class SuspendControl : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the most recently awakened component is the one exposed.
    /// </summary>
    static SuspendControl instance;
    public static SuspendControl Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// 设置等待时间限制，防止死锁
    /// </summary>
    private float WaitTimerLimit = 10f;

    /// <summary>
    /// 等待弹框图标
    /// </summary>
    public GameObject Anima;
    /// <summary>
    /// 等待连接全屏弹窗
    /// </summary>
    public GameObject Page;
    /// <summary>
    /// 是否检查等待事件
    /// </summary>
    private bool IsWaitMsg;
    /// <summary>
    /// 等待时间
    /// </summary>
    private float WaitTimer;
    /// <summary>
    /// 设置重复连接次数
    /// </summary>
    private int MaxWaitCount = 1;
    /// <summary>
    /// 重复连接计数器，当超过设定值切换为重连登陆流程
    /// </summary>
    private int waitCount = 0;
    /// <summary>
    /// 重连失败弹窗
    /// </summary>
    public GameObject TryAgainMsgFrame;

    public Text RequestText;
    public Text MessageText;

    /// <summary>
    /// 是否关闭了连接点
    /// </summary>
    private bool IsinfinitePlay = false;

    private void Awake()
    {
        instance = this;
        Intialize();
    }
    protected void Intialize()
    {
        NetMessageHandle.OnResponseErrorAction += ActionReturnMainUI;
        NetSupplement.RegisterHandler("OnHangUpRequest", OnHangRequest);
        NetSupplement.RegisterHandler("OnHangUpResponse", OnHangResponse);
        Page.SetActive(false);
    }

    /// <summary>
    /// 注册
    /// </summary>
    public void RegisterHandler()
    {
        // Needed after ReSetData, which unregisters both handlers. Without re-registering, later
        // hang-up events no longer open or close the overlay.
        NetSupplement.RegisterHandler("OnHangUpRequest", OnHangRequest);
        NetSupplement.RegisterHandler("OnHangUpResponse", OnHangResponse);
    }

    /// <summary>
    /// 反注册
    /// </summary>
    public void UnRegisterHandler()
    {
        NetSupplement.UnregisterHandler("OnHangUpRequest", OnHangRequest);
        NetSupplement.UnregisterHandler("OnHangUpResponse", OnHangResponse);
    }

    private void OnHangRequest(object request)
    {
        // The implicit bool check on a Unity object skips callbacks that arrive after this
        // component is destroyed.
        if (this)
        {
            OpenWaitMsg();
            if (RequestText)
                RequestText.text = string.Format("");
        }
    }
    private void OnHangResponse(object request)
    {
        // A response clears the retry counter, so the next wait starts with its full retries.
        waitCount = 0;
        if (this)
        {
            CloseWaitMsg();
        }
    }
    private void Update()
    {
        // Runs every frame, but IsLinking blocks a second start while one is in progress.
        // ReSetData clears the triggering flags, so the reconnection starts once.
        if (IsinfinitePlay || waitCount >= MaxWaitCount)
        {
            if (!ReConnection.Instance.IsLinking)
            {
                ReSetData();
                ReConnection.Instance.TrueReConnectionStart();
            }
        }

        if (IsWaitMsg)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ReSetData();
                ReConnection.Instance.TrueReConnectionStart();
            }

            WaitTimer += Time.deltaTime;
            // The spinner stays hidden for the first 2 seconds, so short waits show only the blank
            // overlay.
            if (WaitTimer > 2f)
            {
                /// 等待2秒再显示等待
                Anima.SetActive(true);
            }
            else
            {
                Anima.SetActive(false);
            }
            if (WaitTimer >= WaitTimerLimit)
            {
                // Resetting the timer also hides the spinner again for 2 seconds while the prompt
                // is up.
                WaitTimer = 0f;
                /// 等待超过限制时间，弹出重试提示
                TryAgainMsgFrame.SetActive(true);
            }
        }
    }
    public void ReSetData()
    {
        waitCount = 0;
        IsinfinitePlay = false;
        WaitTimer = 0f;
        UnRegisterHandler();
        CloseWaitMsg();
    }
    public void OpenWaitMsg()
    {
        IsWaitMsg = true;
        WaitTimer = 0f;
        Page.SetActive(true);
    }
    public void CloseWaitMsg()
    {
        IsWaitMsg = false;
        Page.SetActive(false);
        TryAgainMsgFrame.SetActive(false);
    }
    public void OnClick_TryAgain()
    {
        WaitTimer = 0f;
        TryAgainMsgFrame.SetActive(false);
        // With MaxWaitCount at 1, the first click already reaches the limit. It returns without
        // Retry, and the next Update starts a full reconnection instead.
        waitCount++;
        if (IsinfinitePlay || waitCount >= MaxWaitCount)
            return;
        NetSupplement.Retry();
    }
    public void OnClick_CloseWaitMsg()
    {
        CloseWaitMsg();
    }
    public void ActionReturnMainUI()
    {
        if (this)
        {
            // During a reconnection the error becomes a login state change instead of a message to
            // the player.
            if (ReConnection.Instance.IsLinking)
            {
                ReConnection.Instance.loginStatus = ReConnection.LoginStatus.CheckNet;
            }
            else
            {
                CommonToolPageManager.Instance.Current_Tips = "网络连接异常，请检查网络！！！";
                CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
            }
        }
    }

    public void SystemError()
    {
        // Picked up by the next Update, which forces a full reconnection.
        IsinfinitePlay = true;
    }
}
