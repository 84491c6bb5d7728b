/*
 * Runs the GVE wait-for-opponents page. Activating the page resets a 30-second timer, starts
 * GVEManagerBll (and, in single mode, a request with a fixed opponent id) and fills the player
 * slots from either the local player or the room's members. Update counts the wait and, with
 * AutoQuit on, ends matching with a timeout tip once the limit is reached. Handlers are added in
 * OnEnable and removed in OnDisable. They react to a found opponent by filling the remaining slots
 * and starting the match, to an exit event by closing the page, and to a speed test result by
 * restarting the wait or showing a network warning.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.Base;
using System;
using MelvaLio.Model;
using MelvaLio.InGame.Data;
/// <summary>
/// GVE检测匹配敌人的UI.
/// </summary>
public class GveCheckEnimy : BasicPageControl
{
    /// <summary>
    /// 检测爱你时间间隔.
    /// </summary>
    [SerializeField]
    const int CHECK_WAIT_TIMER = 30;
    /// <summary>
    /// Total timer for check time limit.
    /// </summary>
    private float checkTotaltimer = 0;
    /// <summary>
    /// Past timer for check time limit.
    /// </summary>
    private float checkPastTimer = 0;
    /// <summary>
    /// The is active for check.
    /// </summary>
    private bool isActive = false;

    /// <summary>
    /// When true, Update ends matching through CheckEnemyError once checkPastTimer reaches
    /// checkTotaltimer. When false, the timer only drives the elapsed-time text.
    /// </summary>
    public bool AutoQuit;

    #region UI parameters.
    /// <summary>
    /// The gve check list.
    /// </summary>
    public UICheckEnemy uiCheckEnemy;
    /// <summary>
    /// All GVE check item.
    /// </summary>
    public List<GveCheckItem> GveCheckItemList = new List<GveCheckItem>();

    /// <summary>
    /// User speed test.
    /// </summary>
    public bool UseSpeedTest;
    #endregion

    #region UI class.
    [Serializable]
    public class UICheckEnemy
    {
        /// <summary>
        /// Shows the elapsed wait, rewritten every frame while isActive is set.
        /// </summary>
        public Text Text_WaitLeftTimer;
        /// <summary>
        /// Written once per restart from checkTotaltimer, so it always shows CHECK_WAIT_TIMER as
        /// the average wait.
        /// </summary>
        public Text Text_WaitCommonTimer;
        /// <summary>
        /// Hidden for rooms joined as a Member and again once a match is found.
        /// </summary>
        public GameObject Obj_CancleButton;
        /// <summary>
        /// Shown when a speed test result is at or above SystemConfig.pvpNetSpeedThreshold. The
        /// cancel button, the continue button, HanlderCancle, a lower speed result and the
        /// overridden SetPageDeactive hide it.
        /// </summary>
        public GameObject Obj_NetworkWarmming;
    }
    #endregion

    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {
        // Both GVEManagerBll handlers and the speed test handler exist only between enable and
        // disable, so the page reacts only while its GameObject is active.
        Singleton<GVEManagerBll>.Instance.RegisterHandler(Singleton<GVEManagerBll>.Instance.opponentover, this.ChechEnemySuccess);
        Singleton<GVEManagerBll>.Instance.RegisterHandler(Singleton<GVEManagerBll>.Instance.exitopponent, this.HanlderCancle);
        MonoSingleton<GVEMatchManager>.Instance.AddMessageHandler("SpeedTestFinished", OnSpeedTestFinishedHandler);
    }

    /// <summary>
    /// Raises the disable event.
    /// </summary>
    void OnDisable()
    {
        // The Exists checks skip unregistering when that manager has no instance at disable time.
        if (Singleton<GVEManagerBll>.Exists)
            Singleton<GVEManagerBll>.Instance.UnregisterHandler(Singleton<GVEManagerBll>.Instance.opponentover, this.ChechEnemySuccess);
        if (MonoSingleton<GVEMatchManager>.Exists)
            MonoSingleton<GVEMatchManager>.Instance.RemoveMessageHandler("SpeedTestFinished", OnSpeedTestFinishedHandler);
        if (Singleton<GVEManagerBll>.Exists)
            Singleton<GVEManagerBll>.Instance.UnregisterHandler(Singleton<GVEManagerBll>.Instance.exitopponent, this.HanlderCancle);
    }

    #region Function for Basic Page Control
    /// <summary>
    /// Set Page Active.
    /// </summary>
    public override void SetPageActive()
    {
        // Restarts the timers and the matching request before the slots are filled.
        InitData();

        // Mode 1 is single play (set by OnClick_SingleStart), so only slot 0 is filled, with the
        // local player. Any other mode fills the slots from the room's members.
        if (UICommonPageData.Instance.CurrentGveMode == 1)
            this.GveCheckItemList[0].UpdateMyMessage();
        else
        {
            for (int index = 0; index < Singleton<RoomManager>.Instance.MemberDic.Count; index++)
            {
                // MemberDic keys are 1-based, so slot 0 gets member 1, slot 1 gets member 2, and
                // so on. The item list needs at least as many entries as there are members.
                this.GveCheckItemList[index].InitRoomMember(Singleton<RoomManager>.Instance.MemberDic[index + 1]);
            }
        }
        
        // Only room roles other than Member may cancel matching.
        if (Singleton<RoomManager>.Instance.MemberType == MemberEnumType.Member)
            this.uiCheckEnemy.Obj_CancleButton.SetActive(false);
        else
            this.uiCheckEnemy.Obj_CancleButton.SetActive(true);
        
        base.SetPageActive();
    }

    /// <summary>
    /// Set Page Deactive.
    /// </summary>
    public override void SetPageDeactive()
    {
        if (uiCheckEnemy.Obj_NetworkWarmming)
        {
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);
        }
        base.SetPageDeactive();
    }

    /// <summary>
    /// Update for check time limit.
    /// </summary>
    void Update()
    {
        // Timing runs only between a restart and a success, cancel or timeout.
        if (isActive == false)
        {
            return;
        }

        checkPastTimer += Time.deltaTime;

        // Example: with checkTotaltimer at 30, the first frame where the accumulated time reaches
        // 30.0 calls CheckEnemyError. That call clears isActive, so the timeout fires once.
        if (AutoQuit && checkPastTimer >= checkTotaltimer)
        {
            CheckEnemyError();
        }

        if (this.uiCheckEnemy.Text_WaitLeftTimer)
        {
            // Only whole seconds are shown: 29.9 seconds is displayed as 29.
            string tempString = UICommonUtils.GetTimerBySecond((int)checkPastTimer);

            this.uiCheckEnemy.Text_WaitLeftTimer.text = string.Format("当前等待时间       {0}", tempString);
        }
    }

    /// <summary>
    /// Checks the enemy error. Quit
    /// </summary>
    private void CheckEnemyError()
    {
        // Ends the manager's matching and resets the timers so the next activation starts from
        // zero. It then shows the timeout tip and closes through the base SetPageDeactive rather
        // than the override.
        isActive = false;
        Singleton<GVEManagerBll>.Instance.Endopponent();
        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = false;
        CommonToolPageManager.Instance.Current_Tips = "匹配超时！！失败！！";
        CommonToolPageManager.Instance.OpenToolPageWithName("CommonWarmmingPage", true);
        base.SetPageDeactive();
    }

    /// <summary>
    /// Handler for the exitopponent event. It resets and closes like the cancel button, but does
    /// not call Endopponent itself.
    /// </summary>
    public void HanlderCancle(object data)
    {
        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = false;
        if (uiCheckEnemy.Obj_NetworkWarmming)
        {
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);
        }
        base.SetPageDeactive();
    }
    #endregion

    /// <summary>
    /// Raises the click cancle check event.
    /// </summary>
    public void OnClick_CancleCheck()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        // Matching is ended in the manager before the local timers are reset and the page closes.
        Singleton<GVEManagerBll>.Instance.Endopponent();
        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;
        isActive = false;
        if (uiCheckEnemy.Obj_NetworkWarmming)
        {
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);
        }
        base.SetPageDeactive();
    }

    /// <summary>
    /// Raises the click go on check event.
    /// </summary>
    public void OnClick_GoOnCheck()
    {
        if (uiCheckEnemy.Obj_NetworkWarmming)
        {
            uiCheckEnemy.Obj_NetworkWarmming.SetActive(false);
        }
        // Restarts the wait timer and the matching request, which lets the player continue after
        // the network warning appeared.
        RealInitData();
    }

    /// <summary>
    /// Raises the chech enemy success event.
    /// </summary>
    private void ChechEnemySuccess(object parameter)
    {
        Debug.LogError("匹配成功 间隔时间后进入游戏");
        if (this.uiCheckEnemy.Obj_CancleButton)
        {
            this.uiCheckEnemy.Obj_CancleButton.SetActive(false);
        }

        int tempIndex = 1;
        // Stances 1 to 4 are the four positions. Every stance other than the local Stance fills
        // slots 1 to 3 in order, leaving slot 0 for the local player. Example: Stance 2 puts
        // player 1 in slot 1, player 3 in slot 2 and player 4 in slot 3. When Stance is 0, no slot
        // is filled.
        for (int i = 1; i < 5; i++)
        {
            if (i != Singleton<GVEManagerBll>.Instance.Stance && Singleton<GVEManagerBll>.Instance.Stance != 0)
            {
                this.GveCheckItemList[tempIndex].Init(Singleton<GVEManagerBll>.Instance.GetPlayerInfo(i));
                // IsSure stops the placeholder sprite cycling in GveCheckItem.Update for this
                // slot.
                this.GveCheckItemList[tempIndex].uicheck.IsSure = true;
                tempIndex++;
            }
        }
        MonoSingleton<GVEMatchManager>.Instance.StartMatch();
        // Clearing isActive stops the wait timer, so AutoQuit cannot fire after a match is found.
        isActive = false;
    }

    /// <summary>
    /// Inits the data.
    /// </summary>
    private void InitData()
    {
        RealInitData();
    }

    private void RealInitData()
    {
        // Timers and isActive are reset first so Update counts from zero against the limit.
        checkTotaltimer = CHECK_WAIT_TIMER;
        checkPastTimer = 0;

        isActive = true;
        Singleton<GVEManagerBll>.Instance.Start();

        // Single mode also requests an opponent with the fixed id 60101. Room mode only calls
        // Start.
        if(UICommonPageData.Instance.CurrentGveMode == 1)
            Singleton<GVEManagerBll>.Instance.StartOpponent(60101);

        if (this.uiCheckEnemy.Text_WaitCommonTimer)
        {
            string tempString = UICommonUtils.GetTimerBySecond((int)checkTotaltimer);

            this.uiCheckEnemy.Text_WaitCommonTimer.text = string.Format("平均等待时间       {0}", tempString);
        }

    }

    /// <summary>
    /// GVE match on getting speed test finished.
    /// </summary>
    /// <param name="parameters">Parameters.</param>
    private void OnSpeedTestFinishedHandler(params object[] parameters)
    {
        // parameters[0] must be a boxed float, or this cast throws.
        float speed = (float)parameters[0];
        // A result below the threshold hides the warning and restarts waiting at once. At or above
        // it, only the warning is shown, and the timers keep running.
        if (speed < SystemConfig.pvpNetSpeedThreshold)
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
}
