/*
 * Base class for timed buffs. The constructor stores the duration, the value and the AI handles.
 * Subclasses call UpdateTime from UpdateListening on each frame and undo their effect once IsOver
 * turns true.
 */
using UnityEngine;
using MelvaLio;

public abstract class BuffBase : Buff,BuffState
{
    protected AIGetFunction aifunction;
    protected AIWaveData uc;
    protected BuffState state;
    protected float lifeTime;
    protected float skillValue;
    public bool IsOver=false;
    public BuffBase(float time, float value,BuffState getstate, AIGetFunction aifunction, AIWaveData data)
    {
        this.state = getstate;
        this.aifunction = aifunction;
        this.uc = data;
        this.lifeTime = time;
        this.skillValue = value;
        IsOver = false;
    }
    //持续时间改变由于buff效果时间改变
    public void UpdateTime()
    {
        // Counts down by frame time. IsOver flips only once lifeTime goes below zero, not when it
        // reaches exactly zero.
        lifeTime = lifeTime - Time.deltaTime;
        if (lifeTime < 0)
            IsOver = true;
    }
    public abstract void UpdateListening();
}
