/*
 * Raises damage through RuleManager for a fixed hold of 5, while showing an effect child and a
 * spawned prefab under the main player. The hold-end callback and LoseSkill reset the extra damage
 * to 0 and destroy the prefab.
 */
using UnityEngine;
using MelvaLio.Game.Rule;
using MelvaLio.Game;

//该佣兵在技能持续时间内增加伤害
public class MercenarySkillFrenzy : MercenarySkillBase
{
    private MercenaryControl mercenaryControl;

    public MercenarySkillFrenzy(MercenaryControl mercenaryControl)
    {
        this.mercenaryControl = mercenaryControl;
        this.InitMercnearySkill();
    }

    private float AddDamagePercnet;
    private Transform SkillEffect;

    private long SkillTime;
    private long SkillCDTime;
    public void InitMercnearySkill()
    {

        AddDamagePercnet = (float)mercenaryControl.GetMercenaryData.mercenaryModel.EmployeeSkillInfo.Damage;
        SkillTime = 5;
        SkillCDTime = mercenaryControl.GetMercenaryData.mercenaryModel.EmployeeSkillInfo.CD;
        // The mercenary must have a child at MedikitPropEffect/Skill_Frenzy.
        SkillEffect = this.mercenaryControl.transform.FindChild("MedikitPropEffect").FindChild("Skill_Frenzy");
        this.InitMercnearySkill(Skill.Frenzy, SkillCDTime, SkillTime, true);
    }

    private GameObject kuangbao;
	//激活该技能
	public override void ActiveSkill()
    {
        if (!this.GetActive) { return; }
        // Activation requires the cooldown to be done and no hold to be running, so the bonus
        // cannot be applied twice at once.
        if (this.GetSkillCDIsFinish && !this.GetSkillIsHold)
        {
            base.ActiveSkill();
            SkillEffect.gameObject.SetActive(true);
            // After Destroy, Unity's null check is true, so each activation that follows a hold
            // spawns a fresh prefab. Reparenting then resets its scale and position to the
            // player's origin.
            if (kuangbao == null)
                kuangbao = Object.Instantiate(Resources.Load("Prefabs/Props/Prop_kuangbao")) as GameObject;
            kuangbao.transform.SetParent(GamePlayerManager.Instance.MainPlayer.transform);
            kuangbao.transform.localScale = new Vector3(1, 1, 1);
            kuangbao.transform.localPosition = Vector3.zero;
            RuleManager.Instance.AdditiveDamage(this.AddDamagePercnet);
        }
    }

    protected override void CallBack_SkillHoldCD()
    {
        RuleManager.Instance.AdditiveDamage(0);
        Object.Destroy(kuangbao);
    }

    public override void LoseSkill() 
    {
        base.LoseSkill();
        RuleManager.Instance.AdditiveDamage(0);
        Object.Destroy(kuangbao);
    }

    ~MercenarySkillFrenzy()
    {
    }
}
