/*
 * Connects the carrier to its WeaponControl. InitializeData loads the weapon data and ammo, and
 * UpdateShootingRay and UpdateFireing forward aim and fire requests. Callbacks report aim-type
 * changes, each fired shot, and ammo changes. The bullet count is cached, so the ammo callback
 * fires only when WeaponControl's count differs; InitializeData must run first.
 */
using System;
using UnityEngine;
public class CarrierAttackControl : MonoBehaviour
{
    private WeaponControl weaponControl;

    private AimObjectType currentAimObjectType;

    public System.Action<AimObjectType> OnCurrentAimObjectTypeChangeAction;

    public System.Action OnShootingOnceAction;

    public bool IsNeedLoading
    {
        get
        {
            // Uses the cached count, which is refreshed only after a shot or a refill.
            return currentBulletNumber <= 0;
        }
    }

    private int currentBulletNumber;

    private int maxBulletNumber;

    public System.Action<int, int> OnBulletNumberChangeAction;

    public float Recoil
    {
        get
        {
            return weaponControl.weaponData.Recoil;
        }
    }

    public void InitializeData()
    {
        weaponControl = transform.GetComponent<WeaponControl>();
        weaponControl.InitWeaponData();
        // The maximum is fixed at initialization.
        maxBulletNumber = weaponControl.weaponData.BulletNumber;
        currentBulletNumber = maxBulletNumber;
        if (OnBulletNumberChangeAction != null)
        {
            OnBulletNumberChangeAction(currentBulletNumber, maxBulletNumber);
        }
    }

    public void UpdateShootingRay()
    {
        Transform target = null;
        AimObjectType temp = weaponControl.UpdateAimRay(out target);
        // The cached type starts at the enum's default value, so a first aim of that type raises
        // no callback.
        if (currentAimObjectType != temp)
        {
            currentAimObjectType = temp;
            if (OnCurrentAimObjectTypeChangeAction != null)
            {
                OnCurrentAimObjectTypeChangeAction(currentAimObjectType);
            }
        }
    }

    public bool UpdateFireing()
    {
        // SetFireOnce decides whether a shot went off; the shot callback runs before the ammo
        // refresh.
        if (weaponControl.SetFireOnce())
        {
            if (OnShootingOnceAction != null)
            {
                OnShootingOnceAction();
            }

            UpdateBulletNumber();
            return true;
        }
        return false;
    }

    public void Prop_AddWeaponNumber(float number)
    {
        // The amount is truncated, so 2.9 adds 2.
        weaponControl.AddBulletnumber((int)number);
        UpdateBulletNumber();
    }

    private void UpdateBulletNumber()
    {
        int temp = weaponControl.NowBulletNumber;
        if (currentBulletNumber != temp)
        {
            currentBulletNumber = temp;
            if (OnBulletNumberChangeAction != null)
            {
                OnBulletNumberChangeAction(currentBulletNumber, maxBulletNumber);
            }
        }
    }
}
