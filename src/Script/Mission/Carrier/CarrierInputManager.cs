/*
 * Each frame, unless the game is paused or the carrier is DEACTIVE, reads the carrier buttons and
 * turns them into status requests on CarrierStatusManager. The mode button triggers a player-mode
 * swap instead.
 */
using UnityEngine;
using MelvaLio.Commom;

public class CarrierInputManager : MonoBehaviour
{
    private CarrierStatusManager carrierStatusManager;

    private void Awake()
    {
        carrierStatusManager = transform.GetComponent<CarrierStatusManager>();
    }

    private void Update()
    {
        if (MonoSingleton<InGameDataSingleton>.Instance.IsGamePause)
        {
            return;
        }

        if (carrierStatusManager.ThisCarrierStatus == MelvaLio.InGame.Data.CarrierStatus.DEACTIVE)
        {
            return;
        }

        UpdateCarrierInput();
    }

    private void UpdateCarrierInput()
    {
        // Holding fire requests ATTACK every frame, and each request tries one shot. OUTATTACK is
        // requested only on the release frame.
        if (InputInGameManager.GetButtonDown("CarrierFire") || InputInGameManager.GetButton("CarrierFire"))
        {
            //fire
            carrierStatusManager.ChangeCarrierStatus(MelvaLio.InGame.Data.CarrierStatus.ATTACK);
        }
        else if (InputInGameManager.GetButtonUp("CarrierFire"))
        {
            //out fire
            carrierStatusManager.ChangeCarrierStatus(MelvaLio.InGame.Data.CarrierStatus.OUTATTACK);
        }

        if (InputInGameManager.GetButtonDown("CarrierSkill"))
        {
            carrierStatusManager.ChangeCarrierStatus(MelvaLio.InGame.Data.CarrierStatus.SKILL);
        }

        // Checked separately from fire and skill, so several requests can happen in one frame.
        if(InputInGameManager.GetButtonDown("ChangeMode"))
        {
            GamePlayerManager.Instance.ExchangePlayerMode();
        }
    }
}
