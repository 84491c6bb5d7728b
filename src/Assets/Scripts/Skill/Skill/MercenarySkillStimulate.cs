/*
 * Adds the skill info's Attack value through RuleManager on activation and resets it to 0 in
 * LoseSkill.
 */
using UnityEngine;
using MelvaLio.Game.Rule;

//该佣兵刺激技能

public class MercenarySkillStimulate : MercenarySkillBase
{
    private MercenaryControl control;
    // Use this for initialization
    public MercenarySkillStimulate(MercenaryControl mercenaryControl)
    {
        this.control = mercenaryControl;
        this.InitMercnearySkill();
    }
    private float AddAttackPercnet;
    public void InitMercnearySkill()
    {
        AddAttackPercnet = (float)control.GetMercenaryData.mercenaryModel.EmployeeSkillInfo.Attack;
        // The skill is set up with no cooldown or hold, so no timers start and each activation
        // while the skill is active applies the bonus again.
        this.InitMercnearySkill(Skill.Stimulate);
    }
	//激活该技能
	public override void ActiveSkill()
    {
        if (!this.GetActive) { return; }
        base.ActiveSkill();
        RuleManager.Instance.AdditiveAttack(this.AddAttackPercnet);
    }

    public override void LoseSkill() 
    {
        base.LoseSkill();
        RuleManager.Instance.AdditiveAttack(0);
    }

    ~MercenarySkillStimulate()
    {
    }
}
