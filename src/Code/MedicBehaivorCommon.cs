/*
 * Runs the AI healing behaviour as a small state machine. It idles until StateStart, calls
 * MedicalAI once, waits just over one second of frame time, and then reports IsBehaviorOver on
 * every later call. The caller must call Medic each frame for the timer to advance.
 */
using UnityEngine;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;

public class MedicBehaivorCommon : MedicBehavior
{
    public enum GrenadeState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior,
    };

    AIGetFunction getFunction;

    float dtime;
    GrenadeState state;

    public MedicBehaivorCommon(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = GrenadeState.WaitBehavior;
    }

    public void Medic()
    {
        switch (state)
        {
            case GrenadeState.WaitBehavior:
                break;
            case GrenadeState.InitBehavior:
                state = GrenadeState.UpdateBehavior;
                getFunction.AI_Data.MedicalAI();
                break;
            case GrenadeState.UpdateBehavior:
                dtime += Time.deltaTime;
                // dtime is reset so a later run started by StateStart times from zero.
                if (dtime > 1.0f)
                {
                    dtime = 0;
                    state = GrenadeState.OverBehavior;
                }
                break;
            case GrenadeState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public void StateStart()
    {
        state = GrenadeState.InitBehavior;
    }
}
