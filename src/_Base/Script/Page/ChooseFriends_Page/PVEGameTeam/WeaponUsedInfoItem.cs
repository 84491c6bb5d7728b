/*
 * Fills the primary and secondary weapon slots with the WeaponId of the leader's primary and
 * secondary weapons. A slot gets 0 when no weapon is equipped there, and a slot node that is not
 * assigned is skipped.
 */
using UnityEngine;
using UnityEngine.UI;

using MelvaLio.Bll;

public class WeaponUsedInfoItem : MonoBehaviour
{
    /// <summary>
    /// 主武器节点
    /// </summary>
    public GoodWeaponItem PlayerWeapon1;

    /// <summary>
    /// 副武器节点
    /// </summary>
    public GoodWeaponItem PlayerWeapon2;

    public void InitData()
    {
        //主武器
        long mianWeaponId = 0;
        long subWeaponId = 0;

        var playerWeapon1 = PlayerWeaponBll.GetLeaderPrimaryWeapon();
        var playerWeapon2 = PlayerWeaponBll.GetLeaderSecondaryWeapon();
        if (playerWeapon1 != null)
        {
            mianWeaponId = playerWeapon1.WeaponId;
        }
        if (playerWeapon2 != null)
        {
            subWeaponId = playerWeapon2.WeaponId;
        }

        if (PlayerWeapon1)
        {
            PlayerWeapon1.InitData(mianWeaponId);
        }

        if (PlayerWeapon2)
        {
            PlayerWeapon2.InitData(subWeaponId);
        }
        
    }
}
