/*
 * Fires a special once when the AI's health fraction falls below a percentage read from the
 * action's reason value, then removes its state from the control's Specials.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodChangeMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private AIWaveData waveData;
    private int specialNum;
    private SpecialState m_state;
    private bool isUpdate = true;

    public BloodChangeMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
        : base( state , function , data )
    {
        specialNum = num;
        aiFunction = function;
        waveData = data;
        m_state = state;
    }

    public override void UpdateListening()
    {
        if( !isUpdate )
        {
            return;
        }
        // The value is a percentage: "30" gives 0.3, so 45/150 = 0.3 does not fire but 44/150
        // does; the value is parsed again on every poll.
        if( (float)aiFunction.AI_Data.NowHP / (float)aiFunction.AI_Data.MaxHP < 0.01f * float.Parse( waveData.ActionDataList[specialNum].ActionReason.Value ) )
        {
            isUpdate = false;
            aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
            this.aiFunction.AIControl.Specials.Remove( this.m_state );            
        }
    }
}
