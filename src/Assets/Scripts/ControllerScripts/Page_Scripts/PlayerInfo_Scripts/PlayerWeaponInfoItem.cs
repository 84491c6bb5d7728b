/*
 * Forwards two weapon ids to the two GoodWeaponItem slots, calling InitData on each assigned slot
 * and skipping any slot that is unassigned.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Base.Utils;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class PlayerWeaponInfoItem : MonoBehaviour
{
    /// <summary>
    /// 武器1
    /// </summary>
    public GoodWeaponItem Weapon1;
    /// <summary>
    /// 武器2
    /// </summary>
    public GoodWeaponItem Weapon2;


    public void UpdateData(long weaponid1, long weaponid2)
    {
        if (Weapon1)
        {
            Weapon1.InitData(weaponid1);
        }
        if (Weapon2)
        {
            Weapon2.InitData(weaponid2);
        }
    }
}
