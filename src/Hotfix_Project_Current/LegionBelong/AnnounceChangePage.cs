/*
 * Pre-fills the input with the legion page's current notice text. Confirming sends the text and
 * closes, while cancelling only closes; both go through SetPageDeactive, so any back callbacks
 * fire.
 */
using MelvaLio.Bll;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 战队宣言修改页面
/// </summary>
public class AnnounceChangePage : BasicPageControl
{
    public InputField announceInput;

    public void Init()
    {
        announceInput.text = HasLegionPage.Instance.uiInfo.legionNotice.text;
    }

    public void OnClick_Yes_Button()
    {
        LegionSystemManager.Instance.RequestChangeLegionSetting(announceInput.text);
        SetPageDeactive();
    }

    public void OnClick_No_Button()
    {
        SetPageDeactive();
    }
}
