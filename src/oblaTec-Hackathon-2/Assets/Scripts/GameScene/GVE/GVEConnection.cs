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
using MelvaLio.Game.Project.Scripts.UI.Error;
using MelvaLio.Commom;
using MelvaLio.Model;



// The GVE battle server's connection: connect, log in to the fight, get ready, then pass actions both ways (as PVPConnection).
public class GVEConnection {
    enum ConnectionState {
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

    enum ConnectionError {
        CONNECT_FAILED,
        CONNECTION_LOST,
        LOGIN_FAILED,
        JOIN_FAILED,
        CONFIRM_FAILED,
        NETWORK_FAILED,
        MEMBER_DISCONNECTED,
    }

    public delegate void ExtensionHandler(string command, Sfs2X.Entities.Data.ISFSObject parameter);
    public delegate void Notify(string notify, params object[] paramter);

    public event ExtensionHandler   CommandExtensionHandler;
    public event Notify             NotifyHandler;

    private SmartFox                smartFox;
    private int                     loginUser;                                      // 登录账号
    private string                  loginPassword = string.Empty;                   // 登录密码
    private float                   dtime;                                          // 网络速度
    private long                    fightId;                                        // 战斗号
    private int                     loginStance;                                    // 站位
    private string                  zoneName = string.Empty;                        // 区域名
    private string                  matchRoom;                                      // 匹配组号
    private int[]                   randomRand;                                     // 相同随机种子
    private int                     reconnectCount;                                 // 重新连接次数
    private ConnectionState         state;                                          // 状态
    private bool                    isTest;                                         // 网速测试
    private float                   testTimeStart;                                  // 测试开始
    private float                   testTimeDelta;                                  // 测试结束
    private DateTime                lastRecvTime;

    public long FightId { set { fightId = value; } }
    public int LoginStance { set { loginStance = value; } }
    public string ZoneName { set { zoneName = value; } }
    public int LoginUser { set { loginUser = value; } }
    public string LoginPassword { set { loginPassword = value; } }

    public void OnDestroy() {
        DestoryConnection();
    }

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
            smartFox.RemoveAllEventListeners();
            smartFox.Disconnect();
            smartFox = null;
        }

        ChangeState(ConnectionState.IDLE);
    }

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
        OnError(ConnectionError.CONNECTION_LOST, "gve服务器 OnConnectionLost");
    }

    private void OnLogin(BaseEvent evt) {
        ChangeState(ConnectionState.LOGGED);

        // parse response
        ISFSObject parameters = (SFSObject)evt.Params["data"];

        matchRoom = parameters.GetUtfString("room");
        MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetMatchRoom = matchRoom;

        randomRand = parameters.GetIntArray("rand");
        MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.NetRandomSeed = randomRand;


    }

    private void OnLoginError(BaseEvent evt) {
        OnError(ConnectionError.LOGIN_FAILED, (string)evt.Params["errorMessage"]);
    }

    private void OnLogout(BaseEvent evt) {
        ChangeState(ConnectionState.CONNECTED);
    }

    private void JoinRoom(string roomName) {
        if (smartFox.LastJoinedRoom == null) {
            smartFox.Send(new JoinRoomRequest(roomName));
        }
        else {
            smartFox.Send(new JoinRoomRequest(roomName, "", smartFox.LastJoinedRoom.Id));
        }
    }

    private void OnJoinRoom(BaseEvent evt) {
        Room room = (Room)evt.Params["room"];
        ChangeState(ConnectionState.JOINED);

        if (NotifyHandler != null) {
            NotifyHandler("OnJoinRoom", true);
        }
    }

    private void OnJoinRoomError(BaseEvent evt) {
    }

    private void OnOther(BaseEvent evt) {
    }

    private void SendReady() {
        ISFSObject parameter = new SFSObject();
        parameter.PutInt(GVEConst.GVE_OWNER_ID, loginUser);
        parameter.PutInt(GVEConst.GVE_POSITION, loginStance);
        smartFox.Send(new ExtensionRequest(GVEConst.GVE_READY, parameter));

        ChangeState(ConnectionState.WAITTING_CONFIRM);
    }

    private void OnConfirm(Sfs2X.Entities.Data.ISFSObject  parameter) {
        bool success = parameter.GetBool(GVEConst.GVE_SUCCESS);
        if (success) {
            long timer = parameter.GetLong(GVEConst.UPDATE_NET_TIMER);

            ChangeState(ConnectionState.MATCH);
            dtime = 0;

            if (NotifyHandler != null) {
                NotifyHandler("OnMatch", true);
            }
        }
    }

    private void OnMemberDisconnected(Sfs2X.Entities.Data.ISFSObject  parameter) {
        string[] uids = parameter.GetUtfStringArray("users");
        if (NotifyHandler != null) {
            NotifyHandler("MemberDisconnected", uids);
        }
        if (uids.Length == 0) {
            UnityEngine.Debug.LogError("游戏正常结束！！！！");
            ISFSObject obj = parameter.GetSFSObject(GVEConst.UPDATE_COMMAND);
            if (CommandExtensionHandler != null) {
                CommandExtensionHandler(GVEConst.GAME_OVER_COMMAND, obj);
            }
        }
    }

    public void OnDebugMessage(BaseEvent evt) {
        string message = (string)evt.Params["message"];
    }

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

    private void OnError(ConnectionError error, string errorMessage) {
        if (state == ConnectionState.MATCH) {
            if (ErrorNoticeControl.Instance) {
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.High_Error, "网络连接错误，退出游戏!");
            }
        }
        if (state == ConnectionState.CONNECTING || state == ConnectionState.LOGINING || state == ConnectionState.WAITTING_CONFIRM) {
            if (CheckReconnect()) {
                MonoTimer reconnectTimer = new MonoTimer(SystemConfig.pvpReconnectDealyTime);
                reconnectTimer.Interval = SystemConfig.pvpReconnectDealyTime * 1000;
                reconnectTimer.Elapsed += new ElapsedEventHandler(ReconnectTimerEvent);
                reconnectTimer.Enabled = true;
                reconnectTimer.Start();
            }
            else {
                ChangeState(ConnectionState.IDLE);
            }
        }

        if (error == ConnectionError.CONNECTION_LOST && NotifyHandler != null) {
            NotifyHandler("ConnectionLost");
        }
    }

    private bool CheckReconnect() {
        if (reconnectCount < SystemConfig.pvpReconnectThreshold) {
            return true;
        }
        return false;
    }

    private void ChangeState(ConnectionState state) {
        if ((state == ConnectionState.CONNECTED || state == ConnectionState.LOGGED || state == ConnectionState.JOINED || state == ConnectionState.MATCH 
             || state == ConnectionState.IDLE)) {
            reconnectCount = 0;
        }
        this.state = state;
    }

    private void OnExtension(BaseEvent evt) {
        string command = (string)evt.Params["cmd"];
        ISFSObject parameter = (SFSObject)evt.Params["params"];

        if (command == GVEConst.TRANSMIT_COMMAND) {
            if (parameter.ContainsKey(GVEConst.UPDATE_COMMAND)) {
                if (parameter.ContainsKey(GVEConst.GVE_ACTION)) {
                    command = parameter.GetSFSObject(GVEConst.GVE_ACTION).GetUtfString(GVEConst.GVE_ACTION);
                    ISFSObject actionCommand = parameter.GetSFSObject(GVEConst.GVE_ACTION);
                    if (CommandExtensionHandler != null) {
                        CommandExtensionHandler(command, actionCommand);
                    }
                }
                ISFSObject updateCommand = parameter.GetSFSObject(GVEConst.UPDATE_COMMAND);
                if (CommandExtensionHandler != null) {
                    CommandExtensionHandler(GVEConst.UPDATE_COMMAND, updateCommand);
                }
            }
            else {
                if (CommandExtensionHandler != null) {
                    CommandExtensionHandler(command, parameter);
                }
            }
        }
        else {
            if (command == GVEConst.GVE_CONFIRM) {
                OnConfirm(parameter);
            }
            else if (command == GVEConst.GVE_DISCONNECTED) {
                OnMemberDisconnected(parameter);
            }
            else if (command == GVEConst.GVE_PASSSECTION_COMMAND && NotifyHandler != null) {
                NotifyHandler("PassSection");
            }

            if (CommandExtensionHandler != null) {
                CommandExtensionHandler(command, parameter);
            }
        }
    }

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

    public void FixedUpdate() {
        if (smartFox != null) {
            smartFox.ProcessEvents();
        }
    }

    private void ProcessUpdatePackage(Sfs2X.Entities.Data.ISFSObject  parameter) {
        ISFSArray array = parameter.GetSFSArray("S");
    }

    public Sfs2X.Entities.Data.ISFSObject  BuildParameters(params object[] parameters) {
        if (parameters.Length % 2 != 0) {
            return null;
        }
        Sfs2X.Entities.Data.ISFSObject  parametersDesc = new Sfs2X.Entities.Data.SFSObject();

        for (int i = 0; i < parameters.Length; i += 2) {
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
        parametersDesc.PutInt(GVEConst.GVE_OWNER_ID, loginUser);
        parametersDesc.PutInt(GVEConst.GVE_POSITION, loginStance);
        return parametersDesc;
    }

    public void SendAction(string action, params object[] parameters) {
        if (state != ConnectionState.MATCH) {
            return;
        }

        ISFSObject parametersDesc = BuildParameters(parameters);
        if (parametersDesc == null) {
            return;
        }

        parametersDesc.PutUtfString(GVEConst.GVE_ACTION, action);
        ExtensionRequest request = new ExtensionRequest(GVEConst.TRANSMIT_COMMAND, parametersDesc);
        request.IsEncrypted = true;
        smartFox.Send(request);
    }

    public void Connect() {
        CreateConnection();

        ChangeState(ConnectionState.CONNECTING);

        reconnectCount++;
        smartFox.Connect(SystemConfig.gveServerAddress, SystemConfig.gveServerPort);
    }

    public void SendLoginRequest() {
        ISFSObject parameters = new SFSObject();
        parameters.PutLong("fId", fightId);
        parameters.PutInt("posi", loginStance);

        smartFox.Send(new LoginRequest(loginUser.ToString(), loginPassword, zoneName, parameters));

        state = ConnectionState.LOGINING;
    }

    public void SetGameReady() {
        ChangeState(ConnectionState.READY);
    }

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
        DestoryConnection();
        smartFox = new SmartFox(false);
        smartFox.AddEventListener(SFSEvent.CONNECTION, OnTestConnection);

        ChangeState(ConnectionState.CONNECTING);
        smartFox.Connect(SystemConfig.gveServerAddress, SystemConfig.gveServerPort);
        MonoTimer testTimer = new MonoTimer(SystemConfig.pvpNetSpeedThreshold);
        testTimer.Interval = SystemConfig.pvpNetSpeedThreshold * 1000;
        testTimer.Elapsed += new ElapsedEventHandler(LowSpeedEvent);
        testTimer.Enabled = true;
        testTimer.Start();
        testTimeStart = RealTime.time;
    }

    private void LowSpeedEvent(System.Object source, ElapsedEventArgs e) {
        if (isTest) {
            testTimeDelta = SystemConfig.pvpNetSpeedThreshold;
            ChangeState(ConnectionState.CONNECTED);
        }
    }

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

    public void CheckNetSpeed() {
        if (!isTest) {
            isTest = true;

            DestoryConnection();
            ChangeState(ConnectionState.CONNECT);
        }
    }
}
