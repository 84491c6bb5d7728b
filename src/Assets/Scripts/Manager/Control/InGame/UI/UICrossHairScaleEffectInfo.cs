/*
 * Animates the size of a RectTransform after each shot in one of two ways, chosen by which update
 * the caller runs: UpdateCrosshairScaleEffect grows and then shrinks the crosshair between
 * min_CrosshairScale2 and max_CrosshairScale2, while UpdateOption shrinks and then regrows the
 * fire button between min_CrosshairScale and max_CrosshairScale. ChangeCurrentWeaponData must be
 * called first, since both updates do nothing while no weapon is set; it loads recoil and sight
 * values and per-type constants, branching on whether the target is named Button_Fire.
 * SetCrosshairCenterScaleUp and SetCrosshairScaleUp restart the shared effect timer on a shot, and
 * ResumeCrosshairScaleEffect moves it on and sets the recovery rate.
 */
using UnityEngine;
using MelvaLio.Model;
using MelvaLio.InGame.Data;

/// <summary>
/// 游戏中UI准星放大类
/// </summary>
public class UICrossHairScaleEffectInfo : MonoBehaviour
{
    /// <summary>
    /// Must be true for UpdateCrosshairScaleEffect to grow or shrink the size; when false that
    /// method only clamps and reapplies the current value.
    /// </summary>
    public bool IsChangeUp = false;
    /// <summary>
    /// Its name decides the branch in ChangeCurrentWeaponData: Button_Fire gets the fire-button
    /// constants, any other name gets the crosshair constants.
    /// </summary>
    public RectTransform Tran_CrosshairScaleEffect;

    //当前使用的武器
    private WeaponBaseData currentWeaponBaseData;
    //当前角色的状态
    private PlayerStatus currentPlayerStatus;
    //当前武器的攻击冷却倒数
    [SerializeField]
    private float currentWeaponCD = 0;

    //标界面放大后缩小的显示效果
    [SerializeField]
    private float max_CrosshairScale = 100;
    /// <summary>
    /// min_CrosshairScale and max_CrosshairScale bound only UpdateOption; a weapon change sets them
    /// to 150 and 190 for Button_Fire.
    /// </summary>
    [SerializeField]
    private float min_CrosshairScale = 40;
    /// <summary>
    /// Side length applied to both axes of sizeDelta by both update modes, and reset on every
    /// weapon change.
    /// </summary>
    [SerializeField]
    private float currentCrosshairScale = 40;

    //放大的时间比例--0.4
    [SerializeField]
    private float scaleUpTimerRate = 0.4f;
    //放大的速度
    [SerializeField]
    private float scaleUpValue = 1;
    //缩小的时间比例--0.6
    [SerializeField]
    private float scaleDownTimerRate = 0.6f;
    //缩小的速度
    [SerializeField]
    private float scaleDownValue = 1;

    //效果已经过的时间
    private float effectPastTimer = 0;
    //改变速度比率
    [SerializeField]
    private float changeRate = 1;

    /// <summary>
    /// When true, a weapon change also sets scaleUpValue and scaleDownValue for MachineGun, Rifle
    /// and ShotGun.
    /// </summary>
    public bool ChangeDataWithWeapon = false;

    /// <summary>
    /// Multiplies every size change in both modes, so a zero Recoil freezes the size.
    /// </summary>
    public float Recoil  = 0;
    /// <summary>
    /// Sight, SightMax and SightBackSpeed are loaded only in the crosshair branch, where they feed
    /// k2, yy and the shrink speed.
    /// </summary>
    public float Sight = 1;
    public float SightMax = 0;
    public float SightBackSpeed = 0;

    /// <summary>
    /// Shots since the last gap longer than the cooldown plus 0.1 s; it drives the growth factor
    /// xx.
    /// </summary>
    public int fireNum = 0;     //射击次数
    private float tempTime;
    /// <summary>
    /// Growth factor recomputed on each shot from k2 and fireNum.
    /// </summary>
    public float xx=0;
    /// <summary>
    /// Base shrink speed for the crosshair, a per-type constant plus SightMax.
    /// </summary>
    public float yy = 0;

    /// <summary>
    /// Fire-button shrink factor; the button regrows at k - 1.
    /// </summary>
    public float k = 1;


    /// <summary>
    /// Crosshair clamp range, reset to 50 and 100 on each weapon change and then widened or
    /// narrowed per type.
    /// </summary>
    [SerializeField]
    private float max_CrosshairScale2 = 100;
    [SerializeField]
    private float min_CrosshairScale2 = 40;

    public float k2 = 1;


    private float backK2 = 1;

    void Start()
    {

    }
   
    //改变当前武器
    public void ChangeCurrentWeaponData(WeaponBaseData data)
    {
        // data and Tran_CrosshairScaleEffect are both dereferenced without checks, so neither may
        // be null.
        currentWeaponBaseData = data;
        currentWeaponCD = currentWeaponBaseData.CDTimer;

        // The fire button starts at its 190 maximum, so the first UpdateOption shrinks it from
        // full size.
        if (Tran_CrosshairScaleEffect.name.Equals("Button_Fire"))
        {
            Recoil = data.Recoil;

            max_CrosshairScale = 190;
            currentCrosshairScale = max_CrosshairScale;
            min_CrosshairScale = 150;

            // Types not listed keep the previous scaleUpTimerRate and k.
            switch (data.Type)
            {
                case WeaponTypeEnum.MachineGun:
                    scaleUpTimerRate = 0.1f;
                    k = 5;
                    break;

                case WeaponTypeEnum.SniperRifle:
                    scaleUpTimerRate = 0.1f;
                    k = 5;
                    break;

                case WeaponTypeEnum.ShotGun:
                    scaleUpTimerRate = 0.1f;
                    k = 8;
                    break;

                case WeaponTypeEnum.Rifle:
                    scaleUpTimerRate = 0.1f;
                    k = 15;
                    break;
            }
        }
        else
        {
            Recoil = data.Recoil;
            Sight = data.Sight_correction;
            SightMax = data.Sight_maxvalue;
            SightBackSpeed = data.Sight_back_speed;

            max_CrosshairScale2 = 100;
            min_CrosshairScale2 = 50;
            currentCrosshairScale = min_CrosshairScale2;
            // Example: a MachineGun with SightMax 10 and Sight 2 gets a 50..130 range, yy 90 and
            // k2 42; unlisted types keep the previous yy and k2.
            switch (data.Type)
            {
                case WeaponTypeEnum.MachineGun:
                    scaleUpTimerRate = 0.1f;
                    max_CrosshairScale2 = 130;
                    yy = 80 + SightMax;
                    k2 = 40 + Sight;
                    break;

                case WeaponTypeEnum.SniperRifle:
                    scaleUpTimerRate = 0.1f;
                    max_CrosshairScale2 = 150;
                    yy = 50 + SightMax;
                    k2 = 5 + Sight;
                    break;

                case WeaponTypeEnum.ShotGun:
                    scaleUpTimerRate = 0.1f;
                    max_CrosshairScale2 = 90;
                    yy = 100 + SightMax;
                    k2 = 8 + Sight;
                    break;

                case WeaponTypeEnum.Rifle:
                    scaleUpTimerRate = 0.1f;
                    max_CrosshairScale2 = 110;
                    yy = 70 + SightMax;
                    k2 = 8 + Sight;
                    break;
            }
            currentCrosshairScale = min_CrosshairScale2;
        }



        if (ChangeDataWithWeapon)
        {
            switch (data.Type)
            {
                case WeaponTypeEnum.MachineGun:
                    scaleUpValue = 10;
                    scaleDownValue = 2;
                    break;


                case WeaponTypeEnum.Rifle:
                    scaleUpValue = 8;
                    scaleDownValue = 2;
                    break;

                case WeaponTypeEnum.ShotGun:
                    scaleUpValue = 20;
                    scaleDownValue = 10;
                    break;


            }
        }

    }

    //改变角色状态
    public void ChangeCurrentPlayerStatus(PlayerStatus status)
    {
        currentPlayerStatus = status;
    }

    //设置外部方框 准星放大
    public void SetCrosshairScaleUp()
    {
        // Restarting the timer puts UpdateOption back into its shrink phase for scaleUpTimerRate
        // seconds and restores full recovery speed.
        effectPastTimer = 0;
        changeRate = 1;
    }

    public void SetCrosshairCenterScaleUp()
    {
        // Shots before the first weapon change are ignored: they neither count nor grow the
        // crosshair.
        if (currentWeaponBaseData != null)
        {
            effectPastTimer = 0;
            changeRate = 1;
            fireNum++;

            // Example with k2 42: the third MachineGun shot gives xx = 42 + 42*0.3*3 = 79.8; a
            // Rifle grows with the square, so with k2 10 its third shot gives 10 + 10*0.15*9 =
            // 23.5.
            switch (currentWeaponBaseData.Type)
            {
                case WeaponTypeEnum.MachineGun:
                    xx = k2 + k2 * 0.3f * fireNum;
                    break;

                case WeaponTypeEnum.SniperRifle:
                    xx = k2 + k2 * 0.3f * fireNum;
                    break;

                case WeaponTypeEnum.ShotGun:
                    xx = k2 + k2 * 0.3f * fireNum;
                    break;

                case WeaponTypeEnum.Rifle:
                    xx = k2 + k2 * 0.15f * Mathf.Pow(fireNum, 2);
                    break;


            }
        }
    }
    //更新准星伸缩效果
    public void UpdateCrosshairScaleEffect()
    {
        if (currentWeaponBaseData != null)
        {
            tempTime += Time.deltaTime;
            effectPastTimer += Time.deltaTime;

            if (IsChangeUp)
            {
                // The crosshair grows until 0.01 s before the cooldown ends, then shrinks at
                // changeRate*Recoil*(yy+SightBackSpeed) per second; Recoil 1, changeRate 1, yy 90
                // and SightBackSpeed 10 shrink it by 100 per second.
                if (effectPastTimer < currentWeaponCD - 0.01f)
                {
                    currentCrosshairScale += Recoil * Time.deltaTime * xx;
                }
                else
                {
                    currentCrosshairScale -= changeRate * Recoil * Time.deltaTime * (yy + SightBackSpeed);
                }
            }

            // A gap longer than the cooldown plus 0.1 s without a shot restarts the shot count, so
            // only continuous fire keeps raising xx.
            if (effectPastTimer > currentWeaponCD + 0.1f)
            {
                fireNum = 0;
            }
            // Clamped every frame, so growth stops at max_CrosshairScale2 and shrinking stops at
            // min_CrosshairScale2.
            currentCrosshairScale = Mathf.Clamp(currentCrosshairScale, min_CrosshairScale2, max_CrosshairScale2);
            if (Tran_CrosshairScaleEffect)
            {
                Tran_CrosshairScaleEffect.sizeDelta = Vector2.one * currentCrosshairScale;
            }

            

        }
    }

    //更新射击旁的效果
    public void UpdateOption()
    {
        if (currentWeaponBaseData != null)
        {
            effectPastTimer += Time.deltaTime;
            // For scaleUpTimerRate seconds after a shot the button shrinks at Recoil*k per second,
            // then regrows at Recoil*(k-1); a Rifle with k 15 and Recoil 2 shrinks by 30 and then
            // regrows by 28 per second, inside 150..190.
            if (effectPastTimer < scaleUpTimerRate)
            {
                currentCrosshairScale -= Recoil * Time.deltaTime * k;
            }
            else
            {
                currentCrosshairScale += Recoil * Time.deltaTime * (k - 1);
            }

            currentCrosshairScale = Mathf.Clamp(currentCrosshairScale, min_CrosshairScale, max_CrosshairScale);
            if (Tran_CrosshairScaleEffect)
            {
                Tran_CrosshairScaleEffect.sizeDelta = Vector2.one * currentCrosshairScale;
            }
        }
    }

    //重置准星缩放状态
    public void ResumeCrosshairScaleEffect()
    {
        // Both branches jump the timer to scaleUpTimerRate, which ends the fire-button shrink
        // phase at once.
        if (Tran_CrosshairScaleEffect != null && Tran_CrosshairScaleEffect.name.Equals("Button_Fire"))
        {
            effectPastTimer = scaleUpTimerRate;
        }
        else
        {
            effectPastTimer = scaleUpTimerRate;
        }


        // The timer moves even without a weapon, but changeRate is set only when one exists;
        // ShotGun keeps full shrink speed while the others recover at a quarter or a fifth, until
        // the next shot sets it back to 1.
        if (currentWeaponBaseData == null) return;

        switch (currentWeaponBaseData.Type)
        {
            case WeaponTypeEnum.MachineGun:
                changeRate = 0.25f;
                break;

            case WeaponTypeEnum.SniperRifle:
                changeRate = 0.25f;
                break;

            case WeaponTypeEnum.ShotGun:
                changeRate = 1f;
                break;

            case WeaponTypeEnum.Rifle:
                changeRate = 0.2f;
                break;
        }
    }



}
