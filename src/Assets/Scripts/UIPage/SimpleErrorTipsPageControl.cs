/*
 * Each activation restarts the timer: the pending auto-close is cancelled before a new 1.5-second
 * one is scheduled, so repeated tips each stay the full time.
 */
using UnityEngine;
using UnityEngine.UI;

//简单提示页：显示CommonToolPageManager.Current_Tips，片刻后自动关闭
public class SimpleErrorTipsPageControl : BasicPageControl
{
    const float ShowTime = 1.5f;
    public Text Text_Tips;

    public override void SetPageActive()
    {
        Text_Tips.text = CommonToolPageManager.Instance.Current_Tips;
        base.SetPageActive();
        CancelInvoke("SetPageDeactive");
        Invoke("SetPageDeactive", ShowTime);
    }
}
