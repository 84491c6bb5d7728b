/*
 * Hides the mecha's left or right option button while the mecha reports that side has moved to the
 * top, subscribing in InitData and unsubscribing when disabled.
 */
using UnityEngine;

/// <summary>
/// 机甲旋转UI类
/// </summary>
public class UIMechaMovementInfo:UIBasicInfo
{
    public GameObject Obj_OptionLeft;
    public GameObject Obj_OptionRight;

    public override void InitData()
    {
        // The subscription is made only if MoveForMecha exists when InitData runs.
        if (MoveForMecha.Instance)
        {
            MoveForMecha.Instance.OnMachaMoveToTopAction += OnMechaMoveToTop;
        }
    }

    void OnDisable()
    {
        if (MoveForMecha.Instance)
        {
            MoveForMecha.Instance.OnMachaMoveToTopAction -= OnMechaMoveToTop;
        }
    }

    //机甲向上滑的时候，灰掉UI的显示
    private void OnMechaMoveToTop(bool islefttop, bool isrighttop)
    {
        if (Obj_OptionLeft)
        {
            Obj_OptionLeft.SetActive(!islefttop);
        }
        if (Obj_OptionRight)
        {
            Obj_OptionRight.SetActive(!isrighttop);
        }
    }
}
