/*
 * Frame logic for battle type 0. A new DataSystem's state is WaitAttack, so the first frame
 * switches to the mecha model and sets Attack. Every later frame runs control, attack, power and
 * move, in that order.
 */
using UnityEngine;

public class ModeZero : ModeState 
{

    public void UpdateState()
    {
        switch (Mecha.Instance.GetDataSystem.state) 
        {
            case DataSystem.MechaState.WaitAttack:
                GamePlayerManager.Instance.ExchangeToMechaModel();
                Mecha.Instance.GetDataSystem.state = DataSystem.MechaState.Attack;
                Debug.Log("这里做一些入场动画啊之类的玩意");
                break;
            case DataSystem.MechaState.Attack:
                Mecha.Instance.GetControlSystem.UpdateControlSystem();
                Mecha.Instance.GetAttackSystem.UpdateAttackSystem();
                Mecha.Instance.GetPowerSystem.UpdatePowerSystem();
                Mecha.Instance.GetMoveSystem.UpdateMoveSystem();
                break;
        }
    }
}
