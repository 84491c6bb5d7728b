/*
 * Runs one in-game session in a Unity scene as a status machine. Update moves from NONE (reads
 * mode data and starts an async resource load) to INITDATA. The loader callback then moves it to
 * LOADING, which is polled until the initializer finishes, and then to WAITTOBEGIN. An outside
 * call to SetGameBegin then moves it to INGAME. FixedUpdate runs the game clock in INGAME, and in
 * PAUSE for PVP and GVE. Each whole-second change goes to listeners and to AIFactory. SetGameOver
 * leads to READYTOEND, and a delayed GameLaterToEnd then restarts, returns to the main UI or
 * reaches END. The structs and classes after it only hold AI wave and action data.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;

public class MainGameControl : MonoBehaviour
{
	/// <summary>
	/// Seconds a PVP or GVE session may stay in WAITTOBEGIN before UpdateWaitToBegin quits it;
	/// ChangeGameStatus resets the countdown to this value on each entry into WAITTOBEGIN.
	/// </summary>
	private const float WAITTOBEGIN_INPVP = 30.0f;

	/// <summary>
	/// Assigned in Awake, so the most recently awakened component is the one Instance returns.
	/// </summary>
	private static MainGameControl instance;
	/// <summary>
	/// Only NONE, LOADING and WAITTOBEGIN have per-frame work in Update, and only PAUSE and INGAME
	/// in FixedUpdate; every other state waits for an outside call or an Invoke to move on.
	/// </summary>
	public enum GameStatus
	{
		NONE,
		INITDATA,
		LOADING,
		WAITTOBEGIN,
		INGAME,
		PAUSE,
		READYTOEND,
		SMALLEND,
		END,
        WAITTORIVIVE,
        CHANGESCENE

	}

	/// <summary>
	/// Change it through ChangeGameStatus so that the per-state side effects run and
	/// OnGameStatusChangeAction is raised.
	/// </summary>
	public MainGameControl.GameStatus gameStatus = MainGameControl.GameStatus.NONE;//游戏状态

	public System.Action<MainGameControl.GameStatus> OnGameStatusChangeAction;//游戏状态切换监听

	private MainGameMode currentGameMode;//当前游戏模式

	/// <summary>
	/// Seconds on the clock: rises from its start value when isTimerPlus is true, otherwise falls
	/// from gameTotalTimer toward zero.
	/// </summary>
	public float gamePastTimer = 0.0f;//当游戏计时器

	/// <summary>
	/// Start value of the clock, set by InitializeData: config entry 2, the PVC accumulated time,
	/// or 0 for TEACHER; countdown modes use it to turn remaining time back into elapsed time.
	/// </summary>
	private float gameTotalTimer = 0.0f;//游戏时间总计时器

	/// <summary>
	/// Whole-second value last reported; ChangeGameTimer raises the timer event only when the
	/// integer part of gamePastTimer differs from it.
	/// </summary>
	private int gameSecondTimer = 0;//当游戏计时器0为单位

	public System.Action<bool, int, int> OnGameTimerChangeAction;//游戏计时器变更监听 -无线=true  倒计时=false 当前时间,总时间

	public List<int> gameDataList = new List<int>();//游戏数据列表

	private GameInitialize gameInitialize;//游戏初始化器

    /// <summary>
    /// Rising clock advanced only in TEACHER mode; ChangeGameTimer passes it to AIFactory in place
    /// of the normal clock.
    /// </summary>
    public float CT_Time;

    //场景加载
    private int targetLevel;



    public static MainGameControl Instance
	{
		get
		{
			return MainGameControl.instance;
		}
	}

	/// <summary>
	/// SMALLEND, PAUSE and WAITTORIVIVE all report false here.
	/// </summary>
	public bool GameIsOver
	{
		get
		{
			return this.gameStatus == MainGameControl.GameStatus.READYTOEND || this.gameStatus == MainGameControl.GameStatus.END;
		}
	}

	private bool isTimerPlus = true;//时间是否是增加的    true = +   false = -

	/// <summary>
	/// Last server time stored by the GVE branch of SynchronizedRoleNetTimer; -1 until the first
	/// sync.
	/// </summary>
	private int networkPastTimer = -1;//网络计时器

	/// <summary>
	/// Only decremented while in WAITTOBEGIN for PVP or GVE.
	/// </summary>
	private float waitToBeginInPvpTimer = WAITTOBEGIN_INPVP;

	private void Awake ()
	{
		instance = this;
	}

	private void Start ()
	{
		// Only InitializeGame null-checks this; LoadingGame, SetGameBegin, UpdateGame,
		// ReturnToMainUI and the loader handlers use it directly, so a GameInitialize child is
		// expected.
		this.gameInitialize = this.GetComponentInChildren<GameInitialize> ();
		// The mode is read once here, and Start runs before the first Update, so InitializeData
		// and every later branch see this value.
		this.currentGameMode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;

		SetScreen.Instance.setDesignContentScale();
	}

	void Update ()
	{
		switch (this.gameStatus)
		{
			case MainGameControl.GameStatus.NONE:
				this.InitializeData ();
				break;
			case MainGameControl.GameStatus.INITDATA:
				break;
			case MainGameControl.GameStatus.LOADING:
				this.LoadingGame ();
				break;
			case MainGameControl.GameStatus.WAITTOBEGIN:
				this.UpdateWaitToBegin ();
				break;
		}

		// Runs every frame whatever the status.
		this.UpdateTest ();
	}

	void FixedUpdate ()
	{
		// Time.deltaTime inside FixedUpdate is the fixed timestep, so the clock advances by that
		// amount per physics tick.
		switch (this.gameStatus) {
			//游戏暂停ing
			case GameStatus.PAUSE:
				// PVP and GVE keep Time.timeScale at 1 when pausing, and their clock keeps running
				// here; other modes freeze the clock because PAUSE skips the tick.
				if (this.currentGameMode == MainGameMode.PVP || this.currentGameMode ==MainGameMode.GVE)//PVP GVE需要继续计时
				{
					this.UpdateGameTimer ();
				}
				break;
			case MainGameControl.GameStatus.INGAME:
				// The pause flag freezes both the pause key check and the clock while the status
				// stays INGAME.
				if (MonoSingleton<InGameDataSingleton>.Instance.IsGamePause) {
					return;
				}
				this.UpdateCheckPauseActive ();
				this.UpdateGameTimer ();
				break;
		}
	}


	/// <summary>
	/// 更改游戏时间
	/// </summary>
	/// <param name="time">Time.</param>
	private void ChangeGameTimer (float time)
	{
		// Fractions are truncated: 29.98 and 29.01 both give 29, so listeners hear once per
		// second. With total 180 and isTimerPlus false the first report is (false, 180, 180).
		if (gameSecondTimer != (int)time) {
			this.gameSecondTimer = (int)time;
			if (this.OnGameTimerChangeAction != null) {
				this.OnGameTimerChangeAction (this.isTimerPlus, this.gameSecondTimer, (int)this.gameTotalTimer);
			}
		}

		// AIFactory always receives elapsed seconds. A rising clock passes gameSecondTimer
		// directly. A countdown converts: total 180, showing 150, gives 30. TEACHER passes CT_Time
		// instead.
		if(currentGameMode == MainGameMode.TEACHER)
		{
			AIFactory.Instance.IsBornAITime(((int) this.CT_Time));
		}
		else		
			AIFactory.Instance.IsBornAITime (this.isTimerPlus ? this.gameSecondTimer : ((int)this.gameTotalTimer - this.gameSecondTimer));
	}

	//初始化
	private void InitializeData ()
	{
		switch (this.currentGameMode) {
			case MainGameMode.BEACHING://海滩
				this.gameDataList = Singleton<SimpleDataConfigBll>.Instance.GetGameModeData ((int)MainGameMode.BEACHING);
				this.SetGameSimpleData (this.gameDataList);
				break;

			case MainGameMode.CARRIER://航母
				this.gameDataList = Singleton<SimpleDataConfigBll>.Instance.GetGameModeData ((int)MainGameMode.CARRIER);
				this.SetGameSimpleData (this.gameDataList);
				break;
			
			case MainGameMode.TEACHER://新手
				this.isTimerPlus = true;
				this.gameTotalTimer = this.gamePastTimer = 0.0f;
				break;

			case MainGameMode.PVC://PVC无尽
				this.isTimerPlus = true;
				this.gameTotalTimer = this.gamePastTimer = (float)MelvaLio.Base.Utils.Singleton<PVCManager>.Instance.GetLeijiTime ();
				break;

			case MainGameMode.PVE:
			case MainGameMode.PVP:
			case MainGameMode.GVE:
				this.gameDataList = Singleton<SimpleDataConfigBll>.Instance.GetGameModeData ((int)this.currentGameMode);
				this.SetGameSimpleData (this.gameDataList);
				break;
		}
		// Reports the start value before play. If it is 0, gameSecondTimer already equals 0, so
		// only the AIFactory call happens.
		this.ChangeGameTimer (this.gamePastTimer);

        // The load runs asynchronously and OnLoaderCompleteHandler continues the sequence; moving
        // to INITDATA stops Update from calling this method again meanwhile.
        targetLevel = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetInitGameData ();
        MonoSingleton<GameResourcesSystem>.Instance.LoaderResourcesByLevel (targetLevel, OnLoaderProgressHandler, OnLoaderCompleteHandler);
        this.ChangeGameStatus (MainGameControl.GameStatus.INITDATA);
	}

	//游戏初始化
	void InitializeGame ()
	{
		if (this.gameInitialize) {
			this.gameInitialize.SetCreateGame ();
		}
		MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.SetInitGameData ();
		MusicManager.Instance.PlayAudio ("68", false, 10, null, 1f);
		// In LOADING, Update polls LoadingGame every frame until the initializer reports done.
		this.ChangeGameStatus (MainGameControl.GameStatus.LOADING);
	}

	/// <summary>
	/// Reads the gameDataList field rather than the parameter, so callers assign the field first,
	/// as InitializeData does. Entry 1 equal to 0 selects a countdown, and entry 2 is the start
	/// seconds, so [x, 0, 180] counts down from 180. The list needs at least three entries.
	/// </summary>
	public void SetGameSimpleData (List<int> gamedataList)
	{
		if (gameDataList == null)
		{
			return;
		}
		if (this.gameDataList[1] == 0)
		{
			this.isTimerPlus = false;
		}
		else
		{
			this.isTimerPlus = true;
		}
		this.gameTotalTimer = this.gamePastTimer = (float)this.gameDataList[2];
	}



    public void LoadingGame()
	{
        // Polled every frame from Update while LOADING; does nothing until the initializer
        // finishes.
        if (this.gameInitialize.IsGameInitializeOver)
        {
            this.gameInitialize.SetInitializeGame();
            this.ChangeGameStatus(MainGameControl.GameStatus.WAITTOBEGIN);

            if (Init.Instance != null)
                Init.Instance.IsInitReady = true;

            // The per-player key is written by GameLaterToEnd after a TEACHER session ends.
            if (PlayerPrefs.GetString(Singleton<PlayerData>.Instance.BaseData.PlayerId + "TeacherLevel") == "10002")
            {
                Teach.Instance.IsSecondStep = true;
            }
        }
	}

	//检查暂停
	public void UpdateCheckPauseActive ()
	{
		if (InputInGameManager.GetButtonUp ("Pause")) {
			MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = true;
			// PVP and GVE only set the pause flag and block input; the world keeps running at
			// normal time scale.
			if (this.currentGameMode != MainGameMode.PVP &&this.currentGameMode != MainGameMode.GVE) {
				Time.timeScale = 0.0f;
			}
			InputInGameManager.thisobj.SetInputActive (false);
			this.ChangeGameStatus (MainGameControl.GameStatus.PAUSE);
		}
	}

	//游戏计时器
	private void UpdateGameTimer ()
	{
        if (this.isTimerPlus) {
			this.gamePastTimer += Time.deltaTime;
            
		} else {
			this.gamePastTimer -= Time.deltaTime;
			// A countdown reaching zero ends as a loss, except in PVP. During PAUSE in GVE,
			// SetGameOver returns at once because the status is not INGAME.
			if (this.gamePastTimer <= 0 && this.currentGameMode != MainGameMode.PVP) {
				SetGameOver (false);
			}
		}

		if (this.currentGameMode == MainGameMode.TEACHER) {
			this.CT_Time += Time.deltaTime;
		}

		this.ChangeGameTimer (this.gamePastTimer);
	}

	/// <summary>
	/// Invoked two scaled seconds after SetGameOver, and restores the 0.5 time scale set there.
	/// </summary>
	private void GameLaterToEnd ()
	{
		Time.timeScale = 1.0f;
		switch (this.currentGameMode)
		{
		case MainGameMode.TEACHER:
			string key= Singleton<PlayerData>.Instance.BaseData.PlayerId + "TeacherLevel";
			string firstTeacherLevel=PlayerPrefs.GetString(key,"10001");
			// The first TEACHER run (key absent or at its default) stores the next value and sets
			// NONE, so Update runs InitializeData again in this scene. ChangeGameStatus skips its
			// cleanup for TEACHER. Any later run marks the tutorial as played and leaves for the
			// main UI.
			if(firstTeacherLevel=="10001"){
				PlayerPrefs.SetString(key, "10002");	
				this.ChangeGameStatus(GameStatus.NONE);	
			}else{
				//如果玩过一次	，记录Key
				var key1=Singleton<PlayerData>.Instance.BaseData.PlayerId+"firstteach";
				PlayerPrefs.SetInt(key1,1);
				this.ReturnToMainUI ();	
			}

			break;
		case MainGameMode.PVP:
		case MainGameMode.GVE:
			
			this.ChangeGameStatus (MainGameControl.GameStatus.END);
			break;
		case MainGameMode.PVC:
			this.ChangeGameStatus (MainGameControl.GameStatus.END);
			break;
		default:
			this.ChangeGameStatus (MainGameControl.GameStatus.END);
			break;
		}
	}
    
    /// <summary>
    /// Resets time scale and releases resources and audio before loading the MainGameUI scene.
    /// </summary>
    public void LoadMainGameUI()
    {
        Time.timeScale = 1f;
        MonoSingleton<GameResourcesSystem>.Instance.UnLoaderAllResources();
        MusicManager.Instance.ClearData();
        Application.LoadLevel("MainGameUI");
        Application.backgroundLoadingPriority = ThreadPriority.High;
    }

	//等待游戏开始
	private void UpdateWaitToBegin ()
	{
		// Other modes wait in WAITTOBEGIN with no timeout until SetGameBegin is called.
		if (this.currentGameMode != MainGameMode.PVP && this.currentGameMode != MainGameMode.GVE) {
			return;
		}
		// Uses scaled time, so the 30-second limit stretches or freezes with Time.timeScale.
		this.waitToBeginInPvpTimer -= Time.deltaTime;

		if (this.waitToBeginInPvpTimer <= 0) {
			//超时报错
			if (ErrorNoticeControl.Instance) {
				ErrorNoticeControl.Instance.SetErrorNotice (ErrorNoticeControl.ErrorMode.Return_Error, "等待游戏开始超时，退出游戏!");
			}

			//退出游戏
			if (this.currentGameMode == MainGameMode.PVP) {
				MonoSingleton<PVPMatchManager>.Instance.StopMatch ();
			} else if (this.currentGameMode == MainGameMode.GVE) {
				MonoSingleton<GVEMatchManager>.Instance.StopMatch ();
			}

			this.ChangeGameStatus (MainGameControl.GameStatus.READYTOEND);

		}
	}

	//同步玩家计时器
	public void SynchronizedRoleNetTimer (int pasttime)
	{
		//不同玩法不同处理
		if (this.currentGameMode == MainGameMode.PVP) {
			float target = gameTotalTimer - pasttime;
			if ((int)gamePastTimer != (int)target) {
				this.gamePastTimer = target;
			}
		} else if (this.currentGameMode == MainGameMode.GVE) {
			// GVE uses the server seconds directly as the clock value, again only when the whole
			// seconds differ.
			if (this.networkPastTimer != pasttime) {
				this.networkPastTimer = pasttime;
			}

			if ((int)this.gamePastTimer != this.networkPastTimer) {
				this.gamePastTimer = this.networkPastTimer;
			}
		}
	}

	//游戏开始
	public void SetGameBegin ()
	{
        // When a story scene triggers, the loading page is hidden, the game is paused and the
        // mercenaries are hidden. This method is passed as the story callback, so the begin
        // sequence runs again from the top when the story calls back.
        if (StoryManager.Instance.CheckStorySceneIsTrigger())
        {
            GameObject.Find("LoadingPageControl").GetComponent<InGameLoadingPageControl>().SetPageDeactive();
            MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = true;
            for (int i = 0; i < GamePlayerManager.Instance.MainMercenary.Count; i++)
            {
                GamePlayerManager.Instance.MainMercenary[i].SetActive(false);
            }
            
            StoryManager.Instance.TriggerStory(SetGameBegin);
            return;
        }

		this.gameInitialize.SetGameBegin ();
		Time.timeScale = 1.0f;
		MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = false;
		// PVP neither starts AIFactory nor re-enables the mercenaries here.
		switch (this.currentGameMode) {
		case MainGameMode.PVC:
		case MainGameMode.PVE:
		case MainGameMode.BEACHING:
		case MainGameMode.CARRIER:
		case MainGameMode.TEACHER:
		case MainGameMode.GVE:
			
			GameObject.Find ("AIFactory").GetComponent<AIFactory> ().Play ();

			for (int i = 0; i < GamePlayerManager.Instance.MainMercenary.Count; i++)
			{
				GamePlayerManager.Instance.MainMercenary[i].SetActive(true);
			}
			break;
		case MainGameMode.PVP:
			break;
		}
		this.ChangeGameStatus (MainGameControl.GameStatus.INGAME);
		InputInGameManager.thisobj.SetInputActive (true);

        GamePropManager.Instance.InitData();

        CloseMechaUI();
	}
    /// <summary>
    /// Clears only the pause flag; status, time scale and input are left as they are.
    /// </summary>
    private void ReStart()
    {
        MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = false;
    }

	//关闭机甲UI
	private void CloseMechaUI ()
	{
		// BattleType 0 and 1 hide differently named UI objects; under 1 the mecha change button
		// stays visible only while OpenMecha is set.
		if (MechaPageModel.Instance.BattleType == 0) {
			GameObject objOption = GameObject.Find ("Option");
			if (objOption) {
				objOption.SetActive (false);
			}
			GameObject objShooting = GameObject.Find ("Obj_Shooting");
			if (objShooting) {
				objShooting.SetActive (false);
			}
			GameObject objchange = GameObject.Find ("Button_ChangeMecha");
			if (objchange) {
				objchange.SetActive (false);
			}
		} else if (MechaPageModel.Instance.BattleType == 1)
        {
			GameObject objOption = GameObject.Find ("Option_Mecha");
			if (objOption) {
				objOption.SetActive (false);
			}
			GameObject objShooting = GameObject.Find ("Obj_Shooting_Mecha");
			if (objShooting) {
				objShooting.SetActive (false);
			}
			GameObject objchange = GameObject.Find ("Button_ChangeMecha");
			if (objchange) {
				if (MechaPageModel.Instance.OpenMecha) {
					objchange.SetActive (true);
				} else {
					objchange.SetActive (false);
				}
			}

		}
	}

	/// <summary>
	/// 杀死ai死亡时触发（主要防止在PVP GVE中出现）
	/// </summary>
	public void SetGameOver_ByAIDead ()
	{
		// PVP and GVE ignore AI deaths here; every other mode treats one as a win.
		switch (this.currentGameMode) {
		case MainGameMode.PVP:
		case MainGameMode.GVE:
			break;
		default:
			this.SetGameOver (true);
			break;
		}
	}

	/// <summary>
	/// 设置游戏结束
	/// </summary>
	/// <param name="win">If set to <c>true</c> win.</param>
	public void SetGameOver (bool win)
	{
		// Acts only from INGAME, so calls during PAUSE, WAITTORIVIVE or after the first game over
		// are ignored.
		if (this.gameStatus!=MainGameControl.GameStatus.INGAME)
		{
			return;
		}
		// READYTOEND is set before the mode handling, so any re-entrant call returns at the guard
		// above.
		this.ChangeGameStatus (MainGameControl.GameStatus.READYTOEND);

		switch (this.currentGameMode)
		{
		case MainGameMode.PVP:
			MonoSingleton<PVPMatchManager>.Instance.StopGame ();
			break;
		case MainGameMode.GVE:
			MonoSingleton<GVEMatchManager>.Instance.StopMatch ();
			break;
		case MainGameMode.PVC:
			if (!win) {
				// A PVC loss with replays left moves to WAITTORIVIVE and returns before
				// statistics, input shutdown and the delayed end are done.
				if (Singleton<PVCManager>.Instance.GetPlayerNowReplayCount ()>0)
				{
					ChangeGameStatus(MainGameControl.GameStatus.WAITTORIVIVE);
					return;
				}
			}
			break;
		}

		MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.SetEndGameData ();

		// Time used in seconds: a countdown with total 180 and 45 left gives 135.
		float usetime=isTimerPlus?this.gamePastTimer:this.gameTotalTimer-this.gamePastTimer;
		MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.SetCommonStaticData (win, usetime, this.gameTotalTimer);
		InputInGameManager.thisobj.SetInputActive (false);

		if (GamePlayerManager.Instance) {
			GamePlayerManager.Instance.SetGameOver (win);
		}
		// Invoke runs on scaled time; with the 0.5 time scale set below, the two seconds take
		// about four real seconds.
		this.Invoke ("GameLaterToEnd", 2);


		Time.timeScale = 0.5f;
		if (!win)
		{
			MusicManager.Instance.PlayAudio ("73", false, 10, null, 1f);
		}else
		{
			MusicManager.Instance.PlayAudio ("72", false, 10, null, 1f);
		}
	}

	//暂停取消
	public void SetGamePauseDeActive ()
	{
		MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = false;
		Time.timeScale = 1.0f;		
		InputInGameManager.thisobj.SetInputActive (true);
		this.ChangeGameStatus (MainGameControl.GameStatus.INGAME);
	}

	//游戏状态转变
	public void ChangeGameStatus (MainGameControl.GameStatus status)
	{
		// Setting the current status again does nothing and raises no event.
		if (this.gameStatus == status) {
			return;
		}
		// The side effects below run before gameStatus is assigned, so code they call still reads
		// the old status.
		if (status == MainGameControl.GameStatus.SMALLEND)
		{
			AIFactory.Instance.ClearData ();
			MusicManager.Instance.ClearData ();
			Resources.UnloadUnusedAssets ();
		}
		// Leaving for NONE outside TEACHER drops AI, all loaded resources and audio data, so
		// InitializeData starts from an empty resource set.
		if (status == MainGameControl.GameStatus.NONE&&this.currentGameMode!=MainGameMode.TEACHER)
		{
			if (this.currentGameMode == MainGameMode.TEACHER)
			{
				GameObject.Find("1_Loading").transform.Find("Page_Loading").gameObject.SetActive(true);
			}
			AIFactory.Instance.ClearData();
			MonoSingleton<GameResourcesSystem>.Instance.UnLoaderAllResources ();
			MusicManager.Instance.ClearData ();
		}
		if (status == MainGameControl.GameStatus.INGAME)
		{
			if (this.OnGameStatusChangeAction != null)
			{
				this.OnGameStatusChangeAction (MainGameControl.GameStatus.INGAME);
			}
		} else if (status == MainGameControl.GameStatus.END)
		{
			MusicManager.Instance.StopMusic ();
			MusicManager.Instance.ClearData ();
			MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = true;
			if (AIFactory.Instance) {
				AIFactory.Instance.Stop ();
			}

			if (GamePlayerManager.Instance) {
				GamePlayerManager.Instance.SetGameEnd ();
			}

		} else if (status == MainGameControl.GameStatus.WAITTOBEGIN)
        {
			// Restarts the 30-second wait limit only for PVP and GVE.
			if (this.currentGameMode == MainGameMode.PVP ||this.currentGameMode == MainGameMode.GVE) {
				this.waitToBeginInPvpTimer = MainGameControl.WAITTOBEGIN_INPVP;
			}
		}
		this.gameStatus = status;

		if (this.OnGameStatusChangeAction != null) {
			this.OnGameStatusChangeAction (this.gameStatus);
		}
	}

	/// <summary>
	/// 返回主界面
	/// </summary>
	public void ReturnToMainUI ()
	{
		// Hides the in-game pages and creates the scene-change canvas from Resources, then stops
		// matchmaking in PVP or GVE.
		GameObject.Find("AllUIPages").gameObject.SetActive(false);
		var map= Instantiate (Resources.Load ("Pre_UI/CanvasChangeScene")) as GameObject;
		Singleton<PlayerData>.Instance.UseBuffer ();
		this.gameInitialize.Clear ();

		if (this.currentGameMode == MainGameMode.PVP)
		{
			MonoSingleton<PVPMatchManager>.Instance.StopMatch ();
		} else if (this.currentGameMode == MainGameMode.GVE) {
			MonoSingleton<GVEMatchManager>.Instance.StopMatch ();
		}
	}

	/// <summary>
	/// 刷新游戏(保证没有退出界面)
	/// </summary>
	public void UpdateGame ()
	{
		// Only acts once the initializer has finished. It loads the next level's resources in this
		// scene, and OnLoaderPVCCompleteHandler then goes straight to WAITTOBEGIN, skipping
		// LOADING.
		if (this.gameInitialize.IsGameInitializeOver) {
			this.targetLevel = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetInitGameData ();
            ChangeGameStatus(GameStatus.INITDATA);
            MonoSingleton<GameResourcesSystem>.Instance.LoaderResourcesByLevel(targetLevel, OnLoaderProgressHandler, OnLoaderPVCCompleteHandler);
		}
	}

	/// <summary>
    /// 设置游戏通过小关卡
	/// </summary>
	public void SetGamePassSection()
    {
        // Runs the same stop steps as entering END directly, without a status change. Two seconds
        // later the status becomes SMALLEND, which clears AI, audio and unused assets. At five
        // seconds the next section starts loading.
        MusicManager.Instance.StopMusic();
        MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = true;
        if (AIFactory.Instance)
        {
            AIFactory.Instance.Stop();
        }

        if (GamePlayerManager.Instance)
        {
            GamePlayerManager.Instance.SetGameEnd();
        }
        MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.SetSmallEndGameData();

		this.Invoke ("LaterToNextGVESection", 5f);

		//显示AI信息
		int value = Singleton<GVEManagerBll> .Instance.GetNowLittleSectionId ();
		// The section id holds three two-digit fields: 20105 gives nandu 2, moshi 1, guanka 5.
		int nandu = value / 10000 % 100;
		int moshi = value / 100 % 100;
		int guanka = value % 100;
		ShowAiInfo (nandu, moshi, guanka);

		this.Invoke ("InvokeDelayChangeGameStatus", 2f);

    }

	private void InvokeDelayChangeGameStatus ()
	{
		this.ChangeGameStatus (MainGameControl.GameStatus.SMALLEND);	//转状态为下一关
	}


	//显示AI信息
	private void ShowAiInfo (int nandu, int moshi, int guanka)
	{
		// Every matching branch shows the same text for two seconds. nandu 1 or 3 with moshi 1
		// accepts guanka 1 to 4, and nandu 2 with moshi 1 accepts 1 to 6, so 10105 shows nothing
		// while 20105 shows the text.
		switch (nandu) {
		case 1:
			switch (moshi) {
			case 1:
				switch (guanka) {
				case 1:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 2:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 3:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 4:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				default :
					{
						break;
					}
				};
				break;
			}
			
				break;
		case 2:
			switch (moshi) {
			case 1:
				switch (guanka) {
				case 1:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 2:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 3:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 4:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 5:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 6:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				default :
					{
						break;
					}
				};
				break;
			}
				break;
		case 3:
			switch (moshi) {
			case 1:
				switch (guanka) {
				case 1:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 2:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 3:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				case 4:
					{
						GvePassLevelControl.showAiInfo ("目标已完成", 2f);
						break;
					}
				default :
					{
						break;
					}
				};
				break;
			}
				break;
		default :
			break;

		};
	}
    //等待下一个小关跳转
    private void LaterToNextGVESection()
    {
        targetLevel = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetInitGameData();
		ChangeGameStatus (GameStatus.INITDATA);	//转状态为下一关
		MonoSingleton<GameResourcesSystem>.Instance.LoaderResourcesByLevel(targetLevel,OnLoaderProgressHandler, OnLoaderGVECompleteHandler);
    }
    /// <summary>
    /// Progress reports are accepted and ignored.
    /// </summary>
    private void OnLoaderProgressHandler(string path, float currentValue, float totalValue)
    {
        
    }
    /// <summary>
    /// 资源加载完毕
    /// </summary>
    private void OnLoaderCompleteHandler()
    {
        // First-load path only; InitializeGame moves the status from INITDATA to LOADING.
        InitializeGame();
    }
    private void OnLoaderPVCCompleteHandler()
    {
		this.gameInitialize.SetInitializeGame();
        this.gameInitialize.UpdateScene();
        GamePlayerManager.Instance.SetMechaClose();
        ChangeGameStatus(GameStatus.WAITTOBEGIN);

    }
    private void OnLoaderGVECompleteHandler()
    {
        this.gameInitialize.UpdateScene();
        ChangeGameStatus(GameStatus.LOADING);
    }

	private void UpdateTest ()
	{
		// Checked every frame in every status; releasing C builds the current level's resources
		// again.
		if (Input.GetKeyUp (KeyCode.C)) {
			MonoSingleton<GameResourcesSystem>.Instance.CreateResourcesByLevel(targetLevel);
		}
	}
}

[System.Serializable]
public struct AIPathAction
{
	public AIActionType Type;

	public int LoopTimers;

	public float Rate;


	/// <summary>
	/// Any int converts to AIActionType, including values that have no named member.
	/// </summary>
	public AIPathAction (int id, int times, float rate)
	{
		Type = (AIActionType)id;

		LoopTimers = times;
		Rate = rate;
	}
}


/// <summary>
/// One trigger rule: when it fires, how many times, the timer interval, and the results it can
/// choose from.
/// </summary>
public class AIActionData
{
	/// <summary>
	/// 动作触发时机类型
	/// </summary>
	public AIActionReason ActionReason;

	/// <summary>
	/// 触发次数
	/// </summary>
	public int Timers;

	/// <summary>
	/// OnTimer间隔时间
	/// </summary>
	public float Interval;

	/// <summary>
	/// 选择动作列表
	/// </summary>
	public List<AIActionResult> ActionResultList = new List<AIActionResult> ();

}

/// <summary>
/// One AI wave: spawn group and point, spawn rate, the path positions with their per-point actions,
/// the trigger rules and the shared properties.
/// </summary>
[System.Serializable]
public class AIWaveData
{
	/// <summary>
	/// ai组ID
	/// </summary>
	public int IC;

	/// <summary>
	/// 出生ID
	/// </summary>
	public int ID;

	/// <summary>
	/// 出生差值类型
	/// </summary>
	public AIBornType BornType;

	/// <summary>
	/// 出生数值（Ex：出生时间为0.5秒出生1个AI-> BornTime=0.5 BornValue=1）
	/// </summary>
	public int BornValue;

	/// <summary>
	/// AI出生间隔时间
	/// </summary>
	public int BornTime;

	/// <summary>
	/// AI位置
	/// </summary>
	public List<Vector3> PathPositionList = new List<Vector3> ();

	/// <summary>
	/// AI动作 int:100=ToNextPoint 200=ActionEnd
	/// </summary>
	public List<Dictionary<int, List<AIPathAction>>> PathActionList = new List<Dictionary<int, List<AIPathAction>>> ();

	//AI动作数据
	public List<AIActionData> ActionDataList = new List<AIActionData> ();

	public AIProperty Property;
}
