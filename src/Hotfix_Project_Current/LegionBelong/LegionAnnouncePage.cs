/*
 * Team notice dialog that holds a content Text; its No button deactivates the page.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 战队公告
/// </summary>
public class LegionAnnouncePage : BasicPageControl
{
    public Text content;

    public void OnClick_No_Button()
    {
        SetPageDeactive();
    }

    public void OnClick_Yes_Button()
    {
    }
}
