/*
 * Fires its special once when the AI comes within one unit of a position parsed from the action's
 * reason value; unlike the hit monitors it leaves its state in Specials.
 */
using UnityEngine;

public class GetPosMonitor : MonitorBase
{
    private AIGetFunction aiFunction;
    private AIWaveData waveData;
    private int specialNum;
    private bool isUpdate = true;

    private Vector3 pos = Vector3.zero;

    public GetPosMonitor( int num , SpecialState play , AIGetFunction function , AIWaveData data )
        : base (play, function, data)
    {
        waveData = data;
        aiFunction = function;
        specialNum = num;

        // Expects "x,y,z"; any other field count keeps pos at the origin, so the trigger then
        // fires near (0,0,0).
        string[] str = waveData.ActionDataList[specialNum].ActionReason.Value.Split( ',' );
        if (str.Length != 3 )
        {
            return;
        }

        pos = new Vector3( float.Parse( str[0] ) , float.Parse( str[1] ) , float.Parse( str[2] ) );
    }

    public override void UpdateListening()
    {
        if( !isUpdate )
        {
            return;
        }

        if (Vector3.Distance(aiFunction.AI_Data.transform.position, pos) < 1 )
        {
            isUpdate = false;
            aiFunction.AI_SpecialMessage.DoSpecial( specialNum );
        }
    }
}
