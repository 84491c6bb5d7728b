// Base of the buffs an AI carries.
public abstract class Buff
{
}
