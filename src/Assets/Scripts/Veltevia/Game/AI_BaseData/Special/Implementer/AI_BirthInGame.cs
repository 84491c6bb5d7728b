/*
 * Fires the configured special once, on the first poll that finds the AI's IsInitData flag set,
 * and clears that flag so the same start is not seen twice.
 */
using UnityEngine;

public class AIBirthInGame : MonitorBase
{
    private AIGetFunction aiFunction;
    private int specialNum;
    private bool isUpdate = true;

    public AIBirthInGame( int num , SpecialState play , AIGetFunction function , AIWaveData data )
        : base( play , function , data )
    {
        aiFunction = function;
        specialNum = num;
    }

    public override void UpdateListening()
    {
        if (!isUpdate)
        {
            return;
        }

        if (aiFunction.AI_Data.IsInitData)
        {
            aiFunction.AI_Data.IsInitData = false;
            // Latched off so every later poll returns at once.
            isUpdate = false;
            aiFunction.AI_SpecialMessage.DoSpecial(specialNum);
        }
    }
}
