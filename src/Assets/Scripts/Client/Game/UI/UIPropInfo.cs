/*
 * Drives the prop slot HUD from GamePropManager events. UIPropItems is indexed by the fightcaseid
 * each event carries, and handlers show or hide slots, write counts and icons, fill cooldown
 * overlays, and draw the auto-activation timer. Handlers are attached in Start and re-attached on
 * every later enable, and detached on disable. While active, pressing P grants a random prop for
 * testing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIPropInfo : MonoBehaviour
{
    [Serializable]
    public struct UIPropItem
    {
        public GameObject Obj_Prop;
        public Image Image_PropIcon;
        public Image Image_PropCountTimer;
        public Text Text_PropNumber;
        public Animation Ani_PropCDOver;
    }

    /// <summary>
    /// Each slot's position in this array is the fightcaseid that events use to address it.
    /// </summary>
    public UIPropItem[] UIPropItems;

    public GameObject Obj_PropAutoActive;
    public Image Image_PropAutoActive;
    public Text Text_PropAutoActive;

    /// <summary>
    /// The largest time reported since the auto-activation display was last shown, used as the
    /// denominator of its fill ratio.
    /// </summary>
    private float autoActiveTimer;

    /// <summary>
    /// OnEnable runs before Start on first activation. This flag keeps that first OnEnable from
    /// subscribing, so Start's subscription is not doubled; later re-enables subscribe again after
    /// OnDisable removed them.
    /// </summary>
    private bool started;

    void Start()
    {
        GamePropManager.Instance.OnPropShowChangeAction += OnPropShowChange;
        GamePropManager.Instance.OnPropNumberChangeAction += OnPropNumberChange;
        GamePropManager.Instance.OnPropLoadingAction += OnPropLoading;
        GamePropManager.Instance.OnPropAutoActiveTimerChangeAction += OnPropAutoActiveTimerChange;
        started = true;
    }

    void OnEnable()
    {
        if (started)
        {
            GamePropManager.Instance.OnPropShowChangeAction += OnPropShowChange;
            GamePropManager.Instance.OnPropNumberChangeAction += OnPropNumberChange;
            GamePropManager.Instance.OnPropLoadingAction += OnPropLoading;
            GamePropManager.Instance.OnPropAutoActiveTimerChangeAction += OnPropAutoActiveTimerChange;
        }
    }

    void OnDisable()
    {
        GamePropManager.Instance.OnPropShowChangeAction -= OnPropShowChange;
        GamePropManager.Instance.OnPropNumberChangeAction -= OnPropNumberChange;
        GamePropManager.Instance.OnPropLoadingAction -= OnPropLoading;
        GamePropManager.Instance.OnPropAutoActiveTimerChangeAction -= OnPropAutoActiveTimerChange;
    }

    #region Action
    private void OnPropShowChange(int fightcaseid, bool show)
    {
        if (fightcaseid >= 0 && fightcaseid < UIPropItems.Length)
        {
            if (UIPropItems[fightcaseid].Obj_Prop)
            {
                UIPropItems[fightcaseid].Obj_Prop.SetActive(show);
            }
        }
    }

    private void OnPropNumberChange(int fightcaseid, string iconname, int number, int tempnumber)
    {
        if (fightcaseid < UIPropItems.Length)
        {
            if (UIPropItems[fightcaseid].Text_PropNumber)
            {
                // A nonzero temporary amount is appended as red rich text. For example, number 3
                // and tempnumber 2 render as 3 followed by a red +2.
                if (tempnumber != 0)
                {
                    UIPropItems[fightcaseid].Text_PropNumber.text = string.Format("{0}<color=#ff0000>+{1}</color>", number, tempnumber);
                }
                else
                {
                    UIPropItems[fightcaseid].Text_PropNumber.text = number.ToString();
                }
            }

            // An empty icon name leaves the current icon in place. Otherwise the sprite is taken
            // from the SpriteRenderer on a prefab under Resources/Sprite.
            if (iconname != string.Empty)
            {
                if (UIPropItems[fightcaseid].Image_PropIcon)
                {
                    UIPropItems[fightcaseid].Image_PropIcon.sprite = Resources.Load<GameObject>("Sprite/" + iconname).GetComponent<SpriteRenderer>().sprite;
                }
            }
        }
    }

    private void OnPropLoading(int fightcaseid, float rate)
    {
        if (fightcaseid < UIPropItems.Length)
        {
            if (UIPropItems[fightcaseid].Image_PropCountTimer)
            {
                // The overlay shrinks as loading progresses. For example, rate 0.25 gives fill
                // 0.75, and rate 1 clears it.
                UIPropItems[fightcaseid].Image_PropCountTimer.fillAmount = 1 - rate;
            }

            if (rate >= 1f)
            {
                // When loading completes, the completion animation is started only if it is not
                // already running, so repeated completion reports do not restart it.
                if (UIPropItems[fightcaseid].Ani_PropCDOver && !UIPropItems[fightcaseid].Ani_PropCDOver.isPlaying)
                {
                    UIPropItems[fightcaseid].Ani_PropCDOver.Play();
                }
            }
        }
    }

    private void OnPropAutoActiveTimerChange(bool show, float time)
    {
        if (show)
        {
            // Only the peak time is kept, so the first report sets the full-bar reference. For
            // example, reports of 10 then 4 give fills of 1.0 and 0.4.
            if (time > autoActiveTimer)
            {
                autoActiveTimer = time;
            }
            if (Obj_PropAutoActive)
            {
                Obj_PropAutoActive.SetActive(true);
            }
        }
        else
        {
            // Hiding resets the peak, so the next show starts a fresh reference.
            autoActiveTimer = 0f;
            if (Obj_PropAutoActive)
            {
                Obj_PropAutoActive.SetActive(false);
            }
        }

        if (Image_PropAutoActive)
        {
            // The guard avoids dividing by zero after a hide.
            Image_PropAutoActive.fillAmount = autoActiveTimer > 0f ? time / autoActiveTimer : 0f;
        }

        if (Text_PropAutoActive)
        {
            // The time is formatted with one decimal place, so 4 shows as 4.0.
            Text_PropAutoActive.text = string.Format("{0:0.0}", time);
        }
    }
    #endregion

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.P))
        {
            // The integer overload of Random.Range excludes its upper bound, so the prop type
            // value is 1 to 4.
            int idx = UnityEngine.Random.Range(1, 5);
            GamePropManager.Instance.AddPropOnce((PropType)idx);
        }
    }
}
