/*
 * Provides two mercenary states that follow the same cycle: StateStart moves from Wait to Init,
 * Init plays an animation, Update waits, and Over sets the behavior's IsStateOver and returns to
 * Wait. Each step advances once per frame, so the end is reported one frame after the wait
 * finishes. Idle waits a time that all idle states share. Reload waits until the Reload animation
 * is no longer the current state.
 */
using UnityEngine;

public class MercenaryStateIdle : MercenaryState
{
    public MercenaryStateIdle(MercenaryControl mercenaryControl)
    {
        InitState(mercenaryControl);
    }
    private State state;
    private MercenaryControl control;
    /// <summary>
    /// Static, so it is shared by every idle state of every mercenary. MercenaryBehavior sets it to
    /// 2 before a chosen idle, and OverBehavior resets it to 1.
    /// </summary>
    public static float m_Time = 2;
    private float dtime;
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
                control.GetMercenaryFunction.PlayAnimation("Idle");
                break;
            case State.UpdateBehavior:
                dtime += Time.deltaTime;
                // The comparison is strict. At 60 fps, a 2 s wait ends on the first frame where
                // the total exceeds 2, about the 121st.
                if (dtime > m_Time)
                {
                    dtime = 0;
                    state = State.OverBehavior;
                }
                break;
            case State.OverBehavior:
                state = State.WaitBehavior;
                m_Time = 1;
                control.GetMercenaryBehavior.IsStateOver = true;
                break;
            default:
                break;
        }
    }
    public void StateStart()
    {
        state = State.InitBehavior;
    }
    private enum State
    {

        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
}
public class MercenaryStateReload : MercenaryState
{
    public MercenaryStateReload(MercenaryControl mercenaryControl)
    {
        InitState(mercenaryControl);
    }
    private State state;
    private MercenaryControl control;
    private float dtime;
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
                control.GetMercenaryFunction.PlayAnimation("Reload");
                break;
            case State.UpdateBehavior:
                dtime += Time.deltaTime;
                // The wait ends as soon as the current base-layer state is anything other than
                // Reload. The dtime total is reset but does not decide when the wait ends.
                if (!control.GetMercenaryFunction.IsPlaying("Reload"))
                {
                    dtime = 0;
                    state = State.OverBehavior;
                }
                break;
            case State.OverBehavior:
                state = State.WaitBehavior;
                control.GetMercenaryBehavior.IsStateOver = true;
                break;
            default:
                break;
        }
    }

    public void StateStart()
    {
        state = State.InitBehavior;
    }
    private enum State
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
}
