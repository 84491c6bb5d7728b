/*
 * Runs the PVP matchmaking wait page. Showing the page picks 1v1 or 2v2 from the room type, resets
 * a 30-second wait budget, fills the team display and plays the team and VS animations. Update
 * counts and displays the elapsed time while active. With AutoQuit set, reaching the budget aborts
 * matching, shows a timeout warning and hides the page. A match response shows success text and
 * stops the timer. A speed-test result either restarts the wait or shows a network warning, and
 * that warning's continue button also restarts it.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MelvaLio.Base.Utils;
using MelvaLio.Game.PVP;
using MelvaLio.Model;
using MelvaLio.Bll;
using MelvaLio.Commom;

public class CheckEnimy : BasicPageControl
{

    /// <summary>
    /// Wait budget in seconds. It is copied into checkTotaltimer on every reset and also shown as
    /// the average-wait text.
    /// </summary>
    private const int CHECK_WAIT_TIMER = 30;
    public bool AutoQuit;
    private float checkTotaltimer;
    /// <summary>
    /// Elapsed seconds. Update adds to it only while isActive is true.
    /// </summary>
    private float checkPastTimer;
    /// <summary>
    /// Gates Update. It is set by RealInitData and cleared on success, cancel or timeout.
    /// </summary>
    private bool isActive;

    [Serializable]
    public class UICheckEnemy
    {
        public Text Text_WaitLeftTimer;
        public Text Text_WaitCommonTimer;
        public Text Text_Tips;
        public GameObject Obj_CancleButton;

        public GameObject Obj_NetworkWarmming;
    }
    public UICheckEnemy uiCheckEnemy;
    [Serializable]
    public class EffectCheckEnemy
    {
        public UICommonAnimation UIAni_Team1;
        public UICommonAnimation UIAni_Team2;
        public UICommonAnimation UIAni_VS;
    }
    public EffectCheckEnemy effectCheckEnemy;

    public int PVPGameMode = 1; //1 is  1 v 1; 2 is  2 v 2.
    private GameTeamInfoItem gameTeamInfoItem;
    /// <summary>
    /// Caches the first GameTeamInfoItem under this object. RealInitData calls it without a null
    /// check, so the child must exist.
    /// </summary>
    void Awake()
    {
        gameTeamInfoItem = this.transform.GetComponentInChildren<GameTeamInfoItem>();
    }
    void OnEnable()
    {
        Singleton<PVPManager>.Instance.RegisterHandler("OnPvpMatchResponse", ChechEnemySuccess);
        MonoSingleton<PVPMatchManager>.Instance.AddMessageHandler("SpeedTestFinished", OnSpeedTestFinishedHandler);
    }
    /// <summary>
    /// Unregisters only from managers that still exist, so disabling during teardown does not reach
    /// a missing singleton.
    /// </summary>
    void OnDisable()
    {
        if (Singleton<PVPManager>.Exists)
        {
            Singleton<PVPManager>.Instance.UnregisterHandler("OnPvpMatchResponse", ChechEnemySuccess);
        }
        if (MonoSingleton<PVPMatchManager>.Exists)
        {
            MonoSingleton<PVPMatchManager>.Instance.RemoveMessageHandler("SpeedTestFinished", OnSpeedTestFinishedHandler);
        }
    }
    /// <summary>
    /// InitData runs before the base call, so the mode and timer are set by the time the page
    /// shows.
    /// </summary>
    public override void SetPageActive()
    {
        InitData();
        base.SetPageActive();
    }
    public override void SetPageDeactive()
    {
        if (uiCheckEnemy.Obj_NetworkWarmming)
        {
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);
        }
        base.SetPageDeactive();
    }
    void Update()
    {
        if (!isActive)
        {
            return;
        }
        checkPastTimer += Time.deltaTime;
        // With AutoQuit and a 30-second budget, the first frame at or past 30 seconds calls
        // CheckEnemyError. That method clears isActive, so it runs once.
        if (AutoQuit && checkPastTimer >= checkTotaltimer)
        {
            CheckEnemyError();
        }
        if (uiCheckEnemy.Text_WaitLeftTimer)
        {
            // Elapsed time is truncated to whole seconds. The label shows time already waited, not
            // time remaining.
            string leftTime = UICommonUtils.GetTimerBySecond((int)checkPastTimer);
            uiCheckEnemy.Text_WaitLeftTimer.text = string.Format("当前等待时间{0}", leftTime);
        }
    }
    /// <summary>
    /// Timeout path: stops matching, resets the timer, puts the warning text into the shared tip
    /// slot, then hides the page through the base method.
    /// </summary>
    void CheckEnemyError()
    {
        isActive = false;
        Singleton<PVPManager>.Instance.AbortPvpMatching();
        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = false;
        CommonToolPageManager.Instance.Current_Tips = "匹配超时！！失败！！";
        CommonToolPageManager.Instance.OpenToolPageWithName("CommonWarmmingPage", true);
        base.SetPageDeactive();
    }
    public void OnClick_CancleCheck()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        Singleton<PVPManager>.Instance.AbortPvpMatching();
        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = false;
        if (uiCheckEnemy.Obj_NetworkWarmming)
        {
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);
        }
        base.SetPageDeactive();
        // Returns to the task bar by looking up an object named TaskBar_Control, which must be
        // present in the scene.
        GameObject.Find("TaskBar_Control").GetComponent<TaskBarPageControl>().SetPageActive();
    }
    /// <summary>
    /// Continue button on the network warning. It restarts the wait without re-reading the room
    /// type.
    /// </summary>
    public void OnClick_GoOnCheck()
    {
        if (uiCheckEnemy.Obj_NetworkWarmming)
        {
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);
        }
        RealInitData();
    }
    /// <summary>
    /// Match-found handler; the parameter is not read. It needs a CreateParticleItem on the same
    /// object, and clearing isActive stops AutoQuit from firing after a match.
    /// </summary>
    void ChechEnemySuccess(object parameter)
    {
        this.gameObject.GetComponent<CreateParticleItem>().CreateUIParticle();
        if (uiCheckEnemy.Text_Tips)
        {
            uiCheckEnemy.Text_Tips.text = "匹配成功 即将进入游戏！！！";
        }
        if (uiCheckEnemy.Obj_CancleButton)
        {
            uiCheckEnemy.Obj_CancleButton.SetActive(false);
        }
        if (gameTeamInfoItem)
        {
            gameTeamInfoItem.UpdateData();
        }
        isActive = false;
    }
    private void InitData()
    {
        // Room types not listed here leave PVPGameMode as it was (1 by default).
        switch (Singleton<RoomManager>.Instance.RoomType)
        {
            case RoomEnumType.Room1v1_NoFriend:
            case RoomEnumType.Room1v1_HasFriend:
                PVPGameMode = 1;
                break;
            case RoomEnumType.Room2v2_NoFriend:
            case RoomEnumType.Room2v2_HasFriend:
                PVPGameMode = 2;
                break;
        }
        RealInitData();
    }
    /// <summary>
    /// Shared reset used by page activation, the continue button and a passing speed test. Team
    /// slots are PVPGameMode * 2, so 1v1 gives 2 and 2v2 gives 4.
    /// </summary>
    private void RealInitData()
    {
        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = true;
        gameTeamInfoItem.InitData(PVPGameMode * 2);
        if (uiCheckEnemy.Text_WaitCommonTimer)
        {
            string leftTime = UICommonUtils.GetTimerBySecond((int)checkTotaltimer);
            uiCheckEnemy.Text_WaitCommonTimer.text = string.Format("平均等待时间{0}", leftTime);
        }
        if (effectCheckEnemy.UIAni_Team1)
        {
            effectCheckEnemy.UIAni_Team1.PlayForward();
        }
        if (effectCheckEnemy.UIAni_Team2)
        {
            effectCheckEnemy.UIAni_Team2.PlayForward();
        }
        if (effectCheckEnemy.UIAni_VS)
        {
            effectCheckEnemy.UIAni_VS.PlayForward();
        }
    }

    #region 网络测速
    /// <summary>
    /// parameters[0] must be a boxed float. A result below SystemConfig.pvpNetSpeedThreshold
    /// restarts the wait. Otherwise the warning is shown, and the elapsed timer keeps running
    /// because isActive is left unchanged.
    /// </summary>
    private void OnSpeedTestFinishedHandler(params object[] parameters)
    {
        // 测速结果测速结果
        float result = (float)parameters[0];
        if (result < SystemConfig.pvpNetSpeedThreshold)
        {
            if (uiCheckEnemy.Obj_NetworkWarmming)
            {
                uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);
            }

            RealInitData();
        }
        else
        {
            if (uiCheckEnemy.Obj_NetworkWarmming)
            {
                uiCheckEnemy.Obj_NetworkWarmming.SetActive(true);
            }
        }
    }
    #endregion
}
