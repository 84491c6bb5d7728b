/// <summary>
/// 海军兵
/// </summary>
public class Marine : AI
{
    /// <summary>
    /// Builds the basic soldier set with id 5: move, shoot, crouched and standing idle, and reload.
    /// State starts as standing idle, assigned directly, so StateStart is not called.
    /// </summary>
    public Marine(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, 5);
        StateShoot = new AIStateShoot(function, this, 5);
        StateIdleDown = new AIStateIdleDown(function, this, 5);
        StateIdleStand = new AIStateIdleStand(function, this, 5);
        StateReload = new AIStateReload(function, this, 5);

        GetFunction = function;
        State = StateIdleStand;
    }
}
