/*
 * Keeps one player's row in the GVE team panel in step with that player's state: portrait,
 * local-player marker, health bar and text, score, connection colour, disconnect marker and revive
 * button. InitData sets up the row from fixed values. UpdateData then compares each incoming field
 * with a cached copy in currentPlayerData and redraws only the parts that changed. Revive cost and
 * revive requests go through the GVEManagerBll singleton, keyed by the stored stance.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIPlayerInGVEItem : MonoBehaviour
{
    public Image Image_Local;
    public Image Image_Icon;

    public Slider Slider_Health;
    public Text Text_Health;

    public GameObject Obj_Score;
    public Text Text_Score;
    public Animation Ani_Score;

    public Text Text_ConnectionSpeed;
    public Image Image_ConnectionSpeed;
    public Image Image_DisJoined;

    public Button Button_SetRevive;
    public Text Text_ReviveCoinNumber;

    /// <summary>
    /// Cached last-drawn state. UpdateData compares against it, so only changed fields trigger UI
    /// work. InitData also reads Joined and Score from it before any update has arrived.
    /// </summary>
    private GVEPlayerData currentPlayerData = new GVEPlayerData(-1, 0, 0, true, 0);
    private int PlayerId;
    private int StanceId;
    private int MaxBlood;

    /// <summary>
    /// The blood argument is the maximum health. Every later health ratio divides by it, so this
    /// must run before UpdateData.
    /// </summary>
    public void InitData(int id, int stance, int iconid, int blood)
    {
        PlayerId = id;
        StanceId = stance;

        gameObject.name = string.Format("GVEPlayer_{0}", id);

        if (Image_Local)
        {
            // The local marker is shown only when this row's stance equals the stance the manager
            // holds for the local player.
            if (stance == MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.Stance)
            {
                Image_Local.gameObject.SetActive(true);
            }
            else
            {
                Image_Local.gameObject.SetActive(false);
            }
        }

        if (Image_Icon)
        {
            Image_Icon.sprite = UICommonUtils.LoadSprite(UICommonUtils.GetPlayerPhoto(iconid));
        }

        if (Image_DisJoined)
        {
            // Until UpdateData changes currentPlayerData.Joined, this marker reflects the cached
            // field initializer's value rather than real server state.
            Image_DisJoined.gameObject.SetActive(!currentPlayerData.Joined);
        }

        if (Button_SetRevive)
        {
            Button_SetRevive.gameObject.SetActive(false);
        }

        if (Obj_Score)
        {
            Obj_Score.SetActive(true);
        }

        if (Text_Score)
        {
            Text_Score.text = currentPlayerData.Score.ToString();
        }

        if (Text_ConnectionSpeed)
        {
            Text_ConnectionSpeed.text = string.Empty;
        }

        MaxBlood = blood;
        if (Slider_Health)
        {
            // The bar starts full and the text shows MaxBlood, so a fresh row reads as full
            // health.
            Slider_Health.value = 1f;
        }

        if (Text_Health)
        {
            Text_Health.text = MaxBlood.ToString();
        }
    }

    public void UpdateData(GVEPlayerData data)
    {
        if (currentPlayerData.Health != data.Health)
        {
            currentPlayerData.Health = data.Health;
            // Multiplying by 1f forces float division. For example, Health 250 with MaxBlood 1000
            // gives 0.25 instead of integer 0.
            float _value = currentPlayerData.Health*1f/MaxBlood;
            if (Slider_Health)
            {
                Slider_Health.value = _value;
            }

            if (Text_Health)
            {
                Text_Health.text = currentPlayerData.Health.ToString();
            }

            // At zero or below, the row switches to its dead layout: it shows the revive cost for
            // this stance and the revive button, and hides the score.
            if (currentPlayerData.Health <= 0)
            {
                if (Text_ReviveCoinNumber)
                {
                    int _cost = MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.
                        RevivePlayerCost(StanceId);
                    Text_ReviveCoinNumber.text = string.Format("X{0}", _cost);
                }

                if (Button_SetRevive)
                {
                    Button_SetRevive.gameObject.SetActive(true);
                }

                if (Obj_Score)
                {
                    Obj_Score.SetActive(false);
                }
            }
            else
            {
                // The activeInHierarchy checks avoid redundant SetActive calls when the row is
                // already in its alive layout.
                if (Button_SetRevive && Button_SetRevive.gameObject.activeInHierarchy)
                {
                    Button_SetRevive.gameObject.SetActive(false);
                }

                if (Obj_Score && !Obj_Score.activeInHierarchy)
                {
                    Obj_Score.SetActive(true);
                }
            }
        }

        if (currentPlayerData.Joined != data.Joined)
        {
            currentPlayerData.Joined = data.Joined;
            if (Image_DisJoined)
            {
                // A player who is not joined gets the disconnect marker and loses the speed icon.
                // The two are always shown in opposite states.
                bool disactive = currentPlayerData.Joined ? false : true;

                if (Image_DisJoined)
                {
                    Image_DisJoined.gameObject.SetActive(disactive);
                }

                if (Image_ConnectionSpeed)
                {
                    Image_ConnectionSpeed.gameObject.SetActive(!disactive);
                }

                // A disconnected player's revive button is hidden even if their health is still
                // zero.
                if (!currentPlayerData.Joined && Button_SetRevive && Button_SetRevive.gameObject.activeInHierarchy)
                {
                    Button_SetRevive.gameObject.SetActive(false);
                }
            }
        }

        if (currentPlayerData.ConnectionSpeed != data.ConnectionSpeed)
        {
            currentPlayerData.ConnectionSpeed = data.ConnectionSpeed;
            if (Image_ConnectionSpeed)
            {
                Image_ConnectionSpeed.color = GetNetSpeedColor(data.ConnectionSpeed);
            }
        }

        if (currentPlayerData.Score != data.Score)
        {
            currentPlayerData.Score = data.Score;
            if (Text_Score)
            {
                Text_Score.text = currentPlayerData.Score.ToString();
            }

            // The score animation plays only on an actual score change, because this block is
            // reached only when the value differs from the cache.
            if (Ani_Score)
            {
                Ani_Score.Play();
            }
        }
    }

    /// <summary>
    /// Bands: 200 or below is green, above 200 up to 500 is yellow, and anything higher is red. For
    /// example, 350 gives yellow and 501 gives red.
    /// </summary>
    private Color GetNetSpeedColor(float speed)
    {
        if (speed <= 200f)
        {
            return Color.green;
        }

        if (speed > 200 && speed <= 500)
        {
            return Color.yellow;
        }

        return Color.red;
    }

    public void OnClick_RevivePlayer()
    {
        // The cached health gates the request, so clicks on a living player's row do nothing. When
        // the manager returns false, a floating tip reports that revive coins are insufficient.
        if (currentPlayerData.Health <= 0)
        {
            bool success = MelvaLio.Base.Utils.Singleton<GVEManagerBll>.Instance.RevivePlayer(StanceId);

            if (!success)
            {
                ErrorNoticeControl.Instance.SetFudongTips("复活币数量不足！！");
            }
        }
    }
}
