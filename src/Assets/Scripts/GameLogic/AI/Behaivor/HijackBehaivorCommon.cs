/*
 * Sends the AI to seize the nearest HostageFemale. The first call picks the closest from
 * AI_Data.IsHasHostageFemale(), and later calls walk toward it until within 0.1. AI_Attack.Hijack
 * then takes over and the behavior waits for IsHijackOver. If the chosen hostage is in the SUICUDE
 * action, the hijack is skipped and the behavior ends at once. If no hostage can be found,
 * IsHijackOver is forced true so that it ends without acting.
 */
using System.Collections.Generic;
using UnityEngine;
public class HijackBehaivorCommon : HijackBehaivor
{
    /// <summary>
    /// The constructor leaves this at its default, WaitBehavior, and StateStart returns here for
    /// each new run.
    /// </summary>
    private HijackState state;
    private AIGetFunction getFunction;
    private GameObject HostageFemale;

    public HijackBehaivorCommon(AIGetFunction function, AI ai)
    {
        this.getFunction = function;
    }

    public void Hijack()
    {
        switch (state)
        {
            case HijackState.WaitBehavior:
                if (getFunction.AI_Data.IsHasHostageFemale().Count > 0)
                {
                    HostageFemale = FindNear(getFunction.AI_Data.IsHasHostageFemale());
                }
                state = HijackState.InitBehavior;
                break;
            case HijackState.InitBehavior:

                // Unity's object truth test also fails for a destroyed hostage, which sends this
                // call into the re-search branch below.
                if (HostageFemale)
                {
                    if (getFunction.AI_Move.MoveToPlayerNear(HostageFemale.transform.position, 0.1f))
                    {
						AIGetFunction aiget = HostageFemale.GetComponent<AIGetFunction>();
						if (aiget.AIControl.GetAI.GetAIActionType() == AIActionType.SUICUDE)
						{
							state = HijackState.OverBehavior;
							break;
						}
                        getFunction.AI_Attack.Hijack(aiget, 20);
                        EnemyTimeWarmmingControl.Instance.HappenTimeAndPosition(21, getFunction.transform, getFunction.AI_Data.waveData.IC);
                        state = HijackState.UpdateBehavior;
                    }
                    else
                    {
                        // This is issued again on every call until arrival, each time with the
                        // hostage's current position.
                        getFunction.AI_Animator.Play("Move", HostageFemale.transform.position);
                    }
                }
                else
                {
                    HostageFemale = FindNear(getFunction.AI_Data.IsHasHostageFemale());
                    if (HostageFemale == null)
                    {
                        // Marking the hijack over lets UpdateBehavior finish the run on the next
                        // call even though no hijack took place.
                        getFunction.AI_Attack.IsHijackOver = true;
                        state = HijackState.UpdateBehavior;
                    }
                }
                break;
            case HijackState.UpdateBehavior:
                if (getFunction.AI_Attack.IsHijackOver)
                {
                    state = HijackState.OverBehavior;
                }

                break;
            case HijackState.OverBehavior:
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public void StateStart()
    {
        state = HijackState.WaitBehavior;
    }

    /// <summary>
    /// Scans the list by straight-line distance from this AI. Ties keep the earlier entry and an
    /// empty list returns null, so hostages 4 and 2.5 units away give the second.
    /// </summary>
    private GameObject FindNear(List<GameObject> list)
    {
        float distance = float.MaxValue;
        GameObject near = null;
        for (int i = 0; i < list.Count; i++)
        {
            float dis = Vector3.Distance(getFunction.transform.position, list[i].transform.position);
            if (dis < distance)
            {
                distance = dis;
                near = list[i];
            }
        }
        return near;
    }

    public enum HijackState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
}
