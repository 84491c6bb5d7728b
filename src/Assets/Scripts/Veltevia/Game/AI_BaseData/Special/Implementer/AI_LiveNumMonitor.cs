/*
 * Fires a special once when the number of alive AIs in the factory drops to or below a count read
 * from the action's reason value, then removes its state from Specials.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LiveNumMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private AIWaveData waveData;
    private int specialNum;
    private SpecialState m_state;
    private bool isUpdate = true;

    public LiveNumMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
        :base( state , function , data )
    {
        m_state = state;
        specialNum = num;
        aiFunction = function;
        waveData = data;
    }

    public override void UpdateListening()
    {
        if( !isUpdate )
        {
            return;
        }

        // Example: a value of "3" fires when four alive AIs drop to three; the count is parsed
        // again on every poll.
        if( AIFactory.Instance.AllAliveAIDic.Count <= int.Parse( waveData.ActionDataList[specialNum].ActionReason.Value ) )
        {
            isUpdate = false;
            aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
            this.aiFunction.AIControl.Specials.Remove( this.m_state );  
        }
    }
}
