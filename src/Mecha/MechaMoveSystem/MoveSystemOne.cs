/*
 * Move system whose constructor and per-frame update both do nothing.
 */
using UnityEngine;

public class MoveSystemOne : MoveSystem 
{
    public MoveSystemOne() 
    {
    }


    public void UpdateMoveSystem()
    {
    
    }
}
