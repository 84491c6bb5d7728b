/// <summary>
/// 朽命鸟
/// </summary>
public class Ornithopter : AI
{
    /// <summary>
    /// Uses id 47 and only moves, shoots and stands, with no reload or crouch states. It starts in
    /// standing idle.
    /// </summary>
    public Ornithopter(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, 47);
        StateShoot = new AIStateShoot(function, this, 47);
        StateIdleStand = new AIStateIdleStand(function, this, 47);

        GetFunction = function;
        State = StateIdleStand;
    }
}
