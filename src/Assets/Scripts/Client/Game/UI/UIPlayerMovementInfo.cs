/*
 * Hides the left or right movement option while the player sits at the matching top edge, driven
 * by the player's movement event.
 */
using UnityEngine;

public class UIPlayerMovementInfo : UIBasicInfo
{
    public GameObject Obj_OptionLeft;
    public GameObject Obj_OptionRight;

    public override void InitData(GameObject player)
    {
        RoleMovementControl _rolemovement = player.GetComponent<RoleMovementControl>();
        // The handler is added each time InitData runs and is never removed here.
        _rolemovement.OnPlayerMoveToTopAction += OnPlayerMoveToTop;
    }

    private void OnPlayerMoveToTop(bool islefttop, bool isrighttop)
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
