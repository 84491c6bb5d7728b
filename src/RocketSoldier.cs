/// <summary>
/// 火箭兵
/// </summary>
public class RocketSoldier : AI
{
    /// <summary>
    /// Uses id 6 and adds crouched shooting and a rocket state that SetAIState selects for
    /// PROP_ROCKET. On death, IsDead's cleanup hides the rocket warning for this type.
    /// </summary>
    public RocketSoldier(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, 6);
        StateShoot = new AIStateShoot(function, this, 6);
        StateIdleDown = new AIStateIdleDown(function, this, 6);
        StateIdleStand = new AIStateIdleStand(function, this, 6);
        StateDownShoot = new AIStateDownShoot(function, this, 6);
        StateReload = new AIStateReload(function, this, 6);

        //火箭攻击
        StateRocket = new AIStateRocket(function, this, 6);

        GetFunction = function;
        State = StateIdleStand;
    }
}
