/*
 * Fires a special once when the AI loses health while within one unit of a position parsed from
 * the action's reason value, then removes its state from Specials.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ByHitMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private AIWaveData waveData;
    private int specialNum;
    private Vector3 pos;
    private int AiHp;
    private SpecialState m_state;
    private bool isUpdate = true;

    public ByHitMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
        : base( state , function , data )
    {
        specialNum = num;
        aiFunction = function;
        waveData = data;
        m_state = state;

        // Expects "x,y,z"; any other field count leaves pos at Vector3.zero.
        string[] posStr = waveData.ActionDataList[specialNum].ActionReason.Value.Split(',');
        if (posStr.Length != 3)
        {
            return;
        }
        pos = new Vector3( float.Parse( posStr[0] ) , float.Parse( posStr[1] ) , float.Parse( posStr[2] ) );
    }

    public override void UpdateListening()
    {
        if( !isUpdate )
        {
            return;
        }
        if( Vector3.Distance( aiFunction.AI_Data.transform.position , pos ) < 1 )
        {
            // AiHp starts at 0 and is refreshed only while in range, so the first in-range poll
            // just records health and a later drop fires.
            if( AiHp > aiFunction.AI_Data.NowHP )
            {
                isUpdate = false;
                aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
                this.aiFunction.AIControl.Specials.Remove( this.m_state );
            }
           AiHp = aiFunction.AI_Data.NowHP;
            
        }
    }
}
