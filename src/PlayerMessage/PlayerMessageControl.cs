/*
 * Root of the player information page. On activation, Init sets the ShowModelController collider
 * side to 1, refreshes the profile panel and rebuilds the weapon and mercenary handbooks, and only
 * then does the base class show the page.
 */
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using UnityEngine.UI;

public class PlayerMessageControl : BasicPageControl
{
    public MessagePageControl messagePage;
    public WeaponMessagePageControl weaponMessagePage;
    public EmployeePageControl employeePage;

    public RawImage rawImage;

    void Start()
    {

    }

    public override void SetPageActive()
    {
        // The child panels are filled before the base activation makes them visible.
        Init();
        base.SetPageActive();
    }

    public override void SetPageDeactive()
    {
        base.SetPageDeactive();
    }

    public void Init()
    {
        ShowModelController.Instance.SeleteColliderSide(1);
        messagePage.UpdataData();
        weaponMessagePage.Init();
        employeePage.Init();
    }
}
