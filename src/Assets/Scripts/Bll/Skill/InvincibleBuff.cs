/*
 * Sets the AI's invincible flag when created, and clears it on the frame UpdateListening sees the
 * lifetime expire.
 */
using UnityEngine;
using MelvaLio;

public class InvincibleBuff : BuffBase
{
    
    public InvincibleBuff(float time, float value, BuffBase buff, AIGetFunction aifunction, AIWaveData data)
        : base(time,  value, buff, aifunction, data)
    {
        aifunction.AI_Buff.IsInvincible = true;

    }
    public override void UpdateListening()
    {
        UpdateTime();
        if (IsOver)
        {
            aifunction.AI_Buff.IsInvincible = false;
        }
    }
}
