/*
 * Plays a mercenary's shooting animation once per round of the weapon clip, then switches to Idle
 * and reports completion. StateStart arms the state, and UpdateState, called each frame, advances
 * it from Init to Update to Over and back to Wait, setting the behaviour's IsStateOver on the last
 * step.
 */
using UnityEngine;

/// <summary>
/// 射击状态
/// </summary>
public class MercenaryStateShoot : MercenaryState
{
    private enum State
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior,
    }
    private State state;
    private float dtime;
    private int ClipNum;
    private MercenaryControl control;

    public MercenaryStateShoot(MercenaryControl mercenaryControl)
    {
        InitState(mercenaryControl);
    }

    public void InitState(MercenaryControl mercenaryControl)
    {
        state = State.WaitBehavior;
        control = mercenaryControl;
    }

    public void UpdateState()
    {
        switch (state)
        {
            case State.WaitBehavior:
                break;
            case State.InitBehavior:
                state = State.UpdateBehavior;
                // Adding 0.5 before the int cast rounds a positive clip size to the nearest whole
                // number, e.g. 7.6 gives 8.
                ClipNum = (int)(control.GetMercenaryFire.GetWeaponInfo.ClipSize + 0.5);
                control.GetMercenaryFunction.PlayAnimation("Shoot");
                dtime = 0.0f;
                break;
            case State.UpdateBehavior:
                dtime += Time.deltaTime;
                float time = 0.0f;
                if (control.GetMercenaryFunction.IsPlaying("Shoot"))
                {
                    // The duration is the animation length times the number of rounds, e.g. 0.4 ×
                    // 8 = 3.2 seconds. If Shoot is no longer playing, the limit is 0 and the state
                    // ends this frame.
                    time = control.GetMercenaryFunction.AnimationLength() * ClipNum;
                }
                if (dtime >= time)
                {
                    control.GetMercenaryFunction.PlayAnimation("Idle");
                    state = State.OverBehavior;
                }
                break;
            case State.OverBehavior:
                state = State.WaitBehavior;
                control.GetMercenaryBehavior.IsStateOver = true;
                break;
        }
    }

    public void StateStart()
    {
        state = State.InitBehavior;
    }
}
