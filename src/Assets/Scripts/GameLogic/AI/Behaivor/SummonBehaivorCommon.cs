/*
 * Plays a summon gesture and holds for just over three seconds. StateStart moves to InitBehavior,
 * which on one call plays Telecontrol, plus an extra clip for wave type 26. UpdateBehavior then
 * gathers frame time past 3 before the behavior flags IsBehaviorOver.
 */
using UnityEngine;
public class SummonBehaivorCommon : SummonBehaivor
{
    private SummonState state;
    private AIGetFunction getFunction;
    private float dtime;
    public SummonBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = SummonState.WaitBehavior;
    }

    public void Summon()
    {
        switch (state)
        {
            case SummonState.WaitBehavior:

                break;
            case SummonState.InitBehavior:
                // InitBehavior runs once per start, so the animation and clip fire once per run.
                state = SummonState.UpdateBehavior;
                if (getFunction.AI_Data.waveData.Property.Type == 26)
                {
                    MusicManager.Instance.PlayOnceAudio("Boss_tj",false);
                }
                getFunction.AI_Animator.Play("Telecontrol",2);
                break;
            case SummonState.UpdateBehavior:
                dtime += Time.deltaTime;
                if (dtime > 3)
                {
                    // Zeroed on exit so that the next run again waits the full three seconds.
                    dtime = 0;
                    state = SummonState.OverBehavior;
                }
                break;
            case SummonState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public enum SummonState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    public void StateStart()
    {
        state = SummonState.InitBehavior;
    }
}
