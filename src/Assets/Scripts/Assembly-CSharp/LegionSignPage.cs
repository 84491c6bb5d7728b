/*
 * Sign-in page that activates through the base class and closes the LegionOtherPage tool page on
 * OK.
 */
using UnityEngine;

/// <summary>
/// 签到
/// </summary>
public class LegionSignPage : BasicPageControl
{
    public override void SetPageActive()
    {
        base.SetPageActive();
    }
    public void OnClick_Ok()
    {
        CommonToolPageManager.Instance.CloseCurrentPage("LegionOtherPage");
    }
}
