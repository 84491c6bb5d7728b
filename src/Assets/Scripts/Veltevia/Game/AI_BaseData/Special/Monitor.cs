// Base of the AI monitors that watch for a wave's special action reason.
public abstract class Monitor
{
}
