/*
 * Shows PVP network latency. UpdatePVPNetSpeed scales a time value by LIMIT_SPEED into whole
 * milliseconds, colors an indicator green, yellow or red by band, and prints the number. Entering
 * the red band also shows a warning that hides itself two seconds later. A second path,
 * UpdateDisconnection with FixedUpdate, raises a wait flag while latency is at or above
 * LIMIT_SPEED. Once the accumulated timer reaches LIMIT_TIMER, it logs an error and asks
 * ErrorNoticeControl for a return-to-main-page notice.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINetSpeedInfoPvp : MonoBehaviour
{
    public enum NetSpeed
    {
        NONE,
        SPEED1,
        SPEED2,
        SPEED3
    }
    const float LIMIT_SPEED = 1000;
    const float LIMIT_TIMER = 5.00f;

    static UINetSpeedInfoPvp instance;
    /// <summary>
    /// Set in Awake, so it is null until an instance has awoken, and a later instance replaces an
    /// earlier one.
    /// </summary>
    public static UINetSpeedInfoPvp Instance
    {
        get
        {
            return instance;
        }
    }

    public Image ImageNetSpeed;
    public Text TextNetSpeed;
    public GameObject WarmmingShow;
    /// <summary>
    /// Remembers the current band so color and warning change only on a transition; starting at
    /// NONE makes the first call always apply a band.
    /// </summary>
    NetSpeed thisNetSpeed;
    float limitPastTimer;
    bool isWaitDisconnection;


    void Awake()
    {
        instance = this;
    }

    public void UpdatePVPNetSpeed(float timedistanc)
    {
        // Truncates toward zero; for example 0.25 becomes 250 ms, which falls in the yellow band
        // (over 200, up to 500).
        int speed = (int)(timedistanc * LIMIT_SPEED);

        if (ImageNetSpeed)
        {
            if (speed <= 200)
            {
                if (thisNetSpeed != NetSpeed.SPEED1)
                {
                    thisNetSpeed = NetSpeed.SPEED1;
                    ImageNetSpeed.color = Color.green;
                }
            }
            else if (speed > 200 && speed <= 500)
            {
                if (thisNetSpeed != NetSpeed.SPEED2)
                {
                    thisNetSpeed = NetSpeed.SPEED2;
                    ImageNetSpeed.color = Color.yellow;
                }
            }
            else
            {
                if (thisNetSpeed != NetSpeed.SPEED3)
                {
                    thisNetSpeed = NetSpeed.SPEED3;
                    ImageNetSpeed.color = Color.red;
                    if (!WarmmingShow.activeInHierarchy)
                    {
                        WarmmingShow.SetActive(true);
                    }
                    // Runs only when the red band is first entered, so staying red does not
                    // reschedule the hide or re-show the warning.
                    Invoke("CloseWarmming", 2.0f);
                }
            }
        }

        if (TextNetSpeed)
        {
            TextNetSpeed.text = string.Format("{0}ms", speed);
        }
    }

    void CloseWarmming()
    {
        if (WarmmingShow.activeInHierarchy)
        {
            WarmmingShow.SetActive(false);
        }
    }

    /// <summary>
    /// At or above LIMIT_SPEED the wait flag turns on and the timer keeps accumulating; any lower
    /// value clears the flag and zeroes the timer.
    /// </summary>
    void UpdateDisconnection(float speed)
    {
        if (speed >= LIMIT_SPEED)
        {
            isWaitDisconnection = true;
        }
        else
        {
            isWaitDisconnection = false;
            limitPastTimer = 0;
        }
    }

    private void FixedUpdate()
    {
        if (!isWaitDisconnection)
        {
            return;
        }
        limitPastTimer += Time.time;

        // Nothing here resets the timer after the threshold, so the notice is requested on every
        // fixed step while the flag stays set.
        if (limitPastTimer >= LIMIT_TIMER)
        {
            Debug.LogError("网络过差，主动断开连接！");
            if (ErrorNoticeControl.Instance)
            {
                ErrorNoticeControl.Instance.SetErrorNotice(ErrorNoticeControl.ErrorMode.Return_Error, "网络连接失败，点击返回主页面");
            }
        }
    }

}
