/*
 * Fires a special once when this AI's health fraction is at or below a threshold while a given AI
 * id is still in the factory's alive dictionary, then removes its state from Specials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ChangeBloodAtSceneMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private AIWaveData waveData;
    private int specialNum;
    private float HpValue;
    private int AiId;
    private SpecialState m_state;
    private bool isUpdate = true;

    public ChangeBloodAtSceneMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
        : base( state , function , data )
    {

        specialNum = num;
        aiFunction = function;
        waveData = data;
        // The reason value is "fraction,id": "0.5,7" gives HpValue 0.5 and AiId 7, and the
        // fraction is compared directly rather than as a percentage.
        string str = waveData.ActionDataList[specialNum].ActionReason.Value;
        string[] strArray = str.Split( ',' );
        AiId = int.Parse( strArray[1] );
        HpValue = float.Parse( strArray[0] );
        m_state = state;
    }

    public override void UpdateListening()
    {
        if( !isUpdate )
        {
            return;
        }

        // Both conditions must hold on the same poll.
        if( (float)this.aiFunction.AI_Data.NowHP / (float)this.aiFunction.AI_Data.MaxHP <= HpValue && AIFactory.Instance.AllAliveAIDic.ContainsKey( AiId ) )
        {
            isUpdate = false;
            aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
            this.aiFunction.AIControl.Specials.Remove( this.m_state );
            
        }

    }
}
