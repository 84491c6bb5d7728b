/*
 * Plays queued marquee notices from PaoMaDengBll as a scrolling text band. While idle it polls the
 * queue every ten seconds. A notice opens the page and starts a tween sized to the text. Two
 * seconds after each tween ends, it either plays the next notice or closes the page and returns to
 * polling.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using UnityEngine.UI;
using System;

public class paomadengControl : BasicPageControl
{

    /// <summary>
    /// 跑马灯播放计时器
    /// </summary>
    private float PlayTimer;
    /// <summary>
    /// 是否在播放
    /// </summary>
    private bool IsPlay;

    /// <summary>
    /// 追赶通知的计时器
    /// </summary>
    private float ReplayTimer;

    /// <summary>
    /// 展示通知的文本
    /// </summary>
    public Text showText;
    /// <summary>
    /// 展示通知的tween
    /// </summary>
    public TweenAnimation showObj;

    void Start()
    {
        Singleton<PaoMaDengBll>.Instance.Start();
    }

    void Update()
    {
        // PlayTimer grows only while idle and is zeroed by every check, so polling happens once
        // per ten seconds and never during playback.
        if (PlayTimer > 10)
        {
            CheckIsPlayNotict();
        }

        if (!IsPlay)
        {
            PlayTimer += Time.deltaTime;
        }
        else
        {
            /// 如果动画播放完毕
            if (!showObj.PlayTween())
            {
                /// 等待2秒就追赶消息
                ReplayTimer += Time.deltaTime;
                if (ReplayTimer > 2)
                {
                    CheckIsClose();
                }
            }
        }
    }

    /// <summary>
    /// 点击取消
    /// </summary>
    public void OnClick_CloseItself()
    {
        GameAudioManager.Instance.PlayAudionOnce("UI_Button_Cancle");
        CommonToolPageManager.Instance.CurrentPageName = string.Empty;
        SetPageDeactive();
    }

    /// <summary>
    /// 设置跑马灯的宽度进行播放准备
    /// </summary>
    /// <param name="notice"></param>
    private void SetNoticeWidth(string notice)
    {
        showText.text = notice;
        RectTransform rt = showText.GetComponent<RectTransform>();
        // The width comes from preferredWidth. The tween runs from half of (width + 360) on the
        // right to the same distance on the left, at 75 units per second. For example, width 540
        // moves from 450 to -450 over 12 seconds.
        rt.sizeDelta = new Vector2(showText.preferredWidth, rt.sizeDelta.y);
        showObj.FromPos = new Vector3((rt.sizeDelta.x + 360f) / 2, rt.anchoredPosition3D.y, 0f);
        showObj.ToPos = new Vector3((rt.sizeDelta.x + 360f) / -2, rt.anchoredPosition3D.y, 0f);
        showObj.PlayTime = (showText.preferredWidth + 360f) / 75f;
        showObj.ResetTween();
        showObj.IsPlay = true;
    }

    /// <summary>
    /// 检查是否播放新的消息
    /// </summary>
    private void CheckIsPlayNotict()
    {
        String notice = Singleton<PaoMaDengBll>.Instance.GetNotice();
        PlayTimer = 0f;
        if (notice == null)
        {
            return;
        }
        else
        {
            IsPlay = true;
            SetPageActive();
            SetNoticeWidth(notice);
            ReplayTimer = 0f;
        }
    }
    /// <summary>
    /// 检查是否关闭
    /// </summary>
    private void CheckIsClose()
    {
        // The next notice replays without reopening the page. An empty queue hides the page and
        // restarts the ten-second idle wait.
        String notice = Singleton<PaoMaDengBll>.Instance.GetNotice();
        if (notice == null)
        {
            SetPageDeactive();
            IsPlay = false;
            PlayTimer = 0f;
            return;
        }
        else
        {
            SetNoticeWidth(notice);
            ReplayTimer = 0f;
        }
    }
}
