/*
 * Switches between a win page and a defeat page: activation picks one by IsWin and activates it,
 * and deactivation closes that chosen page, so activation must come first.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Bll;

public class PVEGameResultControl : BasicPageControl
{
    public bool IsWin;
    public BasicPageControl WinPage;
    public BasicPageControl DefeatPage;

    BasicPageControl currentPage;

    public override void SetPageActive()
    {
        // The base activation is not called; only the chosen child page is activated.
        InitDate();
    }
    public override void SetPageDeactive()
    {
        currentPage.SetPageDeactive();
    }

    private void InitDate()
    {
        if (IsWin)
        {
            currentPage = WinPage;
        }
        else
        {
            currentPage = DefeatPage;
        }
        currentPage.SetPageActive();
    }
}
