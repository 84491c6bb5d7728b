/*
 * Shows a warning icon with an animation for incoming Grenade or Rocket props, reached by other
 * code through a static instance assigned in Awake. ShowUIWarmming swaps the icon and plays the
 * animation. SetUIWarmingShow also enables or hides the icon and, for grenades, sets a flag on
 * Teach.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIWarmming : MonoBehaviour
{
    private static UIWarmming instance;
    /// <summary>
    /// Holds whichever instance ran Awake last; it is null before any has run.
    /// </summary>
    public static UIWarmming Instance
    {
        get
        {
            return instance;
        }
    }

    public Image Image_WarmmingIcon;
    public Image Image_WarmmingRang;
    public Animation Ani_Warmming;

    public int showDeapth;

    void Awake()
    {
        instance = this;
    }

    public void ShowUIWarmming(PropType type)
    {
        switch (type)
        {
            case PropType.Grenade:
                // Types other than Grenade and Rocket keep the previous sprite but still play the
                // animation.
                Image_WarmmingIcon.sprite = UICommonUtils.LoadSprite("Warmming_Grenade");
                break;
            case PropType.Rocket:
                Image_WarmmingIcon.sprite = UICommonUtils.LoadSprite("Warmming_Rocket");
                break;
            default:
                break;
        }

        if (Ani_Warmming)
        {
            Ani_Warmming.Play();
        }
    }

    public void SetUIWarmingShow(bool isactive, PropType type)
    {
        if (isactive)
        {
            // showDeapth is only ever set to 1 or 0 here, straight from isactive.
            showDeapth = 1;
        }
        else
        {
            showDeapth = 0;
        }

        if (showDeapth > 0)
        {
            if (Image_WarmmingIcon)
            {
                Image_WarmmingIcon.enabled = true;
            }
            switch (type)
            {
                case PropType.Grenade:
                    Image_WarmmingIcon.sprite = UICommonUtils.LoadSprite("Warmming_Grenade");
                    // A grenade warning also sets Teach's grenade flag, but only when a Teach
                    // instance exists.
                    if (Teach.Instance)
                    {
                        Teach.Instance.IsThrowGrenade = true;
                    }
                    break;
                case PropType.Rocket:
                    Image_WarmmingIcon.sprite = UICommonUtils.LoadSprite("Warmming_Rocket");
                    break;
                default:
                    break;
            }
            if (Ani_Warmming)
            {
                // Stopping first restarts the animation from its start when it is already playing.
                Ani_Warmming.Stop();
                Ani_Warmming.Play();
            }
        }
        else
        {
            if (showDeapth == 0)
            {
                if (Image_WarmmingIcon)
                {
                    Image_WarmmingIcon.enabled = false;
                }
            }
        }
    }
}
