/*
 * Drives a third-person camera rig. The root transform follows a target by lerp, while the PivotY
 * child turns yaw and the PivotX child turns pitch, fed either by touch input or by auto-aim
 * speeds and kept inside clamps. Player status events pick a CameraType, which is handed to
 * CameraEffectFollow to blend offsets and FOV. Each LateUpdate advances that blend, moves the rig,
 * then, depending on status, turns the camera and may turn the player's RotationTarget to match.
 * Awake, Start and then InitializeCameraDataWithPlayer must run in that order, because
 * SetCameraMode reads the animator found there. Focus-AI mode slows time, hides UI and restores a
 * camera after a delay.
 */
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;

public class CameraFollowControl : MonoBehaviour
{

    /// <summary>
    /// Lerp factor per second. At 60 fps, 100 × 0.0167 ≈ 1.67, and Vector3.Lerp clamps that to 1,
    /// so the camera sits on the target each frame. At 2 the factor is about 0.033, so the camera
    /// closes roughly 3% of the gap per frame and glides slowly.
    /// </summary>
    private const float FOLLOWSPEED_COMMON = 100f;
    private const float FOLLOWSPEED_FOCUS = 2f;
    /// <summary>
    /// Set in Awake, so it is null before any Awake and holds the last instance to wake.
    /// </summary>
    private static CameraFollowControl instance;

    public static CameraFollowControl Instance
    {
        get
        {

            return instance;
        }
    }

    private Transform Tran;
    private Transform PivotY;
    private Transform PivotX;

    [SerializeField]
    private Transform FollowTarget;
    public Transform RotationTarget;

    // Temp Input value
    private float XAxisAngle = 0f;
    /// <summary>
    /// Yaw in degrees relative to the root's yaw, applied to PivotY.
    /// </summary>
    private float YAxisAngle = 0f;
    /// <summary>
    /// Smoothed input per frame, written by the input methods and consumed by
    /// ApplyCameraRotationUpdate.
    /// </summary>
    private float SmoothX = 0f;
    private float SmoothY = 0f;
    private float SmoothXVelocity = 0f;
    private float SmoothYVelocity = 0f;

    [SerializeField]
    private float FollowSpeed = FOLLOWSPEED_COMMON;

    // Note:CameraTurn
    [SerializeField, Range(0f, 10f)]
    private float TurnSpeed = 1.5f; // Camera horizontal speed\Camera vertival speed

    /// <summary>
    /// Smooth time in seconds passed to SmoothDamp.
    /// </summary>
    [SerializeField]
    private float TurnSmoothing = .1f;  // If 0 then disable smoothing
    private bool isUseLimitX = true;
    /// <summary>
    /// Pitch bounds: x is the allowed amount below zero and y the amount above. A value of (360,
    /// 360) from settings disables the clamp.
    /// </summary>
    private Vector2 CameraLimitX = new Vector2(20f, 75f);
    private bool isUseLimitY = true;
    /// <summary>
    /// Yaw spread on each side of a reference yaw, used by SetCameraRotationYLimit. A value of
    /// (360, 360) disables the yaw clamp.
    /// </summary>
    private Vector2 CameraLimitY = new Vector2(70, 70);
    /// <summary>
    /// Absolute clamp range for YAxisAngle, recomputed by SetCameraRotationYLimit.
    /// </summary>
    private Vector2 YAxisAngleLimit = new Vector2(90f, 90f);

    // Note:CameraEffect
    private CameraEffectCombine cameraEffectCombine;
    private CameraOffsetEffect cameraOffsetEffect;
    private CameraShake cameraBombShake;
    private CameraEffectFollow cameraEffectFollow;
    private CameraVisualRangControl cameraVisualRangControl;
    private AutoAimSystem autoAimSystem;

    // Current Player Info
    private bool isCurrentZoomShoot;

    [SerializeField]
    private PlayerStatus thisPlayerStatus;
    private CarrierStatus thisCarrierStatus;
    private RoleAnimatorControl roleAnimatorControl;

    /// <summary>
    /// Global touch sensitivity, multiplied with the current preset's rate on every rotation step.
    /// </summary>
    private float sensitivity = 1f;
    private float currentModeSensitivityRate = 1f;

    /// <summary>
    /// When true, rotation comes from touch axes; when false, it comes from the auto-aim system's
    /// speeds.
    /// </summary>
    private bool isActive = true;

    public bool IsActive { get { return isActive; } set { isActive = value; } }

    private CameraType lastCameraType;
    /// <summary>
    /// AI being focused; read after the delay to show its boss HP bar.
    /// </summary>
    private Transform targetaiTransfrom;
    /// <summary>
    /// Length in seconds of each cycle in ApplyCameraRoationFollowPlayer.
    /// </summary>
    private float smoothChangeTimer = 1f;
    private bool isMecha;
    private float oldPointYAngle;
    private float newPointYAngle;
    private float smoothChangePastTimer;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Tran = transform;
        // Both pivot paths must exist under this object, because every rotation method writes to
        // them.
        PivotY = Tran.FindChild("PivotY");
        PivotX = Tran.FindChild("PivotY/PivotX");

        cameraBombShake = Tran.GetComponentInChildren<CameraShake>();
        cameraOffsetEffect = Tran.GetComponent<CameraOffsetEffect>();
        cameraEffectCombine = Tran.GetComponent<CameraEffectCombine>();
        cameraEffectFollow = Tran.GetComponent<CameraEffectFollow>();
        autoAimSystem = Tran.GetComponent<AutoAimSystem>();

        sensitivity = InGameSettingDataManager.Instance.SettingData.TouchSensitivity;
        // Reads the sensitivity of the serialized preset, since no type has been chosen yet at
        // this point.
        currentModeSensitivityRate = cameraEffectFollow.GetCurrentSensitivityRate();

        InGameSettingDataManager.Instance.SettingData.OnTouchSensitivityChangeAction += OnTouchSensitivityChange;

        FollowSpeed = FOLLOWSPEED_COMMON;
        // Resets the yaw spread to 70 on each side. InitializeCameraSettingData may later replace
        // it from game settings.
        CameraLimitY = new Vector2(70, 70);
    }

    public void InitializeCameraSettingData()
    {
        // If no game setting data exists, the limits keep their current values.
        GameSettingModel settingData = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.ThisGameSettingData;

        if (settingData == null)
        {
            return;
        }
        CameraLimitY = settingData.CameraLimitY;
        // Only the exact pair (360, 360) turns the clamp off. For example, (360, 90) still clamps,
        // to -360..90 around the reference.
        isUseLimitY = (CameraLimitY.x == 360 && CameraLimitY.y == 360) ? false : true;

        CameraLimitX = settingData.CameraLimitX;
        isUseLimitX = (CameraLimitX.x == 360 && CameraLimitX.y == 360) ? false : true;

        if (settingData.IsUseVisual)
        {
            // Requires a CameraVisualRangControl on this same object whenever IsUseVisual is set.
            cameraVisualRangControl = Tran.GetComponent<CameraVisualRangControl>();
            cameraVisualRangControl.IsActive = true;
        }
    }

    public void InitializeCameraDataWithPlayer(Transform player)
    {

        // With a null player, only the setting limits are loaded and no events are hooked.
        if (player != null)
        {
            roleAnimatorControl = player.GetComponentInChildren<RoleAnimatorControl>();

            RoleStatusManager statusManager = player.GetComponent<RoleStatusManager>();

            if (statusManager)
            {
                // The status subscription drives mode changes, and the auto-aim system receives
                // the same status events.
                statusManager.OnPlayerStatusChangeAction += new System.Action<PlayerStatus>(OnPlayerStatusChange);
                statusManager.OnPlayerStatusChangeAction += autoAimSystem.OnPlayerStatusChange;
            }

            RoleAttackControl attackControl = player.GetComponent<RoleAttackControl>();

            if (attackControl)
            {
                // Each shot starts the offset effect, and weapon swaps refresh the zoom flag and
                // the effect's weapon.
                attackControl.OnShootingOnceAction += cameraOffsetEffect.SetEffectBegin;
                attackControl.OnCurrentWeaponChangeAction += OnCurrentWeaponChange;

                isCurrentZoomShoot = attackControl.CurrentWeaponBaseData.IsZoomAim;

                cameraOffsetEffect.SetWeapon(attackControl.CurrentWeaponBaseData);
            }

            // Zeroes both pivots and pitch so the rig starts straight behind the root.
            ResumeCameraData();
        }

        InitializeCameraSettingData();
    }

    public void InitializeCameraDataWithMecha()
    {
        // Relies on roleAnimatorControl already being set, because SetCameraMode reads its
        // AniDirection. Setting isMecha turns on the extra block at the end of LateUpdate.
        SetCameraMode(CameraType.MECHA_ONE);
        isMecha = true;
    }

    public void ExchangeCameraTarget(Transform target)
    {
        // The target must have RoleCenter and RoleCenter/RoleTarget children. The rig snaps to the
        // follow point and faces the root's yaw plus 180.
        RotationTarget = target.FindChild("RoleCenter");
        FollowTarget = target.FindChild("RoleCenter/RoleTarget");
        Tran.position = FollowTarget.position;
        Tran.eulerAngles = FollowTarget.root.eulerAngles + new Vector3(0, 180, 0);
        // Calls CameraEffectFollow directly with direction 0, so input axes are not zeroed and
        // currentModeSensitivityRate is not refreshed as SetCameraMode would do.
        cameraEffectFollow.OnCameraTypeChange(CameraType.HIEEDN, 0);
        isMecha = false;
        XAxisAngle = 0;
    }

    public void InitializeCameraRotation(Vector3 currentvec)
    {
        Tran.eulerAngles = currentvec;
        SetCameraRotationYLimit(currentvec.y);
        // Centres yaw in its allowed range. For example, with currentvec.y 30, the root's yaw is
        // also 30, so limits of (70, 70) give -70..70 and yaw becomes 0. Limits of (40, 80) give
        // -40..80 and yaw becomes 20.
        YAxisAngle = (YAxisAngleLimit.x + YAxisAngleLimit.y) / 2;
    }

    public void SetCameraShakeByPosition(float timer, float shakevalue, Vector3 pos)
    {
        cameraBombShake.SetCameraShakeByPosition(timer, shakevalue, pos);
    }

    public void SetCameraLookAt(Transform target, CameraType type)
    {
        // Only the follow target changes here; RotationTarget keeps pointing at the previous role.
        FollowTarget = target;
        SetCameraMode(type);
    }

    public void SetCameraLookAtFocusAIActive(Transform targetai)
    {
        // Runs once per focus, because repeat calls while already in FOCUS_AI are ignored.
        if (targetai != null && cameraEffectFollow.CurrentCameraType != CameraType.FOCUS_AI)
        {
            targetaiTransfrom = targetai;
            lastCameraType = cameraEffectFollow.CurrentCameraType;
            GamePlayerManager.Instance.MainPlayer.transform.LookAt(GamePlayerManager.Instance.MainPlayer.transform);
            // Invoke uses scaled time, so the 1 s delay below lasts about 2 real seconds at this
            // 0.5 time scale.
            Time.timeScale = 0.5f;
            SetCameraLookAt(targetai, CameraType.FOCUS_AI);
            GameObject.Find("InGamePageControl").GetComponent<InGamePageControl>().SetPageHidden(true);
            MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = true;
            InputInGameManager.thisobj.SetInputActive(false);
            if (ToolsForMecha.Instance)
            {
                ToolsForMecha.Instance.SetMechaModleActive(false);
            }
            // The slow follow speed makes the camera glide toward the AI instead of snapping.
            FollowSpeed = FOLLOWSPEED_FOCUS;
            GamePlayerManager.Instance.MainPlayer.GetComponent<RoleStatusManager>().StopToHidden();
            Invoke("SetCameraLookAtFocusAIDeactive", 1f);
        }
    }

    private void SetCameraLookAtFocusAIDeactive()
    {
        // While an end-of-match camera type is active, nothing below is restored: time scale, UI,
        // pause and input all stay as focus mode left them.
        if (cameraEffectFollow.CurrentCameraType != CameraType.END_AI && cameraEffectFollow.CurrentCameraType != CameraType.END_PLAYER)
        {
            if (GamePlayerManager.Instance.MainPlayer != null)
            {
                Time.timeScale = 1f;
                // Picks the return camera. With no mecha it follows the player. In battle type 0
                // it follows the mecha. In type 1 it follows the mecha only while it attacks,
                // otherwise the player.
                if (Mecha.Instance == null)
                {
                    SetCameraLookAt(GamePlayerManager.Instance.MainPlayer.transform, CameraType.HIEEDN);
                }
                else if (Mecha.Instance != null)
                {
                    if (ToolsForMecha.Instance)
                    {
                        ToolsForMecha.Instance.SetMechaModleActive(true);
                    }
                    if (MechaPageModel.Instance.BattleType == 0)
                    {
                        SetCameraLookAt(Mecha.Instance.GetDataSystem.mecha.transform, CameraType.MECHA_ZERO);
                    }
                    else if (MechaPageModel.Instance.BattleType == 1)
                    {
                        if (Mecha.Instance.GetDataSystem.IsAttack)
                        {
                            SetCameraLookAt(Mecha.Instance.GetDataSystem.mecha.transform, CameraType.MECHA_ONE);
                        }
                        else
                        {
                            SetCameraLookAt(GamePlayerManager.Instance.MainPlayer.transform, CameraType.HIEEDN);
                        }
                    }
                }
                // FollowSpeed stays at the focus value here. In this class only Start and a
                // rolling status set it back to FOLLOWSPEED_COMMON.
                GameObject.Find("InGamePageControl").GetComponent<InGamePageControl>().SetPageHidden(false);
                MonoSingleton<InGameDataSingleton>.Instance.IsGamePause = false;
                InputInGameManager.thisobj.SetInputActive(true);
                AIControl aicontrol = targetaiTransfrom.GetComponent<AIControl>();
                if (aicontrol != null && aicontrol.AiBossHp != null)
                {
                    aicontrol.AiBossHp.SetActive(true);
                }
            }
        }
    }

    void LateUpdate()
    {
        // Runs after all Update calls, so the target has already moved this frame. The blend
        // reports true only on its finishing frame, and then, for attack or rocket statuses, the
        // effect is re-parented to the target.
        if (cameraEffectFollow.UpdateCameraFollowOffset())
        {
            if (thisPlayerStatus == PlayerStatus.MODE2_ATTACK
                || thisPlayerStatus == PlayerStatus.MODE2_HIDDENTOREADYTOATTACK
                || thisPlayerStatus == PlayerStatus.MODE2_READYTOATTACK
                || (thisPlayerStatus == PlayerStatus.READYTOUSEPROP && GamePropManager.Instance.CurrentActivePropType == PropType.Rocket)
                || (thisPlayerStatus == PlayerStatus.USEPROP && GamePropManager.Instance.CurrentActivePropType == PropType.Rocket)
                )
            {
                cameraEffectCombine.UpdateTargetParent(FollowTarget, true, roleAnimatorControl.AniDirection);
            }
        }

        ApplyCameraPositionUpdate(Time.deltaTime);

        switch (thisPlayerStatus)
        {
            // Entrance applies no rotation at all. Statuses not listed here, such as CHANGEWEAPON,
            // also leave rotation untouched.
            case PlayerStatus.ENTRANCE:
                break;
            case PlayerStatus.ROLLING_LEFT:
            case PlayerStatus.ROLLING_RIGHT:
            case PlayerStatus.ROLLING_OVER:
                // While rolling, the yaw-limit centre also animates, using the values set by
                // ApplyCameraRotationLimitBegin.
                ApplyCameraRotationLimitUpdate();
                if (isActive)
                {
                    ApplyCameraRotationInput();
                }
                else
                {
                    ApplyCameraAutoAimInput();
                }
                ApplyCameraRotationUpdate();
                break;
            case PlayerStatus.HIDDEN:
            case PlayerStatus.READYLOADING:
                if (isActive)
                {
                    ApplyCameraRotationInput();
                }
                else
                {
                    ApplyCameraAutoAimInput();
                }
                ApplyCameraRotationUpdate();
                break;
            case PlayerStatus.READYTOUSEPROP:
            case PlayerStatus.USEPROP:
                if (isActive)
                {
                    ApplyCameraRotationInput();
                }
                else
                {
                    ApplyCameraAutoAimInput();
                }
                ApplyCameraRotationUpdate();
                if (GamePropManager.Instance.CurrentActivePropType == PropType.Rocket)
                {
                    // Only rocket props turn the player with the camera.
                    ApplyPlayerRotationUpdate();
                }
                break;
            case PlayerStatus.MODE1_READYTOATTACK:
            case PlayerStatus.MODE1_ATTACK:
            case PlayerStatus.MODE2_HIDDENTOREADYTOATTACK:
            case PlayerStatus.MODE2_READYTOATTACK:
            case PlayerStatus.MODE2_ATTACK:
                if (isActive)
                {
                    ApplyCameraRotationInput();
                }
                else
                {
                    ApplyCameraAutoAimInput();
                }
                ApplyCameraRotationUpdate();
                ApplyPlayerRotationUpdate();
                break;
            case PlayerStatus.LOADING:
                if (isActive)
                {
                    ApplyCameraRotationInput();
                }
                else
                {
                    ApplyCameraAutoAimInput();
                }
                ApplyCameraRotationUpdate();
                break;
            case PlayerStatus.DEATH:
            case PlayerStatus.WIN:
            case PlayerStatus.DEFEAT:
                // End states ignore input and lock the camera behind the player's facing.
                ApplyCameraRoationWithPlayer();
                break;
            case PlayerStatus.ADVANCE:
                if (isActive)
                {
                    ApplyCameraRotationInput();
                }
                else
                {
                    ApplyCameraAutoAimInput();
                }
                ApplyCameraRotationUpdate();
                break;
        }
        // Applies on top of whatever the status case did, and always reads touch input regardless
        // of isActive.
        if (isMecha)
        {
            ApplyCameraPositionUpdate(Time.deltaTime);
            ApplyCameraRotationInput();
            ApplyCameraRotationUpdate();
            ApplyPlayerRotationUpdate();
        }

    }

    // Note:Change The Camera State
    private void SetCameraMode(CameraType type)
    {
        // In the hidden view, yaw restarts from the parent's local yaw.
        if (type == CameraType.HIEEDN && Tran.parent != null)
            YAxisAngle = Tran.parent.localEulerAngles.y;

        // Zeroing the axes keeps a drag from the previous mode from carrying into the new one.
        InputInGameManager.GetAxisToZero("Mouse X");
        InputInGameManager.GetAxisToZero("Mouse Y");

        // The animator's direction selects left or right offsets, and the new preset's sensitivity
        // rate applies from this point on.
        cameraEffectFollow.OnCameraTypeChange(type, roleAnimatorControl.AniDirection);
        currentModeSensitivityRate = cameraEffectFollow.GetCurrentSensitivityRate();
    }

    // Note:Camera Follow Effect
    private void ApplyCameraPositionUpdate(float deltaTime)
    {
        if (FollowTarget != null)
            Tran.position = Vector3.Lerp(Tran.position, FollowTarget.position, deltaTime * FollowSpeed);
    }

    // Note:Control The Camera X\Y Angles
    private void ApplyCameraRotationInput()
    {
        float horizontalAmount = InputInGameManager.GetAxis("Mouse X");
        float verticalAmount = InputInGameManager.GetAxis("Mouse Y");

        if (TurnSmoothing > 0)
        {
            // SmoothDamp eases toward the raw axis over TurnSmoothing seconds and keeps its
            // velocity in the ref fields between frames.
            SmoothX = Mathf.SmoothDamp(SmoothX, horizontalAmount, ref SmoothXVelocity, TurnSmoothing);
            SmoothY = Mathf.SmoothDamp(SmoothY, verticalAmount, ref SmoothYVelocity, TurnSmoothing);
        }
        else
        {
            SmoothX = horizontalAmount;
            SmoothY = verticalAmount;
        }
    }

    private void ApplyCameraAutoAimInput()
    {
        // Uses the same smoothing as touch input, so switching sources does not jump.
        float horizontalAmount = autoAimSystem.xSpeed;
        float verticalAmount = autoAimSystem.ySpeed;

        if (TurnSmoothing > 0)
        {
            SmoothX = Mathf.SmoothDamp(SmoothX, horizontalAmount, ref SmoothXVelocity, TurnSmoothing);
            SmoothY = Mathf.SmoothDamp(SmoothY, verticalAmount, ref SmoothYVelocity, TurnSmoothing);
        }
        else
        {
            SmoothX = horizontalAmount;
            SmoothY = verticalAmount;
        }
    }

    private void ApplyCameraRotationUpdate()
    {
        // Example: SmoothX 2 × TurnSpeed 1.5 × sensitivity 1 × rate 1 adds 3 degrees of yaw this
        // frame.
        YAxisAngle += SmoothX * TurnSpeed * sensitivity * currentModeSensitivityRate;
        if (isUseLimitY)
        {
            YAxisAngle = Mathf.Clamp(YAxisAngle, YAxisAngleLimit.x, YAxisAngleLimit.y);
        }
        // Vertical input is subtracted, so a positive axis lowers XAxisAngle.
        XAxisAngle -= SmoothY * TurnSpeed * sensitivity * currentModeSensitivityRate;
        if (isUseLimitX)
        {
            XAxisAngle = Mathf.Clamp(XAxisAngle, -CameraLimitX.x, CameraLimitX.y);
        }
        // PivotY takes a world rotation of root yaw plus YAxisAngle, which is what makes
        // YAxisAngle relative to the root.
        PivotY.rotation = Quaternion.Euler(0, YAxisAngle + Tran.eulerAngles.y, 0);
        PivotX.localRotation = Quaternion.Euler(XAxisAngle, 0, 0);
    }

    private void ApplyPlayerRotationUpdate()
    {
        // Turns the player to face away from the camera: yaw plus 180 and pitch negated.
        RotationTarget.eulerAngles = new Vector3(-XAxisAngle, YAxisAngle + Tran.eulerAngles.y + 180f, 0);
    }

    // Note:Camera Sticks To Player Direction
    private void ApplyCameraRoationWithPlayer()
    {
        // The resulting world yaw is root yaw + (target yaw - 180 - root yaw) = target yaw - 180,
        // which puts the camera behind the player.
        PivotY.localEulerAngles = new Vector3(0, RotationTarget.eulerAngles.y - 180f - Tran.eulerAngles.y, 0f);
        PivotX.localEulerAngles = Vector3.zero;
        XAxisAngle = 0;
    }

    // Note:Camera Smooth Sticks To Player Direction
    private void ApplyCameraRoationFollowPlayer()
    {
        // Works in cycles of smoothChangeTimer seconds. On the frame the timer reaches its length,
        // it samples new start and end yaws and resets. On every other frame it lerps PivotY
        // between them and zeroes pitch.
        if (smoothChangePastTimer >= smoothChangeTimer)
        {
            smoothChangePastTimer = 0f;
            oldPointYAngle = PivotY.localEulerAngles.y;
            newPointYAngle = RotationTarget.eulerAngles.y - Tran.eulerAngles.y;
        }
        else
        {
            smoothChangePastTimer += Time.deltaTime;
            float newYAngle = Mathf.Lerp(oldPointYAngle, newPointYAngle, smoothChangePastTimer / smoothChangeTimer);
            PivotY.localEulerAngles = new Vector3(0, newYAngle, 0);
            PivotX.localEulerAngles = Vector3.zero;
            XAxisAngle = 0f;
        }
    }

    // Note:Resume The Camera State
    private void ResumeCameraData()
    {
        PivotY.localEulerAngles = Vector3.zero;
        PivotX.localEulerAngles = Vector3.zero;
        XAxisAngle = 0;
    }

    // Note:Control The Camera X\Y Angles Limit
    private float beginY;
    private float endY;
    private float pastTimer;

    /// <summary>
    /// Starts a 0.5 s move of the yaw-limit centre from y1 to y2, which LateUpdate advances only
    /// during rolling statuses.
    /// </summary>
    public void ApplyCameraRotationLimitBegin(float y1, float y2)
    {
        beginY = y1;
        endY = y2;
        pastTimer = 0f;
    }

    private void ApplyCameraRotationLimitUpdate()
    {
        pastTimer += Time.deltaTime;
        // Example: from 0 to 90, after 0.25 s the centre is 45. Lerp clamps t, so after 0.5 s it
        // holds at y2.
        float newY = Mathf.Lerp(beginY, endY, pastTimer / 0.5f);

        SetCameraRotationYLimit(newY);
    }

    private void SetCameraRotationYLimit(float y)
    {
        // Converts a world yaw into bounds relative to the root, widened by CameraLimitY on each
        // side.
        YAxisAngleLimit.x = y - Tran.eulerAngles.y - CameraLimitY.x;
        YAxisAngleLimit.y = y - Tran.eulerAngles.y + CameraLimitY.y;

        // Both bounds shift by 360 together, so the width is kept. Example: y 10, root 300 and
        // limits 70 give -360 and -220, which shift to 0..140.
        if (YAxisAngleLimit.x < -180f)
        {
            YAxisAngleLimit.x += 360f;
            YAxisAngleLimit.y += 360f;
        }
        else if (YAxisAngleLimit.x > 180)
        {
            YAxisAngleLimit.x -= 360f;
            YAxisAngleLimit.y -= 360f;
        }
    }

    private void OnTouchSensitivityChange(float value)
    {
        sensitivity = value;
    }

    /// <summary>
    /// Takes the zoom flag and the offset effect's weapon from the first argument.
    /// </summary>
    private void OnCurrentWeaponChange(WeaponBaseData data1, WeaponBaseData data2)
    {
        isCurrentZoomShoot = data1.IsZoomAim;
        cameraOffsetEffect.SetWeapon(data1);
    }

    private void OnPlayerStatusChange(PlayerStatus status)
    {
        // Stored here and read every LateUpdate to choose the rotation behaviour.
        thisPlayerStatus = status;

        switch (thisPlayerStatus)
        {
            // Non-aiming states return to the hidden view, detach the effect, and reset the
            // player's local facing.
            case PlayerStatus.ENTRANCE:
            case PlayerStatus.HIDDEN:
            case PlayerStatus.READYLOADING:
            case PlayerStatus.LOADING:
            case PlayerStatus.CHANGEWEAPON:
            case PlayerStatus.MODE2_ATTACKTOHIDDEN:
                SetCameraMode(CameraType.HIEEDN);
                cameraEffectCombine.UpdateTargetParent(FollowTarget, false, roleAnimatorControl.AniDirection);

                if (RotationTarget)
                {
                    RotationTarget.transform.localEulerAngles = Vector3.zero;
                }
                break;
            case PlayerStatus.ADVANCE:
                SetCameraMode(CameraType.HIEEDN);
                cameraEffectCombine.UpdateTargetParent(FollowTarget, false, roleAnimatorControl.AniDirection);
                if (RotationTarget)
                {
                    RotationTarget.transform.localEulerAngles = Vector3.zero;
                }
                break;
            case PlayerStatus.ROLLING_LEFT:
            case PlayerStatus.ROLLING_RIGHT:
                // Rolling also ends any slow focus follow speed.
                FollowSpeed = FOLLOWSPEED_COMMON;
                SetCameraMode(CameraType.MOVING);
                cameraEffectCombine.UpdateTargetParent(FollowTarget, false, roleAnimatorControl.AniDirection);
                if (RotationTarget)
                {
                    RotationTarget.transform.localEulerAngles = Vector3.zero;
                }
                break;
            case PlayerStatus.MODE2_HIDDENTOREADYTOATTACK:
                // Zoom-aim weapons get the zoom preset, while all others get the common shooting
                // preset.
                if (!isCurrentZoomShoot)
                {
                    SetCameraMode(CameraType.COMMONSHOOT);
                }
                else
                {
                    SetCameraMode(CameraType.ZOOMSHOOT);
                }
                break;
            case PlayerStatus.READYTOUSEPROP:
                PropType temptype = GamePropManager.Instance.CurrentActivePropType;

                // Only rocket props change the camera mode when getting ready to use a prop.
                if (temptype == PropType.Rocket)
                {
                    SetCameraMode(CameraType.COMMONSHOOT);
                }
                break;
            // Statuses not listed, such as MODE1 attacks and USEPROP, keep the current mode.
            case PlayerStatus.DEATH:
            case PlayerStatus.WIN:
            case PlayerStatus.DEFEAT:
                SetCameraMode(CameraType.END_PLAYER_DEFEAT);
                break;
        }
    }

    private void OnCarrierStatusChange(CarrierStatus status)
    {
        thisCarrierStatus = status;

        switch (thisCarrierStatus)
        {
            // OUTATTACK is the only carrier status that switches the camera.
            case CarrierStatus.OUTATTACK:
                SetCameraMode(CameraType.FIRSTPLAYER);
                break;
        }
    }
}
