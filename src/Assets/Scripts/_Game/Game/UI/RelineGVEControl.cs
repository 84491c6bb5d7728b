/*
 * Reconnect prompt for a GVE game. On Start it shows itself if GVEManagerBll reports a pending
 * reconnect. The reconnect button registers BeginGameSuccess for the opponentover message, asks
 * for a reconnect and starts a 10-second countdown checked in Update. Success sets game data and
 * starts matching, while a timeout shows a network error and switches pages. Closing exits the GVE
 * game.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;
using MelvaLio.Model;

public class RelineGVEControl : BasicPageControl
{
	public Text Text_RelineTips;
	private float waitToRelineGVETimer;
	public const float RELINE_GVE_TIMER = 10;
	/// <summary>
	/// True only while a reconnect is pending; it blocks repeat clicks and gates the countdown, and
	/// SetPageActive clears it.
	/// </summary>
	private bool isRelineing = false;

	void Start()
	{
		isRelineing = false;
		Action_IsRelineGVE();
	}

	void Update()
	{
		UpdateRelineTimer();
	}

	public void OnClick_CloseItself()
	{
		Singleton<GVEManagerBll>.Instance.ExitGVEGame();
		//声音
		GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");

		CommonToolPageManager.Instance.CurrentPageName = string.Empty;
		base.SetPageDeactive();    
	}

	public override void SetPageActive()
	{
		isRelineing = false;
		base.SetPageActive();
	}

	private void Action_IsRelineGVE()
	{
		if (Singleton<GVEManagerBll>.Instance.GetIsReline())
		{
			Singleton<GVEManagerBll>.Instance.ShowReline();
			SetPageActive();
		}
	}

	private void UpdateRelineTimer()
	{
		if (!isRelineing)
			return;
		this.waitToRelineGVETimer -= Time.deltaTime;
		if (this.waitToRelineGVETimer <= 0)
		{
			CommonToolPageManager.Instance.Current_Tips = "网络连接异常，请检查网络！！！";
			CommonToolPageManager.Instance.OpenToolPageWithName("SimpleErrorTipsPage", true);
			// Cleared first so the timeout branch runs only once.
			isRelineing = false;
			SetPageDeactive();
			//返回Lobby
			AllPageManager.Instance.ChangePageWithButtonClick("GVEGame_Page", false);
		}
	}

	public void OnClick_Reline()
	{
		if (isRelineing)
			return;
		if (Text_RelineTips)
		{
			Text_RelineTips.text = "重连中...";
		}
		Singleton<GVEManagerBll>.Instance.RegisterHandler(Singleton<GVEManagerBll>.Instance.opponentover, BeginGameSuccess);

		Singleton<GVEManagerBll>.Instance.RelineGVEGame();
		waitToRelineGVETimer = RELINE_GVE_TIMER;
		isRelineing = true;
	}

	private void BeginGameSuccess(object parameter)
	{
		isRelineing = false;
		// Game data is set before StartMatch is called.
		MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.SetGameData(MainGameMode.GVE, MainGameDifficulty.EASY, 4);
		MonoSingleton<GVEMatchManager>.Instance.StartMatch();
	}
}
