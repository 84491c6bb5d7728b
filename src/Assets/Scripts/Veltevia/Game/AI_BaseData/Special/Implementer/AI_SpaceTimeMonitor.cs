/*
 * Fires its special repeatedly, once per interval of seconds read from the action's reason value,
 * by accumulating frame time across polls.
 */
using UnityEngine;

public class SpaceTimeMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private AIWaveData waveData;
    private int specialNum;
    private float time;
    private bool isUpdate = true;

    public SpaceTimeMonitor( int num , SpecialState state , AIGetFunction function , AIWaveData data )
        : base( state , function , data )
    {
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

        time += Time.deltaTime;
        // Parsed as whole seconds on every poll.
        int interval = int.Parse( waveData.ActionDataList[specialNum].ActionReason.Value );
        if( time >= interval )
        {
            // Subtracting keeps the overshoot: with an interval of 2, a time of 2.1 leaves 0.1
            // toward the next firing.
            time -= interval;
            aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
        }
    }
}
