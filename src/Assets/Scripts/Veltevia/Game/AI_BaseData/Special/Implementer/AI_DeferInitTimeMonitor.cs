/*
 * Fires its special on the first poll and never again; the data argument is passed to the base but
 * not kept here.
 */
using UnityEngine;

public class DeferInitTimeMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private int specialNum;
    private bool isUpdate = true;

    public DeferInitTimeMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
        : base( state , function , data )
    {
        specialNum = num;
        aiFunction = function;
    }

    public override void UpdateListening()
    {
        if( !isUpdate )
        {
            return;
        }

        // Latched before the call so the special runs only once.
        isUpdate = false;
        aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
    }
}
