/*
 * Holds the carrier's current status and routes status requests to the movement, attack and skill
 * components. InitializerData fetches and initializes those components in that order and must run
 * before anything else. OnCarrierStatusChangeAction fires only when the stored status actually
 * changes. While the status is ATTACK, Update checks ammo and skill uses each frame: in CARRIER
 * mode it refills both, otherwise empty ammo drops the carrier back to OUTATTACK.
 */
using UnityEngine;
using MelvaLio.InGame.Data;

public class CarrierStatusManager : MonoBehaviour
{
    public CarrierStatus ThisCarrierStatus = CarrierStatus.DEACTIVE;

    #region 各种模块

    private CarrierMovementControl carrierMovementControl;
    private CarrierAttackControl carrierAttackControl;
    private CarrierSkillControl carrierSkillControl;

    public System.Action<CarrierStatus> OnCarrierStatusChangeAction;

    #endregion

    public void InitializerData()
    {
        carrierMovementControl = transform.GetComponent<CarrierMovementControl>();
        carrierAttackControl = transform.GetComponent<CarrierAttackControl>();
        carrierSkillControl = transform.GetComponent<CarrierSkillControl>();

        carrierMovementControl.InitializeData();
        carrierAttackControl.InitializeData();
        carrierSkillControl.InitializeData();

        currentMainGameMode = MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
    }

    public void SetActive(bool active,bool show)
    {
        // Visibility and activity are separate, so the object can be shown but DEACTIVE. Hiding it
        // also stops this object's Update calls.
        gameObject.SetActive(show);
        if (active)
        {
            ChangeCarrierStatus(CarrierStatus.OUTATTACK);
        }
        else
        {
            ChangeCarrierStatus(CarrierStatus.DEACTIVE);
        }
    }

    public void ChangeCarrierStatus(CarrierStatus status)
    {
        switch (status)
        {
            case CarrierStatus.DEACTIVE:
                SetCarrierStatus(status);
                break;
            case CarrierStatus.OUTATTACK:
                SetCarrierStatus(status);
                break;
            // The status becomes ATTACK whether or not a shot fired, so an empty weapon still
            // enters ATTACK, and Update then refills or leaves.
            case CarrierStatus.ATTACK:
                if (carrierAttackControl.UpdateFireing())
                {

                }
                SetCarrierStatus(status);
                break;
            // A skill use fires without changing the stored status.
            case CarrierStatus.SKILL:
                if (carrierSkillControl.SetSkillOnce())
                {

                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Cached at initialization, so later game-mode changes are not seen.
    /// </summary>
    private MelvaLio.InGame.Data.MainGameMode currentMainGameMode;

    private void Update()
    {
        if (MelvaLio.Commom.MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)
        {
            return;
        }

        switch (ThisCarrierStatus)
        {
            case CarrierStatus.ATTACK:
                {
                    if (carrierAttackControl.IsNeedLoading)
                    {

                        if (currentMainGameMode == MelvaLio.InGame.Data.MainGameMode.CARRIER)
                        { 
                            // Adds 300 as a refill, which the attack control reports through its
                            // own callback.
                            carrierAttackControl.Prop_AddWeaponNumber(300);
                        }
                        else
                        {
                            ChangeCarrierStatus(CarrierStatus.OUTATTACK);
                        }
                    }
                    // Skill uses are topped up only while in ATTACK, capped at 4 by the skill
                    // control.
                    if (carrierSkillControl.IsNeedLoading)
                    {
                        if (currentMainGameMode == MelvaLio.InGame.Data.MainGameMode.CARRIER)
                        {
                            carrierSkillControl.Prop_AddSkillNumber(4);
                        }
                    }
                }
                break;
        }
    }

    private void SetCarrierStatus(CarrierStatus status)
    {
        // Repeated requests for the current status are ignored, so holding fire raises the
        // callback only once.
        if (ThisCarrierStatus == status)
        {
            return;
        }

        ThisCarrierStatus = status;
        if (OnCarrierStatusChangeAction != null)
        {
            OnCarrierStatusChangeAction(ThisCarrierStatus);
        }
    }
}
