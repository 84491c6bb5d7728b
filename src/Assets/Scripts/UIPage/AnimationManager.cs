/*
 * Fades the CanvasGroup (added in Awake if missing) from 0 to 1 each time the object is enabled,
 * and to 0 on request. Starting a fade stops this component's other coroutines, and fading out
 * leaves the object active.
 */
using System.Collections;
using UnityEngine;

//页面进出动画：打开时淡入，离开前反向播放(淡出)
public class AnimationManager : MonoBehaviour
{
    public float Duration = 0.3f;
    private CanvasGroup canvasGroup;

    void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }
    }

    void OnEnable()
    {
        StopAllCoroutines();
        StartCoroutine(Fade(0f, 1f));
    }

    //反向播放：淡出
    public void ExecuteReversalAnimation()
    {
        StopAllCoroutines();
        StartCoroutine(Fade(canvasGroup.alpha, 0f));
    }

    IEnumerator Fade(float from, float to)
    {
        float time = 0f;
        // With Duration 0.3 and frames of 0.1 s, alpha runs 0.33, 0.67, 1. A Duration of zero or
        // less skips the loop and sets the end value at once.
        while (time < Duration)
        {
            time += Time.deltaTime;
            canvasGroup.alpha = Mathf.Lerp(from, to, time / Duration);
            yield return null;
        }
        canvasGroup.alpha = to;
    }
}
