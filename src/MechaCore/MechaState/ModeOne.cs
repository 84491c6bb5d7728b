/*
 * Frame logic for battle type 1. In WaitAttack it builds power, in Transformation it runs the
 * control system's timed change, and in Attack it runs control, attack and power. The attack
 * cooldown timer runs after the switch in every state.
 */
using UnityEngine;

public class ModeOne : ModeState
{
    private float dtime;

    public void UpdateState()
    {
        switch (Mecha.Instance.GetDataSystem.state) 
        {
            case DataSystem.MechaState.WaitAttack:
                Mecha.Instance.GetPowerSystem.UpdateWaitPowerSystem();
                break;
            case DataSystem.MechaState.Transformation:
                Mecha.Instance.GetControlSystem.UpdateTransformation();
                break;
            case DataSystem.MechaState.Attack:
                Mecha.Instance.GetControlSystem.UpdateControlSystem();
                Mecha.Instance.GetAttackSystem.UpdateAttackSystem();
                Mecha.Instance.GetPowerSystem.UpdatePowerSystem();
                break;
        }

        UpdateCD();
    }

    private void UpdateCD()
    {
        if (!Mecha.Instance.GetDataSystem.IsCD)
        {
            dtime += Time.deltaTime;
            // With AttackCD at 1 and frames of 0.02 seconds, IsCD turns true again around the 50th
            // frame after it was cleared.
            if (dtime >= DataSystem.AttackCD)
            {
                Mecha.Instance.GetDataSystem.IsCD = true;
                dtime = 0f;
            }
        }
    }
}
