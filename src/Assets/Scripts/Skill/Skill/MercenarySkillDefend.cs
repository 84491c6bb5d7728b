/*
 * When its cooldown is done, activation starts the base timers, puts the main player's invincible
 * prop effect in use for the hold time and refreshes the mercenary's cooldown display.
 */
using UnityEngine;
using MelvaLio.Game.Rule;
using MelvaLio.Game;

//该佣兵物理免疫
public class MercenarySkillDefend : MercenarySkillBase
{
    private MercenaryControl control;

    private RolePropsControl PropCol;

    public MercenarySkillDefend(MercenaryControl control)
    {
        this.control = control;
        this.InitMercnearySkill();
    }

    private int SkillCD = 2;
    private int SkillHoldCD = 3;

    private void InitMercnearySkill()
    {
        // The defaults 2 and 3 are replaced by the skill info's CD and Time values before the
        // timers are set up.
        SkillCD = control.GetMercenaryData.mercenaryModel.EmployeeSkillInfo.CD;
        SkillHoldCD = control.GetMercenaryData.mercenaryModel.EmployeeSkillInfo.Time;
        this.InitMercnearySkill(Skill.Defend, SkillCD, SkillHoldCD, true);
        PropCol = GamePlayerManager.Instance.MainPlayer.GetComponent<RolePropsControl>();
    }

    //激活该技能
    public override void ActiveSkill()
    {
        if (!this.GetActive) { return; }
        if (this.GetSkillCDIsFinish)
        {
            base.ActiveSkill();
            // If the player's prop is not an InvinciblePropEffect, the effect is skipped, but the
            // cooldown and hold still run.
            InvinciblePropEffect E_PHProp = this.PropCol.InvincibleProp as InvinciblePropEffect;
            if (E_PHProp)
            {
                E_PHProp.SetPropUse(SkillHoldCD);
            }
           UIMercenaryInfo.Mercenarycd(this.control.GetMercenaryData.mercenaryModel.playerEmployeeId);
        }
    }
}
