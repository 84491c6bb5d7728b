/*
 * Fires a special once when the AI is hit twice within about half a second of accumulated poll
 * time, then removes its state from Specials.
 */
using System.Collections.Generic;
using UnityEngine;

public class ByHitMoreMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private int specialNum;
    private SpecialState m_state;
    private int AiHp;
    private int AiHp2;
    private float timeDis;
    private bool isUpdate = true;
    public ByHitMoreMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
        : base( state , function , data )
    {
        m_state = state;
        specialNum = num;
        aiFunction = function;
    }

    public override void UpdateListening()
    {
        if( !isUpdate )
        {
            return;
        }
        // AiHp is the baseline; while health stays at or above it the timer resets and the
        // baseline follows health.
        if( AiHp > aiFunction.AI_Data.NowHP )
        {
            timeDis += Time.deltaTime;
            if( timeDis < 0.5f )
            {
                // Example: with baseline 100, a hit to 90 records AiHp2 = 90; a hit to 80 before
                // timeDis reaches 0.5 fires, and otherwise the baseline moves to current health.
                if( AiHp2 > aiFunction.AI_Data.NowHP )
                {
                    isUpdate = false;
                    aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
                    this.aiFunction.AIControl.Specials.Remove( this.m_state );
                }
                AiHp2 = aiFunction.AI_Data.NowHP;
            }
            else
            {
                timeDis = 0;
                AiHp = aiFunction.AI_Data.NowHP;
                AiHp2 = 0;
            }
        }
        else
        {
            timeDis = 0;
            AiHp = aiFunction.AI_Data.NowHP;
        }
    }
}
