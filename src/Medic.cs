/// <summary>
/// 医疗兵
/// </summary>
public class Medic : AI
{
    /// <summary>
    /// Uses id 7 and adds medikit use, crouched shooting and the cover states on top of the basic
    /// soldier set. It starts in standing idle without StateStart.
    /// </summary>
    public Medic(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, 7);
        StateShoot = new AIStateShoot(function, this, 7);
        StateIdleDown = new AIStateIdleDown(function, this, 7);
        StateIdleStand = new AIStateIdleStand(function, this, 7);
        StateReload = new AIStateReload(function, this, 7);

        //使用医疗包
        StateMedical = new AIStateMedic(function, this, 7);
        // StateDownShoot is built, but GetStateWithAIActionType has no branch that returns it, so
        // SetAIState cannot select it.
        StateDownShoot = new AIStateDownShoot(function, this, 7);

        //掩体
        StateIdelLeftRead = new AIStateIdelLeftRead(function, this, 7);
        // Each cover field is reachable through its own action type, for example IdelRightRead or
        // RightReadShoot.
        StateIdelRightRead = new AIStateIdelRightRead(function, this, 7);
        StateLeftReadShoot = new AIStateLeftReadShoot(function, this, 7);
        StateRightReadShoot = new AIStateRightReadShoot(function, this, 7);
        StateNotReadShoot = new AIStateNotReadShoot(function, this, 7);

        State = StateIdleStand;
        GetFunction = function;
    }
}
