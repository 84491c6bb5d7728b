/*
 * Result page shown after a PVC battle. On opening it shows either the win or the defeat sub-page,
 * based on the GameWin statistic, and a PlayPVCError event forces the defeat view.
 */
using MelvaLio.Commom;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVC;
using UnityEngine;


public class PVCResultPage : BasicPageControl
{
    public BasicPageControl winPage;
    public BasicPageControl defeatPage;
    public BasicPageControl morePage;
    public GameObject ParticleObj;

    void Start()
    {
        // Unregistering first keeps TimeOut from being registered twice.
        PVCManager.Instance.UnregisterHandler(PVCManager.Instance.PlayPVCError, TimeOut);
        PVCManager.Instance.RegisterHandler(PVCManager.Instance.PlayPVCError, TimeOut);
    }

    public override void SetPageActive()
    {
        Init();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    public void Init()
    {
        bool state = InGameDataSingleton.Instance.GameStatisticsManager.CommonStatisticsData.GameWin;
        if (state)
        {
            winPage.SetPageActive();
            defeatPage.SetPageDeactive();
        }
        else
        {
            winPage.SetPageDeactive();
            defeatPage.SetPageActive();
        }
    }

    public void Onclick_Sure()
    {
        // Stores CTGame_Page under BackPage in PlayerPrefs, then unpauses the game and returns to
        // the main UI.
        PlayerPrefs.SetString("BackPage", "CTGame_Page");

        MainGameControl.Instance.SetGamePauseDeActive();

        MainGameControl.Instance.ReturnToMainUI();
    }

    public void Onclick_More()
    {
        // Hides the particle object before opening the extra reward page.
        ParticleObj.SetActive(false);
        morePage.SetPageActive();
    }

    public void TimeOut(object data)
    {
        winPage.SetPageDeactive();
        defeatPage.SetPageActive();
    }
}
