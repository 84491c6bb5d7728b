/*
 * Suicide action state: it picks a suicide behavior from the AI type number once, at construction,
 * then forwards the per-frame update and the start call to that behavior.
 */
using UnityEngine;

public class AIStateSuicide : AIState {
    private SuicideBehavior suicideBehavior;


    public AIStateSuicide(AIGetFunction function, AI ai,int aitype)
    {
        InitState(function, ai,aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype)
    {
        // Types 9, 10, 49 and 50 use SuicideBehaivorHostageFemale; every other type uses the
        // common behavior.
        switch (aitype)
        {
            case 9:
            case 10:
            case 49:
            case 50:
                suicideBehavior = new SuicideBehaivorHostageFemale(function, ai);break;
            default :
                suicideBehavior = new SuicideBehaivorCommon(function, ai);break;
        }
    }

    public void UpdateState()
    {
        suicideBehavior.Suicide();
    }


    public void StateStart()
    {
        suicideBehavior.SetStart();
    }
}
