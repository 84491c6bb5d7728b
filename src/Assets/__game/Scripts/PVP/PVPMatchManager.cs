/*
 * Drives a PVP match through a per-frame state machine and relays traffic between game code and a
 * PVPConnection. StartMatch enters INITIALIZATION. After that, each stage moves on either inside
 * Update or when OnNotify receives a notify string, which comes from the connection's Notify event
 * or from PVPMessage handlers calling back. OnNotify first applies any state change tied to a
 * known notify and then invokes the handlers registered under that string. Server extension
 * commands flow through OnExtension into the separate command handler table. Send methods forward
 * actions only while the state is GAMEING, so calls made before play begins or after it ends are
 * dropped.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using MelvaLio.Commom;
using Sfs2X.Entities.Data;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Game.PVP;
using MelvaLio.Base.Utils;

/// <summary>
/// 对战转发服务器管理器
/// </summary>
public class PVPMatchManager : MonoSingleton<PVPMatchManager>
{
    /// <summary>
    /// Receives the server payload for one extension command; several handlers for one command
    /// combine into a single multicast delegate.
    /// </summary>
    public delegate void PvpCommandHandler(ISFSObject parameter);
    /// <summary>
    /// Receives the values passed to OnNotify together with one notify string.
    /// </summary>
    public delegate void MessageHandler(params object[] parameters);
	/// <summary>
    /// 状态列表:
    /// 
    /// </summary>
    private enum PVPMatchState {
        /// <summary>
        /// For a normal match the states run in declared order; GAME_OVER never stays set, because
        /// ChangeState turns it straight into IDLE.
        /// </summary>
        IDLE,                   //待机
        INITIALIZATION,         //初始化
		CONNECT,			    //开始连接
	    CONNECTING,			    //连接中
	    CONNECTED,		        //已连接
		BEGIN_LOAD_PVP_SCENE,   //开始载入场景
        LOADING_PVP_SCENE,      //载入场景中
        LOADING_OVER,           //载入场景结束
        /// <summary>
        /// Left only by an OnMatch notify carrying true; Update does nothing while waiting here.
        /// </summary>
        WAITTOGAME,            //等待游戏开始
        GAMEING,                //游戏中
        /// <summary>
        /// Entered by StopGame: Update does nothing and Send methods stop, but the connection stays
        /// open until StopMatch.
        /// </summary>
        GAME_RESULT,            //游戏结果
        GAME_OVER,              //游戏结束
	};
    private PVPMatchState matchState;
    private PVPConnection connection;
    private PVPMessage message;
    /// <summary>
    /// Seconds accumulated while CONNECTING and compared with SystemConfig.pvpConnectThresholdTime;
    /// cleared when connecting starts, on success and on GAME_OVER.
    /// </summary>
    private float dtime;
    /// <summary>
    /// Team value taken from the first InitlizationFinished parameter and returned by GetTeamID.
    /// </summary>
    private int teamPosition;
    private string sessionKey;
		
    //------------------------------------------事件处理列表------------------------------------//
    private Dictionary<string, PvpCommandHandler> pvpCommandHandlerList = new Dictionary<string, PvpCommandHandler>();
    /// <summary>
    /// Keyed by notify string and invoked by OnNotify after its own state handling; the command
    /// table above is keyed by server extension command instead.
    /// </summary>
    private Dictionary<string, MessageHandler> pvpMessageHandlerList = new Dictionary<string, MessageHandler>();
    /// <summary>
    /// Combines with any handler already stored under the command, so one command can fan out to
    /// several listeners; adding the same delegate twice makes it run twice.
    /// </summary>
    public void AddCommandHandler(string command, PvpCommandHandler handler)
    {
        if (this.pvpCommandHandlerList.ContainsKey(command))
        {
            this.pvpCommandHandlerList[command] += handler;
        }
        else
        {
            this.pvpCommandHandlerList[command] = handler;
        }
    }
    /// <summary>
    /// Subtracts the handler but keeps the key, so removing the last one leaves a null value that
    /// OnExtension checks for; unknown commands are ignored.
    /// </summary>
    public void RemoveCommandHandler(string command, PvpCommandHandler handler)
    {
        if (this.pvpCommandHandlerList.ContainsKey(command))
        {
            this.pvpCommandHandlerList[command] -= handler;
        }
    }
    public void AddMessageHandler(string message, MessageHandler handler)
    {
        if (this.pvpMessageHandlerList.ContainsKey(message))
        {
            this.pvpMessageHandlerList[message] += handler;
        }
        else
        {
            this.pvpMessageHandlerList[message] = handler;
        }
    }
    public void RemoveMessageHandler(string message, MessageHandler handler)
    {
        if (this.pvpMessageHandlerList.ContainsKey(message))
        {
            // With a single delegate stored, the key is dropped after the subtraction, so
            // OnNotify's ContainsKey check no longer finds it; with several, only the matching
            // delegate is subtracted.
            if (pvpMessageHandlerList[message].GetInvocationList().Length == 1)
            {
                this.pvpMessageHandlerList[message] -= handler;
                this.pvpMessageHandlerList[message] = null;
                pvpMessageHandlerList.Remove(message);
            }
            else
            {
                this.pvpMessageHandlerList[message] -= handler;
            }
        }
    }
    //--------------------------------------状态系统----------------------------------//
    protected override void Initialize()
    {
        // Subscribes to the connection's events before PVPMessage registers its handlers through
        // PVPMatchManager.Instance, so later notifies reach both OnNotify's state logic and
        // PVPMessage.
        connection = new PVPConnection();
        connection.NotifyHandler += new PVPConnection.Notify(OnNotify);
        connection.CommandExtensionHandler += new PVPConnection.ExtensionHandler(OnExtension);

        message = new PVPMessage();
        message.RegisterPvpHandler();
    }
    protected override void OnDestroy()
    {
        // Unregisters PVPMessage handlers first and then lets the connection release its
        // resources; each step is skipped if Initialize never created that object.
        if (message != null)
        {
            message.UnregisterPvpHandler();
        }
        if (connection != null)
        {
            connection.OnDestroy();
        }
    }
    /// <summary>
    /// Forwards Unity's fixed-step tick to the connection.
    /// </summary>
    public void FixedUpdate()
    {
        if (connection != null)
        {
            connection.FixedUpdate();
        }
    }
    /// <summary>
    /// Runs the work for the current state and then ticks the connection every frame, whatever the
    /// state, including IDLE.
    /// </summary>
    void Update() {
        switch (matchState)
        {
            case PVPMatchState.IDLE:
                //nothing to do
                break;
            // Fires the Initlization notify each frame until a handler answers with
            // InitlizationFinished, which moves the state to CONNECT within the same call.
            case PVPMatchState.INITIALIZATION:
                PVPInitlization();
                break;
            case PVPMatchState.CONNECT:
                PVPStartConnect();
                break;
            case PVPMatchState.CONNECTING:
                PVPUpdateConnectting();
                break;
            case PVPMatchState.CONNECTED:
                PVPOnConnected();
                break;
            case PVPMatchState.BEGIN_LOAD_PVP_SCENE:
                PVPBeginLoadScene();
                break;
            case PVPMatchState.LOADING_PVP_SCENE:
                PVPUpdateSceneLoading();
                break;
            case PVPMatchState.LOADING_OVER:
                PVPLoadSceneOver();
                break;
            case PVPMatchState.WAITTOGAME:
                //nothing to do
                break;
            case PVPMatchState.GAMEING:
                PVPUpdateGameing();
                break;
            case PVPMatchState.GAME_RESULT:
				//nothing to do
				break;
            case PVPMatchState.GAME_OVER:
				PVPOnGameOver();
				break;
        }
		
		if (connection != null) {
			connection.Update();
		}
    }
	/// <summary>
	/// GAME_OVER is collapsed at once into IDLE, with the timer cleared and the connection
	/// disconnected, so matchState never holds GAME_OVER after this returns.
	/// </summary>
	private void ChangeState(PVPMatchState state)
    {
        matchState = state;
        if (state == PVPMatchState.GAME_OVER)
        {
            dtime = 0;
            matchState = PVPMatchState.IDLE;
            if (connection != null)
            {
                connection.Disconnect();
            }
        }
    }
    private void PVPInitlization()
    {
        OnNotify("Initlization");
    }
    /// <summary>
    /// Starts the connection and the timeout timer; the move to CONNECTED comes from an OnJoinRoom
    /// notify, not from this method.
    /// </summary>
    private void PVPStartConnect() {
        Debug.LogError("2.PVP转发服务器连接");
        dtime = 0;
        connection.Connect();
        ChangeState(PVPMatchState.CONNECTING);
    }
	private void PVPUpdateConnectting() {
        dtime += Time.deltaTime;
        // For example, with a threshold of 10 seconds at 60 frames per second, about 600 frames
        // pass before the match is ended and TimeOut is notified.
        if (dtime >= SystemConfig.pvpConnectThresholdTime)
        {
            Debug.LogError("等待游戏开始超时，退出");
            // The state changes before the notify, so TimeOut handlers already see IDLE and a
            // disconnected connection.
            ChangeState(PVPMatchState.GAME_OVER);
            OnNotify("TimeOut");
        }
	}
	private void PVPOnConnected() {
        Debug.LogError("4.PVP服务器连接成功");
        dtime = 0;
        ChangeState(PVPMatchState.BEGIN_LOAD_PVP_SCENE);
	}
	private void PVPBeginLoadScene() {
        Debug.LogError("5.开始载入PVP场景资源，同步进入游戏场景");
        // The state advances before LoadScene is notified, so the next frame polls the loading
        // scene instead of starting the load again.
        ChangeState(PVPMatchState.LOADING_PVP_SCENE);
        OnNotify("LoadScene");
	}
	/// <summary>
	/// Polled each frame; a handler reports readiness by notifying SceneLoadFinished, which moves
	/// the state to LOADING_OVER.
	/// </summary>
	private void PVPUpdateSceneLoading() {
        OnNotify("OnSceneLoading");
	}
	private void PVPLoadSceneOver() {
        // Marks this client ready on the connection and then waits for an OnMatch notify before
        // play starts.
        connection.SetGameReady();
        ChangeState(PVPMatchState.WAITTOGAME);
	}
	private void PVPUpdateGameing() {
        // Of Unity's three reachability values only NotReachable passes this test; it ends the
        // match and raises the NetworkNotReachable notify.
        if (Application.internetReachability != NetworkReachability.ReachableViaCarrierDataNetwork && Application.internetReachability != NetworkReachability.ReachableViaLocalAreaNetwork) {
            ChangeState(PVPMatchState.GAME_OVER);
            this.OnNotify("NetworkNotReachable");
        }
	}

	private void PVPOnGameOver() {
        //断开连接
		ChangeState(PVPMatchState.GAME_OVER);
        OnNotify("GameOver");
	}
    /// <summary>
    /// Returns to IDLE and clears the timer without disconnecting, unlike ChangeState with
    /// GAME_OVER.
    /// </summary>
    private void RestartAllData() {
        matchState = PVPMatchState.IDLE;
        dtime = 0;
    }
    /// <summary>
    /// 启动对战模式
    /// </summary>
    public void StartMatch()
    {
        Debug.LogError("-------pvp转发服务器连接_开始-------");
        // Only sets the state; the work starts on the next Update.
        ChangeState(PVPMatchState.INITIALIZATION);
    }
	/// <summary>
	/// 游戏结束
	/// </summary>
	public void StopGame()
	{
		ChangeState(PVPMatchState.GAME_RESULT);	
	}
	/// <summary>
	/// 结束对战
	/// </summary>
	public void StopMatch()
	{
		// Disconnects through ChangeState and leaves the state IDLE; no GameOver notify is raised.
		ChangeState(PVPMatchState.GAME_OVER);
	}
    /// <summary>
    /// 取得序号ID
    /// </summary>
    /// <returns></returns>
    public int GetTeamID()
    {
        return teamPosition;
    }
    public void StartSpeedTest()
    {
        if (connection != null)
        {
            // A SpeedTestFinished notify changes no state in OnNotify and only reaches registered
            // handlers.
            connection.CheckNetSpeed();
        }
    }
	#region Send Command
	public void SendMoveCommand(int moveWay, int movePos) 
	{
        // Each send method drops its call unless the state is GAMEING.
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.MOVE_ACTION, PVPConst.MOVE_POS, movePos, PVPConst.MOVE_WAY, moveWay);
        }
	}
	public void SendBloodCommand(int damage, int damagename, int damagetype, int killName) 
	{
        // Zero damage is never sent; killName goes out twice, under BLOOD_KILL_NAME and under
        // PLAYERID.
        if (this.matchState == PVPMatchState.GAMEING && damage != 0)
        {
            SendAction(PVPConst.BLOOD_ACTION, PVPConst.BLOOD_DAMAGE, damage, PVPConst.BLOOD_DAMAGE_NAME, damagename, PVPConst.BLOOD_KILL_NAME, killName, PVPConst.BLOOD_DAMAGE_TYPE, damagetype, PVPConst.PLAYERID, killName);
        }
	}
    /// <summary>
    /// Reused buffer shared by the fire and use-prop commands, so no array is allocated per call.
    /// </summary>
    private float[] rayArray = new float[6];
    public void SendFireCommand(int fireing, Ray scope) 
    {
        // The buffer is filled before the state check, so it changes even when nothing is sent.
        rayArray[0] = scope.origin.x;
        rayArray[1] = scope.origin.y;
        rayArray[2] = scope.origin.z;
        rayArray[3] = scope.direction.x;
        rayArray[4] = scope.direction.y;
        rayArray[5] = scope.direction.z;
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.FIRE_ACTION, PVPConst.FIRE_IS_FIRE, fireing, PVPConst.FIRE_SCOPE, rayArray);
        }
	}
    /// <summary>
    /// Reused buffer of Euler angles in degrees for scope commands.
    /// </summary>
    private float[] angleArray = new float[3];
    public void SendScopeCommand(Transform tran) 
    {
        angleArray[0] = tran.eulerAngles.x;
        angleArray[1] = tran.eulerAngles.y;
        angleArray[2] = tran.eulerAngles.z;
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.SCOPE_ACTION, PVPConst.SCOPE_SCOPE, angleArray);
        }
	}
	public void SendUsePropCommand(int type, Vector3 scope) 
	{
        // Only the first three slots are written here; slots 3 to 5 still hold the direction from
        // the last fire command and are sent along with the position.
        rayArray[0] = scope.x;
        rayArray[1] = scope.y;
        rayArray[2] = scope.z;
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.PROP_ACTION, PVPConst.PROP_TYPE, type, PVPConst.PROP_SCOPE, rayArray);
        }
	}
    public void SendRefreshPropCommand(int pos, int type)
    {
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.PROP_REFRESH_ACTION, PVPConst.PROP_REFRESH_POSITION, pos, PVPConst.PROP_REFRESH_TYPE, type);
        }
    }
	public void SendChangeWeaponCommand() 
	{
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.CHANGE_WEAPON_ACTION);
        }
	}
	public void SendReloadCommand() 
	{
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.RELOAD_ACTION);
        }
	}
    public void SetHiddenCommand()
    {
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.HIDDEN_ACTION);
        }
    }
    public void SendMoveStartCommand(Transform tran, float bunkernumber)
    {
        if (this.matchState == PVPMatchState.GAMEING)
        {
            // Position and Euler angles go out as six doubles under the keys x, y, z, rx, ry and
            // rz; the moving, stop and revive commands build the same object.
            ISFSObject param = new SFSObject();
            param.PutDouble("x", Convert.ToDouble(tran.position.x));
            param.PutDouble("y", Convert.ToDouble(tran.position.y));
            param.PutDouble("z", Convert.ToDouble(tran.position.z));
            param.PutDouble("rx", Convert.ToDouble(tran.eulerAngles.x));
            param.PutDouble("ry", Convert.ToDouble(tran.eulerAngles.y));
            param.PutDouble("rz", Convert.ToDouble(tran.eulerAngles.z));
            SendAction(PVPConst.MOVE_START_ACTION, PVPConst.MOVE_TRANSFORM, param, PVPConst.UPDATE_BUNKERNUMBER, bunkernumber);
        }
    }
    public void SendMovingCommand(Transform tran, float bunkernumber)
    {
        if (this.matchState == PVPMatchState.GAMEING)
        {
            ISFSObject param = new SFSObject();
            param.PutDouble("x", Convert.ToDouble(tran.position.x));
            param.PutDouble("y", Convert.ToDouble(tran.position.y));
            param.PutDouble("z", Convert.ToDouble(tran.position.z));
            param.PutDouble("rx", Convert.ToDouble(tran.eulerAngles.x));
            param.PutDouble("ry", Convert.ToDouble(tran.eulerAngles.y));
            param.PutDouble("rz", Convert.ToDouble(tran.eulerAngles.z));
            SendAction(PVPConst.MOVEING_ACTION, PVPConst.MOVE_TRANSFORM, param, PVPConst.UPDATE_BUNKERNUMBER, bunkernumber);
        }
    }
    public void SendMoveStopCommand(Transform tran, float bunkernumber)
    {
        if (this.matchState == PVPMatchState.GAMEING)
        {
            ISFSObject param = new SFSObject();
            param.PutDouble("x", Convert.ToDouble(tran.position.x));
            param.PutDouble("y", Convert.ToDouble(tran.position.y));
            param.PutDouble("z", Convert.ToDouble(tran.position.z));
            param.PutDouble("rx", Convert.ToDouble(tran.eulerAngles.x));
            param.PutDouble("ry", Convert.ToDouble(tran.eulerAngles.y));
            param.PutDouble("rz", Convert.ToDouble(tran.eulerAngles.z));
            SendAction(PVPConst.MOVE_STOP_ACTION, PVPConst.MOVE_TRANSFORM, param, PVPConst.UPDATE_BUNKERNUMBER, bunkernumber);
        }
    }
    public void SendReviveCommand(Transform tran, float bunkernumber, int playerId)
    {
        if (this.matchState == PVPMatchState.GAMEING)
        {
            ISFSObject param = new SFSObject();
            param.PutDouble("x", Convert.ToDouble(tran.position.x));
            param.PutDouble("y", Convert.ToDouble(tran.position.y));
            param.PutDouble("z", Convert.ToDouble(tran.position.z));
            param.PutDouble("rx", Convert.ToDouble(tran.eulerAngles.x));
            param.PutDouble("ry", Convert.ToDouble(tran.eulerAngles.y));
            param.PutDouble("rz", Convert.ToDouble(tran.eulerAngles.z));
            SendAction(PVPConst.REVIVE_ACTION, PVPConst.MOVE_TRANSFORM, param, PVPConst.UPDATE_BUNKERNUMBER, bunkernumber, PVPConst.PLAYERID, playerId);
        }
    }
    public void SendNetSpeedCommand()
    {
        if (this.matchState == PVPMatchState.GAMEING)
        {
            // Time.time is the float count of seconds since the app started, taken at the moment
            // of sending.
            SendAction(PVPConst.NETSPEED_ACTION, PVPConst.TIME_STAMP, Time.time);
        }
    }
    public void SendPoralCommand(int pathnumber, int pointnumber)
    {
        if (this.matchState == PVPMatchState.GAMEING)
        {
            SendAction(PVPConst.PORTAL_ACTION, PVPConst.PORTAL_PATHNUMBER, pathnumber, PVPConst.PORTAL_POINTNUMBER, pointnumber);
        }
    }
    #region 机器人消息
    public void SendAIBloodCommand(int aiid, int damagetype, int damage)
    {
        if (this.matchState == PVPMatchState.GAMEING && damage != 0)
        {
            // The AI id goes under BLOOD_DAMAGE_NAME and the local player's id under
            // BLOOD_KILL_NAME; zero damage is not sent.
            SendAction(PVPConst.AI_BLOOD_ACTION, PVPConst.BLOOD_DAMAGE, damage, PVPConst.BLOOD_DAMAGE_NAME, aiid, PVPConst.BLOOD_KILL_NAME, PlayerData.Instance.BaseData.PlayerId, PVPConst.BLOOD_DAMAGE_TYPE, damagetype);
        }
    }
    public void SetAIDeadCommand()
    {
    }
    #endregion 机器人消息
	#endregion
    #region 具体 Action 接口

    /// <summary>
    /// Callers pass alternating key constants and values after the action name; nothing is sent
    /// before Initialize has created the connection.
    /// </summary>
    public void SendAction(String action, params object[] parameters)
    {
        if (connection != null)
        {
            connection.SendAction(action, parameters);
        }
    }
    #endregion Action 接口
    /// <summary>
    /// Applies the state change for a known notify first and then invokes handlers registered under
    /// the same string, so handlers see the new state; unknown notifies only reach handlers.
    /// </summary>
    public void OnNotify(String notify, params object[] parameters)
    {
        if (notify == "InitlizationFinished")
        {
            // The parameter order matches the call in PVPMessage: team value, player id, session
            // key, PVP mode. Each value is cast directly, so a different order or type throws
            // InvalidCastException.
            this.teamPosition = (int)parameters[0];
            connection.LoginUser = (int)parameters[1];
            connection.Session = (string)parameters[2];
            connection.Type = (int)parameters[3];
            // Non-empty zone values from PVPManager replace the SystemConfig server address, port
            // and zone before connecting, and an empty value keeps the configured one; a port
            // string that is not an integer makes Convert.ToInt32 throw.
            if (!string.IsNullOrEmpty(PVPManager.Instance.ZoneIP))
            {
                SystemConfig.pvpServerAddress = PVPManager.Instance.ZoneIP;
            }
            if (!string.IsNullOrEmpty(PVPManager.Instance.ZonePort))
            {
                SystemConfig.pvpServerPort = Convert.ToInt32(PVPManager.Instance.ZonePort);
            }
            if (!string.IsNullOrEmpty(PVPManager.Instance.ZoneName))
            {
                SystemConfig.pvpZone = PVPManager.Instance.ZoneName;
            }
            ChangeState(PVPMatchState.CONNECT);
        }
        else if (notify == "OnJoinRoom")
        {
            ChangeState(PVPMatchState.CONNECTED);
        }
        else if (notify == "SceneLoadFinished")
        {
            ChangeState(PVPMatchState.LOADING_OVER);
        }
        else if (notify == "OnMatch")
        {
            bool isMatch = (bool)parameters[0];
            if (isMatch == true)
            {
                // GameBegin handlers run before the state becomes GAMEING, so any send made inside
                // them is dropped; an OnMatch carrying false changes nothing.
                this.OnNotify("GameBegin");
                ChangeState(PVPMatchState.GAMEING);
            }
        }
        else if (notify == "SpeedTestFinished")
        {
        }
        else if (notify == "ConnectionLost")
        {
            // Both connection loss and a member leaving end the match through ChangeState, which
            // disconnects before any handler runs.
            ChangeState(PVPMatchState.GAME_OVER);
        }
        else if (notify == "MemberDisconnected")
        {
            ChangeState(PVPMatchState.GAME_OVER);
        }

        // A handler that calls OnNotify again re-enters this method before the current call
        // returns.
        if (pvpMessageHandlerList.ContainsKey(notify))
        {
            pvpMessageHandlerList[notify](parameters);
        }
    }
    void OnExtension(String command, ISFSObject parameter)
    {
        // The null check covers commands whose handlers were all removed, because
        // RemoveCommandHandler leaves the key in place.
        if (pvpCommandHandlerList.ContainsKey(command) && pvpCommandHandlerList[command] != null)
        {
            pvpCommandHandlerList[command](parameter);
        }
    }
    /// <summary>
    /// 模拟假数据
    /// </summary>
    /// <param name="command"></param>
    /// <param name="parameters"></param>
    public void SimPvpCommandHandler(String command, params object[] parameters)
    {
        if (connection != null)
        {
            // Builds the payload through the connection and feeds it to the command handlers as if
            // it had come from the server; does nothing before Initialize.
            var param = connection.BuildParameters(parameters);
            if (pvpCommandHandlerList.ContainsKey(command))
            {
                pvpCommandHandlerList[command](param);
            }
        }
    }
}
