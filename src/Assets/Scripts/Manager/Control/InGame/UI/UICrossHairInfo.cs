/*
 * Drives the in-game crosshair UI from the main player's attack and status events. Update advances
 * the weapon loading countdown while the game is not paused, ticks both UICrossHairScaleEffectInfo
 * components every frame, and keeps polling until the main player exists, then subscribes the
 * handlers to its RoleAttackControl and RoleStatusManager once. The handlers swap between the
 * loading and shooting panels, recolour the aim images for the aimed target type, forward weapon
 * and status changes to both scale effects, and pick which crosshair pieces are visible for each
 * player status. ShootHitLayer is public static and only read here, when a shot decides whether to
 * play the inner hit effect.
 */
using UnityEngine;
using UnityEngine.Audio;
using MelvaLio.InGame.Data;
using MelvaLio.Commom;
using MelvaLio.Model;
using UnityEngine.UI;

/// <summary>
/// 游戏中UI准星类 
/// </summary>
public class UICrossHairInfo : MonoBehaviour
{
    /// <summary>
    /// Static so any code can record the last hit layer without a reference to this component;
    /// CheckShootHitObj treats only 8 or 9 as a hit.
    /// </summary>
    public static int ShootHitLayer = 0;
    //外围的CorssHair
    public GameObject Obj_CrossHair;

    //加载时显示
    public GameObject Obj_Loading;
    //加载倒计时
    public Text Tex_LoadingTimer;
    public Image Image_LoadingTimer;
    /// <summary>
    /// Duration from the last show=true loading notification and the divisor for the fill amount;
    /// with a zero duration the division in UpdateLoadingTimer yields NaN or infinity.
    /// </summary>
    private float loadingTotalTimer = 0;
    private float loadingPastTimer = 0;
    /// <summary>
    /// True between a show=true and a show=false loading notification; it gates the countdown in
    /// Update and turns repeated notifications of the same kind into no-ops.
    /// </summary>
    private bool isLoadingShow = false;

    //射击状态显示UI
    public GameObject Obj_Shooting;
    //内部小正方形
    public GameObject Obj_OnFire;
    //外部大正方形
    public GameObject Obj_OutFire;
    //开镜状态外部大正方形
    public GameObject Obj_OnFire_OutZoom;
    //关镜状态外部大正方形
    public GameObject Obj_OnFire_InZoom;
    //颜色调整瞄准框
    public Image[] Image_AimColor;
    //射击后外部显示效果
    public Animation Ani_ShootOnce;
    //射击后内部显示效果
    public Animation Ani_ShootOnce_Effect;

    //开镜射击状态显示UI
    public GameObject Obj_GunWithZoom;

    //准星外层放大部分
    private UICrossHairScaleEffectInfo crossHairScaleEffect;
    //射击按钮旁的缩放效果
    private UICrossHairScaleEffectInfo fireOptionScaleEffect;
    //当前使用的武器
    private WeaponBaseData currentWeaponBaseData;
    //当前瞄准的目标类型
    private AimObjectType currrentAimObjectType;
    //设置行为触发机制
    private bool AddActionOnce = true;

    /// <summary>
    /// GetComponent is called directly on the FindChild result, so a child named UIFireEffect must
    /// exist under this object.
    /// </summary>
    void Awake()
    {
        crossHairScaleEffect = transform.GetComponent<UICrossHairScaleEffectInfo>();
        fireOptionScaleEffect = transform.FindChild("UIFireEffect").GetComponent<UICrossHairScaleEffectInfo>();
    }

    void Update()
    {
        // The countdown only runs while loading is shown and the game is not paused, so paused
        // time does not count toward the loading duration.
        if (isLoadingShow)
        {
            if (InGameDataSingleton.Instance.IsGamePause == false)
            {
                loadingPastTimer += Time.deltaTime;
                // Example: total 2 s and 0.5 s elapsed passes 1.5, which shows "1.5" and a fill of
                // 0.25; nothing clamps it, so the text goes negative if the hide notification
                // arrives late.
                UpdateLoadingTimer(loadingTotalTimer - loadingPastTimer);
            }
        }

        //更新准星UI缩放效果
        UpdateCrosshairScaleEffect();

        //添加行为触发机制
        if (AddActionOnce)
        {
            // Polled every frame because the player may appear after this UI; clearing the flag
            // stops repeated subscription, which would make each handler run several times per
            // event.
            GameObject player = GamePlayerManager.Instance.MainPlayer;
            if (player != null)
            {
                RoleAttackControl attackcontrol = player.GetComponent<RoleAttackControl>();
                attackcontrol.OnWeaponLoadingTimerChangeAction += OnWeaponLoadingTimerChange;
                attackcontrol.OnCurrentAimObjectTypeChangeAction += OnCurrentAimObjectTypeChange;
                attackcontrol.OnShootingOnceAction += OnShootingOnce;
                attackcontrol.OnCurrentWeaponChangeAction += OnCurrentWeaponChange;
                RoleStatusManager statusmanager = player.GetComponent<RoleStatusManager>();
                statusmanager.OnPlayerStatusChangeAction += OnPlayerStatusChange;
                AddActionOnce = false;
            }
        }
    }

    //武器加载处理
    private void OnWeaponLoadingTimerChange(bool show, float time)
    {
        // Only a change of state acts: a second show=true while loading keeps the first duration
        // and elapsed time instead of restarting the countdown.
        if (show)
        {
            //将加载状态改为正加载计时
            if (isLoadingShow == false)
            {
                loadingTotalTimer = time;
                loadingPastTimer = 0;
                Obj_Loading.SetActive(true);
                Obj_Shooting.SetActive(false);
                isLoadingShow = true;
            }
        }
        else
        {
            //将加载状态改为实际射击状态
            if (isLoadingShow == true)
            {
                // The timer fields are not reset on hide; the next show=true resets them.
                Obj_Loading.SetActive(false);
                Obj_Shooting.SetActive(true);
                isLoadingShow = false;
            }
        }
    }

    //更新武器加载倒计时计时器
    private void UpdateLoadingTimer(float time)
    {
        if (Tex_LoadingTimer)
        {
            // One decimal place, so 1.46 remaining seconds shows "1.5".
            Tex_LoadingTimer.text = string.Format("{0:0.0}", time);
        }
        if (Image_LoadingTimer)
        {
            // The fill rises from 0 to 1 as the remaining time falls to zero.
            Image_LoadingTimer.fillAmount = 1 - (time / loadingTotalTimer);
        }
    }

    //当前瞄准目标类型
    private void OnCurrentAimObjectTypeChange(AimObjectType type)
    {
        currrentAimObjectType = type;
        // NONE restores white; FUZZY, BODY and HEAD all share the same red-orange; any other value
        // leaves the colour unchanged.
        switch (type)
        {
            case AimObjectType.NONE:
                ChangeAimColor(new Color(1f, 1f, 1f, 1f));
                break;
            case AimObjectType.FUZZY:
                ChangeAimColor(new Color(1f, 0.1f, 0f, 1f));
                break;
            case AimObjectType.BODY:
                ChangeAimColor(new Color(1f, 0.1f, 0f, 1f));
                break;
            case AimObjectType.HEAD:
                ChangeAimColor(new Color(1f, 0.1f, 0f, 1f));
                break;
            default:
                break;
        }

        //射击状态，判断优化问题
        if (Teach.Instance)
        {
            // IsAimAI mirrors whether the new type is NONE, and is only set while a Teach instance
            // exists.
            if(type == AimObjectType.NONE)
            {
                Teach.Instance.IsAimAI = true;
            }
            else
            {
                Teach.Instance.IsAimAI = false;
            }
        }
    }

    //改变瞄准体的颜色
    private void ChangeAimColor(Color col)
    {
        // Every entry must be assigned; an empty array changes nothing.
        for (int i = 0; i < Image_AimColor.Length; i++)
        {
            Image_AimColor[i].color = col;
        }
    }

    //有效射击目标
    private bool CheckShootHitObj()
    {
        if (ShootHitLayer == 8 || ShootHitLayer == 9 )
        {
            return true;
        }
        return false;
    }

    //射击一次效果
    private void OnShootingOnce()
    {
        // The inner hit animation needs both the Animation and a hit layer, but both scale-ups run
        // on every shot: the crosshair uses the centre variant, which also counts shots, while the
        // fire button only restarts its timer.
        if (Ani_ShootOnce_Effect && CheckShootHitObj())
        {
            Ani_ShootOnce_Effect.Play();
        }
        if (crossHairScaleEffect != null)
        {
            crossHairScaleEffect.SetCrosshairCenterScaleUp();
        }
        if (fireOptionScaleEffect != null)
        {
            fireOptionScaleEffect.SetCrosshairScaleUp();
        }
    }

    //更换武器处理
    private void OnCurrentWeaponChange(WeaponBaseData data1, WeaponBaseData data2)
    {
        // The new weapon is data1, and it must be non-null because IsZoomAim is read without a
        // check below.
        currentWeaponBaseData = data1;
        if (crossHairScaleEffect != null)
        {
            crossHairScaleEffect.ChangeCurrentWeaponData(currentWeaponBaseData);
        }
        if (fireOptionScaleEffect != null)
        {
            fireOptionScaleEffect.ChangeCurrentWeaponData(currentWeaponBaseData);
        }

        // Exactly one of the two outer frames is shown: the in-zoom frame for zoom-aim weapons,
        // the out-zoom frame otherwise.
        if (Obj_OnFire_OutZoom)
        {
            Obj_OnFire_OutZoom.SetActive(!data1.IsZoomAim);
        }
        if (Obj_OnFire_InZoom)
        {
            Obj_OnFire_InZoom.SetActive(data1.IsZoomAim);
        }
    }

    //改变角色状态处理
    private void OnPlayerStatusChange(PlayerStatus status)
    {
        if (crossHairScaleEffect != null)
        {
            crossHairScaleEffect.ChangeCurrentPlayerStatus(status);
        }
        if (fireOptionScaleEffect != null)
        {
            fireOptionScaleEffect.ChangeCurrentPlayerStatus(status);
        }
        // Statuses fall into groups: waiting, loading and rolling show the outer frame; the attack
        // statuses show the inner one; weapon change, props and death hide the whole crosshair;
        // DEACTIVE leaves the loading panel; any other status changes no visibility.
        switch (status)
        {
            //设置三角的显示
            case PlayerStatus.ENTRANCE:
            case PlayerStatus.HIDDEN:
            case PlayerStatus.LOADING:
            case PlayerStatus.READYLOADING:
            case PlayerStatus.MODE2_ATTACKTOHIDDEN:
            case PlayerStatus.ROLLING_LEFT:
            case PlayerStatus.ROLLING_RIGHT:
                if (Obj_OutFire)
                {
                    Obj_OutFire.SetActive(true);
                }
                if (Obj_OnFire)
                {
                    Obj_OnFire.SetActive(false);
                }
                if (Obj_CrossHair)
                {
                    Obj_CrossHair.SetActive(true);
                }
                // Only the crosshair effect is reset here; the fire-button effect keeps running.
                ResumeCrosshairScaleEffect();
                break;
            //设置菱形（靶心）的显示
            case PlayerStatus.MODE1_READYTOATTACK:
            case PlayerStatus.MODE1_ATTACK:
                if (Obj_OutFire)
                {
                    Obj_OutFire.SetActive(false);
                }
                if (Obj_OnFire)
                {
                    Obj_OnFire.SetActive(true);
                }
                if (Obj_CrossHair)
                {
                    Obj_CrossHair.SetActive(true);
                }

                break;
            case PlayerStatus.MODE2_ATTACK:
                if (Obj_OutFire)
                {
                    Obj_OutFire.SetActive(false);
                }
                if (Obj_OnFire)
                {
                    Obj_OnFire.SetActive(true);
                }
                if (Obj_CrossHair)
                {
                    Obj_CrossHair.SetActive(true);
                }
                break;
            // Unlike MODE2_ATTACK, the ready state also resets the crosshair scale.
            case PlayerStatus.MODE2_READYTOATTACK:
                if (Obj_OutFire)
                {
                    Obj_OutFire.SetActive(false);
                }
                if (Obj_OnFire)
                {
                    Obj_OnFire.SetActive(true);
                }
                if (Obj_CrossHair)
                {
                    Obj_CrossHair.SetActive(true);
                }

                ResumeCrosshairScaleEffect();
                break;
            case PlayerStatus.MODE2_HIDDENTOREADYTOATTACK:
                if (Obj_OutFire)
                {
                    Obj_OutFire.SetActive(false);
                }
                if (Obj_OnFire)
                {
                    Obj_OnFire.SetActive(true);
                }
                if (Obj_CrossHair)
                {
                    Obj_CrossHair.SetActive(true);
                }
                ResumeCrosshairScaleEffect();
                break;
            case PlayerStatus.CHANGEWEAPON:
            case PlayerStatus.READYTOUSEPROP:
            case PlayerStatus.USEPROP:
            case PlayerStatus.DEATH:

                // The scale is reset before the crosshair is hidden, so it reappears from the
                // reset state.
                ResumeCrosshairScaleEffect();
                if (Obj_CrossHair)
                {
                    Obj_CrossHair.SetActive(false);
                }

                break;

            case PlayerStatus.DEACTIVE:
                // Reuses the end-of-loading path to return to the shooting panel; the zero
                // duration is ignored on that path.
                OnWeaponLoadingTimerChange(false, 0);
                break;
        }
    }

    //更新准星伸缩效果
    private void UpdateCrosshairScaleEffect()
    {
        if (crossHairScaleEffect != null)
        {
            crossHairScaleEffect.UpdateCrosshairScaleEffect();
        }
        if (fireOptionScaleEffect != null)
        {
            fireOptionScaleEffect.UpdateOption();
        }
    }

    //重置准星缩放状态
    private void ResumeCrosshairScaleEffect()
    {
        if (crossHairScaleEffect != null)
        {
            crossHairScaleEffect.ResumeCrosshairScaleEffect();
        }
    }
}
