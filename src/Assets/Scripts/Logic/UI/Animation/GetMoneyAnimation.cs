/*
 * Plays a list of tweens one after another and fades an image and a text while a position tween
 * runs. PlayAnimation rewinds every tween, starts the first one and makes both graphics opaque.
 * Update then steps the first tween still playing, and when one finishes it starts the next until
 * the last is done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GetMoneyAnimation : MonoBehaviour
{
    public List<TweenAnimation> tweenAnimation;
    bool IsStartPlay = false;
    public Image ChangeAImage;
    public Text ChangeAText;
    public float ANum = 255.0f;
    // Update is called once per frame
    void Update()
    {
        if (!IsStartPlay) return;

        // A tween still reports true on its final frame. On the next frame it returns false, the
        // following tween's Timer is still 0 so it gets started, and the loop goes on to step it
        // in that same frame.
        for (int i = 0; i < tweenAnimation.Count; i++)
        {
            if (tweenAnimation[i].PlayTween())
            {
                if (tweenAnimation[i].tweenType == TweenAnimation.TweenType.PositionTween)
                {
                    ChangeColorA(tweenAnimation[i].Timer, tweenAnimation[i].PlayTime);
                }
                break;
            }
            else
            {
                if (i == tweenAnimation.Count - 1)
                {
                    IsStartPlay = false;
                }
                else if (tweenAnimation[i + 1].Timer == 0f)
                {
                    tweenAnimation[i + 1].IsPlay = true;
                }
            }
        }
    }

    public void PlayAnimation()
    {
        IsStartPlay = true;
        for (int i = 0; i < tweenAnimation.Count; i++)
        {
            tweenAnimation[i].ResetTween();
        }
        // The list must hold at least one tween.
        tweenAnimation[0].IsPlay = true;

        ChangeAImage.color = new Color(ChangeAImage.color.r, ChangeAImage.color.g, ChangeAImage.color.b, 255);
        ChangeAText.color = new Color(ChangeAText.color.r, ChangeAText.color.g, ChangeAText.color.b, 255);
    }

    public void ChangeColorA(float Timer,float PlayTime)
    {
        // Alpha falls linearly from ANum. With ANum 255, Timer 0.25 and PlayTime 1, ColorA is
        // 191.25, giving an alpha of 0.75.
        float ColorA = ANum - (Timer / PlayTime) * ANum;
        
        ChangeAImage.color = new Color(ChangeAImage.color.r, ChangeAImage.color.g, ChangeAImage.color.b, ColorA / 255.0f);
        ChangeAText.color = new Color(ChangeAText.color.r, ChangeAText.color.g, ChangeAText.color.b, ColorA / 255.0f);
    }
}
