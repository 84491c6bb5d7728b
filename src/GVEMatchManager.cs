/*
 * Runs one player's GVE session as a state machine stepped from Update. StartMatch enters
 * INITIALIZATION. A synchronous round trip through the Initlization message handler copies login
 * and zone data onto the connection and SystemConfig. The connection is then opened under a
 * timeout, the scene load is requested and polled, readiness is sent, and an OnMatch notification
 * switches to GAMEING. OnNotify applies any built-in state change for a name, then broadcasts that
 * name to the message handlers registered under it. Server commands reach the command handlers
 * through OnExtension. Send* methods transmit only in GAMEING, and ChangeState(GAME_OVER)
 * disconnects and returns to IDLE.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

/// <summary>
/// GVE匹配管理器.
/// </summary>
public class GVEMatchManager : MonoSingleton<GVEMatchManager>
{
    /// <summary>
    /// Receives the SFS payload of a server extension command routed by OnExtension, or one built
    /// locally by SimGveCommandHandler.
    /// </summary>
    public delegate void GveCommandHandler(ISFSObject parameter);
    /// <summary>
    /// Receives the parameters that were passed to OnNotify for the notification name it is
    /// registered under.
    /// </summary>
    public delegate void MessageHandler(params object[] parameters);
    /// <summary>
    /// IDLE, WAITTOGAME and GAME_RESULT do nothing in Update; they wait for an outside call or
    /// notification. GAME_OVER is never kept, because ChangeState turns it into IDLE at once.
    /// </summary>
    private enum GVEMatchState
    {
        IDLE,
        INITIALIZATION,
        CONNECT,
        CONNECTING,
        CONNECTED,
        BEGIN_LOAD_GVE_SCENE,
        LOADING_GVE_SCENE,
        LOADING_OVER,
        WAITTOGAME,
        GAMEING,
        GAME_RESULT,
        GAME_OVER,
    }
    /// <summary>
    /// The state of the match.
    /// </summary>
    private GVEMatchState matchState;
    /// <summary>
    /// The GVE connection.
    /// </summary>
    private GVEConnection connection;
    /// <summary>
    /// The GVE message.
    /// </summary>
    private GVEMessage message;
    /// <summary>
    /// 计时器.
    /// </summary>
    private float dtime;
    /// <summary>
    /// The GVE command handler list.
    /// </summary>
    private Dictionary<string, GveCommandHandler> gveCommandHandlerList = new Dictionary<string, GveCommandHandler>();

    /// <summary>
    /// The GVE message handler list.
    /// </summary>
    private Dictionary<string, MessageHandler> gveMessageHandlerList = new Dictionary<string, MessageHandler>();
    /// <summary>
    /// 增加一个GVE的Command处理器.
    /// </summary>
    /// <param name="command">Command.</param>
    /// <param name="handler">Handler.</param>
    public void AddCommandHandler(string command, GveCommandHandler handler)
    {
        // Delegate.Combine appends, so handlers for one command run in the order they were added,
        // and adding the same handler twice makes it run twice.
        if (gveCommandHandlerList.ContainsKey(command))
        {
            gveCommandHandlerList[command] = (GveCommandHandler)System.Delegate.Combine(gveCommandHandlerList[command], handler);
        }
        else
        {
            gveCommandHandlerList[command] = handler;
        }
    }
    /// <summary>
    /// 移除一个GVE的Command处理器.
    /// </summary>
    /// <param name="command">Command.</param>
    /// <param name="handler">Handler.</param>
    public void RemoveCommandHandler(string command, GveCommandHandler handler)
    {
        if (gveCommandHandlerList.ContainsKey(command))
        {
            // Delegate.Remove takes out the last occurrence of the handler and yields null once
            // the chain is empty; the key is then dropped so OnExtension does not find an empty
            // entry.
            gveCommandHandlerList[command] = (GveCommandHandler)System.Delegate.Remove(gveCommandHandlerList[command], handler);
            if (gveCommandHandlerList[command] == null)
            {
                gveCommandHandlerList.Remove(command);
            }
        }
    }

    /// <summary>
    /// 增加一个GVE的消息处理器.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="handler">Handler.</param>
    public void AddMessageHandler(string message, MessageHandler handler)
    {
        if (gveMessageHandlerList.ContainsKey(message))
        {
            gveMessageHandlerList[message] = (MessageHandler)System.Delegate.Combine(gveMessageHandlerList[message], handler);
        }
        else
        {
            gveMessageHandlerList[message] = handler;
        }
    }
    /// <summary>
    /// 移除一个GVE的消息处理器.
    /// </summary>
    /// <param name="message">Message.</param>
    /// <param name="handler">Handler.</param>
    public void RemoveMessageHandler(string message, MessageHandler handler)
    {
        if (gveMessageHandlerList.ContainsKey(message))
        {
            // With a single delegate left, the entry is removed outright; with several,
            // Delegate.Remove takes the last matching occurrence out of the chain.
            if (gveMessageHandlerList[message].GetInvocationList().Length == 1)
            {
                gveMessageHandlerList[message] = (MessageHandler)System.Delegate.Remove(gveMessageHandlerList[message], handler);
                gveMessageHandlerList[message] = null;
                gveMessageHandlerList.Remove(message);
            }
            else
            {
                gveMessageHandlerList[message] = (MessageHandler)System.Delegate.Remove(gveMessageHandlerList[message], handler);
            }
        }
    }
    /// <summary>
    /// 初始化.
    /// </summary>
    protected override void Initialize()
    {
        // OnNotify doubles as the connection's notification sink and OnExtension as its command
        // sink. GVEMessage registers its handlers here, so they are in place as soon as the
        // manager is initialized.
        connection = new GVEConnection();
        connection.NotifyHandler += OnNotify;
        connection.CommandExtensionHandler += OnExtension;

        message = new GVEMessage();
        message.RegisterGveHandler();
    }
    /// <summary>
    /// 当被销毁的时候.
    /// </summary>
    protected override void OnDestroy()
    {
        // Handlers are removed before the connection is torn down; both fields are null-checked
        // because they are only set in Initialize.
        if (message != null)
        {
            message.UnregisterGveHandler();
        }

        if (connection != null)
        {
            connection.OnDestroy();
        }
    }
    /// <summary>
    /// 刷新网络.
    /// </summary>
    public void FixedUpdate()
    {
        // Forwards Unity's fixed-timestep tick to the connection; nothing happens until Initialize
        // has created it.
        if (connection != null)
        {
            connection.FixedUpdate();
        }
    }
    /// <summary>
    /// 刷新.
    /// </summary>
    void Update()
    {
        // Runs at most one state step per frame. Steps that call ChangeState take effect on the
        // next frame, unless a step raises a notification whose handler changes state
        // synchronously, as INITIALIZATION does.
        switch (matchState)
        {
            case GVEMatchState.IDLE:
                break;
            case GVEMatchState.INITIALIZATION:
                GVEInitlization();
                break;
            case GVEMatchState.CONNECT:
                GVEStartConnect();
                break;
            case GVEMatchState.CONNECTING:
                GVEUpdateConnectting();
                break;
            case GVEMatchState.CONNECTED:
                GVEOnConnected();
                break;
            case GVEMatchState.BEGIN_LOAD_GVE_SCENE:
                GVEBeginLoadScene();
                break;
            case GVEMatchState.LOADING_GVE_SCENE:
                GVEUpdateSceneLoading();
                break;
            case GVEMatchState.LOADING_OVER:
                GVELoadSceneOver();
                break;
            case GVEMatchState.WAITTOGAME:
                break;
            case GVEMatchState.GAMEING:
                GVEUpdateGameing();
                break;
            case GVEMatchState.GAME_RESULT:
                break;
            case GVEMatchState.GAME_OVER:
                GVEOnGameOver();
                break;
        }

        // The connection is pumped after the state step on every frame, whatever the state, IDLE
        // included.
        if (connection != null)
        {
            connection.Update();
        }
    }
    /// <summary>
    /// 改变状态.
    /// </summary>
    /// <param name="state">State.</param>
    void ChangeState(GVEMatchState state)
    {
        matchState = state;
        // Ending is handled inside ChangeState so that every path to GAME_OVER clears the timer,
        // disconnects and lands in IDLE. Those paths are timeout, lost connection, lost network
        // and StopMatch.
        if (state == GVEMatchState.GAME_OVER)
        {
            dtime = 0;
            matchState = GVEMatchState.IDLE;
            if (connection != null)
            {
                connection.Disconnect();
            }
        }
    }
    /// <summary>
    /// GVE初始化.
    /// </summary>
    private void GVEInitlization()
    {
        // Initlization has no branch in OnNotify; it only reaches GVEMessage's handler, which
        // answers with InitlizationFinished and moves the state to CONNECT within this same call.
        // Without such a handler this step would repeat every frame.
        OnNotify("Initlization");
    }
    /// <summary>
    /// GVE开始连接.
    /// </summary>
    private void GVEStartConnect()
    {
        // The timer restarts here so the timeout counts only from this connection attempt.
        dtime = 0;
        connection.Connect();
        ChangeState(GVEMatchState.CONNECTING);
    }
    /// <summary>
    /// 计算连接超时计时器.
    /// </summary>
    private void GVEUpdateConnectting()
    {
        // Accumulates frame time while CONNECTING; the wait ends when an OnJoinRoom notification
        // moves the state to CONNECTED. For example, with a 10 second threshold at 60 frames per
        // second, the timeout fires after about 600 frames.
        dtime += Time.deltaTime;
        if (dtime >= SystemConfig.pvpConnectThresholdTime)
        {
            // The match is ended before TimeOut is broadcast, so handlers find the connection
            // already disconnected and the manager IDLE.
            ChangeState(GVEMatchState.GAME_OVER);
            OnNotify("TimeOut");
        }
    }
    /// <summary>
    /// GVE服务器连接成功.
    /// </summary>
    private void GVEOnConnected()
    {
        // Passes straight through to BEGIN_LOAD_GVE_SCENE on the next frame, resetting the shared
        // timer on the way.
        Debug.LogError("4.GVE服务器连接成功");
        dtime = 0;
        ChangeState(GVEMatchState.BEGIN_LOAD_GVE_SCENE);
    }
    /// <summary>
    /// GVE开始加载场景.
    /// </summary>
    private void GVEBeginLoadScene()
    {
        // The state moves on before LoadScene is broadcast, so this runs only once and the loading
        // poll starts on the next frame.
        ChangeState(GVEMatchState.LOADING_GVE_SCENE);
        OnNotify("LoadScene");
    }
    /// <summary>
    /// 计算场景加载进度条.
    /// </summary>
    private void GVEUpdateSceneLoading()
    {
        // Broadcast every frame while loading. GVEMessage answers with SceneLoadFinished once the
        // game reports it is waiting to begin, which moves the state to LOADING_OVER and stops the
        // poll.
        OnNotify("OnSceneLoading");
    }
    /// <summary>
    /// GVE场景加载完成状态.
    /// </summary>
    private void GVELoadSceneOver()
    {
        // Tells the server this client is ready, then waits in WAITTOGAME for an OnMatch
        // notification.
        connection.SetGameReady();
        ChangeState(GVEMatchState.WAITTOGAME);
    }
    /// <summary>
    /// 更新GVE游戏状态.
    /// </summary>
    private void GVEUpdateGameing()
    {
        // Any reachability other than carrier data or local network, that is NotReachable, ends
        // the match at once. As with the timeout, this happens before handlers hear
        // NetworkNotReachable.
        if (UnityEngine.Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork && UnityEngine.Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            ChangeState(GVEMatchState.GAME_OVER);
            OnNotify("NetworkNotReachable");
        }
    }
    private void GVEOnGameOver()
    {
        ChangeState(GVEMatchState.GAME_OVER);
    }
    /// <summary>
    /// After a section is passed, the state goes back to LOADING_GVE_SCENE and skips
    /// BEGIN_LOAD_GVE_SCENE. No LoadScene is broadcast here, but the per-frame OnSceneLoading poll
    /// resumes.
    /// </summary>
    private void GVEOnPassSection()
    {
        UnityEngine.Debug.LogError("修改Match状态为：LOADING_GVE_SCENE");
        ChangeState(GVEMatchState.LOADING_GVE_SCENE);
    }
    /// <summary>
    /// Unlike ChangeState(GAME_OVER), this resets state and timer without disconnecting.
    /// </summary>
    private void RestartAllData()
    {
        matchState = GVEMatchState.IDLE;
        dtime = 0;
    }
     /// <summary>
    /// 开始GVE匹配.
    /// </summary>
    public void StartMatch()
    {
        // Starts the sequence from INITIALIZATION on the next Update. It requires Initialize to
        // have run, since later steps use the connection directly.
        ChangeState(GVEMatchState.INITIALIZATION);
    }
    /// <summary>
    /// 结束GVE游戏.
    /// </summary>
    public void StopGame()
    {
        // GAME_RESULT keeps the connection open but blocks every Send* call, since those transmit
        // only in GAMEING.
        ChangeState(GVEMatchState.GAME_RESULT);
    }
    /// <summary>
    /// 退出GVE匹配.
    /// </summary>
    public void StopMatch()
    {
        // Through ChangeState this disconnects and returns to IDLE at once.
        ChangeState(GVEMatchState.GAME_OVER);
    }
    /// <summary>
    /// The team position.
    /// </summary>
    private int teamPosition;
    /// <summary>
    /// 战斗服务器发放的key.
    /// </summary>
    private string sessionKey;
    /// <summary>
    /// Reusable buffers: fire and prop commands write into rayArray, and scope commands write Euler
    /// angles into angleArray, rather than allocating a new array per call.
    /// </summary>
    private float[] rayArray = new float[6];
    private float[] angleArray = new float[3];
    /// <summary>
    /// Gets the team position.
    /// </summary>
    /// <returns>The team position.</returns>
    public int GetTeamID()
    {
        // Holds the first parameter of InitlizationFinished, which GVEMessage fills with the
        // player's stance; it is 0 until then.
        return teamPosition;
    }

    public void StartSpeedTest()
    {
        if (connection != null)
        {
            // Only starts the measurement on the connection; unlike the Send* methods, it works in
            // any state.
            connection.CheckNetSpeed();
        }
    }
    /// <summary>
    /// 发送移动指令
    /// </summary>
    /// <param name="moveWay">Move way.</param>
    /// <param name="movePos">Move position.</param>
    public void SendMoveCommand(int moveWay, int movePos)
    {
        // Dropped silently outside GAMEING. As in every SendAction caller here, the arguments
        // after the action name are key, value pairs.
        if (matchState == GVEMatchState.GAMEING)
        {
            SendAction(GVEConst.MOVE_ACTION, 
                GVEConst.MOVE_POS, movePos,
                GVEConst.MOVE_WAY, moveWay);
        }
    }

    public void SendBloodCommand(int damage, int ainame,int damagetype)
    {
        // A damage of zero is not sent. Here BLOOD_KILL_NAME carries ainame and BLOOD_DAMAGE_NAME
        // carries the local stance; SendAIBloodCommand swaps which of the two keys gets the local
        // stance.
        if (matchState == GVEMatchState.GAMEING && damage != 0)
        {
            SendAction(GVEConst.BLOOD_ACTION,
                GVEConst.BLOOD_KILL_NAME, ainame,
                GVEConst.BLOOD_DAMAGE_NAME, GVEManagerBll.Instance.Stance,
                GVEConst.BLOOD_DAMAGE, damage,
                GVEConst.BLOOD_DAMAGE_TYPE, damagetype
                );
        }
    }
    /// <summary>
    /// 发送开火指令.
    /// </summary>
    public void SendFireCommand(int fireing, Ray scope)
    {

        // The buffer is filled before the state check, so it holds the last ray even when nothing
        // is sent. Origin goes in slots 0 to 2 and direction in slots 3 to 5.
        rayArray[0] = scope.origin.x;
        rayArray[1] = scope.origin.y;
        rayArray[2] = scope.origin.z;
        rayArray[3] = scope.direction.x;
        rayArray[4] = scope.direction.y;
        rayArray[5] = scope.direction.z;
        if (matchState == GVEMatchState.GAMEING)
        {
            SendAction(GVEConst.FIRE_ACTION,
                GVEConst.FIRE_IS_FIRE, fireing, 
                GVEConst.FIRE_SCOPE, rayArray);
        }
    }

    public void SendScopeCommand(Transform tran)
    {
        // eulerAngles are world-space rotations in degrees, each in the range 0 to 360.
        angleArray[0] = tran.eulerAngles.x;
        angleArray[1] = tran.eulerAngles.y;
        angleArray[2] = tran.eulerAngles.z;
        if (matchState == GVEMatchState.GAMEING)
        {
            SendAction(GVEConst.SCOPE_ACTION,
                GVEConst.SCOPE_SCOPE, angleArray);
        }
    }

    /// <summary>
    /// 发送使用道具的指令.
    /// </summary>
    /// <param name="type">Type. 道具类型</param>
    public void SendUsePropCommand(int type, Vector3 scope)
    {
        rayArray[0] = scope.x;
        rayArray[1] = scope.y;
        rayArray[2] = scope.z;
        if (matchState == GVEMatchState.GAMEING)
        {
            SendAction(GVEConst.PROP_ACTION,
                GVEConst.PROP_TYPE, type,
                GVEConst.PROP_SCOPE, rayArray);
        }
    }
    /// <summary>
    /// 发送捡取道具的指令.
    /// </summary>
    public void SendPickUpPropCommand(int proppos)
    {
        if (matchState == GVEMatchState.GAMEING)
        {
            SendAction(GVEConst.PROP_PICKUP_ACTION,
                GVEConst.PROP_PICKUP_POSITION, proppos);
        }
    }
    /// <summary>
    /// 发送切换武器指令.
    /// </summary>
    public void SendChangeWeaponCommand()
    {
        if (matchState == GVEMatchState.GAMEING)
        {
            SendAction(GVEConst.CHANGE_WEAPON_ACTION);
        }
    }
    /// <summary>
    /// 发送装弹指令.
    /// </summary>
    public void SendReloadCommand()
    {
        if (matchState == GVEMatchState.GAMEING)
        {
            SendAction(GVEConst.RELOAD_ACTION);
        }
    }
    /// <summary>
    /// 发送隐身指令.
    /// </summary>
    public void SetHiddenCommand()
    {
        if (matchState == GVEMatchState.GAMEING)
        {
            SendAction(GVEConst.HIDDEN_ACTION);
        }
    }
    /// <summary>
    /// 开始移动.
    /// </summary>
    /// <param name="tran">Transform</param>
    /// <param name="bunkernumber">Bunkernumber.</param>
    public void SendMoveStartCommand(Transform tran, float bunkernumber)
    {
        if(matchState == GVEMatchState.GAMEING)
        {
            // A new SFSObject is built per call, with world position under x, y, z and world Euler
            // angles under rx, ry, rz; the float to double conversion is exact. SendMovingCommand
            // and SendMoveStopCommand build the same object and differ only in the action name.
            ISFSObject trans = new SFSObject();
            trans.PutDouble("x", Convert.ToDouble(tran.position.x));
            trans.PutDouble("y", Convert.ToDouble(tran.position.y));
            trans.PutDouble("z", Convert.ToDouble(tran.position.z));
            trans.PutDouble("rx", Convert.ToDouble(tran.eulerAngles.x));
            trans.PutDouble("ry", Convert.ToDouble(tran.eulerAngles.y));
            trans.PutDouble("rz", Convert.ToDouble(tran.eulerAngles.z));

            SendAction(GVEConst.MOVE_START_ACTION,
                       GVEConst.MOVE_TRANSFORM, trans,
                       GVEConst.UPDATE_BUNKERNUMBER, bunkernumber);
        }
    }
    /// <summary>
    /// 正在移动.
    /// </summary>
    /// <param name="tran">Transform</param>
    /// <param name="bunkernumber">Bunkernumber.</param>
    public void SendMovingCommand(Transform tran, float bunkernumber)
    {
        if (matchState == GVEMatchState.GAMEING)
        {
            ISFSObject trans = new SFSObject();
            trans.PutDouble("x", Convert.ToDouble(tran.position.x));
            trans.PutDouble("y", Convert.ToDouble(tran.position.y));
            trans.PutDouble("z", Convert.ToDouble(tran.position.z));
            trans.PutDouble("rx", Convert.ToDouble(tran.eulerAngles.x));
            trans.PutDouble("ry", Convert.ToDouble(tran.eulerAngles.y));
            trans.PutDouble("rz", Convert.ToDouble(tran.eulerAngles.z));

            SendAction(GVEConst.MOVEING_ACTION,
                       GVEConst.MOVE_TRANSFORM, trans,
                       GVEConst.UPDATE_BUNKERNUMBER, bunkernumber);
        }
    }
    /// <summary>
    /// 停止移动.
    /// </summary>
    /// <param name="tran">Transform</param>
    /// <param name="bunkernumber">Bunkernumber.</param>
    public void SendMoveStopCommand(Transform tran, float bunkernumber)
    {
        if (matchState == GVEMatchState.GAMEING)
        {
            ISFSObject trans = new SFSObject();
            trans.PutDouble("x", Convert.ToDouble(tran.position.x));
            trans.PutDouble("y", Convert.ToDouble(tran.position.y));
            trans.PutDouble("z", Convert.ToDouble(tran.position.z));
            trans.PutDouble("rx", Convert.ToDouble(tran.eulerAngles.x));
            trans.PutDouble("ry", Convert.ToDouble(tran.eulerAngles.y));
            trans.PutDouble("rz", Convert.ToDouble(tran.eulerAngles.z));

            SendAction(GVEConst.MOVE_STOP_ACTION,
                       GVEConst.MOVE_TRANSFORM, trans,
                       GVEConst.UPDATE_BUNKERNUMBER, bunkernumber);
        }
    }
    /// <summary>
    /// 定时发送网络速度.
    /// </summary>
    public void SendNetSpeedCommand()
    {
        if (matchState == GVEMatchState.GAMEING)
        {
            // Time.time is the number of seconds since the application started, sent as a float.
            SendAction(GVEConst.NETSPEED_ACTION,
                       GVEConst.TIME_STAMP, Time.time);
        }
    }
    public void SendAIBloodCommand(int aiid, int damagetype,int damage)
    {
        if (matchState == GVEMatchState.GAMEING && damage != 0)
        {
            // Besides the damage, this carries the combo count that the game statistics hold at
            // the moment of sending.
            SendAction(GVEConst.AI_BLOOD_ACTION,
                GVEConst.BLOOD_DAMAGE, damage,
                GVEConst.BLOOD_DAMAGE_NAME, aiid,
                GVEConst.BLOOD_KILL_NAME, GVEManagerBll.Instance.Stance, 
                GVEConst.BLOOD_COMMBO_NUMBER, InGameDataSingleton.Instance.GameStatisticsManager.CurrentCommboNumber,
                GVEConst.BLOOD_DAMAGE_TYPE, damagetype
                );
        }
    }

    /// <summary>
    /// 发送GVE的同步数据.
    /// </summary>
    /// <param name="list_Info">AI synchronize info.</param>
    /// <param name="playerId">Player id.</param>
    /// <param name="time">Time.</param>
    /// <param name="fight_id">Fight id.</param>
    public void SendAISynchronizeInfo(Dictionary<int, AIFunction_Data.SynchronizeInfo> list_Info, int playerId,long time,long fight_id)
    {
        // Nothing is sent for an empty dictionary. GVE_OWNER_ID is always the local player's id,
        // while GVE_USER is the playerId argument.
        if (matchState == GVEMatchState.GAMEING && list_Info.Count > 0)
        {            
            ISFSObject AI_Date = new SFSObject();
            AI_Date.PutClass("SynchronizeList", list_Info);         
            SendAction(GVEConst.GVE_SYNC_AI_DATA_ACTION, GVEConst.GVE_OWNER_ID, PlayerData.Instance.BaseData.PlayerId, GVEConst.GVE_USER, playerId, GVEConst.CLIENT_FIGHT_ID, fight_id, GVEConst.GVE_TIME_NOW, time, GVEConst.GVE_AI_DATA, AI_Date);
        }
        UnityEngine.Debug.Log("数据发送过去了");
    }

    public void SendAction(string action, params object[] parameters)
    {
        if (connection != null)
        {
            // Every Send* method funnels through here; nothing is sent before Initialize creates
            // the connection.
            connection.SendAction(action, parameters);
        }
    }
    /// <summary>
    /// GVE通知.
    /// </summary>
    public void OnNotify(string notify, params object[] parameters)
    {
        // The branches apply built-in state changes by name. Afterwards every name, matched or
        // not, is also broadcast with the same parameters to the message handlers registered under
        // it.
        if (notify == "InitlizationFinished")
        {
            // parameters[0] is unboxed as int, so the sender must pass a boxed int or an
            // InvalidCastException follows; only this first parameter is read. The zone port
            // string goes through int.Parse, which throws FormatException on non-numeric text.
            teamPosition = (int)parameters[0];
            connection.LoginUser = PlayerData.Instance.BaseData.PlayerId;
            connection.FightId = GVEManagerBll.Instance.FightID;
            connection.LoginStance = GVEManagerBll.Instance.Stance;
            connection.ZoneName = GVEManagerBll.Instance.ZoneName;
            SystemConfig.gveServerAddress = GVEManagerBll.Instance.ZoneIP;
            SystemConfig.gveServerPort = int.Parse(GVEManagerBll.Instance.ZonePort);
            SystemConfig.gveZone = GVEManagerBll.Instance.ZoneName;
            UnityEngine.Debug.LogError("teamPosition=" + teamPosition + " LoginUser=" + PlayerData.Instance.BaseData.PlayerId + " FightId=" + GVEManagerBll.Instance.FightID + " LoginStance=" + GVEManagerBll.Instance.Stance);
            // All login and zone data is in place before CONNECT, which the next Update turns into
            // connection.Connect().
            ChangeState(GVEMatchState.CONNECT);
        }
        else if (notify == "OnJoinRoom")
        {
            ChangeState(GVEMatchState.CONNECTED);
        }
        else if (notify == "SceneLoadFinished")
        {
            ChangeState(GVEMatchState.LOADING_OVER);
        }
        else if (notify == "OnMatch")
        {
            // A false value is ignored, and the state stays as it is.
            bool value = (bool)parameters[0];
            if (value == true)
            {
                // GameBegin is broadcast before the switch to GAMEING, so any Send* calls made by
                // GameBegin handlers are still dropped.
                OnNotify("GameBegin");
                ChangeState(GVEMatchState.GAMEING);
            }
        }
        else if (notify == "SpeedTestFinished")
        {

        }
        else if (notify == "ConnectionLost")
        {
            // A lost connection goes straight to IDLE with a disconnect; the broadcast below then
            // runs GVEMessage's ConnectionLost handler.
            ChangeState(GVEMatchState.GAME_OVER);
        }
        else if (notify == "MemberDisconnected")
        {

        }
        else if (notify == "PassSection")
        {
            UnityEngine.Debug.LogError("!!!!!!!");
            GVEOnPassSection();
        }

        // Handlers run synchronously and may call OnNotify again, as GVEMessage does, so
        // notifications can nest.
        if (gveMessageHandlerList.ContainsKey(notify))
        {
            gveMessageHandlerList[notify](parameters);
        }
    }

    private void OnExtension(string command, ISFSObject parameter)
    {
        // Commands with no registered handler are ignored.
        if (gveCommandHandlerList.ContainsKey(command))
        {
            gveCommandHandlerList[command](parameter);
        }
    }
    /// <summary>
    /// 模拟GVE的Command处理器.
    /// </summary>
    /// <param name="command">Command.</param>
    /// <param name="parameters">Parameters.</param>
    public void SimGveCommandHandler(string command, params object[] parameters)
    {
        if (connection != null)
        {
            // Feeds a command through the registered handlers as if it had arrived from the
            // server. The connection packs the parameters, and nothing is sent.
            ISFSObject sfso = connection.BuildParameters(parameters);

            if (gveCommandHandlerList.ContainsKey(command))
            {
                gveCommandHandlerList[command](sfso);
            }
        }
    }
}
