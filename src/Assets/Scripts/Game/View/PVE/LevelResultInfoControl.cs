/*
 * Activates the page through the base page control, then calls a private initialisation step of
 * its own.
 */
using UnityEngine;
using UnityEngine.UI;
using MelvaLio.Base.Utils;
using MelvaLio.Commom;
using MelvaLio.Model;
using MelvaLio.Bll;

public class LevelResultInfoControl : BasicPageControl
{
    public override void SetPageActive()
    {
        base.SetPageActive();
        InitDate();
    }
    private void InitDate()
    {
    }
}
