/*
 * Base for mercenary skills built on two one-shot MonoTimers, one for the cooldown and one for the
 * hold (duration). A subclass calls an InitMercnearySkill overload with both times in the same
 * unit. ActiveSkill then starts the cooldown and the hold. When each timer elapses, its flag is
 * reset, and CallBack_SkillCD or CallBack_SkillHoldCD lets the subclass react. LoseSkill blocks
 * later activations.
 */
using UnityEngine;
using MelvaLio.Base.Timer;

//佣兵技能的基类
public class MercenarySkillBase : MercenarySkill
{
    private bool NeedTrriger;//需要一个触发机制，区别对待
    private bool IsHold;//是否持续

    private Skill Skilltype;
    private MonoTimer gameTimer_SkillCD;
    private MonoTimer gameTimer_SkillHold;

    public bool GetNeedTrriger
    {
        get { return this.NeedTrriger; }
    }

    public bool GetIsHold
    {
        get { return this.IsHold; }
    }

    public Skill skilltype
    {
        get { return this.Skilltype; }
    }

    private bool SkillCDFinish = true;
    private bool SkillIsHold;//技能是否持续中

    public bool GetSkillCDIsFinish
    {
        get { return this.SkillCDFinish; }
    }
    public bool GetSkillIsHold
    {
        get { return this.SkillIsHold; }
    }

    private bool IsActive = true;
    public bool GetActive
    {
        get { return this.IsActive; }
    }

    private long SkillCDTime;//技能CD
    private long SkillHoldTime;//技能持续时间
    protected void InitMercnearySkill(Skill skilltype, long CDTime,long HoldTime,bool NeedTrriger)
    {
        this.Skilltype = skilltype;
        this.SkillCDTime = CDTime;
        this.SkillHoldTime = HoldTime;
        this.NeedTrriger = NeedTrriger;
        // A hold time of zero means the skill has no duration phase.
        this.IsHold = HoldTime == 0 ? false : true;
    }

    protected void InitMercnearySkill(Skill skilltype)
    {
        // Chains to the longer overloads with zero cooldown, zero hold and no trigger, so no timer
        // ever starts for such a skill.
        this.InitMercnearySkill(skilltype, 0,false);
    }

    protected void InitMercnearySkill(Skill skilltype, long CDTime, bool NeedTrriger)
    {
        this.InitMercnearySkill(skilltype, CDTime, 0,NeedTrriger);
    }

	//激活该技能
	public virtual void ActiveSkill()
    {
        if (!IsActive)
        {
            return;
        }
        // Order matters: StartSkillCD refuses to start while a hold is running, so the cooldown
        // must start before StarSkillHoldCD sets SkillIsHold.
        this.StartSkillCD();
        this.StarSkillHoldCD();
    }

	//取消激活该技能
	public virtual void LoseSkill()
    {
        // Nothing in this class sets IsActive back to true, and timers already running still fire
        // their callbacks.
        this.IsActive = false;
    }

    //开始技能CD
    private void StartSkillCD()
    {
        // With zero cooldown no timer runs and SkillCDFinish stays true, so the skill can fire
        // again at once.
        if (SkillCDTime == 0) { return; }
        // A new cooldown starts only when the previous one is done and no hold is running.
        if (this.SkillCDFinish && !SkillIsHold)
        {
            this.SkillCDFinish = false;
            gameTimer_SkillCD = new MonoTimer(SkillCDTime);

            // The interval is the time multiplied by 1000, e.g. a cooldown of 3 gives 3000.
            // AutoReset false makes the timer fire once, and IgnoreTimeScale false lets game time
            // scaling stretch it.
            gameTimer_SkillCD.Interval = SkillCDTime * 1000L;
            gameTimer_SkillCD.AutoReset = false;
            gameTimer_SkillCD.IgnoreTimeScale = false;
            gameTimer_SkillCD.Start();

            gameTimer_SkillCD.Elapsed += new ElapsedEventHandler(SkillCD);
            gameTimer_SkillCD.Enabled = true;
        }
    }
    /// <summary>
    /// Elapsed handler: it stops the timer, marks the cooldown done, then calls the subclass hook,
    /// which may activate the skill again.
    /// </summary>
    private void SkillCD(object o, ElapsedEventArgs e)
    {
        if (gameTimer_SkillCD != null)
        {
            gameTimer_SkillCD.Stop();
        }
        this.SkillCDFinish = true;
        this.CallBack_SkillCD();
    }
    protected virtual void CallBack_SkillCD()
    {
      
    }

    //开始技能持续CD
    private void StarSkillHoldCD()
    {
        if (SkillHoldTime == 0) { return; }
        if (!SkillIsHold)
        {
            this.SkillIsHold = true;
            gameTimer_SkillHold = new MonoTimer(SkillHoldTime);

            gameTimer_SkillHold.Interval = SkillHoldTime * 1000L;
            gameTimer_SkillHold.AutoReset = false;
            gameTimer_SkillHold.IgnoreTimeScale = false;
            gameTimer_SkillHold.Start();

            gameTimer_SkillHold.Elapsed += new ElapsedEventHandler(SkillHoldCD);
            gameTimer_SkillHold.Enabled = true;
        }
    }
    private void SkillHoldCD(object o, ElapsedEventArgs e)
    {
        if (gameTimer_SkillHold != null)
        {
            gameTimer_SkillHold.Stop();
        }
        this.SkillIsHold = false;
        this.CallBack_SkillHoldCD();
    }
    protected virtual void CallBack_SkillHoldCD()
    {
       
    }
}
