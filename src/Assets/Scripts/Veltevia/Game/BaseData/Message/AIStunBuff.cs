/*
 * Sets the AI's IsStun on construction and clears it once the base lifetime update reports IsOver.
 */
using UnityEngine;

public class StunBuff : BuffBase
{
    public StunBuff( float time , float value , BuffBase buff , AIGetFunction aifunction , AIWaveData data )
        : base( time , value , buff , aifunction , data )
    {
        aifunction.AI_Buff.IsStun = true;
    }

    public override void UpdateListening()
    {
        UpdateTime();
        if( this.IsOver )
        {
            aifunction.AI_Buff.IsStun = false;
        }
    }
}
