/*
 * Fires a special once when the alive AIs of one Type number no more than a limit, both parsed
 * from the action's reason value, then removes its state from Specials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LiveThisNumMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private AIWaveData waveData;
    private int specialNum;
    private SpecialState m_state;
    private int AiType;
    private int AiNum;
    private bool isUpdate = true;
    public LiveThisNumMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
        :base( state , function , data )
    {

        m_state = state;
        specialNum = num;
        aiFunction = function;
        waveData = data;
        string[] str = waveData.ActionDataList[specialNum].ActionReason.Value.Split( ',' );
        // With fewer than two fields, AiType and AiNum stay at 0.
        if (str.Length < 2 )
        return;
        AiType = int.Parse( str[0] );
        AiNum = int.Parse( str[1] );
    }

    public override void UpdateListening()
    {

        if( !isUpdate )
        {
            return;
        }
        int num = 0;
        // Counts matches over the factory's alive dictionary on every poll; with the value "2,1"
        // it fires once at most one Type 2 AI remains.
        foreach( AIFunction_Data getdata in AIFactory.Instance.AllAliveAIDic.Values )
        {
            if( getdata.getData.Type == AiType )
            {
                num++;
            }
        }

        if( num <= AiNum )
        {
            isUpdate = false;
            aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
            this.aiFunction.AIControl.Specials.Remove( this.m_state );
        }
    }
}
