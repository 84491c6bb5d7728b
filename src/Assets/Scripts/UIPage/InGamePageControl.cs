/*
 * Toggles PageObj directly, so hiding here fires none of SetPageDeactive's onBack or closeBack
 * callbacks.
 */
using UnityEngine;

//战斗界面：镜头特写时隐藏
public class InGamePageControl : BasicPageControl
{
    public void SetPageHidden(bool isHidden)
    {
        PageObj.SetActive(!isHidden);
    }
}
