/*
 * Sends queued analytics records to a SmartFox server, one record per connection. LogData enqueues
 * a DaModel under a lock. Update walks a state machine that opens a connection when the queue is
 * non-empty, and FixedUpdate pumps SmartFox events so the callbacks can advance the state. Each
 * record rides in the parameters of a LoginRequest. After the login the handler disconnects and
 * the cycle restarts from IDLE for the next record. Failed connects or logins are retried on a
 * timer until reconnectCount reaches the configured threshold; after that the machine stays in
 * ERROR.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Base.Utils;

public class DataAnalyticsConnection : MelvaLio.Commom.MonoSingleton<DataAnalyticsConnection>
{
    // ==========================================
    // 定义和属性
    // ==========================================
    private enum ConnectionError
    {
        CONNECT_FAILED, //连接失败
        CONNECTION_LOST, //连接丢失
        LOGIN_FAILED, //登陆失败
        NETWORK_FAILED, //网络失败
    }

    /// <summary>
    /// The normal cycle per record is IDLE, CONNECT, CONNECTING, CONNECTED, LOGIN, LOGINING, LOGGED
    /// and back to IDLE; CONNECTING and LOGINING wait for SmartFox callbacks, while the others are
    /// advanced by Update on the next frame.
    /// </summary>
    private enum ConnectionState
    {
        IDLE,
        CONNECT, //发出给自己连接消息
        CONNECTING, //连接中
        CONNECTED, //连接成功
        LOGIN, //给自己发登陆消息
        LOGINING, //登陆中
        LOGGED, //登陆成功
        READY,
        WAIT, //等待改次连接关闭
        ERROR
    }

    private string loginUser = string.Empty;
    /// <summary>
    /// Counts connection attempts since the last CONNECTED, LOGGED or IDLE; only Connect increments
    /// it, so login retries do not raise it.
    /// </summary>
    private int reconnectCount = 0;

    // ==========================================
    // 私有变量
    // ==========================================
    private SmartFox smartFox = null;
    /// <summary>
    /// Holds the pending records, each sent in one login; it is accessed under lock(dataBuffer) in
    /// LogData and SendLoginRequest.
    /// </summary>
    private Queue<DaModel> dataBuffer = null;

    private string guid = null;
    private ConnectionState state = ConnectionState.IDLE;

    protected override void Initialize()
    {
        dataBuffer = new Queue<DaModel>();
        guid = MelvaLio.Commom.DeviceIdentifierManage.Instance.GetIdentifier();
    }

    public void OnDestroy()
    {
        dataBuffer = null;
        DestoryConnection();
    }

    /// <summary>
    /// Replaces any existing client with a fresh one and registers the four handlers. It returns
    /// without a client when the port is 0. It also zeroes reconnectCount, which Connect saves and
    /// restores around the call.
    /// </summary>
    private void CreateConnection()
    {
        if (MelvaLio.Commom.SystemConfig.AnalyticsServerPort == 0)
        {
            return;
        }

        DestoryConnection();

        smartFox = new SmartFox(false);
        smartFox.AddEventListener(SFSEvent.CONNECTION, OnConnection);
        smartFox.AddEventListener(SFSEvent.LOGIN, OnLogin);
        smartFox.AddEventListener(SFSEvent.LOGIN_ERROR, OnLoginError);
        smartFox.AddEventListener(SFSEvent.LOGOUT, OnLogout);

        reconnectCount = 0;
    }

    private void DestoryConnection()
    {
        if (smartFox != null)
        {
            smartFox.RemoveAllEventListeners();
            smartFox.Disconnect();
        }
        smartFox = null;
    }

    public void Update()
    {
        switch (state)
        {
            case ConnectionState.IDLE:
                {
                    // Only a non-empty queue starts a connection, so an empty buffer keeps the
                    // machine idle with no network traffic.
                    if (dataBuffer.Count > 0)
                    {
                        ChangeState(ConnectionState.CONNECT);
                    }
                    break;
                }
            case ConnectionState.CONNECT:
                {
                    Connect();
                    break;
                }
            case ConnectionState.CONNECTING:
                {
                    //do nothing, wait network msg
                    break;
                }
            case ConnectionState.CONNECTED:
                {
                    ChangeState(ConnectionState.LOGIN);
                    break;
                }
            case ConnectionState.LOGIN:
                {
                    //给自己发登陆消息
                    SendLoginRequest();
                    break;
                }
            case ConnectionState.LOGINING:
                {
                    //do nothing, wait network msg
                    break;
                }
            case ConnectionState.LOGGED:
                {
                    ChangeState(ConnectionState.IDLE);
                    break;
                }
            case ConnectionState.READY:
                {
                    break;
                }
            case ConnectionState.WAIT:
                {
                    Disconnect();
                    break;
                }
            case ConnectionState.ERROR:
                {
                    break;
                }
        }
    }

    // ==========================================
    // SmartFox Event Callback
    // --平台信息通过LoginRequest发送，系统自动适配
    // ==========================================
    private void OnConnection(BaseEvent evt)
    {
        // Callbacks arriving after the state has moved on, for example after a retry timer rewound
        // it, are ignored.
        if (state != ConnectionState.CONNECTING)
        {
            return;
        }

        bool success = (bool)evt.Params["success"];
        if (success)
        {
            ChangeState(ConnectionState.CONNECTED);
        }
        else
        {
            string error = (string)evt.Params["errorMessage"];
            OnError(ConnectionError.CONNECT_FAILED, error);
        }
    }

    private void OnLogin(BaseEvent evt)
    {
        // Going to LOGGED makes the next Update return to IDLE, which reconnects if more records
        // are queued.
        ChangeState(ConnectionState.LOGGED);

        //断开重新连接,因为一次连接只允许一次登陆验证
        smartFox.Disconnect();
    }

    private void OnLoginError(BaseEvent evt)
    {
        OnError(ConnectionError.LOGIN_FAILED, (string)evt.Params["errorMessage"]);
    }

    private void OnLogout(BaseEvent evt)
    {
        ChangeState(ConnectionState.CONNECTED);
    }

    // ==========================================
    // 逻辑实现
    // ==========================================
    private void ReconnectTimerEvent(object source, MelvaLio.Base.Timer.ElapsedEventArgs e)
    {
        // Rewinds the state only if the attempt is still pending, so a callback that already moved
        // the state takes precedence.
        if (state == ConnectionState.CONNECTING)
        {
            ChangeState(ConnectionState.CONNECT);
        }
        else if (state == ConnectionState.LOGINING)
        {
            ChangeState(ConnectionState.LOGIN);
        }
    }

    private void OnError(ConnectionError error, string errorMessage)
    {
        // Errors outside CONNECTING or LOGINING are ignored. With a threshold of 3, the connects
        // leave reconnectCount at 1, 2 and 3; after the third failure, 3 < 3 is false and the
        // state becomes ERROR, which Update never leaves.
        if (state == ConnectionState.CONNECTING || state == ConnectionState.LOGINING)
        {
            if (CheckReconnect())
            {
                MelvaLio.Base.Timer.MonoTimer timer = new MelvaLio.Base.Timer.MonoTimer(MelvaLio.Commom.SystemConfig.pvpReconnectDealyTime);
                timer.Interval = MelvaLio.Commom.SystemConfig.pvpReconnectDealyTime * 1000;
                // The retry is not made here; the timer rewinds the state through
                // ReconnectTimerEvent, and a later Update performs it.
                timer.Elapsed += new MelvaLio.Base.Timer.ElapsedEventHandler(ReconnectTimerEvent);
                timer.Enabled = true;
                timer.Start();
            }
            else
            {
                ChangeState(ConnectionState.ERROR);
            }
        }

        if (error == ConnectionError.CONNECTION_LOST)
        {
            //do nothing skip
        }
    }

    private bool CheckReconnect()
    {
        if (reconnectCount < MelvaLio.Commom.SystemConfig.pvpReconnectThreshold)
        {
            return true;
        }
        return false;
    }

    private void ChangeState(ConnectionState state)
    {
        // Reaching CONNECTED, LOGGED or IDLE counts as progress and clears the attempt count,
        // while CONNECTING and LOGINING keep it.
        if (state == ConnectionState.CONNECTED
            || state == ConnectionState.LOGGED
            || state == ConnectionState.IDLE)
        {
            reconnectCount = 0;
        }

        this.state = state;
    }

    public void FixedUpdate()
    {
        if (this.smartFox != null)
        {
            // Pumps the SmartFox event queue on each fixed step, and the registered handlers such
            // as OnConnection and OnLogin are dispatched from here.
            smartFox.ProcessEvents();
        }
    }

    private void SendLoginRequest()
    {
        // When the client is not connected, this returns without changing state, so Update calls
        // it again on the next frame.
        if (smartFox == null || !smartFox.IsConnected)
        {
            return;
        }

        // When TestStatus is at least TEST_PVP, the player unique id becomes the login name;
        // otherwise the device identifier does.
        if (LoadingGameManager.Instance && LoadingGameManager.Instance.TestStatus >= TestStatus.TEST_PVP)
        {
            loginUser = MelvaLio.Bll.NetResponseHandler.GetPlayerUniqueId.ToString();
        }
        else
        {
            loginUser = MelvaLio.Commom.DeviceIdentifierManage.Instance.GetIdentifier();
        }

        // Takes at most one record; with an empty queue nothing is sent and the state stays LOGIN.
        DaModel model = DaModel.Empty;
        lock (dataBuffer)
        {
            if (dataBuffer.Count != 0)
            {
                model = dataBuffer.Dequeue();
            }
        }

        if (model.IsEmpty())
        {
            return;
        }

        // The login parameters carry the record: g is the game code, c the platform, u the device
        // guid, s and p are added only once player data is ready, t holds the model type as an int
        // and d holds the data when it is non-empty.
        ISFSObject inData = new SFSObject();
        inData.PutInt("g", MelvaLio.Commom.SystemConfig.GameCode);
        inData.PutUtfString("c", NorlaroSDKManager.Instance().UserInfo.platform);
        inData.PutUtfString("u", guid);
        if (MelvaLio.Commom.MonoSingleton<MelvaLio.Bll.DataControlCenter>.Instance.PlayerDataIsReady)
        {
            inData.PutInt("s", MelvaLio.Bll.NetResponseHandler.GetPlayerLoginServerId);
            inData.PutInt("p", MelvaLio.Bll.NetResponseHandler.GetPlayerId);
        }

        inData.PutInt("t", (int)model.type);
        if (!string.IsNullOrEmpty(model.data))
        {
            inData.PutUtfString("d", model.data);
        }

        LoginRequest req = new LoginRequest(loginUser, string.Empty, MelvaLio.Commom.SystemConfig.AnalyticsZone, inData);

        smartFox.Send(req);
        state = ConnectionState.LOGINING;
    }

    public void Connect()
    {
        // Because CreateConnection zeroes the count, it is restored here, and the increment after
        // ChangeState counts this attempt.
        int attempts = reconnectCount;
        CreateConnection();
        reconnectCount = attempts;

        ChangeState(ConnectionState.CONNECTING);
        reconnectCount++;
        smartFox.Connect(MelvaLio.Commom.SystemConfig.AnalyticsServerAddress, MelvaLio.Commom.SystemConfig.AnalyticsServerPort);
    }

    public void Logout()
    {
        smartFox.Send(new LogoutRequest());
    }

    public void Disconnect()
    {
        DestoryConnection();
        ChangeState(ConnectionState.IDLE);
    }

    private bool IsDisable()
    {
        return (MelvaLio.Commom.SystemConfig.AnalyticsServerPort == 0);
    }

    public void LogData(string data)
    {
    }

    public void LogData(DaModel model)
    {
        // With port 0 the record is dropped, so the queue stays empty and Update never tries to
        // connect.
        if (IsDisable())
        {
            return;
        }

        lock (dataBuffer)
        {
            dataBuffer.Enqueue(model);
        }
    }
}
