/*
 * Provides per-mercenary helpers for animation, target lookup, skills and health. Start subscribes
 * the instance to the static heal action and OnDisable removes it, so invoking that action heals
 * every subscribed mercenary at once. MercenaryDecreaseHealth runs the death sequence when HP
 * reaches zero. Healing is capped at MaxHp and is ignored once the mercenary is dead. Both health
 * paths update the UI callback and the message box.
 */
using UnityEngine;
using MelvaLio.InGame.Data;
using System;
using MelvaLio.Bll;
using MelvaLio.Model;
using MelvaLio.Commom;

public class MercenaryFunction : MonoBehaviour {
    private Animator mercenaryAnimator;
    MercenaryControl control;
    Transform PropEffect;
    void Start()
    {
        MercnearyAddHealthAction += MercenaryAddHealthWithPercent;
    }

    private void OnDisable()
    {
        MercnearyAddHealthAction -= MercenaryAddHealthWithPercent;
    }
    public void Init()
    {
        // Init requires the child path MedikitPropEffect/Prop_Medikit, which must itself have at
        // least one child; that first child is used as the heal effect.
        PropEffect=transform.FindChild("MedikitPropEffect").FindChild("Prop_Medikit").GetChild(0);
        mercenaryAnimator = GetComponentInChildren<Animator>();
        control = GetComponent<MercenaryControl>();
    }
    public void PlayAnimation(string name)
    {
        mercenaryAnimator.Play(name);
    }
    /// <summary>
    /// 找象
    /// </summary>
    public GameObject GetShootTarget()
    {
        // Every mercenary reads this same target from AIFactory.
        return AIFactory.Instance.MercenaryTarget;
    }
    /// <summary>
    /// 看向目标
    /// </summary>
    public void LookAtTarget()
    {
        if (GetShootTarget() != null )
        {
            transform.LookAt(GetShootTarget().transform);
        }
    }
    /// <summary>
    /// 这个动画是否正在播放
    /// </summary>
    public bool IsPlaying(string ClipName)
    {
        // Compares the current state of layer 0 with the full path name. For example, "Reload" is
        // checked as "Base Layer.Reload".
        string stateName = "Base Layer." + ClipName;
        return (mercenaryAnimator.GetCurrentAnimatorStateInfo(0).nameHash == Animator.StringToHash(stateName));
    }
    /// <summary>
    /// 这个动画播放多久
    /// </summary>
    public float AnimationLength()
    {
        // Returns the length in seconds of whatever state layer 0 is in now, not of a named clip.
        return  mercenaryAnimator.GetCurrentAnimatorStateInfo(0).length;
    }
    /// <summary>
    /// 技能是否上Ai 的主动技能
    /// </summary>
    public Skill GetSkill()
    {
        return control.GetMercenary.MercenarySkill.skilltype;

    }
    /// <summary>
    /// 是否需要Ai触发
    /// </summary>
	public bool IsNeedTrigger
    {
        // Reads GetNeedTrriger through MercenarySkillBase when the skill is one, and otherwise
        // through the declared type.
        get { if (control.GetMercenary.MercenarySkill is MercenarySkillBase)
            {
                MercenarySkillBase skill = (control.GetMercenary.MercenarySkill as MercenarySkillBase);
                return skill.GetNeedTrriger;

            }
            else
            {
                return control.GetMercenary.MercenarySkill.GetNeedTrriger;
            } 
        }
    }
    /// <summary>
    /// 使用雇佣兵减血的方法
    /// </summary>
    public void MercenaryDecreaseHealth(DamageData data)
    {

        // Once HP is at or below zero, further hits are ignored, so the death sequence runs only
        // once.
        if (control.GetMercenaryData.NowHp <= 0)
        {
            return;
        }
        // HP can go negative. For example, 30 HP taking 50 damage leaves -20, which triggers death
        // below.
        control.GetMercenaryData.NowHp -= data.Damage;
        if(UIMercenaryInfo.MercenaryBloodChange!=null)
        {
            UIMercenaryInfo.MercenaryBloodChange(control.GetMercenaryData.mercenaryModel.playerEmployeeId, control.GetMercenaryData.NowHp);
        }
        // Damage is passed as a positive value. Healing passes a negative one.
        control.GetMercenaryData.Message.SetBoold(data.Damage);
        if (control.GetMercenaryData.NowHp <= 0)
        {
            if(GamePlayerManager.Instance)
            {
                GamePlayerManager.Instance.DeadMercenary.Add(control);
            }
            control.Isdead = true;
            PlayAnimation("Dead");
            control.GetMercenary.MercenarySkill.LoseSkill();
            GamePlayerManager.Instance.DeleteMercenaryTarget(gameObject);
        }
    }
    /// <summary>
    /// 给雇佣兵加血的方法
    /// </summary>
    /// <param name="AddBlood"></param>
    public void MercnearyAddHealth(float AddBlood)
    {
        if (control.Isdead)
        {
            return;
        }
        if (PropEffect)
        {
            PropEffect.gameObject.SetActive(true);
        }
        // The heal amount is truncated and then capped. With 80 of 100 HP and a heal of 35.6, HP
        // becomes min(115, 100) = 100.
        control.GetMercenaryData.NowHp = Mathf.Min(control.GetMercenaryData.NowHp + (int)AddBlood, control.GetMercenaryData.MaxHp);
        control.GetMercenaryData.Message.SetBoold(-AddBlood);
        if ( UIMercenaryInfo.MercenaryBloodChange != null)
        {
            UIMercenaryInfo.MercenaryBloodChange(control.GetMercenaryData.mercenaryModel.playerEmployeeId, control.GetMercenaryData.NowHp);
        }
    }
    /// <summary>
    /// Static, so it is shared by all instances. The bool selects between a percentage heal and a
    /// flat amount.
    /// </summary>
    public static Action<float,bool> MercnearyAddHealthAction;
    /// <summary>
    /// 根据百分比增加血量使用
    /// </summary>
    public void MercenaryAddHealthWithPercent(float BloodPercent, bool IsPercent = true)
    {
        if (IsPercent)
        {
            // The percentage is a fraction of MaxHp. For example, 0.2 with a MaxHp of 150 heals
            // 30.
            float blood = control.GetMercenaryData.MaxHp * BloodPercent;
            MercnearyAddHealth(blood);
        }
        else
        {
            MercnearyAddHealth(BloodPercent);
        }
    }
    /// <summary>
    /// 技能触发Ai
    /// </summary>
    public void UseSkill(Skill Skill)
    {
        // Activates the skill only when it matches the requested type.
        if(GetSkill() == Skill)
        {
            control.GetMercenary.MercenarySkill.ActiveSkill();
        }
    }
    public void UseSkill()
    {
       control.GetMercenary.MercenarySkill.ActiveSkill();

    }

}
