/*
 * A page controller whose activation and deactivation simply defer to BasicPageControl.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;

public class WaitPVEResultControl : BasicPageControl {

    public override void SetPageActive()
    {
        base.SetPageActive();
    }
    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

}
