/*
 * Steers the camera toward the on-screen enemy head nearest the screen centre once the mouse has
 * stayed still for half a second, but only while the saved aim setting is on and the player status
 * allows it. Update runs a WorkingState machine (wait, count down, aim). While aiming, an
 * AutoAimState machine first picks a target and then sets xSpeed and ySpeed toward it each frame.
 * Mouse movement zeroes the speeds, hands the camera back to CameraFollowControl and restarts the
 * wait. ClearData runs before each countdown so the target search and timers start fresh.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;

/// <summary>
/// 和平模式下的自动附近敌人瞄准系统
/// </summary>
public class AutoAimSystem : MonoBehaviour
{

    #region 参数

    //存储设置开关的bool
    bool getSeting;
    /// <summary>
    /// Used for target selection, while SetAutoMove and CheckIsOver project through Camera.main.
    /// </summary>
    Camera maincamera;

    enum AutoAimState
    {
        CountAim,
        UpdateAim,
        EndAim
    }

    AutoAimState autoAimState;

    enum WorkingState
    {
        WaitAutoAim,
        CountAimTimer,
        AutoAim,
    }

    WorkingState workingState;

    /// <summary>
    /// Pixel distance of the chosen target from screen centre; 0 means no target is picked yet, and
    /// the value persists across frames until ClearData.
    /// </summary>
    float minDis;
    float tempDis;
    Vector3 screenPos;
    Vector3 tempPos = Vector3.zero;
    /// <summary>
    /// Upper pixel bound: targets this far or farther from centre are not steered to.
    /// </summary>
    float setDis = 100;

    /// <summary>
    /// Set only by OnPlayerStatusChange.
    /// </summary>
    bool IsActive = false;
    /// <summary>
    /// True once a countdown has started; while it is set, any mouse movement aborts aiming at the
    /// top of Update.
    /// </summary>
    bool IsUpdating = false;

    //自动瞄准累积的时间
    float countAimTimer = 1.0f;

    public Transform CameraTranX;
    public Transform CameraTranY;
    const float AUTOAIM_TIMER = 0.5f;
    float AutoMoveSpeed = 0.05f;

    float dtime;


    /// <summary>
    /// Per-frame camera steering amounts, zeroed whenever aiming is cancelled.
    /// </summary>
    [System.NonSerialized]
    public float xSpeed;
    [System.NonSerialized]
    public float ySpeed;

    Vector3 endPos;
    GameObject EndPosObj;
    #endregion

    #region 接口
    void Start()
    {
        autoAimState = AutoAimState.CountAim;
        workingState = WorkingState.WaitAutoAim;
        // Screen centre in pixels, computed once here; z is 0, and candidate positions also get z
        // zeroed, so distances compare x and y only.
        screenPos = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        // Auto aim is on only when the stored slider value is exactly 1; with no stored value the
        // default 0 leaves it off.
        getSeting = PlayerPrefs.GetFloat("Slider_AimAt_value", 0) == 1 ? true : false;

        maincamera = GameObject.Find("RealCamera").GetComponent<Camera>();

        // Overrides the 1.0 field initializer with the 0.5 s countdown length.
        countAimTimer = AUTOAIM_TIMER;
    }

    void Update()
    {
        if (MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)
            return;

        if (getSeting == false)
            return;

        if (!IsActive)
            return;

        //判断能被触发的条件
        if (IsUpdating)
        {
            // Mouse input cancels a running countdown or aim and returns camera control to
            // CameraFollowControl; the return skips the state machine for this frame.
            if (InputInGameManager.GetAxis("Mouse X") != 0 || InputInGameManager.GetAxis("Mouse Y") != 0)
            {
                xSpeed = 0;
                ySpeed = 0;
                CameraFollowControl.Instance.IsActive = true;
                IsUpdating = false;
                return;
            }
        }

        switch (workingState)
        {
            case WorkingState.WaitAutoAim:
                //判断能被触发的条件
                IsUpdating = IsCanUpdate();
                if (IsUpdating)
                {
                    ClearData();
                    workingState = WorkingState.CountAimTimer;
                }
                break;

            case WorkingState.CountAimTimer:
                UpdateCountAimTimer();
                break;

            case WorkingState.AutoAim:
                if (!IsCanUpdate())
                {
                    xSpeed = 0;
                    ySpeed = 0;
                    workingState = WorkingState.WaitAutoAim;
                    CameraFollowControl.Instance.IsActive = true;
                }
                UpdateAutoAim();
                break;

            default:
                break;
        }
    }

    void UpdateAutoAim()
    {
        switch (autoAimState)
        {
            case AutoAimState.CountAim:
                UpdateCountAim();
                break;

            case AutoAimState.UpdateAim:
                UpdateAim();
                break;
            case AutoAimState.EndAim:
                UpdateEndAim();
                break;
        }
    }

    /// <summary>
    /// 计算
    /// </summary>
    void UpdateCountAim()
    {
        // Projects every live AI's head to screen pixels and keeps the closest one whose type is
        // not 10 as EndPosObj; the minDis == 0 test seeds the first candidate.
        foreach (KeyValuePair<int, AIFunction_Data> tempItem in AIFactory.Instance.AllAliveAIDic)
        {
            tempPos = maincamera.WorldToScreenPoint(tempItem.Value.ObjHead.transform.position);
                  tempPos = new Vector3(tempPos.x, tempPos.y, 0); 
         tempDis = Vector3.Distance(screenPos, tempPos);

          if (minDis == 0 && tempItem.Value.getData.Type != 10)
            {
                EndPosObj = tempItem.Value.ObjHead;
                minDis = tempDis;
            }
          if (tempDis < minDis && tempItem.Value.getData.Type != 10)
            {
                EndPosObj = tempItem.Value.ObjHead;
                minDis = tempDis;
            }
        }
        // If nothing was eligible (minDis still 0), or the target is already within 5 pixels of
        // centre, this attempt ends and control returns to waiting.
        if (minDis <= 5)
        {
            workingState = WorkingState.WaitAutoAim;
            return;
        }

		// Example: a head 50 pixels off centre starts steering; one at 8 or 150 pixels leaves the
		// state unchanged, so the scan repeats next frame.
		if (minDis > 10 && minDis < setDis)
        {
            autoAimState = AutoAimState.UpdateAim;
        }
    }

    /// <summary>
    /// 更新瞄准
    /// </summary>
    void UpdateAim()
    {
        SetAutoMove();
        CheckIsOver();
    }

    /// <summary>
    /// 结束
    /// </summary>
    void UpdateEndAim()
    {
        // Waits for one second of accumulated frame time, then zeroes the speeds and restores
        // camera follow.
        dtime += Time.deltaTime;
        if (dtime > 1.0f)
        {
            dtime = 0;
            workingState = WorkingState.WaitAutoAim;
            xSpeed = 0;
            ySpeed = 0;
            CameraFollowControl.Instance.IsActive = true;
        }
     
    }

    /// <summary>
    /// 记录时间
    /// </summary>
    void UpdateCountAimTimer()
    {
        // Mouse movement sends control back to waiting and refills the countdown.
        if (InputInGameManager.GetAxis("Mouse X") != 0 || InputInGameManager.GetAxis("Mouse Y") != 0)
        {
            workingState = WorkingState.WaitAutoAim;
            ClearData();

        }

           countAimTimer -= Time.deltaTime;
           if (countAimTimer <= 0)
           {
               // Once 0.5 s has passed without input, camera follow is switched off as aiming
               // begins.
               CameraFollowControl.Instance.IsActive = false;
               workingState = WorkingState.AutoAim;
           }

    }

    /// <summary>
    /// 检查是否可以更新
    /// </summary>
    /// <returns></returns>
    bool IsCanUpdate()
    {
        // Returns true only when both mouse axes read exactly zero this frame.
        if (InputInGameManager.GetAxis("Mouse X") == 0 && InputInGameManager.GetAxis("Mouse Y") == 0)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 设置相机移动速度
    /// </summary>
    void SetAutoMove()
    {
        if (EndPosObj != null)
        {
            endPos = Camera.main.WorldToScreenPoint(EndPosObj.transform.position);
            Vector3 tmpV3 = endPos - screenPos;

            // Each speed is a component of the normalized offset from screen centre to the target,
            // scaled by AutoMoveSpeed, so each stays within ±0.05.
            xSpeed = AutoMoveSpeed * tmpV3.normalized.x;
            ySpeed = AutoMoveSpeed * tmpV3.normalized.y;
        }
        else
        {
            xSpeed = 0;
            ySpeed = 0;
            workingState = WorkingState.WaitAutoAim;
        }


    }

    /// <summary>
    /// 判断自动瞄准停止的逻辑
    /// </summary>
    void CheckIsOver()
    {
        if (EndPosObj != null) {
            endPos = Camera.main.WorldToScreenPoint(EndPosObj.transform.position);
            endPos = new Vector3(endPos.x, endPos.y, 0);
            float tmpDis = Vector3.Distance(endPos, screenPos);

            // Example: a screen offset of (3, 4) gives a distance of 5, which stops aiming.
            if (tmpDis <= 5)
            {
                xSpeed = 0;
                ySpeed = 0;
                workingState = WorkingState.WaitAutoAim;

            }

        }
        else {
            xSpeed = 0;
            ySpeed = 0;
            workingState = WorkingState.WaitAutoAim;
 
        }

    }

    void ClearData()
    {
        // Resets the target search (minDis 0 means no target), the end delay and the countdown, so
        // the next attempt starts from scratch.
        autoAimState = AutoAimState.CountAim;
        minDis = 0;
        dtime = 0;
        countAimTimer = AUTOAIM_TIMER;
    }

    public void OnPlayerStatusChange(PlayerStatus status)
    {
        // Only these three statuses allow auto aim; any other status stops it at once and restores
        // camera follow.
        if (status == PlayerStatus.HIDDEN || status == PlayerStatus.MODE2_ATTACK || status == PlayerStatus.MODE2_READYTOATTACK)
        {
            IsActive = true;
        }
        else
        {
            IsActive = false;

            xSpeed = 0;
            ySpeed = 0;
            CameraFollowControl.Instance.IsActive = true;
            ClearData();
        }
    }
    #endregion

}
