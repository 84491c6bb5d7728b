/*
 * Move system for battle type 0. The constructor adds and initialises MoveForMecha on the mecha.
 * On each Attack-state frame it updates auto-move, movement and level data through that component,
 * then raises the static DoMove. It passes 0 when MoveLeft is released and 1 when MoveRight is
 * released; both can fire in one frame.
 */
using UnityEngine;

public class MoveSystemZero : MoveSystem
{
    public delegate void MoveEven(int dir);       //移动事件

    public static event MoveEven DoMove;          //移动接口

    MoveForMecha getMoveForMecha;

    public MoveSystemZero() 
    {
        Mecha.Instance.GetDataSystem.mecha.AddComponent<MoveForMecha>();
        getMoveForMecha = Mecha.Instance.GetDataSystem.mecha.GetComponent<MoveForMecha>();
        getMoveForMecha.InitMoveForMecha();
    }

    public void UpdateMoveSystem() 
    {
        getMoveForMecha.UpdateAutoMove();
        getMoveForMecha.UpdateMove();
        getMoveForMecha.UpdateData(DataSystem.GetLevelID);
        if (InputInGameManager.GetButtonUp("MoveLeft")) 
        {
            DoMove(0);
        }

        if (InputInGameManager.GetButtonUp("MoveRight")) 
        {
            DoMove(1);
        }
    }
}
