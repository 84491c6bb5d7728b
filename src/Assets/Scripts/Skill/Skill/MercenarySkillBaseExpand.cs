/*
 * Wraps another MercenarySkill and forwards its type, trigger flag, activation and deactivation to
 * it. After each forwarded call it runs the overridable SkillActiveExpand or SkillLoseExpand hook,
 * so subclasses can add behaviour.
 */
using UnityEngine;

public abstract class MercenarySkillBaseExpand : MercenarySkill
{
    private MercenarySkill Skill;
    public MercenarySkillBaseExpand(MercenarySkill skill)
    {
        this.Skill = skill;
    }

    public Skill skilltype
    {
        get { return this.Skill.skilltype; }
    }

    public bool GetNeedTrriger
    {
        get { return this.Skill.GetNeedTrriger; }
    }

    public virtual void SkillActiveExpand()
    {
    }
    //激活该技能
    public void ActiveSkill()
    {
        this.Skill.ActiveSkill();
        this.SkillActiveExpand();
    }
    public virtual void SkillLoseExpand()
    {
    }
    //取消激活该技能
    public void LoseSkill()
    {
        this.Skill.LoseSkill();
        this.SkillLoseExpand();
    }
}
