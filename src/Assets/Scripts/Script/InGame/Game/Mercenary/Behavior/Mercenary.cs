/*
 * Holds a mercenary's three action states and its skill, and forwards per-frame updates to
 * whichever state is current. SetMercenaryState switches the state and restarts it. Each subclass
 * builds the same reload, shoot and idle states and differs only in the skill it creates.
 */
using MelvaLio.Bll;
using MelvaLio.Model;
using UnityEngine;

public class Mercenary {
    public MercenaryState MercenaryStateShoot;
    public MercenaryState MercenaryStateIdle;
    public MercenaryState MercenaryStateReload;
    public MercenarySkill MercenarySkill;

    /// <summary>
    /// The state that UpdateState advances each frame. When it is null, nothing runs.
    /// </summary>
    public MercenaryState State;
    public void UpdateState()
    {
        if (State != null)
        {
            State.UpdateState();
        }
    }
    /// <summary>
    /// The argument must not be null, because StateStart is called on it. Setting the state that is
    /// already current restarts it from the beginning.
    /// </summary>
    public void SetMercenaryState(MercenaryState state)
    {
        State = state;
        State.StateStart();
    }
    public MercenaryState GetState()
    {
        return State;
    }
}
/// <summary>
/// The subclasses below differ only in which MercenarySkill they create.
/// </summary>
public class MercenaryHungryWolf :Mercenary
{
    public MercenaryHungryWolf(MercenaryControl mercenaryControl)
    {
        MercenaryStateReload = new MercenaryStateReload(mercenaryControl);
        MercenaryStateShoot = new MercenaryStateShoot(mercenaryControl);
        MercenaryStateIdle = new MercenaryStateIdle(mercenaryControl);
        MercenarySkill =new MercenarySkillFrenzy(mercenaryControl);
    }
}
public class MercenaryIrene : Mercenary
{
    public MercenaryIrene(MercenaryControl mercenaryControl)
    {
        MercenaryStateReload = new MercenaryStateReload(mercenaryControl);
        MercenaryStateShoot = new MercenaryStateShoot(mercenaryControl);
        MercenaryStateIdle = new MercenaryStateIdle(mercenaryControl);
        MercenarySkill = new MercenarySkillPlusBlood(mercenaryControl);
    }
}
public class MercenaryLilis : Mercenary
{
    public MercenaryLilis(MercenaryControl mercenaryControl)
    {
        MercenaryStateReload = new MercenaryStateReload(mercenaryControl);
        MercenaryStateShoot = new MercenaryStateShoot(mercenaryControl);
        MercenaryStateIdle = new MercenaryStateIdle(mercenaryControl);
        MercenarySkill = new MercenarySkillStimulate(mercenaryControl);
    }
}
public class MercenaryShanmao : Mercenary
{
    public MercenaryShanmao(MercenaryControl mercenaryControl)
    {
        MercenaryStateReload= new MercenaryStateReload(mercenaryControl);
        MercenaryStateShoot = new MercenaryStateShoot(mercenaryControl);
        MercenaryStateIdle = new MercenaryStateIdle(mercenaryControl);
        MercenarySkill = new MercenarySkillDefend(mercenaryControl);
    }
}
