/*
 * Healing skill with a cooldown but no hold. Each activation heals the main player by the Restore
 * rate. While the player's blood ratio stays below 0.3, the cooldown callback activates the skill
 * again.
 */
using UnityEngine;
using System;
using MelvaLio.Game;
using MelvaLio.Game.Rule;
using MelvaLio.Base.Timer;

//该佣兵每隔一段时间，如果玩家血量低于30%则加回Range(?,?)%，间隔多久执行一次，佣兵等级-->Range(?,?)%的加血
public class MercenarySkillPlusBlood : MercenarySkillBase
{
    private const float Percent = 0.3f; 
    private MercenaryControl mercenaryControl;
    // Use this for initialization
    public MercenarySkillPlusBlood(MercenaryControl mercenaryControl)
    {
        this.mercenaryControl = mercenaryControl;
        this.InitMercnearySkill();
    }
    private int SkillCDTime;
    private float PlusPercent;
    public void InitMercnearySkill()
    {
        SkillCDTime = mercenaryControl.GetMercenaryData.mercenaryModel.EmployeeSkillInfo.CD;
        this.InitMercnearySkill(Skill.PlusBlood, SkillCDTime, false);
        PlusPercent = (float)mercenaryControl.GetMercenaryData.mercenaryModel.EmployeeSkillInfo.Restore;
        Playerhealth = GamePlayerManager.Instance.MainPlayer.GetComponent<RoleHealthControl>();
    }
    public static Action SkillReCoverBlood;
    //激活该技能
    public override void ActiveSkill()
    {
        if (!this.GetActive) { return; }
        if (this.GetSkillCDIsFinish)
        {
            base.ActiveSkill();
            if (this.Playerhealth != null)
            {
               this.Playerhealth.AddPlayerBloodByRate(this.PlusPercent);
               // The ratio is read after healing: e.g. 0.2 is still below 0.3 and keeps the chain
               // going, while 0.5 stops it until ActiveSkill is called from outside.
               this.IsNeedPulsBlood = (this.Playerhealth.PlayerBloodRation < Percent) ? true : false;
            }
            UIMercenaryInfo.Mercenarycd(this.mercenaryControl.GetMercenaryData.mercenaryModel.playerEmployeeId);
        }
        else
        {
            // A call during cooldown only sets the flag, so the heal runs when the cooldown ends.
            this.IsNeedPulsBlood = true;
        }
    }

    private bool IsNeedPulsBlood;


    private MonoTimer gameTimer;
    private RoleHealthControl Playerhealth;

    /// <summary>
    /// With a cooldown of 0 no timer runs, so this hook never fires and no chain forms.
    /// </summary>
    protected override void CallBack_SkillCD()
    {
        if (IsNeedPulsBlood)
        {
            this.ActiveSkill();
        }
    }


}
