/// <summary>
/// 哈利-男
/// </summary>
public class NewHostageMale : AI
{
    /// <summary>
    /// The same state set as the other hostages, but with id 49. Any mapped action other than move,
    /// standing idle and suicide leaves State null.
    /// </summary>
    public NewHostageMale(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, 49);
        StateIdleStand = new AIStateIdleStand(function, this, 49);
        StateSuicide = new AIStateSuicide(function, this, 49);

        State = StateIdleStand;
        GetFunction = function;
    }
}
