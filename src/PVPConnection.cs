/*
 * Drives a SmartFox client through connect, login, room join and a ready handshake into a PVP
 * match, then relays match traffic between the game and the server. The owner calls Update each
 * frame to act on the current ConnectionState, and FixedUpdate so SmartFox dispatches its events.
 * Event handlers only move the state forward, and Update sends the next request when it sees a
 * request state. A failure during an in-flight step either schedules a timer that rewinds the
 * state so Update retries, or drops to IDLE once reconnectCount reaches the configured threshold.
 * Server messages go out through CommandExtensionHandler, lifecycle changes through NotifyHandler
 * as named strings, and a separate test mode reuses the same state and Update loop to time a bare
 * connection.
 */
using UnityEngine;
using System;
using MelvaLio.Core;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using MelvaLio.Base.Timer;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVP;
using MelvaLio.Commom;
using MelvaLio.Model;



// pvp 网络连接
public class PVPConnection {
    /// <summary>
    /// Steps come in threes: a request state that Update acts on (CONNECT, LOGIN, JOIN, READY), an
    /// in-flight state set when the request is sent, and a done state set by the server reply;
    /// ReconnectTimerEvent rewinds an in-flight state to its request state.
    /// </summary>
    protected enum ConnectionState {
        IDLE        = 0,

        CONNECT     = 1,
        CONNECTING  = 2,
        CONNECTED   = 3,

        LOGIN       = 4,
        LOGINING    = 5,
        LOGGED      = 6,

        JOIN        = 7,
        JOINING     = 8,
        JOINED      = 9,

        READY       = 10,
        WAITTING_CONFIRM = 11,    // 已经发送READY命令
        CONFIRMED        = 12,    // 准备好战斗
        MATCH            = 13,    // 战斗中
    }

    /// <summary>
    /// OnError only tells CONNECTION_LOST apart, to raise the ConnectionLost notice; its retry
    /// handling depends on the current state, not on the error kind.
    /// </summary>
    enum ConnectionError {
        CONNECT_FAILED,
        CONNECTION_LOST,
        LOGIN_FAILED,
        JOIN_FAILED,
        CONFIRM_FAILED,
        NETWORK_FAILED,
        MEMBER_DISCONNECTED,
    }

    /// <summary>
    /// Gets the command name and payload of each forwarded server message; for split transmit
    /// messages the command is the inner action name or UPDATE_COMMAND.
    /// </summary>
    public delegate void ExtensionHandler(string command, Sfs2X.Entities.Data.ISFSObject parameter);
    /// <summary>
    /// Names used by this class are OnJoinRoom, OnMatch, MemberDisconnected, ConnectionLost,
    /// OnTimeOut and SpeedTestFinished.
    /// </summary>
    public delegate void Notify(string notify, params object[] paramter);

    public event ExtensionHandler   CommandExtensionHandler;
    public event Notify             NotifyHandler;

    /// <summary>
    /// Recreated on every connect or speed test and set to null on teardown; the sending methods
    /// use it without a null check, so they must run while a client exists.
    /// </summary>
    protected SmartFox              smartFox;
    protected int                   loginUser;                                      // 登录账号
    protected string                loginPassword = string.Empty;                   // 登录密码
    /// <summary>
    /// Seconds of frame time summed by CheckTimeOut during a match; OnConfirm resets it when the
    /// match starts.
    /// </summary>
    private float                   dtime;                                          // 网络速度
    private string                  session;                                        // 验证
    private int                     matchType;                                      // 匹配类型
    private string                  matchRoom;                                      // 匹配组号
    private int[]                   randomRand;                                     // 相同随机种子
    /// <summary>
    /// Counts attempts of the current step; ChangeState clears it on each stable state and
    /// CheckReconnect compares it to the threshold.
    /// </summary>
    protected int                   reconnectCount;                                 // 重新连接次数
    private ConnectionState         state;                                          // 状态
    private bool                    isTest;                                         // 网速测试
    private float                   testTimeStart;                                  // 测试开始
    private float                   testTimeDelta;                                  // 测试结束
    private DateTime                lastRecvTime;

    /// <summary>
    /// Write-only inputs for SendLoginRequest; they must be set before the state reaches LOGIN,
    /// because the login payload is built from them at that moment.
    /// </summary>
    public string Session { set { session = value; } }
    public int Type { set { matchType = value; } }
    public int LoginUser { set { loginUser = value; } }
    public string LoginPassword { set { loginPassword = value; } }

    public void OnDestroy() {
        DestoryConnection();
    }

    /// <summary>
    /// Any previous client is torn down first, which also sets IDLE and clears reconnectCount.
    /// </summary>
    private void CreateConnection() {
        DestoryConnection();

        smartFox = new SmartFox(false);

        smartFox.AddEventListener(SFSEvent.CONNECTION,          OnConnection);          // smartfox 网络连接
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST,     OnConnectionLost);

        smartFox.AddEventListener(SFSEvent.LOGIN,               OnLogin);               // 登录
        smartFox.AddEventListener(SFSEvent.LOGIN_ERROR,         OnLoginError);
        smartFox.AddEventListener(SFSEvent.LOGOUT,              OnLogout);

        smartFox.AddEventListener(SFSEvent.ROOM_JOIN,           OnJoinRoom);
        smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR,     OnJoinRoomError);

        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE,  OnExtension);           // 消息

        smartFox.AddEventListener(SFSEvent.SOCKET_ERROR,        OnOther);
    }

    private void DestoryConnection() {
        if (smartFox != null) {
            // Listeners are removed before disconnecting, so a deliberate disconnect reaches none
            // of this class's handlers.
            smartFox.RemoveAllEventListeners();
            smartFox.Disconnect();
            smartFox = null;
        }

        ChangeState(ConnectionState.IDLE);
    }

    /// <summary>
    /// Each call does at most one step, so the flow from CONNECT to WAITTING_CONFIRM spans several
    /// frames plus the server round trips.
    /// </summary>
    public void Update() {
        if (isTest) {
            switch (state) {
            case ConnectionState.IDLE:
                break;
            case ConnectionState.CONNECT:
                StartTest();
                break;
            case ConnectionState.CONNECTING:
                break;
            case ConnectionState.CONNECTED:
                OnTestFinished();
                break;
            }
        }
        else {
            // Request states send their request and enter an in-flight state; done states advance
            // to the next request on the following call. JOINED waits until SetGameReady sets
            // READY.
            switch (state) {
            case ConnectionState.IDLE:
                break;
            case ConnectionState.CONNECT:
                Connect();
                break;
            case ConnectionState.CONNECTING:
                break;
            case ConnectionState.CONNECTED:
                ChangeState(ConnectionState.LOGIN);
                break;
            case ConnectionState.LOGIN:
                SendLoginRequest();
                break;
            case ConnectionState.LOGINING:
                break;
            case ConnectionState.LOGGED:
                ChangeState(ConnectionState.JOIN);
                break;
            case ConnectionState.JOIN:
                JoinRoom(this.matchRoom);
                break;
            case ConnectionState.JOINING:
                break;
            case ConnectionState.JOINED:
                break;
            case ConnectionState.READY:
                SendReady();
                break;
            case ConnectionState.WAITTING_CONFIRM:
                break;
            case ConnectionState.CONFIRMED:
                break;
            case ConnectionState.MATCH:
                break;

            }
        }
    }

    /// <summary>
    /// Replies arriving outside CONNECTING, such as after a teardown, are ignored.
    /// </summary>
    private void OnConnection(BaseEvent evt) {
        if (state != ConnectionState.CONNECTING) {
            return;
        }

        bool success = (bool)evt.Params["success"];
        if (success) {
            // Connected!
            ChangeState(ConnectionState.CONNECTED);
        }
        else {
            string errorMessage = (string)evt.Params["errorMessage"];
            OnError(ConnectionError.CONNECT_FAILED, errorMessage);
        }
    }

    private void OnConnectionLost(BaseEvent evt) {
        OnError(ConnectionError.CONNECTION_LOST, "pvp服务器 OnConnectionLost");
    }

    /// <summary>
    /// Moves to LOGGED first; Update then joins the room named in this reply on its next call.
    /// </summary>
    private void OnLogin(BaseEvent evt) {
        ChangeState(ConnectionState.LOGGED);

        // parse response
        ISFSObject parameters = (SFSObject)evt.Params["data"];

        matchRoom = parameters.GetUtfString("room");
        MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetMatchRoom = matchRoom;

        randomRand = parameters.GetIntArray("rand");
        MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetRandomSeed = randomRand;


        // The mf flag is optional; NetSynchronizedPosition only changes when it is present,
        // becoming true for 1 and false for any other value.
        if (parameters.ContainsKey("mf")) {
            Debug.LogError("mf="+parameters.GetInt("mf"));
            MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetSynchronizedPosition = parameters.GetInt("mf") == 1 ? true : false;
        }
    }

    private void OnLoginError(BaseEvent evt) {
        OnError(ConnectionError.LOGIN_FAILED, (string)evt.Params["errorMessage"]);
    }

    private void OnLogout(BaseEvent evt) {
        ChangeState(ConnectionState.CONNECTED);
    }

    /// <summary>
    /// When a room was joined before, its id is passed as the room to leave, with an empty
    /// password.
    /// </summary>
    private void JoinRoom(string roomName) {
        if (smartFox.LastJoinedRoom == null) {
            smartFox.Send(new JoinRoomRequest(roomName));
        }
        else {
            smartFox.Send(new JoinRoomRequest(roomName, "", smartFox.LastJoinedRoom.Id));
        }

        ChangeState(ConnectionState.JOINING);
        reconnectCount++;
    }

    private void OnJoinRoom(BaseEvent evt) {
        Room room = (Room)evt.Params["room"];
        ChangeState(ConnectionState.JOINED);

        if (NotifyHandler != null) {
            NotifyHandler("OnJoinRoom", true);
        }
    }

    private void OnJoinRoomError(BaseEvent evt) {
        OnError(ConnectionError.JOIN_FAILED, (string)evt.Params["errorMessage"]);
    }

    private void OnOther(BaseEvent evt) {
    }

    /// <summary>
    /// Sends this player's balance data and, in AI mode, the AI player's data, then waits in
    /// WAITTING_CONFIRM for the PVP_CONFIRM message that OnConfirm handles.
    /// </summary>
    protected virtual void SendReady() {
        ISFSObject parameter = new SFSObject();
        PvpFightingDataModel mainWeaponData = MelvaLio.Base.Utils.Singleton<MelvaLio.Game.PVP.PVPManager>.Instance.GetCurrentPlayerPvpFightingPropData()[WeaponOnHandTypeEnum.Primary];
        if (mainWeaponData != null) {
            if (mainWeaponData.PvpPlayerBalanceProp.ContainsKey("hp")) {
                // Truncates through int before widening back: a balance hp of 150.7 is sent as
                // 150.0. Stance S is sent only when hp is present.
                double maxHP = (int)mainWeaponData.PvpPlayerBalanceProp.GetDouble("hp");//为了转换时变精度损失
                parameter.PutDouble("B", maxHP);
                parameter.PutInt("S", MelvaLio.Base.Utils.Singleton<MelvaLio.Game.PVP.PVPManager>.Instance.Stance);
            }
        }
        if (MelvaLio.Base.Utils.Singleton<MelvaLio.Game.PVP.PVPManager>.Instance.IsAIModel) {
            foreach (Parameters par in MelvaLio.Base.Utils.Singleton<MelvaLio.Game.PVP.PVPManager>.Instance.PlayerInfoList) {
                // If several entries carry isAI, each overwrites aiID and aiS, so the last one in
                // the list is sent.
                if (par.ContainsKey("isAI")) {//教学练习赛，ai玩家信息一起发到服务器
                    parameter.PutInt("aiID", par.GetInt("playerId"));
                    parameter.PutInt("aiS", par.GetInt("stance"));
                }
            }
        }
        parameter.PutInt(PVPConst.PVP_OWNER_ID, loginUser);
        smartFox.Send(new ExtensionRequest(PVPConst.PVP_READY, parameter));

        ChangeState(ConnectionState.WAITTING_CONFIRM);
    }

    /// <summary>
    /// A confirm with success false changes nothing, leaving the state in WAITTING_CONFIRM.
    /// </summary>
    private void OnConfirm(Sfs2X.Entities.Data.ISFSObject  parameter) {
        bool success = parameter.GetBool(PVPConst.PVP_SUCCESS);
        if (success) {
            // The server timestamp becomes the match start time in GamePlayerManager when that
            // instance exists.
            long timer = parameter.GetLong(PVPConst.UPDATE_NET_TIMER);

            if (GamePlayerManager.Instance) {
                GamePlayerManager.Instance.GameBeginTimerPvp = timer;
            }
            
            ChangeState(ConnectionState.MATCH);
            dtime = 0;

            if (NotifyHandler != null) {
                NotifyHandler("OnMatch", true);
            }
        }
    }

    /// <summary>
    /// An empty user list is taken as the normal end of the game, and its UPDATE_COMMAND object is
    /// forwarded as GAME_OVER; OnExtension then also forwards the raw DI message.
    /// </summary>
    private void OnMemberDisconnected(Sfs2X.Entities.Data.ISFSObject  parameter) {
        string[] uids = parameter.GetUtfStringArray("users");
        if (NotifyHandler != null) {
            NotifyHandler("MemberDisconnected", uids);
        }
        if (uids.Length == 0) {
            UnityEngine.Debug.LogError("游戏正常结束！！！！");
            ISFSObject obj = parameter.GetSFSObject(PVPConst.UPDATE_COMMAND);
            if (CommandExtensionHandler != null) {
                CommandExtensionHandler(PVPConst.GAME_OVER, obj);
            }
        }
    }

    public void OnDebugMessage(BaseEvent evt) {
        string message = (string)evt.Params["message"];
    }

    /// <summary>
    /// Rewinds an in-flight state to its request state so Update sends that request again; if the
    /// state moved on meanwhile, nothing changes. Example: a failed join leaves JOINING, this sets
    /// JOIN, and the next Update calls JoinRoom.
    /// </summary>
    private void ReconnectTimerEvent(System.Object source, ElapsedEventArgs e) {
        if (state == ConnectionState.CONNECTING) {
            ChangeState(ConnectionState.CONNECT);
        }
        else if (state == ConnectionState.LOGINING) {
            ChangeState(ConnectionState.LOGIN);
        }
        else if (state == ConnectionState.JOINING) {
            ChangeState(ConnectionState.JOIN);
        }
        else if (state == ConnectionState.WAITTING_CONFIRM) {
            ChangeState(ConnectionState.READY);
        }
    }

    /// <summary>
    /// The error notice appears only during MATCH, where no retry is tried; retries apply only to
    /// the four in-flight states.
    /// </summary>
    private void OnError(ConnectionError error, string errorMessage) {
        if (state == ConnectionState.MATCH) {
            if (ErrorNoticeControl.Instance) {
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.High_Error, "网络连接错误，退出游戏!");
            }
        }
        if (state == ConnectionState.CONNECTING || state == ConnectionState.LOGINING || state == ConnectionState.JOINING || state == ConnectionState.WAITTING_CONFIRM) {
            if (CheckReconnect()) {
                // Each retry gets a new timer, and the delay setting is also multiplied by 1000
                // for Interval, e.g. 2 becomes 2000.
                MonoTimer reconnectTimer = new MonoTimer(SystemConfig.pvpReconnectDealyTime);
                reconnectTimer.Interval = SystemConfig.pvpReconnectDealyTime * 1000;
                reconnectTimer.Elapsed += new ElapsedEventHandler(ReconnectTimerEvent);
                reconnectTimer.Enabled = true;
                reconnectTimer.Start();
            }
            else {
                // Update ignores IDLE, so the flow stays stopped until something sets a new state.
                ChangeState(ConnectionState.IDLE);
            }
        }

        if (error == ConnectionError.CONNECTION_LOST && NotifyHandler != null) {
            NotifyHandler("ConnectionLost");
        }
    }

    /// <summary>
    /// With a threshold of 3, counts 1 and 2 allow a retry, and the failure after the third attempt
    /// (count 3) stops the step.
    /// </summary>
    private bool CheckReconnect() {
        if (reconnectCount < SystemConfig.pvpReconnectThreshold) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reaching CONNECTED, LOGGED, JOINED, MATCH or IDLE clears reconnectCount, giving each step
    /// its own retry budget.
    /// </summary>
    protected void ChangeState(ConnectionState state) {
        if ((state == ConnectionState.CONNECTED || state == ConnectionState.LOGGED || state == ConnectionState.JOINED || state == ConnectionState.MATCH 
             || state == ConnectionState.IDLE)) {
            reconnectCount = 0;
        }
        this.state = state;
    }

    /// <summary>
    /// A transmit message with an UPDATE_COMMAND object is split: the nested PVP_ACTION object, if
    /// any, goes out first under the action name it holds, then the update object under
    /// UPDATE_COMMAND. Other transmit messages go out unchanged.
    /// </summary>
    protected virtual void OnExtension(BaseEvent evt) {
        string command = (string)evt.Params["cmd"];
        ISFSObject parameter = (SFSObject)evt.Params["params"];

        if (command == PVPConst.TRANSMIT_COMMAND) {
            if (parameter.ContainsKey(PVPConst.UPDATE_COMMAND)) {
                if (parameter.ContainsKey(PVPConst.PVP_ACTION)) {
                    command = parameter.GetSFSObject(PVPConst.PVP_ACTION).GetUtfString(PVPConst.PVP_ACTION);
                    ISFSObject actionCommand = parameter.GetSFSObject(PVPConst.PVP_ACTION);
                    if (CommandExtensionHandler != null) {
                        CommandExtensionHandler(command, actionCommand);
                    }
                }
                ISFSObject updateCommand = parameter.GetSFSObject(PVPConst.UPDATE_COMMAND);
                if (CommandExtensionHandler != null) {
                    CommandExtensionHandler(PVPConst.UPDATE_COMMAND, updateCommand);
                }
            }
            else {
                if (CommandExtensionHandler != null) {
                    CommandExtensionHandler(command, parameter);
                }
            }
        }
        else {
            // Confirm and disconnect messages update internal state first; then every non-transmit
            // command, handled or not, is forwarded with its full payload.
            if (command == PVPConst.PVP_CONFIRM) {
                OnConfirm(parameter);
            }
            else if (command == PVPConst.PVP_DISCONNECTED) {
                OnMemberDisconnected(parameter);
            }

            if (CommandExtensionHandler != null) {
                CommandExtensionHandler(command, parameter);
            }
        }
    }

    /// <summary>
    /// Counts frame time only in MATCH. Example: with a threshold of 3 at 60 frames per second,
    /// OnTimeOut fires about every 180 frames, after which the count starts over.
    /// </summary>
    private bool CheckTimeOut() {
        if (state != ConnectionState.MATCH) {
            return false;
        }
        dtime += Time.deltaTime;
        if (dtime >= SystemConfig.pvpNetSpeedThreshold) {
            dtime = 0;
            if (NotifyHandler != null) {
                NotifyHandler("OnTimeOut");
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Queued SmartFox events are dispatched to the listeners here, so handler state changes happen
    /// only when the owner calls this.
    /// </summary>
    public void FixedUpdate() {
        if (smartFox != null) {
            smartFox.ProcessEvents();
        }
    }

    private void ProcessUpdatePackage(Sfs2X.Entities.Data.ISFSObject  parameter) {
        ISFSArray array = parameter.GetSFSArray("S");
    }

    /// <summary>
    /// Turns alternating key/value arguments into an SFSObject through the matching typed Put call,
    /// then writes PVP_OWNER_ID last, replacing any ID pair. Example: ("P", 3, "W", 1.5f) gives int
    /// P, float W and ID set to loginUser. An odd argument count returns null; values of other
    /// types, such as short or Vector3, are skipped.
    /// </summary>
    public virtual Sfs2X.Entities.Data.ISFSObject  BuildParameters(params object[] parameters) {
        if (parameters.Length % 2 != 0) {
            return null;
        }
        Sfs2X.Entities.Data.ISFSObject  parametersDesc = new Sfs2X.Entities.Data.SFSObject();

        for (int i = 0; i < parameters.Length; i += 2) {
            // A non-string key becomes null through the as cast.
            string key = parameters[i] as string;
            object val = parameters[i + 1];
            if (val is bool) {
                parametersDesc.PutBool(key, (bool)val);
            }
            else if (val is byte) {
                parametersDesc.PutByte(key, (byte)val);
            }
            else if (val is int) {
                parametersDesc.PutInt(key, (int)val);
            }
            else if (val is int[]) {
                parametersDesc.PutIntArray(key, (int[])val);
            }
            else if (val is long) {
                parametersDesc.PutLong(key, (long)val);
            }
            else if (val is long[]) {
                parametersDesc.PutLongArray(key, (long[])val);
            }
            else if (val is float) {
                parametersDesc.PutFloat(key, (float)val);
            }
            else if (val is float[]) {
                parametersDesc.PutFloatArray(key, (float[])val);
            }
            else if (val is string) {
                parametersDesc.PutUtfString(key, (string)val);
            }
            else if (val is string[]) {
                parametersDesc.PutUtfStringArray(key, (string[])val);
            }
            else if (val is double) {
                parametersDesc.PutDouble(key, (double)val);
            }
            else if (val is double[]) {
                parametersDesc.PutDoubleArray(key, (double[])val);
            }
            else if (val is Sfs2X.Entities.Data.ISFSObject ) {
                parametersDesc.PutSFSObject(key, (Sfs2X.Entities.Data.ISFSObject )val);
            }
        }
        parametersDesc.PutInt(PVPConst.PVP_OWNER_ID, loginUser);
        return parametersDesc;
    }

    /// <summary>
    /// Sends nothing outside MATCH or for malformed arguments. A PLAYERID pair moves into
    /// PVP_OWNER_ID, replacing loginUser; the action name goes under PVP_ACTION and the request is
    /// marked for encryption.
    /// </summary>
    public void SendAction(string action, params object[] parameters) {
        if (state != ConnectionState.MATCH) {
            return;
        }

        ISFSObject parametersDesc = BuildParameters(parameters);
        if (parametersDesc == null) {
            return;
        }

        if (parametersDesc.ContainsKey(PVPConst.PLAYERID)) {
            parametersDesc.PutInt(PVPConst.PVP_OWNER_ID, parametersDesc.GetInt(PVPConst.PLAYERID));
            parametersDesc.RemoveElement(PVPConst.PLAYERID);
        }
        parametersDesc.PutUtfString(PVPConst.PVP_ACTION, action);
        ExtensionRequest request = new ExtensionRequest(PVPConst.TRANSMIT_COMMAND, parametersDesc);
        request.IsEncrypted = true;
        smartFox.Send(request);
    }

    /// <summary>
    /// CreateConnection clears reconnectCount through the teardown, so the increment here leaves it
    /// at 1 after each connect attempt.
    /// </summary>
    public void Connect() {
        CreateConnection();

        ChangeState(ConnectionState.CONNECTING);

        reconnectCount++;
        ConnectServer();
    }

    /// <summary>
    /// Logs in with loginUser as the name and the session and match type as extra data; AI mode
    /// adds teachAIPos 2.
    /// </summary>
    public virtual void SendLoginRequest() {
        ISFSObject parameters = new SFSObject();
        parameters.PutUtfString("key", session);
        parameters.PutInt("type", matchType);
        if (MelvaLio.Base.Utils.Singleton<MelvaLio.Game.PVP.PVPManager>.Instance.IsAIModel) {
            parameters.PutInt("teachAIPos", 2);
        }

        smartFox.Send(new LoginRequest(loginUser.ToString(), loginPassword, SystemConfig.pvpZone, parameters));

        state = ConnectionState.LOGINING;
        reconnectCount++;
    }

    protected virtual void ConnectServer() {
        smartFox.Connect(SystemConfig.pvpServerAddress, SystemConfig.pvpServerPort);
    }

    protected void OnNotify(string notify) {
        if (NotifyHandler != null) {
            NotifyHandler(notify);
        }
    }

    /// <summary>
    /// Only sets READY; Update sends the ready request on its next call, so the client must still
    /// be connected then.
    /// </summary>
    public void SetGameReady() {
        ChangeState(ConnectionState.READY);
    }

    /// <summary>
    /// The server's LOGOUT reply sets CONNECTED, after which Update logs in again.
    /// </summary>
    public void Logout() {
        smartFox.Send(new LogoutRequest());
    }

    public void Disconnect() {
        DestoryConnection();

        ChangeState(ConnectionState.IDLE);
    }

    public bool IsMatching() {
        return state == ConnectionState.MATCH;
    }

    // 测试网络连接
    private void StartTest() {
        // The test client listens only for CONNECTION and leaves reconnectCount alone, so a failed
        // test never retries; a timer set to the speed threshold caps the measurement.
        DestoryConnection();
        smartFox = new SmartFox(false);
        smartFox.AddEventListener(SFSEvent.CONNECTION, OnTestConnection);

        ChangeState(ConnectionState.CONNECTING);
        ConnectServer();
        MonoTimer testTimer = new MonoTimer(SystemConfig.pvpNetSpeedThreshold);
        testTimer.Interval = SystemConfig.pvpNetSpeedThreshold * 1000;
        testTimer.Elapsed += new ElapsedEventHandler(LowSpeedEvent);
        testTimer.Enabled = true;
        testTimer.Start();
        testTimeStart = RealTime.time;
    }

    /// <summary>
    /// If the timer fires while the test still runs, the result is capped at the threshold and
    /// CONNECTED lets Update finish; after the test it does nothing.
    /// </summary>
    private void LowSpeedEvent(System.Object source, ElapsedEventArgs e) {
        if (isTest) {
            testTimeDelta = SystemConfig.pvpNetSpeedThreshold;
            ChangeState(ConnectionState.CONNECTED);
        }
    }

    /// <summary>
    /// On failure the state stays CONNECTING and the threshold is added, e.g. a failure after 0.4 s
    /// with a threshold of 3 gives 3.4, until LowSpeedEvent, firing during the test, sets 3.
    /// </summary>
    private void OnTestConnection(BaseEvent evt) {
        testTimeDelta = RealTime.time - testTimeStart;

        if (state != ConnectionState.CONNECTING) {
            return;
        }

        bool success = (bool)evt.Params["success"];
        if (success) {
            // Connected!
            ChangeState(ConnectionState.CONNECTED);
        }
        else {
            testTimeDelta += SystemConfig.pvpNetSpeedThreshold;
        }
    }

    private void OnTestFinished() {
        isTest = false;
        ChangeState(ConnectionState.IDLE);
        DestoryConnection();

        if (NotifyHandler != null) {
            NotifyHandler("SpeedTestFinished", testTimeDelta);
        }
    }

    /// <summary>
    /// A running test makes this do nothing; otherwise any live connection is dropped and CONNECT
    /// is set, which Update turns into StartTest.
    /// </summary>
    public void CheckNetSpeed() {
        if (!isTest) {
            isTest = true;

            DestoryConnection();
            ChangeState(ConnectionState.CONNECT);
        }
    }
}
