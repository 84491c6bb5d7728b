/*
 * Boss rocket attack, run by calling Rocket each frame. The first call shows a rocket warning.
 * After two seconds of accumulated time it spawns the rocket prop at the AI's second weapon, gives
 * it 1.5 times the wave attack as damage with a 2.5 range, aims its BurnFireTool at the AI's
 * current target and plays the Rocket animation. It then waits until the prop is gone or three
 * seconds pass, and after that reports IsBehaviorOver on every call. SetStart rearms it from the
 * warning step.
 */
using UnityEngine;

public class RocketBehaviorRuinman :RocketBehavior
{
    public enum GrenadeState
    {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior,
    };

    private AIGetFunction getFunction;
    private GameObject RocketLine;
    private LineRenderer lineScript;
    private float dtime;
    private float distance;
    private Vector3 centerPosition;
    private Ray ShootRay;
    RaycastHit ShootHit;
    GameObject tempBoom;
    GrenadeState state;

    GameObject Target;

    public RocketBehaviorRuinman(AIGetFunction function, AI ai)
    {
        getFunction = function;
        state = GrenadeState.WaitBehavior;
    }

    public void Rocket()
    {
        switch (state)
        {
            case GrenadeState.WaitBehavior:
                UIWarmming.Instance.ShowUIWarmming(PropType.Rocket);
                state = GrenadeState.InitBehavior;
                break;
            case GrenadeState.InitBehavior:
                // dtime serves as the wind-up timer here and as the flight timer later, so it is
                // zeroed at each handoff.
                if (dtime < 2.0f)
                {
                    dtime += Time.deltaTime;
                }
                else
                {
                    MusicManager.Instance.PlayBossAudio("Boss_lsjj");
                    string resourcesPath = "Prefabs/Props/Prop_Rocket_AI"; 
                    tempBoom = Object.Instantiate(Resources.Load(resourcesPath, typeof(GameObject))) as GameObject;
                    tempBoom.transform.position = getFunction.gameObject.GetComponentInChildren<AIAnimationEven>().SecondWeapon.transform.position;
                    GamePropData TmpPropData = new GamePropData();
                    TmpPropData.Type = PropType.Rocket;
                    // Example: a wave attack of 40 gives 60 damage.
                    TmpPropData.Damage = getFunction.AI_Data.waveData.Property.Attack * 1.5f;
                    TmpPropData.Rang = 2.5f;
                    TmpPropData.TriggerTime = 0.0f;
                    TmpPropData.PlayerMultiple = 1.0f;
                    tempBoom.GetComponent<PropBombControl>().InitData(TmpPropData, false, getFunction.AI_Data.waveData.IC);

                    BurnFireTool BurnControl = tempBoom.GetComponent<BurnFireTool>();
                    // GetTarget(false) must return an object, because its transform is read
                    // directly.
                    BurnControl.InitTarget(getFunction.AI_Data, getFunction.AI_Data.GetTarget(false).transform, getFunction.AI_Data.waveData, BurnFireTool.BurnHurtType.Once, false, null);
                    BurnControl.SetRunTime(1);
                    BurnControl.SetHurtFormAi(getFunction.AIControl.TypeAI);
                    BurnControl.isRun(true);
                    getFunction.AI_Animator.Play("Rocket");

                    dtime = 0;
                    state = GrenadeState.UpdateBehavior;
                }
                break;
            case GrenadeState.UpdateBehavior:
                dtime += Time.deltaTime;
                // A destroyed prop compares equal to null in Unity, so the attack can end before
                // the 3 s limit.
                if (tempBoom == null || dtime > 3.0f)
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

    public void SetStart()
    {
        state = GrenadeState.WaitBehavior;
    }

    GameObject GetShootTarget()
    {
        Target = getFunction.AI_Data.GetTarget(false);
        return Target;
    }
}
