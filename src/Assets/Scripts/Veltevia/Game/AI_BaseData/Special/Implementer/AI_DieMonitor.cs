/*
 * Fires a special once when the AI whose id is the action's reason ID is found in the factory's
 * alive dictionary with IsDead set, then removes its state from Specials.
 */
using System.Collections.Generic;
using UnityEngine;

public class DieMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private AIWaveData waveData;
    private int specialNum;
    private SpecialState m_state;
    private bool isUpdate = true;

    public DieMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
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
        // An id absent from the dictionary never fires, so the target must still be listed when it
        // is flagged dead.
        if( AIFactory.Instance.AllAliveAIDic.ContainsKey( waveData.ActionDataList[specialNum].ActionReason.ID ) )
        {
            if( AIFactory.Instance.AllAliveAIDic[waveData.ActionDataList[specialNum].ActionReason.ID].IsDead )
            {
                isUpdate = false;
                aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
                this.aiFunction.AIControl.Specials.Remove( this.m_state );
            }
        }
    }
}
