/*
 * Slides a panel along x from 0 to 240 over AnimationTimer seconds when shown, and slides it back
 * when hidden, postponing the real deactivation until the slide-out has had time to finish.
 */
using UnityEngine;

public class MercenaryDropOut : BasicPageControl
{
    public UICommonAnimation ThisUICommonAnimation;

    /// <summary>
    /// Serves as both the tween duration and the Invoke delay, keeping deactivation in step with
    /// the slide-out.
    /// </summary>
    private float AnimationTimer = 0.2f;

    public override void SetPageActive()
    {
        base.SetPageActive();

        SetUIAnimationActive(true);
    }

    public override void SetPageDeactive()
    {
        SetUIAnimationActive(false);

        // Invoke looks the method up by its string name, so renaming RealSetPageDeactive breaks
        // this call without a compile error.
        Invoke("RealSetPageDeactive", AnimationTimer);

    }

    public void RealSetPageDeactive()
    {
        if (ThisUICommonAnimation)//repair animation bug
        {
            // Forces the panel back to the origin before the base deactivation.
            ThisUICommonAnimation.transform.localPosition = Vector3.zero;
        }

        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        base.SetPageDeactive();
    }

    void SetUIAnimationActive(bool active)
    {
        if (ThisUICommonAnimation == null)
        {
            return;
        }

        if (active)
        {
            ThisUICommonAnimation.Form = new Vector3(0, 0, 0);
            ThisUICommonAnimation.To = new Vector3(240, 0f, 0f);
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
        else
        {
            // Hiding swaps Form and To, so playing forward moves the panel from 240 back to 0.
            ThisUICommonAnimation.To = new Vector3(0, 0, 0);
            ThisUICommonAnimation.Form = new Vector3(240, 0f, 0f);
            ThisUICommonAnimation.ResetToBeginning();
            ThisUICommonAnimation.Duration = AnimationTimer;
            ThisUICommonAnimation.PlayForward();
        }
    }
}
