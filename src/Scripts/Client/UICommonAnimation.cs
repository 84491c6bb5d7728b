/*
 * Tweens this object's local position, rotation, scale or Image color from Form to To over
 * Duration seconds, shaped by AniCure. PlayForward starts a run after Delay through Invoke, and
 * Update advances the timer only while the run is active. At the end it snaps to To and fires the
 * static UIMoveShow and onFinish callbacks, which every instance shares. If IsLoop is set, it then
 * plays back the other way.
 */
using UnityEngine;
using UnityEngine.UI;
public class UICommonAnimation : MonoBehaviour
{
    public delegate void PveMoveHelp();
    public static event PveMoveHelp UIMoveShow;
    public enum AnimationMode
    {
        TweenPosition,
        TweenRotation,
        TweenScale,
        TweenColor,
    }

    /// <summary>
    /// The default curve is flat at 0, so unless it is edited the value stays at Form until the end
    /// snap to To.
    /// </summary>
    public AnimationCurve AniCure = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0)); 
    public AnimationMode Mode;
    public Vector3 Form;
    public Vector3 To;
    private Vector3 StarVc= new Vector3();
    private bool isActive;
    public float Duration =0;
    private float pastTimer = 0;

    public bool IsLoop = false;
    private Transform tran;

    public float Delay = 0;

    public delegate void OnFinish();
    public static OnFinish onFinish;

    public bool GetIsActive()
    {
        return isActive;
    }

	// Use this for initialization
	void Start ()
    {
        tran = transform;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!isActive)  return;
        UpdateAnimation();
    }
    private void UpdateAnimation()
    {
        pastTimer += Time.deltaTime;
        // A Duration of 0 skips interpolation and snaps straight to To on the first active frame.
        if (pastTimer < Duration)
        {
            // rate is the curve sampled at elapsed/Duration; for example, 0.5 s into a 2 s run
            // samples the curve at 0.25.
            float rate = AniCure.Evaluate(pastTimer / Duration);
            switch (Mode)
            {
                case AnimationMode.TweenPosition:
                    tran.localPosition = Form + (To - Form) * rate;
                    break;
                case AnimationMode.TweenRotation:
                    tran.localEulerAngles = Form + (To - Form) * rate;
                    break;
                case AnimationMode.TweenScale:
                    tran.localScale = Form + (To - Form) * rate;
                    break;
                case AnimationMode.TweenColor:
                    Vector3 vc = Form + (To - Form) * rate;
                    // Form and To hold color components on a 0-255 scale, divided here into 0-1;
                    // alpha is always 1.
                    tran.GetComponent<Image>().color = new Color(vc.x / 255, vc.y / 255, vc.z / 255);
                    break;
            }
        }
        else
        {
            switch (Mode)
            {
                case AnimationMode.TweenPosition:
                    tran.localPosition = To;
                    break;
                case AnimationMode.TweenRotation:
                    tran.localEulerAngles = To;
                    break;
                case AnimationMode.TweenScale:
                    tran.localScale = To;
                    break;
                case AnimationMode.TweenColor:
                    tran.GetComponent<Image>().color = new Color(To.x / 255, To.y / 255, To.z / 255);
                    break;
            }
            if (isActive && UIMoveShow != null)
            {

                UIMoveShow();
            }
            // isActive is cleared before the loop check, so an IsLoop animation always restarts.
            isActive = false;
            FinishPlaying();
            if (IsLoop && !isActive)
            {
                LoopAmaition();
            }
        }
    }
    public void FinishPlaying()
    {
        if (onFinish != null)
        {
            onFinish();
        }
    }
    public void PlayForward()
    {
        StarVc = Form;
        pastTimer = 0;
        Invoke("RealPlay",Delay);
    }
    void RealPlay()
    {
        isActive = true;
    }
    public void ResetToBeginning()
    {
        pastTimer = 0;
    }
    void LoopAmaition()
    {
        // Swaps the endpoints using StarVc, which holds the start of the last run, and fixes every
        // later leg at 0.2 seconds.
        Vector3 turnVc = To;
        this.Form = To;
        this.To = StarVc;
        StarVc = turnVc;
        ResetToBeginning();
        Duration = 0.2f;
        PlayForward();
    }
}
