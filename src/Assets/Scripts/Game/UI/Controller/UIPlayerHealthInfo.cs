/*
 * Player health HUD panel. Start picks which help panel shows for the game mode and fills the buff
 * text. InitData subscribes to the player's RoleHealthControl health event. Each event updates the
 * slider and "now/max" text, drives a trailing temp slider that marks recent loss, and plays hurt
 * or low-health animation. It also loops a warning sound at low health and spawns a hurt marker
 * rotated toward the damage source. The handler shares SliderDifference and FunIsRun with
 * DiffHPAnimation, which it schedules half a second after damage.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class UIPlayerHealthInfo : UIBasicInfo
{
    public GameObject PlayerHealthHelpInPVE;
    public GameObject PlayerHealthHelpInPVP;
    public Text Text_PlayerBuff;

    //角色血量信息
    public Slider Slider_HealthRate;
    public Text Text_HealthBloodValue;
    public Animation Ani_PlayerHurt;
    //生成受伤的图片
    public GameObject HertImageParent;
    public RectTransform HertImageItem;
    AudioSource source;

    public Slider Slider_HealthRate_Temp;
    public Animator Ani_RedHp;
    public Image HPImage;

    void Start()
    {
        // TEACHER mode only clears the buff text and leaves both help panels as placed in the
        // scene; unlisted modes change nothing.
        MainGameMode gamemode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        switch (gamemode)
        {
            case MainGameMode.PVP:
            case MainGameMode.GVE:
                {
                    if (PlayerHealthHelpInPVE)
                    {
                        PlayerHealthHelpInPVE.SetActive(false);
                    }
                    if (PlayerHealthHelpInPVP)
                    {
                        PlayerHealthHelpInPVP.SetActive(true);
                    }
                }
                break;
            case MainGameMode.PVC:
            case MainGameMode.PVE:
                {
                    if (PlayerHealthHelpInPVE)
                    {
                        PlayerHealthHelpInPVE.SetActive(true);
                    }
                    if (PlayerHealthHelpInPVP)
                    {
                        PlayerHealthHelpInPVP.SetActive(false);
                    }

                    if (Text_PlayerBuff)
                    {
                        Text_PlayerBuff.text = Singleton<PlayerData>.Instance.GetCarryBufferPropDescription();
                    }
                }
                break;
            case MainGameMode.TEACHER:
                {
                    if (Text_PlayerBuff)
                    {
                        Text_PlayerBuff.text = string.Empty;
                    }
                }
                break;
            default:break;
        }
    }

    /// <summary>
    /// Expects the player to carry RoleHealthControl; each call adds another subscription to its
    /// health event.
    /// </summary>
    public override void InitData(GameObject player)
    {
        RoleHealthControl rolehealth = player.GetComponent<RoleHealthControl>();
        rolehealth.OnPlayerHealthChangeAction += OnPlayerHealthChange;
    }

    void OnPlayerHealthChange(float nowblood, float maxblood, Vector3 damagefrompos)
    {
        if (Slider_HealthRate_Temp)
        {
            // The trail starts from the main slider's value before this update, plus any leftover
            // difference; for example, main 0.8 with 0.1 left over gives 0.9.
            Slider_HealthRate_Temp.value = Slider_HealthRate.value;

            if (SliderDifference > 0.0f)
            {
                Slider_HealthRate_Temp.value += SliderDifference;

            }
        }
        float rate = nowblood / maxblood;
        // Continuing the example, a new rate of 0.6 gives a difference of 0.3; healing above the
        // trail makes it negative, so no trail animation is scheduled.
        SliderDifference = Slider_HealthRate_Temp ? Slider_HealthRate_Temp.value - rate : 0f;
        if (Slider_HealthRate_Temp && SliderDifference >= 0 && !FunIsRun)
        {
            Invoke("DiffHPAnimation", 0.5f);
        }
        if (Slider_HealthRate)
        {
            Slider_HealthRate.value = rate;
        }
        if (Text_HealthBloodValue)
        {
            Text_HealthBloodValue.text = string.Format("{0}/{1}", nowblood, maxblood);
        }

        // Any rate below full health starts the hurt clip unless an animation is already playing.
        if (rate < 1.0f && Ani_PlayerHurt && !Ani_PlayerHurt.isPlaying)
        {
            Ani_PlayerHurt.Play("Ani_PlayerHurt");
        }

        if (rate > 0.5f)
        {
        }
        else if (rate <= 0.5f && rate > 0.2f)
        {
        }

        // The sound starts once, and its AudioSource is kept so the stop call targets the same
        // source; a rate of 0 counts as outside the band, so death stops it.
        if (rate <= 0.15f && rate > 0.0f)
        {
            if (source == null)
            {
                source = MusicManager.Instance.PlayAudioOrStop("71", true);
            }
        }
        else
        {
            if (source != null)
            {
                MusicManager.Instance.PlayAudioOrStop("71", false, source);
                source = null;
            }

        }
        // At 20% or less, the low-blood clip is played on every event; above that, a playing
        // animation is stopped and its canvas group is hidden by zero alpha.
        if (rate <= 0.2f)
        {
            if (Ani_PlayerHurt)
            {
                Ani_PlayerHurt.Play("Ani_PlayerLowBlood");
            }
        }
        else
        {
            if (Ani_PlayerHurt && Ani_PlayerHurt.isPlaying)
            {
                Ani_PlayerHurt.Stop();
                CanvasGroup cavnas = Ani_PlayerHurt.GetComponentInChildren<CanvasGroup>();

                if (cavnas)
                {
                    cavnas.alpha = 0;
                }
            }
        }

        // Death or full health clears the hurt effect whatever the rate branch above did.
        if (nowblood <= 0 || nowblood >= maxblood)
        {
            if (Ani_PlayerHurt && Ani_PlayerHurt.isPlaying)
            {
                Ani_PlayerHurt.Stop();
                CanvasGroup cavnas = Ani_PlayerHurt.GetComponentInChildren<CanvasGroup>();
                if (cavnas)
                {
                    cavnas.alpha = 0;
                }
            }
        }


        // A zero position means the damage has no source direction, so no marker is spawned.
        if (damagefrompos == Vector3.zero)
        {
            return;
        }

        //生成一个受伤的图片
        Vector3 dItemScreenPoint = Camera.main.WorldToScreenPoint(damagefrompos);

        // The screen center stands for the player's position when aiming the marker.
        Vector2 playerscreenpoint = new Vector2(Screen.width / 2, Screen.height / 2);

        Vector2 dir = new Vector2(dItemScreenPoint.x - playerscreenpoint.x, dItemScreenPoint.y - playerscreenpoint.y);
        // Vector2.Angle is unsigned (0 to 180), so it is negated when the source is right of
        // center; a source straight to the right gives 90, then -90.
        float angle = Vector2.Angle(Vector2.up, dir);
        if (dItemScreenPoint.x > playerscreenpoint.x)
        {
            angle = -angle;
        }
        Vector3 a1 = damagefrompos - Camera.main.transform.position;
        Vector3 a2 = Camera.main.transform.forward;
        //计算前后
        float angle2 = Vector3.Angle(a1, a2);

        // Points behind the camera project to mirrored screen positions, so the marker is turned
        // 180 degrees when the source is more than 90 degrees off the camera's forward.
        if (angle2 > 90)
        {
            angle += 180;
        }

        if (Debug.isDebugBuild)
        {
        }

        InstantiateHertImage(angle);
    }




    /// <summary>
    /// Carries the remaining trail amount between health events and DiffHPAnimation.
    /// </summary>
    float SliderDifference;
    bool FunIsRun = false;
    void DiffHPAnimation()
    {
        FunIsRun = true;
        // Steps down by 0.01 each pass in one call; starting at 0.03, the trail is set to
        // main+0.03, +0.02, +0.01 and about +0.00 before the loop ends.
        while (SliderDifference >= 0)
        {
            Slider_HealthRate_Temp.value = Slider_HealthRate.value + SliderDifference;
            SliderDifference -= 0.01f;
        }
        FunIsRun = false;
    }

    /// <summary>
    /// 生成受伤图片
    /// </summary>
    /// <param name="angle"></param>
    void InstantiateHertImage(float angle)
    {
        // Needs HertImageItem set; each marker is placed at the parent's center and rotated about
        // Z by the computed angle.
        if (HertImageParent)
        {
            RectTransform clone = (RectTransform)GameObject.Instantiate(HertImageItem);
            clone.transform.SetParent(HertImageParent.transform);
            clone.localScale = Vector3.one;
            clone.localPosition = Vector3.zero;
            clone.localEulerAngles = new Vector3(0, 0, angle);
        }
    }



}
