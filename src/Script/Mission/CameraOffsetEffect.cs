/*
 * Applies a recoil kick to the local rotation of the child found at
 * "PivotY/PivotX/CameraOffsetEffect". SetWeapon turns the weapon's Recoil and Recoil_correction
 * into per-second pitch and yaw speeds, and SetEffectBegin starts a kick. Update then moves the
 * angles away during a short grow-up phase and back during a longer grow-down phase. Each speed
 * pair is scaled by the ratio of the two phase lengths, so with no leftover offset the return
 * travel equals the kick travel. Start must run before SetEffectBegin because it finds the child
 * transform; weaponType is static, so one SetWeapon call changes the kick for every instance.
 */
using UnityEngine;
using MelvaLio.Model;

public class CameraOffsetEffect : MonoBehaviour
{
    public float GrowUpTimerRate;
    public float GrowUpValue = 1f;
    public float GrowDownTimerRate;
    public float GrowDownValue = 1f;
    public float UpSpeed = -2f;
    public float DownSpeed = 2f;
    public float RightSpeed = -2f;
    public float LeftSpeed = 2f;
    private float effectPastTimer;
    private float effectDownPastTimer;
    private float currentXValue;
    private float initialXValue;

    public Vector2 ChangeYModeLimit;
    int changeYModeCount;

    private float currentYValue;
    private float initialYValue;

    private Transform cameraOffset;

    private bool isActive;

    /// <summary>
    /// Static, so every instance shares it; it chooses which axes UpDownEffect and LeftRightEffect
    /// drive.
    /// </summary>
    public static WeaponTypeEnum weaponType;
    public float  VerBaseSpeed;
    public float LeftBaseSpeed;
    public float RightBaseSpeed;

    // Use this for initialization
    void Start()
    {
        cameraOffset = transform.FindChild("PivotY/PivotX/CameraOffsetEffect");
        GrowUpTimerRate = 0.1f;
        GrowDownTimerRate = 0.15f;
        UpSpeed = -2f; 
        // The return speed is scaled so the return travel matches the kick: -2 × 0.1 gives -0.2
        // degrees up, then 2 × 0.1 / 0.15 ≈ 1.33 per second for 0.15 s gives +0.2 degrees back. A
        // later SetWeapon call replaces these values.
        DownSpeed = -UpSpeed * GrowUpTimerRate / GrowDownTimerRate;

        RightSpeed = -2f;
        LeftSpeed = -RightSpeed * GrowUpTimerRate / GrowDownTimerRate;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateEffect();
    }

    #region  =======================Mission 1 Camera

    public bool isFixed = false;
    public float trueGrowDownTime = 0;
    bool RandomUpDown = false;
    bool RandomRightLeft = false;
    /// <summary>
    /// Upper bound on the absolute pitch angle during grow-up; SetWeapon sets it to twice the
    /// unscaled vertical recoil.
    /// </summary>
    public float maxOff = 0;
    void UpdateEffect()
    {
        if (!isActive)
        {
            return;
        }
        if (effectPastTimer < GrowUpTimerRate)
        {
            effectPastTimer += Time.deltaTime;
            UpDownEffect(true);
            LeftRightEffect(true);
            // This tests the absolute pitch angle itself, not its distance from initialXValue.
            // Once it passes maxOff, grow-up ends early because the timer is set to its limit.
            if (maxOff < Mathf.Abs(currentXValue))
            {
                effectPastTimer = GrowUpTimerRate;
            }
        }
        else
        {
            if (!isFixed && effectPastTimer > GrowUpTimerRate)
            {
                // The last frame usually overshoots the grow-up time, so the grow-down time is
                // stretched by the same ratio. With rates 0.05 and 0.1 and a timer of 0.06,
                // trueGrowDownTime = 0.1 + 0.01 × 0.1 / 0.05 = 0.12. When the timer equals
                // GrowUpTimerRate exactly, as after the maxOff clamp, this step is skipped and
                // trueGrowDownTime keeps its last value, which is 0 at first.
                trueGrowDownTime = GrowDownTimerRate + (effectPastTimer - GrowUpTimerRate) * GrowDownTimerRate / GrowUpTimerRate;
                isFixed = true;
            }
            if (effectDownPastTimer < trueGrowDownTime)
            {
                effectDownPastTimer += Time.deltaTime;
                UpDownEffect(false);
                LeftRightEffect(false);
            }
            else
            {
                // Snaps back to the exact starting angles, so rounding in the per-frame steps
                // leaves no drift. Clearing isFixed lets the next kick recompute trueGrowDownTime.
                cameraOffset.localEulerAngles = new Vector3(initialXValue, initialYValue, 0);
                isActive = false;
                isFixed = false;
                return;
            }
        }
    }

    /// <summary>
    /// 上下效果
    /// </summary>
    /// <param name="isUp"></param>
    void UpDownEffect(bool isUp)
    {
        // Every case uses the same formula: pitch moves by UpSpeed per second while growing up and
        // by DownSpeed plus offXDiff per second while growing down.
        switch (weaponType)
        {
            case WeaponTypeEnum.Rifle:
                currentXValue = isUp ? currentXValue + UpSpeed * Time.deltaTime : currentXValue + (DownSpeed + offXDiff) * Time.deltaTime;
                cameraOffset.localEulerAngles = new Vector3(currentXValue, cameraOffset.localEulerAngles.y, cameraOffset.localEulerAngles.z);
                break;
            case WeaponTypeEnum.ShotGun:
                currentXValue = isUp ? currentXValue + UpSpeed * Time.deltaTime : currentXValue + (DownSpeed + offXDiff) * Time.deltaTime;
                cameraOffset.localEulerAngles = new Vector3(currentXValue, cameraOffset.localEulerAngles.y, cameraOffset.localEulerAngles.z);
                break;
            case WeaponTypeEnum.SniperRifle:
                currentXValue = isUp ? currentXValue + UpSpeed * Time.deltaTime : currentXValue + (DownSpeed + offXDiff) * Time.deltaTime;
                cameraOffset.localEulerAngles = new Vector3(currentXValue, cameraOffset.localEulerAngles.y, cameraOffset.localEulerAngles.z);
                break;
            case WeaponTypeEnum.MachineGun:
                currentXValue = isUp ? currentXValue + UpSpeed * Time.deltaTime : currentXValue + (DownSpeed + offXDiff) * Time.deltaTime;
                cameraOffset.localEulerAngles = new Vector3(currentXValue, cameraOffset.localEulerAngles.y, cameraOffset.localEulerAngles.z);
                break;
            default:
                currentXValue = isUp ? currentXValue + UpSpeed * Time.deltaTime : currentXValue + (DownSpeed + offXDiff) * Time.deltaTime;
                cameraOffset.localEulerAngles = new Vector3(currentXValue, cameraOffset.localEulerAngles.y, cameraOffset.localEulerAngles.z);
                break;
        }
    }

    /// <summary>
    /// 左右效果
    /// </summary>
    /// <param name="isRight"></param>
    void LeftRightEffect(bool isRight)
    {
        // Rifle and ShotGun get no yaw. The other types move yaw the way UpDownEffect moves pitch,
        // using RightSpeed, and LeftSpeed plus offYDiff.
        switch (weaponType)
        {
            case WeaponTypeEnum.Rifle:
                return;
            case WeaponTypeEnum.ShotGun:
                return;
            case WeaponTypeEnum.SniperRifle:
                currentYValue = isRight ? currentYValue + RightSpeed * Time.deltaTime : currentYValue + (LeftSpeed + offYDiff) * Time.deltaTime;
                cameraOffset.localEulerAngles = new Vector3(cameraOffset.localEulerAngles.x, currentYValue, cameraOffset.localEulerAngles.z);
                break;
            case WeaponTypeEnum.MachineGun:
                currentYValue = isRight ? currentYValue + RightSpeed * Time.deltaTime : currentYValue + (LeftSpeed + offYDiff) * Time.deltaTime;
                cameraOffset.localEulerAngles = new Vector3(cameraOffset.localEulerAngles.x, currentYValue, cameraOffset.localEulerAngles.z);
                break;
            default:
                currentYValue = isRight ? currentYValue + RightSpeed * Time.deltaTime : currentYValue + (LeftSpeed + offYDiff) * Time.deltaTime;
                cameraOffset.localEulerAngles = new Vector3(cameraOffset.localEulerAngles.x, currentYValue, cameraOffset.localEulerAngles.z);
                break;
        }
    }

    public void SetEffectBegin()
    {

        // A restart during a running kick keeps the original start angles and the current angles,
        // so the new kick stacks on the remaining offset.
        if (!isActive)
        {
            initialXValue = cameraOffset.localEulerAngles.x;
            initialYValue = cameraOffset.localEulerAngles.y;
            currentXValue = initialXValue;
            currentYValue = initialYValue;
        }
        // This is the distance left from the start angles, added to the return speed so a stacked
        // kick also works off the leftover offset. Restarting 3 degrees off adds 3 degrees per
        // second to the return; on a fresh start both values are 0.
        offXDiff = Mathf.Abs(currentXValue - initialXValue);
        offYDiff = Mathf.Abs(currentYValue - initialYValue);

        if (weaponType == WeaponTypeEnum.MachineGun)
        {
            // Each speed pair flips sign in place with a 50% chance, so the chosen direction
            // carries over to later kicks until it flips again.
            if (Random.Range(0f, 1f) > 0.5f)
            {
                UpSpeed = -UpSpeed;
                DownSpeed = -DownSpeed;
            }

            if (Random.Range(0f, 1f) > 0.5f)
            {
                RightSpeed = -RightSpeed;
                LeftSpeed = -LeftSpeed;
            }
            // Gives each extra return speed the sign of its return speed (DownSpeed or LeftSpeed),
            // which is opposite to UpSpeed or RightSpeed when the phase rates are positive.
            offXDiff = UpSpeed < 0 ? offXDiff : -offXDiff;
            offYDiff = RightSpeed < 0 ? offYDiff : -offYDiff;
        }
        if (weaponType == WeaponTypeEnum.SniperRifle)
        {
            // Sniper yaw is a random fraction in [-1, 1] of the base speeds, so the sideways kick
            // varies in size and direction on each shot. Both speeds share the factor, so the
            // return still matches the kick.
            float value = Random.Range(-1f, 1f);
            RightSpeed = value * RightBaseSpeed;
            LeftSpeed = value * LeftBaseSpeed;
        }

        // Resetting both timers restarts grow-up even if a kick was mid-return.
        effectPastTimer = 0;
        effectDownPastTimer = 0;
        isActive = true;
    }
    #endregion

    void CheckCameraOffsetYMode()
    {
        // The count is re-rolled only when it hits exactly zero. Integer Random.Range excludes the
        // upper limit, so limits (2, 5) give 2 to 4.
        changeYModeCount--;
        if (changeYModeCount == 0)
        { 
            changeYModeCount = UnityEngine.Random.Range((int)ChangeYModeLimit.x, (int)ChangeYModeLimit.y);
        }
    }

    public void SetWeapon(WeaponBaseData data)
    {
        weaponType = data.Type;
        // Default phase lengths; ShotGun and SniperRifle get longer returns of 0.3 s and 0.4 s.
        GrowUpTimerRate = 0.05f;
        GrowDownTimerRate = 0.1f;
        if (weaponType == WeaponTypeEnum.ShotGun)
        {
            GrowUpTimerRate = 0.05f;
            GrowDownTimerRate = 0.3f;
        }

        if (weaponType == WeaponTypeEnum.SniperRifle)
        {
            GrowUpTimerRate = 0.05f;
            GrowDownTimerRate = 0.4f;
        }

        float recoil =data.Recoil;
        float correct =data.Recoil_correction;
        switch (weaponType)
        {
            case WeaponTypeEnum.MachineGun:
                // Unscaled kick in degrees: a Rifle with Recoil 100 and correction 0 gives
                // VerBaseSpeed = -(100 × 300 / 10000) = -3 and RightBaseSpeed = -3. A type with no
                // case keeps the previous base speeds.
                VerBaseSpeed = -(recoil * (100 + correct) / 10000);
                RightBaseSpeed = -(recoil * 60 / 10000);
                break;
            case WeaponTypeEnum.Rifle:
                VerBaseSpeed = -(recoil * (300 + correct) / 10000);
                RightBaseSpeed = -(recoil * 300 / 10000);
                break;
            case WeaponTypeEnum.ShotGun:
                VerBaseSpeed = -(recoil * (550 + correct) / 10000);
                RightBaseSpeed = -(recoil *800 / 10000);
                break;
            case WeaponTypeEnum.SniperRifle:
                VerBaseSpeed = -(recoil * (1200 + correct) / 10000);
                RightBaseSpeed = -(recoil * 400 / 10000);
                break;
        }
        // Continuing the example, maxOff = 6, and dividing by 0.05 gives -60 degrees per second,
        // so the 0.05 s grow-up covers -3 degrees.
        maxOff = Mathf.Abs(VerBaseSpeed*2);
        VerBaseSpeed = VerBaseSpeed / GrowUpTimerRate;
        RightBaseSpeed = RightBaseSpeed/ GrowUpTimerRate;
        UpSpeed = VerBaseSpeed;
        RightSpeed = RightBaseSpeed;
        // The return speeds cover the same travel over the longer phase: 60 × 0.05 / 0.1 = 30
        // degrees per second for 0.1 s gives +3.
        LeftBaseSpeed = -RightBaseSpeed * GrowUpTimerRate / GrowDownTimerRate;
        DownSpeed = -UpSpeed * GrowUpTimerRate / GrowDownTimerRate;
        LeftSpeed = LeftBaseSpeed;

    }

    /// <summary>
    /// Extra return speeds set by SetEffectBegin and read during grow-down.
    /// </summary>
    float offXDiff = 0 ;
    float offYDiff = 0;
}
