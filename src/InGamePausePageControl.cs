/*
 * Drives the in-game pause page. Start subscribes to game status changes, loads the saved touch
 * sensitivity into the slider, and shows either the PVE sub-page or the common sub-page according
 * to the current game mode. When the status becomes PAUSE, it refreshes that sub-page's data and
 * shows itself; any other status hides it. Buttons resume the game, quit mid-level with cleanup
 * that differs by mode, or change the sensitivity, which is written to PlayerPrefs and to the
 * settings manager. Start must run before a PAUSE arrives, because Mode_PVE, Mode_UnPVE and
 * currentGameMode are only assigned there.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio;
using MelvaLio.InGame.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Game.DataAnalytics;
using MelvaLio.Game.PVE;

/// <summary>
/// 游戏内暂停页面
/// </summary>
public class InGamePausePageControl : BasicPageControl
{

    public Slider Slider_Sensitivity;
    public Text Text_TouchSensitivity;

    private MainGameMode currentGameMode;
    public GameObject Obj_PVE;//只有单机有的UI
    public GameObject Obj_UnPVE;//单机没有的UI
    public Text Text_Mission;//当前玩法的任务进度
    public BasicPageControl Mode_PVC;
    public BasicPageControl Mode_PVE;
    public BasicPageControl Mode_UnPVE;

    // Use this for initialization
    void Start()
    {
        // The handler is removed in OnDisable.
        MainGameControl.Instance.OnGameStatusChangeAction += OnGameStatusChange;
        Slider_Sensitivity.value = InGameSettingDataManager.Instance.SettingData.TouchSensitivity;
        if (Text_TouchSensitivity)
        {
            Text_TouchSensitivity.text = InGameSettingDataManager.Instance.SettingData.TouchSensitivity.ToString();
        }

        // Both sub-pages are sibling components on this GameObject, so these lookups replace
        // anything assigned to Mode_PVE or Mode_UnPVE in the inspector.
        Mode_PVE = transform.GetComponent<InGamePausePageControlPve>();
        Mode_UnPVE = transform.GetComponent<InGamePausePageControlCommon>();
        currentGameMode = InGameDataSingleton.Instance.GameDataMan.CurrentGameMode;
        switch (currentGameMode)
        {
            case MainGameMode.PVE:
                Mode_PVE.SetPageActive();
                Mode_UnPVE.SetPageDeactive();
                if (Obj_PVE)
                {
                    Obj_PVE.SetActive(true);
                }
                break;
            case MainGameMode.PVC:
                // Mode_PVC is looked up by its full scene path and only in PVC mode, because only
                // OnClick_OverGame's PVC branch uses it.
                Mode_PVC = UnityEngine.GameObject.Find("AllUIPages/Canvas/3_GameResult/GameResultPageControl/PVCResultPageControl").GetComponent<PVCResultPage>();
                Mode_PVE.SetPageDeactive();
                Mode_UnPVE.SetPageActive();
                if (Obj_PVE)
                {
                    Obj_PVE.SetActive(false);
                }
                break;
            // PVP and GVE get the same layout as PVC, minus the result-page lookup; modes without
            // a case here leave both sub-pages as they were.
            case MainGameMode.PVP:
            case MainGameMode.GVE:
                Mode_PVE.SetPageDeactive();
                Mode_UnPVE.SetPageActive();
                if (Obj_PVE)
                {
                    Obj_PVE.SetActive(false);
                }
                break;
            
        }
    }

	void OnDisable(){
		MainGameControl.Instance.OnGameStatusChangeAction -= OnGameStatusChange;
	}

    private void OnGameStatusChange(MainGameControl.GameStatus status)
    {
        switch (status)
        {
            case MainGameControl.GameStatus.PAUSE:
                // Only the PVE sub-page is refreshed in PVE, and the common one in PVP, PVC,
                // UNDEFINED and GVE. For GVE that happens only when Mode_UnPVE is set. The refresh
                // runs before the page is shown, so it never appears with stale values.
                if (currentGameMode == MainGameMode.PVE&& Mode_PVE != null)
                {
                    Mode_PVE.UpdatePageData();
                }
                if (currentGameMode == MainGameMode.PVP || currentGameMode == MainGameMode.PVC || currentGameMode == MainGameMode.UNDEFINED || (currentGameMode == MainGameMode.GVE && Mode_UnPVE != null))
                {
                    Mode_UnPVE.UpdatePageData();
                }
                SetPageActive();
                break;
            // Any status other than PAUSE, including the return to play, hides the page.
            default:
                SetPageDeactive();
                break;
        }
    }

    public void OnClick_ReturnGame()
    {
        MainGameControl.Instance.SetGamePauseDeActive();
        SetPageDeactive();
    }
    /// <summary>
    /// 关卡中途退出
    /// </summary>
    public void OnClick_OverGame()
    {
        // The mode is read again from the data singleton here rather than taken from the value
        // cached in Start.
        switch (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode)
        {
            case MainGameMode.PVE:
                PlayerPrefs.SetString("BackPage", "PVEGame_Page");
                // Records an early exit for this PVE level with the chapter, section, special flag
                // and difficulty before leaving the level.
                DataMonitorManager.Instance.RecordPVELevel(PVEManager.Instance.CurrentChapter, PVEManager.Instance.CurrentSection, PVEManager.Instance.CurrentIsSpecail, PVEManager.Instance.CurrentHardLevel, 2, "中途退出");//数数埋点
                MainGameControl.Instance.ReturnToMainUI();
                MainGameControl.Instance.SetGamePauseDeActive();
                break;
            case MainGameMode.PVC:
                // Quitting PVC does not go back to the main UI: it marks the game as lost and
                // opens the PVC result page in place of this one, and it does not clear the pause.
                // If Mode_PVC was never found, the click does nothing.
                if (Mode_PVC)
                {
                    InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin = false;
                    Mode_PVC.SetPageActive();
                    SetPageDeactive();
                }
                break;
            case MainGameMode.PVP:
                PVPMatchManager.Instance.StopMatch();
                // The key is built from the player id; for example, id 1001 writes "AutoPVP1001" =
                // 0.
                PlayerPrefs.SetInt(string.Format("AutoPVP{0}", PlayerData.Instance.BaseData.PlayerId), 0);
                MainGameControl.Instance.ReturnToMainUI();
                MainGameControl.Instance.SetGamePauseDeActive();
                break;
            case MainGameMode.GVE:
                GVEManagerBll.Instance.ExitGVEGame();
                MainGameControl.Instance.ReturnToMainUI();
                MainGameControl.Instance.SetGamePauseDeActive();
                break;
        }
    }

    public void OnValueChange_TouchSensitivity()
    {
        // The value is kept in two places: a PlayerPrefs key, and the settings data that SaveData
        // then stores.
        PlayerPrefs.SetFloat("Slider_Sensitivity_value", Slider_Sensitivity.value);
        float a = Slider_Sensitivity.value;
        InGameSettingDataManager.Instance.SettingData.TouchSensitivity = a;
        InGameSettingDataManager.Instance.SaveData();
        if (Text_TouchSensitivity)
        {
            Text_TouchSensitivity.text = a.ToString();
        }
    }

    public void OnClick_ChangeSensitivity(int type)
    {
        if (type == 1)
        {
            // Type 1 steps up by one and any other value steps down. Slider.value clamps to the
            // slider's range, so pressing at the limit stores the same value again.
            Slider_Sensitivity.value++;
        }
        else
        {
            Slider_Sensitivity.value--;
        }
        PlayerPrefs.SetFloat("Slider_Sensitivity_value", Slider_Sensitivity.value);
        InGameSettingDataManager.Instance.SettingData.TouchSensitivity = Slider_Sensitivity.value;
        InGameSettingDataManager.Instance.SaveData();
        if (Text_TouchSensitivity)
        {
            Text_TouchSensitivity.text = Slider_Sensitivity.value.ToString();
        }
    }
}
