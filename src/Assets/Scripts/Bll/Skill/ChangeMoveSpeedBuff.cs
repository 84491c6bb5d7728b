/*
 * Multiplies the AI's run speed by (1 + value) when created, and divides it back out when the
 * countdown ends.
 */
using UnityEngine;
using MelvaLio;
/// <summary>
/// 改变移动速度
/// </summary>
public class ChangeMoveSpeedBuff : BuffBase
{
    public ChangeMoveSpeedBuff(float time, float value,BuffBase buff, AIGetFunction aifunction, AIWaveData data)
        : base(time, value, buff, aifunction, data)
    {
        aifunction.AI_Data.getData.Runspeed = aifunction.AI_Data.getData.Runspeed * (1 + value);
    }
    //一个影响过程
    public override void UpdateListening()
    {
        UpdateTime();
        if (IsOver)
        {
            // Dividing by the same factor restores the speed. With value 0.5, a speed of 4 becomes
            // 4 × 1.5 = 6, then 6 / 1.5 = 4.
            aifunction.AI_Data.getData.Runspeed = aifunction.AI_Data.getData.Runspeed / (1 + skillValue);
        }
    }
}
