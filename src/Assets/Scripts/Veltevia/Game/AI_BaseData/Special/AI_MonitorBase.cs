/// <summary>
/// Abstract base for polled trigger monitors; keeps the given SpecialState and leaves
/// UpdateListening to each subclass.
/// </summary>
public abstract class MonitorBase : Monitor , SpecialState
{
    protected SpecialState state;
    public abstract void UpdateListening();
    public MonitorBase( SpecialState getstate , AIGetFunction aifunction , AIWaveData data )
    {
        this.state = getstate;
    }
}
