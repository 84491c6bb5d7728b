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
        if( (int)time / int.Parse( waveData.ActionDataList[specialNum].ActionReason.Value ) == 0 )
        {
            aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
        }
    }
}
