/*
 * Runs the PVC revive prompt. Opening it pauses the game with Time.timeScale 0, listens for
 * PVCManager's replay result, and starts a countdown from the first game mode value. Pressing
 * revive asks PVCManager for a replay: a successful result restores the player, input and camera
 * and closes the page, while a failure shows the error tip. If the countdown reaches zero,
 * CancelButton ends the game as a defeat.
 */
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PVCRelifeControl : BasicPageControl
{
    public Text Text_NowLevel;
    public Text Text_RelifeTime;
    public Text Text_Cost;
    public Button Button_Relife;
    public Image Image_Photo;


    /// <summary>
    /// Seconds left to revive, counted down in Update while startCount is true.
    /// </summary>
    public float GameReviveTime=0;

    public bool startCount;

    public SimpleErrorTipsPageControl simpleTip;

    public List<int> gameDatalist = new List<int>();

    void Start()
    {
        // This subscription to game status changes is how the page gets opened.
        MainGameControl.Instance.OnGameStatusChangeAction += OnGameStatusChange;
    }

    /// <summary>
    /// Init runs before the game is paused; the handler registered here is removed again in
    /// SetPageDeactive.
    /// </summary>
    public override void SetPageActive()
    {
        Init();

        Time.timeScale = 0;

        PVCManager.Instance.RegisterHandler(PVCManager.Instance.PlayerReplayResult, HanlderRelife);

        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        PVCManager.Instance.UnregisterHandler(PVCManager.Instance.PlayerReplayResult, HanlderRelife);

        Time.timeScale = 1;

        base.SetPageDeactive();
    }

    /// <summary>
    /// On success the player is set to TempPVCDeath and revived, and the camera follows the main
    /// player again. The page then closes, which removes this handler and restores time scale, and
    /// the countdown stops.
    /// </summary>
    public void HanlderRelife(object data)
    {
        var dic = data as MelvaLio.Model.ResultActionModel;

        if (dic.IsSuccess)
        {
            GamePlayerManager.Instance.MainRoleStatusManager.SetPlayerStatus(PlayerStatus.TempPVCDeath);
            GamePlayerManager.Instance.MainRoleStatusManager.playerHealthControl.SetReviveActive();

            // 镜头跟随
            CameraFollowControl.Instance.SetCameraLookAt(GamePlayerManager.Instance.MainPlayer.transform, CameraType.END_PLAYER);

            SetPageDeactive();
            InputInGameManager.thisobj.SetInputActive(true);
            GamePlayerManager.Instance.SetMercenaryActive();

            MainGameControl.Instance.SetGamePauseDeActive();

            Time.timeScale = 1;

            startCount = false;
        }
        else
        {
            CommonToolPageManager.Instance.Current_Tips = dic.ErrorMsg;
            if(simpleTip)
            {
                simpleTip.SetPageActive();
            }
        }
    }

    public void Init()
    {
        if (GamePlayerManager.Instance)
        {
            GamePlayerManager.Instance.SetGameOver(false);
        }

        if (Text_NowLevel)
        {
            // The countdown starts only when game mode data 0 has at least two values; its first
            // value is the starting time in seconds.
            gameDatalist = MelvaLio.Bll.SimpleDataConfigBll.Instance.GetGameModeData(0);
            if (gameDatalist != null && gameDatalist.Count > 1)
            {
                // 倒计时
                Text_NowLevel.text = string.Format("{0}", gameDatalist[0]);
                GameReviveTime = gameDatalist[0];
                startCount = true;
            }
        }

        if (Text_RelifeTime)
        {
            Text_RelifeTime.text = string.Format("{0} 次", PVCManager.Instance.GetPlayerNowReplayCount());
        }

        if (Text_Cost)
        {
            Text_Cost.text = string.Format("{0}", PVCManager.Instance.GetReplayNeedMoney());
        }

        if (Button_Relife && Button_Relife.onClick == null)
        {
            Button_Relife.onClick.AddListener(() => { HandleButton(); });
        }

        if (Image_Photo)
        {
            Image_Photo.sprite = UICommonUtils.LoadSprite("Story_Hero" + PlayerGameDataInfoBll.GetPlayerInfo().SkinId + "_M");
        }
    }

    public void HandleButton()
    {
        //进入战斗复活
        PVCManager.Instance.PlayerReplay();
    }

    public void CancelButton()
    {
        InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin = false;

        if (GamePlayerManager.Instance.MainPlayer)
        {
            GamePlayerManager.Instance.MainPlayer.GetComponent<RoleStatusManager>().ChangePlayerStatus(PlayerStatus.DEFEAT);
        }

        MainGameControl.Instance.ChangeGameStatus(MainGameControl.GameStatus.END);
        Time.timeScale = 1;
        startCount = false;

        PageObj.SetActive(false);
    }

    /// <summary>
    /// The revive wait turns on the grayscale effect and opens the page. Every other status removes
    /// the effect and calls the base deactivation directly, which skips this class's override.
    /// </summary>
    private void OnGameStatusChange(MainGameControl.GameStatus status)
    {
        switch (status)
        {
            case MainGameControl.GameStatus.WAITTORIVIVE:
                if (UICameraControl.Instance)
                {
                    UICameraControl.Instance.SetEffectActive("GrayscaleEffect", true);
                }
                this.SetPageActive();
                break;
            default:
                if (UICameraControl.Instance)
                {
                    UICameraControl.Instance.SetEffectActive("GrayscaleEffect", false);
                }
                base.SetPageDeactive();
                break;
        }
    }

    /// <summary>
    /// Counts down with unscaled time because timeScale is 0 while the page is open. The label
    /// shows whole seconds, so 4.7 displays 4. At zero or below, CancelButton ends the game.
    /// </summary>
    void Update()
    {
        if (startCount)
        {
            if (GameReviveTime > 0)
            {
                GameReviveTime -= Time.unscaledDeltaTime;
                if (Text_NowLevel)
                {
                    Text_NowLevel.text = string.Format("{0}", (int)GameReviveTime);
                }
            }
            else
            {
                CancelButton();
            }
        }
    }
}
