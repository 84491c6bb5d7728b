/*
 * Shows the player's currency and battery counts and a countdown to the next battery recovery.
 * InitData reads every value fresh from PlayerResourceBll and PlayerGameDataInfoBll, and it runs
 * again whenever the battery-change event fires, which Awake subscribes to. Update runs each
 * frame: it hides the countdown when battery is full. Otherwise it shows the time left until
 * BatteryRecoverTime plus the configured interval, and asks the BLL to recover once that time
 * reaches zero. Action_GetTime and the RestBattery coroutine form a separate server-time countdown
 * that sets ReSetTime and then waits it out to add one battery point.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using MelvaLio.Bll;
using Sfs2X.Entities.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Model;
using MelvaLio.Commom;
using Debug = UnityEngine.Debug;
using System;
using UnityEngine.EventSystems;

public class UserBasicInfoItem : MonoBehaviour
{
    [Serializable]
    public class UIUserBasicInfoItem
    {
        /// <summary>
        /// 硬货币
        /// </summary>
        public Text Text_HardMoney;
        /// <summary>
        /// 软货币
        /// </summary>
        public Text Text_SoftMoney;
        /// <summary>
        /// 体力
        /// </summary>
        public Text Text_Battery;
        /// <summary>
        /// PK币
        /// </summary>
        public Text Text_PKMoney;
        /// <summary>
        /// 竞技币
        /// </summary>
        public Text Text_ChallengeMoney;
        /// <summary>
        /// 恢复时间
        /// </summary>
        public Text Time_Battery;
    }


    public UIUserBasicInfoItem uiUserBasicInfoItem;

    void OnEnable()
    {
    }
    void Awake()
    {
        GetTimer = 360;
        // Every battery change refreshes all texts, not only the battery one.
        PlayerGameDataInfoBll.OnPlayerBatteryChangeAction += Action_BatteryChange;
    }
    void OnDisable()
    {

    }

    /// <summary>
    /// Each text is optional and skipped if unassigned; battery shows as current over max, for
    /// example 35/120.
    /// </summary>
    public void InitData()
    {
        if (uiUserBasicInfoItem.Text_HardMoney)
        {
            uiUserBasicInfoItem.Text_HardMoney.text = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney).ToString();
        }
        if (uiUserBasicInfoItem.Text_SoftMoney)
        {
            uiUserBasicInfoItem.Text_SoftMoney.text = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney).ToString();
        }
        if (uiUserBasicInfoItem.Text_Battery)
        {
            uiUserBasicInfoItem.Text_Battery.text = PlayerGameDataInfoBll.GetPlayerInfo().Battery + "/" + PlayerGameDataInfoBll.GetPlayerInfo().MaxBattery;
        }

        if (uiUserBasicInfoItem.Text_PKMoney)
        {
            uiUserBasicInfoItem.Text_PKMoney.text = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.PK_Money).ToString();
        }
        if (uiUserBasicInfoItem.Text_ChallengeMoney)
        {
            uiUserBasicInfoItem.Text_ChallengeMoney.text = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.ChallengeMoney).ToString();
        }
    }

    /// <summary>
    /// Refreshes only the hard currency text; OnSoftMoneyChange does the same for soft currency.
    /// </summary>
    public void OnHardMoneyChange()
    {
        if (uiUserBasicInfoItem.Text_HardMoney)
        {
            uiUserBasicInfoItem.Text_HardMoney.text = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.HardMoney).ToString();
        }
    }

    /// <summary>
    /// 处理体力
    /// </summary>
    public void OnBatteryChange()
    {
        if (uiUserBasicInfoItem.Text_Battery)
        {
            uiUserBasicInfoItem.Text_Battery.text = PlayerGameDataInfoBll.GetPlayerInfo().Battery + "/" + PlayerGameDataInfoBll.GetPlayerInfo().MaxBattery;
        }
    }

    private void Action_GetTime( object obj)
    {
        // A payload that is not an ISFSObject makes the as-cast yield null; the server time is
        // read from the long under the key stime.
        ISFSObject sObj = obj as ISFSObject;
        DateTime single = DateTimeUtils.GetJavalLongTimeToDateTime(sObj.GetLong("stime"));
        Debug.Log("回复体力次数");
        TimeSpan writeTimer;

        // Elapsed time since the last recovery point; with no recovery time stored it is zero.
        if (PlayerGameDataInfoBll.GetPlayerInfo().BatteryRecoverTime.HasValue)
        {
            writeTimer = new DateTime(single.Ticks) - PlayerGameDataInfoBll.GetPlayerInfo().BatteryRecoverTime.Value;
        }
        else
        {
            writeTimer = new DateTime(single.Ticks) - new DateTime(single.Ticks);
        }
        int battery = PlayerGameDataInfoBll.GetPlayerInfo().Battery;
        int maxBattery = PlayerGameDataInfoBll.GetPlayerInfo().MaxBattery;

        // When battery is full there is nothing to count down, so the stored recovery time is
        // cleared and the timer text hidden.
        if (battery >= maxBattery)
        {
            PlayerGameDataInfoBll.SetPlayerBatteryRecoverTime(null);
            uiUserBasicInfoItem.Time_Battery.gameObject.SetActive(false);
        }
        else
        {
            // Seconds still to wait: with an interval of 300 s and 120 s elapsed, ReSetTime
            // becomes 180.
            ReSetTime = MelvaLio.Base.Utils.Singleton<SystemConfigBll>.Instance.AutoRecovetBatteryTimeDiff - (int)writeTimer.TotalSeconds;
        }
        GetTimer = 0;
    }


    private float ReSetTime;
    private bool startCountTime = false;
    /// <summary>
    /// When battery is below max, waits ReSetTime seconds and then grants one point; otherwise it
    /// just hides the timer.
    /// </summary>
    private IEnumerator RestBattery()
    {
        int nowBattery = PlayerGameDataInfoBll.GetPlayerInfo().Battery;
        int maxBattery = PlayerGameDataInfoBll.GetPlayerInfo().MaxBattery;
        int deletime = MelvaLio.Base.Utils.Singleton<SystemConfigBll>.Instance.AutoRecovetBatteryTimeDiff;
        if (nowBattery < maxBattery)
        {
            startCountTime = true;
            uiUserBasicInfoItem.Time_Battery.gameObject.SetActive(true);
            yield return new WaitForSeconds(ReSetTime);
            // Read again after the wait, since battery may have changed in the meantime.
            nowBattery = PlayerGameDataInfoBll.GetPlayerInfo().Battery;
            maxBattery = PlayerGameDataInfoBll.GetPlayerInfo().MaxBattery;
            if (nowBattery >= maxBattery)
            {
                PlayerGameDataInfoBll.SetPlayerBatteryRecoverTime(null);
                startCountTime = false;
            }
            else
            {
                nowBattery += 1;
                // The recovery point moves forward by one interval rather than to now, so leftover
                // time carries over: 12:00:00 plus 300 s gives 12:05:00.
                PlayerGameDataInfoBll.AddPlayerBattery(1);
                if (PlayerGameDataInfoBll.GetPlayerInfo().BatteryRecoverTime.HasValue)
                {
                    System.DateTime time = System.DateTime.Now;
                    if (PlayerGameDataInfoBll.GetPlayerInfo().BatteryRecoverTime.HasValue)
                    {
                        time = PlayerGameDataInfoBll.GetPlayerInfo().BatteryRecoverTime.Value;
                    }
                    time = time.AddSeconds(Singleton<SystemConfigBll>.Instance.AutoRecovetBatteryTimeDiff);
                    PlayerGameDataInfoBll.SetPlayerBatteryRecoverTime(time);
                }
            }
            GetTimer = 360;
            // Refreshes every text, including the new battery count.
            InitData();
        }
        else
        {
            startCountTime = false;
            uiUserBasicInfoItem.Time_Battery.gameObject.SetActive(false);

        }
    }

    public void OnSoftMoneyChange()
    {
        if (uiUserBasicInfoItem.Text_SoftMoney)
        {
            uiUserBasicInfoItem.Text_SoftMoney.text = PlayerResourceBll.GetPlayerResourceByType(ResourceTypeEnum.SoftMoney).ToString();
        }
    }

    void Action_BatteryChange(int nowbattery)
    {
        InitData();
    }
    float GetTimer = 10;
    /// <summary>
    /// Polls the BLL every frame, so the countdown follows battery changes without needing an
    /// event.
    /// </summary>
    void Update()
    {
        int battery = PlayerGameDataInfoBll.GetPlayerInfo().Battery;
        int maxBattery = PlayerGameDataInfoBll.GetPlayerInfo().MaxBattery;
        if (battery >= maxBattery)
        {
            // The IsActive checks make SetActive run only when the visible state actually changes.
            if (uiUserBasicInfoItem.Time_Battery.IsActive())
            {
                uiUserBasicInfoItem.Time_Battery.gameObject.SetActive(false);
            }
        }
        else
        {
            
            if (!uiUserBasicInfoItem.Time_Battery.IsActive())
            {
                uiUserBasicInfoItem.Time_Battery.gameObject.SetActive(true);
            }
            // With no recovery time stored, the timer stays visible but its text is not updated.
            if (PlayerGameDataInfoBll.GetPlayerInfo().BatteryRecoverTime.HasValue)
            {
                // Uses SystemTimeManager's time rather than the local clock; with a 300 s interval
                // and 120 s since BatteryRecoverTime, 180 seconds are formatted by
                // GetTimerBySecond.
                TimeSpan singleTime = MonoSingleton<SystemTimeManager>.Instance.GetSystemTime() - PlayerGameDataInfoBll.GetPlayerInfo().BatteryRecoverTime.Value;
                int timediff = MelvaLio.Base.Utils.Singleton<SystemConfigBll>.Instance.AutoRecovetBatteryTimeDiff - (int)singleTime.TotalSeconds;
                uiUserBasicInfoItem.Time_Battery.text = UICommonUtils.GetTimerBySecond(timediff);
                // At or below zero the BLL is asked to recover, and this repeats every frame while
                // timediff stays there.
                if (timediff <= 0)
                {
                    PlayerGameDataInfoBll.CheckCanRecoverBattery();
                }
            }

        }
    }
}
