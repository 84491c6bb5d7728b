/// <summary>
/// 哈利-女
/// </summary>
public class NewHostageFemale : AI
{
    /// <summary>
    /// The same state set as the male hostage, but with id 50. Any mapped action other than move,
    /// standing idle and suicide leaves State null.
    /// </summary>
    public NewHostageFemale(AIGetFunction function)
    {
        StateMove = new AIStateMove(function, this, 50);
        StateIdleStand = new AIStateIdleStand(function, this, 50);
        StateSuicide = new AIStateSuicide(function, this, 50);

        State = StateIdleStand;
        GetFunction = function;
    }
}
