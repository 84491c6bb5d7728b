/*
 * Swaps a character's body and two weapon renderers to hide materials, and Hide schedules Show
 * through a named Invoke to restore them ten seconds later.
 */
using UnityEngine;

public class HideGhostTool : MonoBehaviour
{
    //隐身Ghost

    public SkinnedMeshRenderer PlayerRenderer;
    public Material PlayerShow;
    public Material PlayerHide;

    public MeshRenderer FristWeaponRenderer;
    public Material FristWeaponShow;
    public Material FristWeaponHide;

    public MeshRenderer SecondWeaponRenderer;
    public Material SecondWeaponShow;
    public Material SecondWeaponHide;

    public void Hide()
    {
        // A renderer switches only when it and both its materials are assigned, in Hide and Show
        // alike.
        if (PlayerRenderer && PlayerShow && PlayerHide)
        {
            PlayerRenderer.material = PlayerHide;
        }
        if (FristWeaponRenderer && FristWeaponShow && FristWeaponHide)
        {
            FristWeaponRenderer.material = FristWeaponHide;
        }
        if (SecondWeaponRenderer && SecondWeaponShow && SecondWeaponHide)
        {
            SecondWeaponRenderer.material = SecondWeaponHide;
        }
        // Each call queues another Show, so a second Hide at five seconds is undone by the first
        // pending Show at ten.
        Invoke("Show", 10);
    }

    public void Show()
    {
        if (PlayerRenderer && PlayerShow && PlayerHide)
        {
            PlayerRenderer.material = PlayerShow;
        }
        if (FristWeaponRenderer && FristWeaponShow && FristWeaponHide)
        {
            FristWeaponRenderer.material = FristWeaponShow;
        }
        if (SecondWeaponRenderer && SecondWeaponShow && SecondWeaponHide)
        {
            SecondWeaponRenderer.material = SecondWeaponShow;
        }
    }
}
