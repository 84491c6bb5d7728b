/*
 * Keeps the mecha HUD in step with its weapons. InitUIForMecha stores the instance and calls
 * InitUIinfo. InitUIinfo reads magazine sizes and reload times from MechaPageModel's weapon and
 * cannon data, then caches the counters, fill images, crosshair effects and camera offset effect.
 * Callers report each shot with the remaining count and feed the elapsed reload or skill time to
 * the Reload methods each frame. They also report aim-target changes, which recolor the crosshair
 * and show or hide info for the aimed player or AI.
 */
using UnityEngine;
using UnityEngine.UI;

using MelvaLio.InGame.Data;
using MelvaLio.InGame;

public class UIForMecha : MonoBehaviour
{

    private static UIForMecha instance;

    public static UIForMecha Instance
    {
        get
        {
            return instance;
        }
    }


    //瞄准镜
    private Image Image_MechaAim;

    //当前库存数量
    private int currentBulletNumber;
    /// <summary>
    /// Both counts are set to their maximum when ReloadBullet or ReloadCannon completes.
    /// </summary>
    private int currentCannonNumber;

    //最大数量
    private int MaxBulletNumber = 100;
    /// <summary>
    /// Defaults that stay in place until InitUIinfo replaces them with the weapon and cannon data.
    /// </summary>
    private int MaxCannonNumber = 5;

    //换子弹CD
    private float BulletLoadingTimer = 2.0f;
    private float CannonLoadingTimer = 2.0f;
    /// <summary>
    /// The skill timer is not read from weapon data, so ReloadSkill measures against 10 seconds
    /// unless this field is changed.
    /// </summary>
    private float SkillLoadingTimer = 10.0f;

    //射击按钮
    private RectTransform Image_Fire;
    /// <summary>
    /// The fire button's size is recorded here when InitUIinfo runs.
    /// </summary>
    private float Image_Fire_x;
    private float Image_Fire_y;

    //换子弹cd：加载换弹进度图片
    private Image Mech_LoadingCD;
    private Image Image_LoadingMecha;
    //换子弹cd：加载换弹秒数
    private Text Text_LoadingMecha;

    //炮弹CD：加载炮弹进度的图片
    private Image Mecha_CannonCD;

    //子弹库存量
    //加农炮弹库存量
    private Text Text_JiGuanQiangNowNum;
    private Text Text_HuoPaoNowNum;
    //子弹剩余数量（百分比/总数量）
    private Text Text_MechaBullet_Number;

    //准心颜色
    private Image Image_MechaAimColor;
    private Animation Anim_MechaAim;

    private AimObjectType currentAimObjectType;
    private Transform currentAimTag;
    private MainGameMode currentGameMode;

    private UICrossHairScaleEffectInfo fireOptionScaleEffect;
    private UICrossHairScaleEffectInfo crossHairScaleEffect;
    private CameraOffsetEffect cameraOffsetEffect;

    //技能CD
    private Image Mecha_SkillCD;

    //初始化最初的UI属性
    public void InitUIinfo()
    {
        //获取当前机甲的武器数据
        if (MechaPageModel.Instance == null || MechaPageModel.Instance.weaponData == null)
            return;
        else
        {
            // Reached only when the model and its weapon data exist; otherwise InitUIinfo has
            // already returned before caching any UI reference, leaving the default sizes and
            // timers.
            MaxBulletNumber = MechaPageModel.Instance.weaponData.BulletNumber;
            MaxCannonNumber = MechaPageModel.Instance.cannonData.BulletNumber;


            BulletLoadingTimer = MechaPageModel.Instance.weaponData.LoadingTimer;
            CannonLoadingTimer = MechaPageModel.Instance.cannonData.LoadingTimer;
        }
        //get
        if (GameObject.Find("Page_InGame"))
        {
            Image_Fire = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Fire").GetComponent<RectTransform>();
            Image_Fire_x = Image_Fire.sizeDelta.x;
            Image_Fire_y = Image_Fire.sizeDelta.y;
        }

        if (GameObject.Find("Page_InGame")) Mech_LoadingCD = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Loading/Mecha_LoadingCD").GetComponent<Image>();


        if (GameObject.Find("CrossHair"))
        {
            Image_LoadingMecha = GameObject.Find("CrossHair").transform.FindChild("Obj_Shooting_Mecha/Obj_OutFire/Image_LoadingMecha").GetComponent<Image>();
            // The reload ring starts empty and the countdown text starts hidden until ReloadBullet
            // runs.
            Image_LoadingMecha.fillAmount=0;
        }

        if (GameObject.Find("CrossHair"))
        {
            Text_LoadingMecha = GameObject.Find("CrossHair").transform.FindChild("Obj_Shooting_Mecha/Obj_OutFire/Text_LoadingMecha").GetComponent<Text>();
            Text_LoadingMecha.gameObject.SetActive(false);
        }

        if (GameObject.Find("Page_InGame")) Mecha_CannonCD = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Cannon/Mecha_CannonCD").GetComponent<Image>();


        if (GameObject.Find("Page_InGame"))
        {
            Text_JiGuanQiangNowNum = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/MechaWeaponInfo/Image_Weapon_BG/Text_JiGuanQiangNowNum").GetComponent<Text>();
            // The counters start full; with the default sizes they show 100 and 100/100.
            Text_JiGuanQiangNowNum.text = MaxBulletNumber.ToString();
        }

        if (GameObject.Find("Page_InGame"))
        {
            Text_HuoPaoNowNum = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/MechaWeaponInfo/Image_Weapon_BG2/Text_HuoPaoNowNum").GetComponent<Text>();
            Text_HuoPaoNowNum.text = MaxCannonNumber.ToString();
        }

        if (GameObject.Find("Page_InGame"))
        {
            Text_MechaBullet_Number = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Loading/Button_Loading/Text_MechaBullet_Number").GetComponent<Text>();
            Text_MechaBullet_Number.text = string.Format("{0}/{1}", MaxBulletNumber, MaxBulletNumber);
        }

        if (GameObject.Find("CrossHair")) Image_MechaAimColor = GameObject.Find("CrossHair").transform.FindChild("Obj_Shooting_Mecha/Obj_OutFire/Image_MechaAim").GetComponent<Image>();
        if (GameObject.Find("CrossHair")) Anim_MechaAim = GameObject.Find("CrossHair").transform.FindChild("Obj_Shooting_Mecha/Obj_OutFire/Image_MechaAim").GetComponent<Animation>();


        if (GameObject.Find("Page_InGame")) Mecha_SkillCD = GameObject.Find("Page_InGame").transform.FindChild("Option_Mecha/Button_Skill/Mecha_SkillCD").GetComponent<Image>();


        if (GameObject.Find("UIMechaCrossHairInfo"))
        {
            fireOptionScaleEffect = GameObject.Find("UIMechaCrossHairInfo").transform.FindChild("UIFireEffect").GetComponent<UICrossHairScaleEffectInfo>();
            // Both crosshair effects receive the gun's data, not the cannon's.
            fireOptionScaleEffect.ChangeCurrentWeaponData(MechaPageModel.Instance.weaponData);
        }

        if (GameObject.Find("UIMechaCrossHairInfo"))
        {
            crossHairScaleEffect = GameObject.Find("UIMechaCrossHairInfo").GetComponent<UICrossHairScaleEffectInfo>();
            crossHairScaleEffect.ChangeCurrentWeaponData(MechaPageModel.Instance.weaponData);
        }

        if (GameObject.Find("CameraFollowControl"))
        {
            cameraOffsetEffect = GameObject.Find("CameraFollowControl").GetComponent<CameraOffsetEffect>();
        }

    }

    //刷新库存
    public void UpdataBulletNumber(int num)
    {
        // Called for each gun shot with the rounds left: 73 of 100 shows 73 and 73/100. It then
        // plays the aim animation, both crosshair scale-ups and a camera offset built from the gun
        // data.
        Anim_MechaAim.Play();
        Text_JiGuanQiangNowNum.text = num.ToString();
        Text_MechaBullet_Number.text = string.Format("{0}/{1}", num, MaxBulletNumber);

        crossHairScaleEffect.SetCrosshairCenterScaleUp();
        fireOptionScaleEffect.SetCrosshairScaleUp();

        cameraOffsetEffect.SetWeapon(MechaPageModel.Instance.weaponData);
        cameraOffsetEffect.SetEffectBegin();
    }

    public void UpdataCannonNumber(int num)
    {
        Text_HuoPaoNowNum.text = num.ToString();
        // A cannon shot only updates its counter and the camera offset, using the cannon data,
        // with no crosshair effect.
        cameraOffsetEffect.SetWeapon(MechaPageModel.Instance.cannonData);
        cameraOffsetEffect.SetEffectBegin();
    }

    //刷新子弹时候的CD
    public void ReloadBullet(float cdTime)
    {
        // cdTime is the elapsed reload time: with a 2-second timer and 0.5 s elapsed, both rings
        // fill to 0.75 and the text shows 1.50. The ammo counter shows the same countdown while
        // reloading.
        Mech_LoadingCD.fillAmount = (1 - (cdTime / BulletLoadingTimer));
        Image_LoadingMecha.fillAmount = Mech_LoadingCD.fillAmount;
        Anim_MechaAim.gameObject.SetActive(false);
        Text_LoadingMecha.gameObject.SetActive(true);
        Text_LoadingMecha.text = (BulletLoadingTimer - cdTime).ToString("f2");
        Text_JiGuanQiangNowNum.text = Text_LoadingMecha.text;
        // The first call at or past the timer restores the full magazine on every counter and
        // brings the aim graphic back; earlier calls keep it hidden.
        if (cdTime >= BulletLoadingTimer)
        {
            Mech_LoadingCD.fillAmount = 0.0f;
            Image_LoadingMecha.fillAmount = Mech_LoadingCD.fillAmount;
            Text_JiGuanQiangNowNum.text = MaxBulletNumber.ToString();
            Text_MechaBullet_Number.text = string.Format("{0}/{1}", MaxBulletNumber, MaxBulletNumber);
            currentBulletNumber = MaxBulletNumber;
            Text_LoadingMecha.gameObject.SetActive(false);
            Anim_MechaAim.gameObject.SetActive(true);
        }
    }
    //刷新炮弹CD
    public void ReloadCannon(float cdTime)
    {
        // Works like the gun reload: 1.2 s of a 2-second timer gives a fill of 0.4 and 0.80 on the
        // counter, then the full count once cdTime reaches the timer.
        Mecha_CannonCD.fillAmount = 1 - (cdTime / CannonLoadingTimer);
        Text_HuoPaoNowNum.text = (CannonLoadingTimer - cdTime).ToString("f2"); 

        if (cdTime >= CannonLoadingTimer)
        {
            Mecha_CannonCD.fillAmount = 0.0f;
            Text_HuoPaoNowNum.text = MaxCannonNumber.ToString();
            currentCannonNumber = MaxCannonNumber;
        }
    }
    //刷新技能CD
    public void ReloadSkill(float cdTime)
    {
        // 4 s elapsed of 10 gives a fill of 0.6; the skill has no countdown text.
        Mecha_SkillCD.fillAmount = 1 - (cdTime / SkillLoadingTimer);

        if (cdTime >= SkillLoadingTimer)
        {
            Mecha_SkillCD.fillAmount = 0.0f;
        }
    }

    public void OnCurrentAimObjectTypeChange(AimObjectType type)
    {
        currentAimObjectType = type;

        // Among these cases, only NONE gives white; FUZZY, BODY and HEAD all use the same red.
        switch (type)
        {
            case AimObjectType.NONE:
                ChangeAimColor(new Color(1, 1, 1, 1));
                break;
            case AimObjectType.FUZZY:
            case AimObjectType.BODY:
                ChangeAimColor(new Color(1, 0.1f, 0, 1));
                break;
            case AimObjectType.HEAD:
                ChangeAimColor(new Color(1, 0.1f, 0, 1));
                break;
        }


        // With an aim tag present, info for the aimed object is shown according to game mode; with
        // none, that mode's info is hidden.
        if (currentAimTag != null)
        {
            if (currentGameMode == MainGameMode.PVP)
            {
                int id = 0;
                string rootName = currentAimTag.root.name;
                string[] splitResultArr = rootName.Split('_');

                // PVP root names must split on '_' into exactly two parts, and the first part must
                // be a number once ID is removed: a root named ID12_x gives 12. Any other shape,
                // or a part that is not a number, shows nothing.
                if (splitResultArr.Length == 2)
                {
                    string idStr = splitResultArr[0].Replace("ID", string.Empty);

                    if (int.TryParse(idStr, out id))
                    {
                        GamePlayerManager.Instance.SetRoleMessageShowByID(id);
                    }
                }


            }
            else
            {
                int id = 0;
                // Outside PVP, the whole root name must parse as an integer, such as 7; otherwise
                // no AI info is shown.
                if (int.TryParse(currentAimTag.root.name, out id))
                {
                    AIFactory.Instance.SetAIMessageShowByIC(id);
                }
            }

        }
        else
        {
            if (currentGameMode == MainGameMode.PVP)
            {
                GamePlayerManager.Instance.SetRoleMessageDeactive();
            }
            else
            {
                AIFactory.Instance.SetAIMessageShowDeactive();
            }

        }

    }

    //改变准心颜色
    private void ChangeAimColor(Color col)
    {
        Image_MechaAimColor.color = col;
    }



    public void InitUIForMecha()
    {
        // The instance is set before InitUIinfo, so Instance is available even when InitUIinfo
        // returns early.
        instance = this;

        InitUIinfo();
    }

    void Update()
    {
    }
}
