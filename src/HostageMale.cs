/// <summary>
/// 人质-男
/// </summary>
public class HostageMale : AI
{
    /// <summary>
    /// Passes id 9 to every state. Only moving, standing idle and suicide exist, so requesting a
    /// mapped action such as SHOOT leaves State null.
    /// </summary>
    public HostageMale(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, 9);
        StateIdleStand = new AIStateIdleStand(function, this, 9);
        StateSuicide = new AIStateSuicide(function, this, 9);

        State = StateIdleStand;
        GetFunction = function;
    }
}
