/// <summary>
/// 炸弹客
/// </summary>
public class Demoman : AI
{
    /// <summary>
    /// Has no shoot or reload states: it can only move, crouch, stand idle and blow up. It starts
    /// in standing idle without StateStart.
    /// </summary>
    public Demoman(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, 8);
        StateIdleDown = new AIStateIdleDown(function, this, 8);
        StateIdleStand = new AIStateIdleStand(function, this, 8);

        //爆炸
        StateBlowUp = new AIStateBlowUp(function, this, 8);

        GetFunction = function;
        State = StateIdleStand;
    }
}
