/*
 * Serializable tween settings plus a per-frame stepper that moves, rotates or scales one object's
 * local transform from FromPos to ToPos over PlayTime seconds. Callers start a tween by setting
 * IsPlay, then call PlayTween once per frame and use its result to tell whether the tween is still
 * busy. ResetTween rewinds it to the start.
 */
using UnityEngine;
using System;

[Serializable]
public class TweenAnimation
{
    public enum TweenType
    {
        PositionTween,
        RotateTween,
        ScaleTween
    }
    bool IsPasue = false;
    public float PlayTime = 0.0f;
    public TweenType tweenType;
    public GameObject TweenObject;
    public float Timer;
    public bool IsPlay;
    public Vector3 FromPos;
    public Vector3 ToPos;

    /// <summary>
    /// Returns false when PlayTime is 0 or the tween is not playing. It returns true while paused
    /// or playing, including the frame on which it finishes, so a caller first sees false on the
    /// frame after the end.
    /// </summary>
    public bool PlayTween()
    {

        if (PlayTime == 0.0f)
        {
            return false;
        }
        if (IsPasue)
        {
            return true;
        }

        if (IsPlay)
        {
            Timer += Time.deltaTime;
            // Example: PlayTime 0.5 and Timer 0.2 put the object 0.4 of the way along.
            if (Timer < PlayTime)
            {
                switch (tweenType)
                {
                    case TweenType.RotateTween:
                        // Euler angles are lerped one component at a time, so going from 350 to 10
                        // turns back through 180 rather than 20 degrees forward.
                        TweenObject.transform.localEulerAngles = Vector3.Lerp(FromPos, ToPos, (Timer / PlayTime));
                        break;
                    case TweenType.PositionTween:
                        TweenObject.transform.localPosition = Vector3.Lerp(FromPos, ToPos, (Timer / PlayTime));
                        break;
                    case TweenType.ScaleTween:
                        TweenObject.transform.localScale = Vector3.Lerp(FromPos, ToPos, (Timer / PlayTime));
                        break;
                }
            }
            else
            {
                // The last step snaps exactly to ToPos, so uneven frame times never leave the
                // object short of the target.
                IsPlay = false;
                switch (tweenType)
                {
                    case TweenType.RotateTween:
                        TweenObject.transform.localEulerAngles = ToPos;
                        break;
                    case TweenType.PositionTween:
                        TweenObject.transform.localPosition = ToPos;
                        break;
                    case TweenType.ScaleTween:
                        TweenObject.transform.localScale = ToPos;
                        break;
                }
            }
            return true;
        }
        else
        {
            return false;
        }

    }

    /// <summary>
    /// Rewinds the transform and Timer but leaves IsPlay unchanged; callers set IsPlay themselves
    /// to start the tween.
    /// </summary>
    public void ResetTween()
    {
        switch (tweenType)
        {
            case TweenType.RotateTween:
                TweenObject.transform.localEulerAngles = FromPos;
                break;
            case TweenType.PositionTween:
                TweenObject.transform.localPosition = FromPos;
                break;
            case TweenType.ScaleTween:
                TweenObject.transform.localScale = FromPos;
                break;
        }
        Timer = 0.0f;
    }
}
