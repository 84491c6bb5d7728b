/*
 * Shows the PVP death and respawn overlay for the local player. A kill event naming the local
 * player's id starts a 6-second sequence stepped in FixedUpdate. The first 3 seconds show the
 * revive countdown with input to the main canvas blocked. The last 3 seconds show the
 * invulnerability state with input restored. The page then closes.
 */
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using MelvaLio.Bll;

public class UIReviveInPVP : MonoBehaviour 
{
    /// <summary>
    /// Total length of the sequence in seconds, split evenly between the revive countdown and the
    /// invulnerability phase at the 3-second mark.
    /// </summary>
    private const int REVIVE_WAIT_TIMER = 6;

    private bool isReviveTimerActive = false;
    public GameObject Obj_PVPRevivePage;
    public GameObject Obj_Revive;
    public GameObject Obj_God;
    public Image Image_XinDiantuBg;
    public Image Image_XinDianTu;
    public Slider Image_Time;
    public Image Image_WudiTime;
    public Text Text_Time;

    private bool isActive;
    private UnityEngine.UI.GraphicRaycaster mainPageRaycaster;
    private float revivefloatTimer = REVIVE_WAIT_TIMER;
    private int reviveTimer = REVIVE_WAIT_TIMER;

    void OnEnable()
    {
        if (MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode == MainGameMode.PVP)
        {
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.OnKillInfoChangeAction += OnKillInfoChange;
        }
    }

    void OnDisable()
    {
        if (MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode == MainGameMode.PVP)
        {
            MonoSingleton<InGameDataSingleton>.Instance.GameStatisticsManager.OnKillInfoChangeAction -= OnKillInfoChange;
        }
    }

    void Start()
    {
        mainPageRaycaster = GameObject.Find("Canvas").
            GetComponent<UnityEngine.UI.GraphicRaycaster>();
    }

    private void OnKillInfoChange(int killid, int deadid, DamageType type)
    {
        // Each death of the local player restarts the sequence from the full 6 seconds, even
        // mid-sequence.
        if (deadid == Singleton<PlayerData>.Instance.BaseData.PlayerId)
        {
            SetShowReviveTimerActive();
        }
    }

    private void SetShowReviveTimerActive()
    {
        revivefloatTimer = REVIVE_WAIT_TIMER;
        reviveTimer = REVIVE_WAIT_TIMER;

        if (Obj_PVPRevivePage)
        {
            Obj_PVPRevivePage.SetActive(true);
        }

        if (mainPageRaycaster)
        {
            mainPageRaycaster.enabled = false;
        }

        isActive = true;
    }

    private void SetShowReviveTimerDeactive()
    {
        if (Obj_PVPRevivePage)
        {
            Obj_PVPRevivePage.SetActive(false);
        }
        if (mainPageRaycaster)
        {
            mainPageRaycaster.enabled = true;
        }

        isActive = false;
    }

    private void UpdateShowReviveTimer()
    {
        // Time.deltaTime read inside FixedUpdate returns the fixed timestep, so the countdown
        // advances by that step each physics tick.
        revivefloatTimer -= Time.deltaTime;
        if (revivefloatTimer < 0f)
        {
            SetShowReviveTimerDeactive();
        }
        else if (revivefloatTimer >= 3f)
        {
            if (Obj_Revive)
            {
                Obj_Revive.SetActive(true);
            }
            if (Obj_God)
            {
                Obj_God.SetActive(false);
            }

            if (Image_XinDiantuBg)
            {
                // Float division because revivefloatTimer is float. The ratio goes from 0 at 6
                // seconds to 0.5 at 4 and 1 at 3.
                Image_XinDiantuBg.fillAmount = reviveTimer/revivefloatTimer - 1;
            }
            if (Image_XinDianTu)
            {
                Image_XinDianTu.fillAmount = reviveTimer/revivefloatTimer - 1;
            }
            if (Image_Time)
            {
                Image_Time.value = reviveTimer/revivefloatTimer - 1;
            }
            if (Text_Time)
            {
                // This equals the remaining time minus 3, truncated. For example, 5.5 remaining
                // shows 2, and exactly 6 shows 3.
                Text_Time.text = string.Format("{0}", (int)(3 - (reviveTimer - revivefloatTimer)));
            }
        }
        else //复活无敌状态
        {
            if (Obj_Revive)
            {
                Obj_Revive.SetActive(false);
            }
            if (Obj_God)
            {
                Obj_God.SetActive(true);
                //开启pvp底层页面响应
                if (mainPageRaycaster)
                {
                    // The raycaster is re-enabled during invulnerability so the player can act
                    // while protected.
                    mainPageRaycaster.enabled = true;
                }
            }
            // The invulnerability fill drains from 1 at 3 seconds to 0 at the end.
            Image_WudiTime.fillAmount = revivefloatTimer / 3f;
        }
    }

    void FixedUpdate()
    {
        if (!isActive) return;

        UpdateShowReviveTimer();
    }
}
