/*
 * Opens the result sub-page that matches the game mode once the game status becomes END. Each mode
 * has its own page; BEACHING and CARRIER share the reward page. A GVE result needs two things: the
 * END status and the gveendreward message from GVEManagerBll. The gveEnd flag and thisStatus let
 * whichever arrives second open the page. SMALLEND and the other statuses also switch the GVE
 * small-level display on and off.
 */
using UnityEngine;
using MelvaLio.InGame.Data;

/// <summary>
///  对应不同结算页面的总管理类
/// </summary>
public class InGameResultPageControl : BasicPageControl
{

    private MainGameMode currentMainGameMode;

    public BasicPageControl Mode_Reward;//奖励玩法结果
    public BasicPageControl Mode_PVE;//单机结果
    public BasicPageControl Mode_PVP;//pvp结果
    public BasicPageControl Mode_PVC;//pvc结果
    public GVEResultPageControl Mode_GVE;//GVE独有

    /// <summary>
    /// Set to true once the GVE end-reward message has arrived.
    /// </summary>
    private bool gveEnd;
    /// <summary>
    /// The last status received, kept so OpenGveResult can check for END when the message comes
    /// later.
    /// </summary>
    private MainGameControl.GameStatus thisStatus;

    // Use this for initialization
    void Start()
    {
        MainGameControl.Instance.OnGameStatusChangeAction += OnGameStatusChange;
        // Unregistering first means a handler that is already registered is not added a second
        // time.
        MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.UnregisterHandler(MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.gveendreward, OpenGveResult);
        MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.RegisterHandler(MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.gveendreward, OpenGveResult);
        // The mode is cached once here and used by every later status change.
        currentMainGameMode = InGameDataSingleton.Instance.GameDataMan.CurrentGameMode;
    }
    void OnDisable()
    {
        MainGameControl.Instance.OnGameStatusChangeAction -= OnGameStatusChange;
    }

    private void OnGameStatusChange(MainGameControl.GameStatus status)
    {
        thisStatus = status;
        switch (thisStatus)
        {
            // READYTOEND and WAITTOBEGIN do nothing, unlike the default case, which hides the GVE
            // small-level display.
            case MainGameControl.GameStatus.READYTOEND:
                
                break;
            case MainGameControl.GameStatus.WAITTOBEGIN:
                break;
            case MainGameControl.GameStatus.END:
                ChangeResultPageWithGameMode();
                SetPageActive();
                break;
            case MainGameControl.GameStatus.SMALLEND:
                if (currentMainGameMode == MainGameMode.GVE && Mode_GVE)
                {
                    Mode_GVE.PassSamllLevel();
                }
                break;
            default:
                if (currentMainGameMode == MainGameMode.GVE && Mode_GVE)
                {
                    Mode_GVE.PassSamllLevel_SetDeactive();
                }
                break;
        }
    }

    private void ChangeResultPageWithGameMode()
    {
        switch (currentMainGameMode)
        {
            case MainGameMode.PVE:
                if (Mode_PVE)
                {
                    Mode_PVE.SetPageActive();
                }
                break;
            case MainGameMode.PVP:
                if (Mode_PVP)
                {
                    Mode_PVP.SetPageActive();
                }
                break;
            case MainGameMode.PVC:
                if (Mode_PVC)
                {
                    Mode_PVC.SetPageActive();
                }
                break;
            case MainGameMode.BEACHING:
            case MainGameMode.CARRIER:
                if (Mode_Reward)
                {
                    Mode_Reward.SetPageActive();
                }
                break;
            case MainGameMode.GVE:
                // The GVE page opens here only if the end-reward message has already arrived and
                // the page is not already showing; otherwise OpenGveResult opens it later.
                if (Mode_GVE &&!Mode_GVE.PageObj.activeInHierarchy && gveEnd)
                {
                    Mode_GVE.SetPageActive();
                }
                break;

            default: break;
        }
    }

    private void OpenGveResult(object data)
    {
        gveEnd = true;
        // Opens the GVE page only if END has already been seen; otherwise the END branch opens it
        // later, using the gveEnd flag set above.
        if (Mode_GVE && !Mode_GVE.PageObj.activeInHierarchy && currentMainGameMode == MainGameMode.GVE && thisStatus == MainGameControl.GameStatus.END)
        {
            Mode_GVE.SetPageActive();
        }
    }

    public void OnClick_ReturnToMainUI()
    {
        MainGameControl.Instance.ReturnToMainUI();
    }

}
