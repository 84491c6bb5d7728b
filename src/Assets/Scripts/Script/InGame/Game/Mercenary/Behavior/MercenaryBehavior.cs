/*
 * Drives a fixed cycle of mercenary actions: Idle, then Shoot, then Reload, then Idle again. Each
 * choice starts the matching state on the Mercenary. The behavior then waits until that state sets
 * IsStateOver before it picks the next one, one frame later. Shoot is chosen only while a target
 * exists. Otherwise the mercenary idles and tries Shoot again afterward. The public
 * ChioseOneBehavior overload forces an immediate switch, which MercenaryFire uses after a kill.
 */
using UnityEngine;

public class MercenaryBehavior : MonoBehaviour
{
    private MercenaryControl mercenaryControl;
    private MercenaryCurrenBehavior mercenaryCurrenBehavior;
    private BehaviorState state;
    /// <summary>
    /// State objects set this when they finish. StartOneBehavior consumes it and resets it.
    /// </summary>
    private bool isStateOver;
    public bool IsStateOver
    {
        set { isStateOver = value; }
    }
    public void Init()
    {
        mercenaryControl = GetComponent<MercenaryControl>();
        // Starts with an idle state. Because both the next behavior and the phase default to their
        // first enum values, Idle is chosen again once this first idle ends.
        mercenaryControl.GetMercenary.SetMercenaryState(mercenaryControl.GetMercenary.MercenaryStateIdle);
    }
    /// <summary>
    /// Sets which behavior comes next and applies it right away, whatever the current phase is.
    /// </summary>
    public void ChioseOneBehavior(MercenaryCurrenBehavior mercenaryCurrenBehavior)
    {
        this.mercenaryCurrenBehavior = mercenaryCurrenBehavior; 
        ChioseOneBehavior();
    }
    public void UpdateMercenaryBehavior()
    {
        switch (state)
        {
            case BehaviorState.WaitBehavior:
                StartOneBehavior();
                break;
            case BehaviorState.ChioseBehavior:
                ChioseOneBehavior();
                break;
            default:
                break;
        }
    }
    private void StartOneBehavior()
    {
        if (isStateOver)
        {
            isStateOver = false;
            state = BehaviorState.ChioseBehavior;
        }
    }
    private void ChioseOneBehavior()
    {
        switch (mercenaryCurrenBehavior)
        {
            case MercenaryCurrenBehavior.Idle:
                // m_Time is static and shared by every idle state. It is set to 2 only for idles
                // chosen here. When an idle ends it drops to 1, so the fallback idle in the Shoot
                // branch lasts 1 s.
                MercenaryStateIdle.m_Time = 2;
                mercenaryControl.GetMercenary.SetMercenaryState(mercenaryControl.GetMercenary.MercenaryStateIdle);
                mercenaryCurrenBehavior = MercenaryCurrenBehavior.Shoot;
                break;
            case MercenaryCurrenBehavior.Reload:
                mercenaryControl.GetMercenary.SetMercenaryState(mercenaryControl.GetMercenary.MercenaryStateReload);
                mercenaryCurrenBehavior = MercenaryCurrenBehavior.Idle;
                break;
            case MercenaryCurrenBehavior.Shoot:
                if (mercenaryControl.GetMercenaryFunction.GetShootTarget() != null)
                {
                    mercenaryControl.GetMercenary.SetMercenaryState(mercenaryControl.GetMercenary.MercenaryStateShoot);
                    // After shooting comes Reload, and after Reload comes Idle.
                    mercenaryCurrenBehavior = MercenaryCurrenBehavior.Reload;
                }
                else
                {
                    // With no target the next behavior stays Shoot, so the mercenary keeps idling
                    // and retrying until a target appears.
                    mercenaryControl.GetMercenary.SetMercenaryState(mercenaryControl.GetMercenary.MercenaryStateIdle);
                }
                break;
            default:
                break;
        }
        state = BehaviorState.WaitBehavior;
    }
    private enum BehaviorState
    {
        WaitBehavior,
        ChioseBehavior
    }

    public enum MercenaryCurrenBehavior
    {
        Idle,
        Reload,
        Shoot
    }

}
