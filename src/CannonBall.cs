// One level of the mecha cannon's shell skill: its level, the chance it triggers and the strength of its effect.
public class CannonBall
{
    public int Level;
    /// <summary>
    /// No range is checked here for either chance.
    /// </summary>
    public double TriggerChance;
    public double EffectChance;
}
