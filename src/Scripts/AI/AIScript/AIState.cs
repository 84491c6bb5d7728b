/*
 * Holds the per-action AI states and two suicide behaviors. Each state class owns one behavior
 * object, chosen in InitState from the AI type number passed to its constructor. UpdateState
 * forwards each frame to that behavior, and StateStart forwards the start call. The suicide
 * behaviors are small step machines: they wait until SetStart, do their work on the next update,
 * take one more update, and then report IsBehaviorOver on every call. Callers such as
 * AIFunction_SpecialMessage poll that flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIStateBlowUp : AIState
{
    private BlowUpBehaivor firePointBehavior;


    /// <summary>
    /// The constructor only delegates to InitState. Calling InitState again replaces the behavior
    /// with a fresh one.
    /// </summary>
    public AIStateBlowUp(AIGetFunction function, AI ai, int aitype)
    {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype)
    {
        // aitype is not read, so every AI type blows up through BlowUpBehaivorCommon.
        firePointBehavior = new BlowUpBehaivorCommon(function, ai);
    }

    public void UpdateState()
    {
        firePointBehavior.BlowUp();
    }


    public void StateStart()
    {
        firePointBehavior.StateStart();
    }
}
public class AIStateSummon : AIState {
    private SummonBehaivor summonBehavior;

    public AIStateSummon(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        // Types 39 and 40 have their own summon behaviors; all other types use
        // SummonBehaivorCommon.
        switch (aitype) {
            case 39: summonBehavior = new SummonBehaivorForeignBoss(function, ai); break;
            case 40: summonBehavior = new SummonBehaivorCommander(function, ai); break;
            default: summonBehavior = new SummonBehaivorCommon(function, ai);break;
        }
    }

    public void UpdateState() {
        summonBehavior.Summon();
    }


    public void StateStart() {
        summonBehavior.StateStart();
    }
}
/// <summary>
/// Each state from here through AIStateCoverIdelLeft ignores aitype and always builds its one
/// Common behavior.
/// </summary>
public class AIStateSelfBlow : AIState {
    private SelfBlowBehaivor selfBlowBehavior;


    public AIStateSelfBlow(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        selfBlowBehavior = new SelfBlowBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        selfBlowBehavior.SelfBlow();
    }


    public void StateStart() {
        selfBlowBehavior.StateStart();
    }
}
/// <summary>
/// Burn state: UpdateState calls Burn on BurnBehaivorCommon every frame.
/// </summary>
public class AIStateBurn : AIState {
    private BurnBehaivor burnBehavior;


    public AIStateBurn(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        burnBehavior = new BurnBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        burnBehavior.Burn();
    }


    public void StateStart() {
        burnBehavior.StateStart();
    }
}
public class AIStateCloaking : AIState {
    private CloakingBehaivor cloakingBehavior;


    public AIStateCloaking(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        cloakingBehavior = new CloakingBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        cloakingBehavior.Cloaking();
    }


    public void StateStart() {
        cloakingBehavior.StateStart();
    }
}
/// <summary>
/// Shield state: StateStart and UpdateState both go straight to ShieldBehaivorCommon.
/// </summary>
public class AIStateShield : AIState {
    private ShieldBehaivor shieldBehavior;


    public AIStateShield(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        shieldBehavior = new ShieldBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        shieldBehavior.Shield();
    }


    public void StateStart() {
        shieldBehavior.StateStart();
    }
}
public class AIStateDownShoot : AIState {
    private DownShootBehaivor downShootBehavior;


    public AIStateDownShoot(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        downShootBehavior = new DownShootBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        downShootBehavior.DownShoot();
    }


    public void StateStart() {
        downShootBehavior.StateStart();
    }
}
/// <summary>
/// Hijack state: uses HijackBehaivorCommon for every AI type.
/// </summary>
public class AIStateHijack : AIState {
    private HijackBehaivor hijackBehavior;


    public AIStateHijack(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new HijackBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.Hijack();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
public class AIStateCoverIdelLeft : AIState {
    private CoverIdelLeftBehaivor hijackBehavior;


    public AIStateCoverIdelLeft(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new CoverIdelLeftBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.CoverIdelLeft();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
public class AIStateMove : AIState
{
    private MoveBehavior moveBehavior;


    public AIStateMove(AIGetFunction function, AI ai,int aitype)
    {
        InitState(function, ai,aitype);
    }
    //初始化行为状态
    public void InitState(AIGetFunction function, AI ai,int aitype)
    {
        // Types 22 and 24 share CarMoveDontLookMan, and 33 and 34 share TargetMoveBehavior. Types
        // 15, 18 and 10 each have their own behavior, and all others use MoveBehaviorCommon. Type
        // 24 is also special-cased in the shoot and rocket states.
        switch(aitype)
        { 
            case 15:moveBehavior = new CorpseFatMoveBehavior(function,ai);break;
            case 18:moveBehavior = new ZBIMoveBehavior(function,ai);break;
            case 22:moveBehavior = new CarMoveDontLookMan(function,ai);break;
            case 24:moveBehavior = new CarMoveDontLookMan(function,ai);break;
            case 33:
            case 34: moveBehavior = new TargetMoveBehavior(function, ai); break;
            case 10: moveBehavior = new MoveBehaviorOverNotLookat(function, ai); break;
            default :moveBehavior = new MoveBehaviorCommon(function, ai);break;
        }
    }

    public void UpdateState()
    {
        moveBehavior.Move();
    }


    public void StateStart()
    {
        // Move behaviors begin through SetStart, as do run, idle, grenade, rocket and suicide
        // behaviors. The other behaviors use StateStart.
        moveBehavior.SetStart();
    }
}
/// <summary>
/// Each state from here through AIStateFlyAttack ignores aitype and always builds its one Common
/// behavior, as the states above AIStateMove do.
/// </summary>
public class AIStateCoverIdelRight : AIState {
    private CoverIdelRightBehaivor hijackBehavior;


    public AIStateCoverIdelRight(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new CoverIdelRightBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.CoverIdelRight();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
public class AIStateIdelLeftRead : AIState {
    private IdelLeftReadBehaivor hijackBehavior;


    public AIStateIdelLeftRead(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new IdelLeftReadBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.IdelLeftRead();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
public class AIStateIdelRightRead : AIState {
    private IdelRightReadBehaivor hijackBehavior;


    public AIStateIdelRightRead(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new IdelRightReadBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.IdelRightRead();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
public class AIStateLeftReadShoot : AIState {
    private LeftReadShootBehaivor hijackBehavior;


    public AIStateLeftReadShoot(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new LeftReadShootBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.LeftReadShoot();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
public class AIStateRightReadShoot : AIState {
    private RightReadShootBehaivor hijackBehavior;


    public AIStateRightReadShoot(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new RightReadShootBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.RightReadShoot();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
public class AIStateNotReadShoot : AIState {
    private NotReadShootBehaivor hijackBehavior;


    public AIStateNotReadShoot(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new NotReadShootBehaivorCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.NotReadShoot();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
/// <summary>
/// Sweep attack state: UpdateState calls SweepAttack on the held behavior each frame.
/// </summary>
public class AIStateSweepAttack : AIState {
    private SweepAttack hijackBehavior;


    public AIStateSweepAttack(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype) {
        hijackBehavior = new SweepAttackCommon(function, ai);
    }

    public void UpdateState() {
        hijackBehavior.SweepAttack();
    }


    public void StateStart() {
        hijackBehavior.StateStart();
    }
}
/// <summary>
/// Fly attack state: uses FlyAttackCommon for every AI type.
/// </summary>
public class AIStateFlyAttack : AIState
{
    private FlyAttack hijackBehavior;


    public AIStateFlyAttack(AIGetFunction function, AI ai, int aitype)
    {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype)
    {
        hijackBehavior = new FlyAttackCommon(function, ai);
    }

    public void UpdateState()
    {
        hijackBehavior.FlyAttack();
    }


    public void StateStart()
    {
        hijackBehavior.StateStart();
    }
}
public class AIStateRun : AIState
{
    private RunBehavior runBehavior;
    public AIStateRun(AIGetFunction function, AI ai, int aitype)
    {
        InitState(function, ai, aitype);
    }
    //初始化行为状态
    public void InitState(AIGetFunction function, AI ai, int aitype)
    {

        // The switch has only a default case, so every type gets RunBehaviorCommon.
        switch (aitype)
        { 
            default :runBehavior = new RunBehaviorCommon(function, ai);break;
        }
       
    }

    public void UpdateState()
    {
        runBehavior.Run();
    }


    public void StateStart()
    {
        runBehavior.SetStart();
    }
}
public class AIStateShoot : AIState
{
    private ShootBehavior shootBehavior;


    public AIStateShoot(AIGetFunction function, AI ai,int aitype)
    {
        InitState(function, ai,aitype);
    }
    //初始化行为状态
    public void InitState(AIGetFunction function, AI ai,int aitype)
    {
        // Types 12, 14, 15 and 42 get AttackBehavorCommon, which is the only behavior here that
        // also receives aitype. Type 24 gets the armoured-car shooter, types 3 and 27 the sniper,
        // and every other type ShootBehaviorCommon.
        switch (aitype)
        { 
            case 12:
            case 14:
            case 15:
            case 42:shootBehavior = new AttackBehavorCommon(function,ai,aitype);break;
            case 24: shootBehavior = new ShootBehaviorArmouredCar(function, ai); break;
            case 27:
            case 3:shootBehavior = new ShootBehaviorSniper(function, ai);break;
            default : shootBehavior = new ShootBehaviorCommon(function,ai);break;
        }
    }

    public void UpdateState()
    {
        shootBehavior.Shoot();
    }

    public void StateStart()
    {
        shootBehavior.StateStart();
    }
}
public class AIStateIdleDown : AIState {
    private IdleDownBehavior idleDownBehavior;


    public AIStateIdleDown(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }
    //初始化IDLE行为状态
    public void InitState(AIGetFunction function, AI ai, int aitype) {
        // Every AI type idles down through IdleDownBehaviorCommom.
        idleDownBehavior = new IdleDownBehaviorCommom(function, ai);
    }

    public void UpdateState() {
        idleDownBehavior.IdleDown();
    }


    public void StateStart() {
        idleDownBehavior.SetStart();
    }
}
public class AIStateIdleStand : AIState {
    private IdleStandBehavior idleStandBehavior;


    public AIStateIdleStand(AIGetFunction function, AI ai, int aitype) {
        InitState(function, ai, aitype);
    }
    //初始化IDLE行为状态
    public void InitState(AIGetFunction function, AI ai, int aitype) {
        // Types 33 and 34 get TargetIdleStandBehavior, which matches their TargetMoveBehavior in
        // the move state.
        switch (aitype) {
            case 33:
            case 34: idleStandBehavior = new TargetIdleStandBehavior(function, ai); break;
            default: idleStandBehavior = new IdleStandBehaviorCommom(function, ai); break;
        }
    }

    public void UpdateState() {
        idleStandBehavior.IdleStand();
    }


    public void StateStart() {
        idleStandBehavior.SetStart();
    }
}
public class AIStateReload : AIState
{
    private ReloadBehavior reloadBehavior;


    public AIStateReload(AIGetFunction function, AI ai, int aitype)
    {
        InitState(function, ai, aitype);
    }
    //初始化行为状态
    public void InitState(AIGetFunction function, AI ai, int aitype)
    {
        // Types 25, 26 and 27 replace reloading with DirectBehaviorCommom; all other types use
        // ReloadBehaviorCommom.
        switch (aitype)
        { 
            case 25://最后一波 摩托
            case 26://最后一波 摩托2
            case 27://最后一波 摩托3
                reloadBehavior = new DirectBehaviorCommom(function, ai);break;
            default :reloadBehavior = new ReloadBehaviorCommom(function, ai);break;
        }
    }

    public void UpdateState()
    {
        reloadBehavior.Reload();
    }


    public void StateStart()
    {
        reloadBehavior.StateStart();
    }
}
public class AIStateGrenade : AIState
{
    private GrenadeBehavior grenadeBehavior;

    public AIStateGrenade(AIGetFunction function, AI ai, int aitype)
    {
        InitState(function, ai, aitype);
    }
    //初始化行为状态
    public void InitState(AIGetFunction function, AI ai, int aitype)
    {
        // The switch has only a default case, so every type gets GrenadeBehaviorCommon.
        switch(aitype)
        { 
            default :grenadeBehavior = new GrenadeBehaviorCommon(function,ai);break;
        }
    }

    public void UpdateState()
    {
        grenadeBehavior.Grenade();
    }

    public void StateStart()
    {
        grenadeBehavior.SetStart();
    }
}
public class AIStateRocket : AIState
{
    private RocketBehavior rocketBehavior;


    public AIStateRocket(AIGetFunction function, AI ai, int aitype)
    {
        InitState(function, ai, aitype);
    }
    public void InitState(AIGetFunction function, AI ai, int aitype)
    {
        // Types 24 and 31 have their own rocket behaviors, types 38, 43 and 45 share
        // RocketBehaviorFrontierGuard, and all others use RocketBehaviorCommon.
        switch (aitype)
        {
            case 24:rocketBehavior= new RocketBehaviorArmouredCar(function,ai);break;
            case 31: rocketBehavior = new RocketBehaviorRuinman(function, ai); break;
            case 43:
            case 45:
            case 38:
                rocketBehavior = new RocketBehaviorFrontierGuard(function, ai); break;
            default : rocketBehavior = new RocketBehaviorCommon(function,ai);break;
        }
        
    }

    public void UpdateState()
    {
        rocketBehavior.Rocket();
    }

    public void StateStart()
    {
        rocketBehavior.SetStart();
    }
}
public class AIStateMedic : AIState {
    private MedicBehavior medicBehavior;


    public AIStateMedic(AIGetFunction function, AI ai,int aitype) {
        InitState(function, ai,aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype)
    {
        // Every AI type heals through MedicBehaivorCommon.
        medicBehavior = new MedicBehaivorCommon(function, ai);
    }

    public void UpdateState()
    {
        medicBehavior.Medic();
    }


    public void StateStart()
    {
        medicBehavior.StateStart();
    }
}

public class AIStateFirePoint : AIState
{
    private FirePointBehavior firePointBehavior;


    public AIStateFirePoint(AIGetFunction function, AI ai, int aitype)
    {
        InitState(function, ai, aitype);
    }

    public void InitState(AIGetFunction function, AI ai, int aitype)
    {
        // Every AI type uses FirePointBehaivorCommon.
        firePointBehavior = new FirePointBehaivorCommon(function, ai);
    }

    public void UpdateState()
    {
        firePointBehavior.FirePoint();
    }


    public void StateStart()
    {
    }
}
/// <summary>
/// Default suicide: plays the Suicide animation and calls AI_Data.Suicide once, then reports the
/// behavior done.
/// </summary>
public class SuicideBehaivorCommon : SuicideBehavior {
    public enum SuicideState {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    private AIGetFunction getFunction;
    private SuicideState state;

    public SuicideBehaivorCommon(AIGetFunction function, AI ai) {
        getFunction = function;
        // The behavior starts in WaitBehavior, so Suicide does nothing until SetStart is called.
        state = SuicideState.WaitBehavior;
    }

    public void Suicide() {
        switch (state) {
            case SuicideState.WaitBehavior: break;
            // Runs once per start, and advances the state before acting.
            case SuicideState.InitBehavior:
                state = SuicideState.UpdateBehavior;
                getFunction.AI_Animator.Play("Suicide");
                getFunction.AI_Data.Suicide();
                break;
            case SuicideState.UpdateBehavior:
                // One extra update passes before the behavior reports done.
                state = SuicideState.OverBehavior;
                break;
            case SuicideState.OverBehavior:
                // The flag is set again on every call in this step. Trace after SetStart: update 1
                // starts the suicide, update 2 advances the state, and update 3 sets
                // IsBehaviorOver.
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public void SetStart()
    {
        // Calling this again reruns the whole sequence from InitBehavior.
        state = SuicideState.InitBehavior;
    } 
}
/// <summary>
/// Follows the same four-step machine as the common suicide, but the init step removes the AI
/// rather than playing an animation.
/// </summary>
public class SuicideBehaivorHostageFemale : SuicideBehavior {
    public enum SuicideState {
        WaitBehavior,
        InitBehavior,
        UpdateBehavior,
        OverBehavior
    }
    private AIGetFunction getFunction;
    private SuicideState state;

    public SuicideBehaivorHostageFemale(AIGetFunction function, AI ai) {
        getFunction = function;
        state = SuicideState.WaitBehavior;
    }

    public void Suicide() {
        switch (state) {
            case SuicideState.WaitBehavior: break;
            case SuicideState.InitBehavior:
                state = SuicideState.UpdateBehavior;
                // Unity destroys the GameObject at the end of the frame, so the lines below still
                // run on this call.
                MonoBehaviour.Destroy(getFunction.gameObject);
                // Drops the entry keyed by this wave's IC, so ID lookups in AllAliveAIDic no
                // longer find this AI. The check skips an entry that is already gone.
                if (AIFactory.Instance.AllAliveAIDic.ContainsKey(getFunction.AI_Data.waveData.IC))
                {
                    AIFactory.Instance.AllAliveAIDic.Remove(getFunction.AI_Data.waveData.IC);
                }
                break;
            case SuicideState.UpdateBehavior:
                state = SuicideState.OverBehavior;
                break;
            case SuicideState.OverBehavior:
                // Reached only if updates still arrive two calls after the init step.
                getFunction.AI_Data.IsBehaviorOver = true;
                break;
        }
    }

    public void SetStart() {
        state = SuicideState.InitBehavior;
    }
}
