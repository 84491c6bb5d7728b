/*
 * Receives calls timed to an enemy's animations and turns each one into the matching attack or
 * visual change. Start looks up the AIGetFunction in the parent chain. Most handlers first reset
 * this object's local position to zero, then forward to getFunction.AI_Attack, often followed by
 * DecBullet to spend ammunition. Other handlers swap which weapon object is visible, move the held
 * weapon between hand objects, or toggle a particle object. FrenzyTransform and TransBlink pass a
 * world position from a dying enemy to its replacement through the private TransPos field.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI动作动画事件
/// </summary>
public class AIAnimationEven : MonoBehaviour {
    /// <summary>
    /// Serializable, so name and Animator pairs set in the Inspector can fill AIChildrenAnimator.
    /// InfoName is free text; IsName compares only the animator name.
    /// </summary>
    [System.Serializable]
    public class AnimatorStruct
    {
        public string InfoName;
        [SerializeField]
        private string animatorName;
        [SerializeField]
        private Animator anim;

        public string AnimatorName
        {
            get { return animatorName; }
        }

        public Animator Anim
        {
            get { return anim; }
        }

        /// <summary>
        /// Exact, case-sensitive comparison against the serialized animator name.
        /// </summary>
        public bool IsName(string name)
        {
            return AnimatorName.Equals(name);
        }
    }

    /// <summary>
    /// Found in Start on this object or one of its ancestors. Every handler that reaches AI_Attack
    /// or AI_Data depends on it being set.
    /// </summary>
    private AIGetFunction getFunction;
    public List<AnimatorStruct> AIChildrenAnimator;

    public GameObject FirstWeapon;
    public GameObject SecondWeapon;
    public GameObject LeftHand;
    public GameObject RightHand;
    public GameObject Partic;
    /// <summary>
    /// World position handed from a frenzied enemy to its replacement. The field is private, but
    /// FrenzyTransform writes it on the new instance, which C# allows within the same class.
    /// </summary>
    private Vector3 TransPos;

    void Start()
    {
        getFunction = GetComponentInParent<AIGetFunction>();
    }


    #region AI动画事件
    //突击兵
    public void Fire ()
    {
        //归位效果
        this.transform.localPosition = Vector3.zero;
        // Fires with a null argument, then spends one round through DecBullet.
        getFunction.AI_Attack.Fire(null);
        DecBullet(1);
	}
    //弹药减少一枚
    public void DecBullet(int num)
    {
        // Because DecBullet also resets the local position, calling it after an attack repeats
        // that reset.
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.DecBullet(num);
    }
	//手雷兵
    public void Grenade()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.Grenade(SecondWeapon);
        // The grenade model is SecondWeapon. It is passed to the throw and then hidden, so it
        // stays hidden until ShowGrenade runs again.
        HideGrenade();
	}
    //指挥官扔手雷
    public void CommonderGrenade()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.CommonderGrenade(SecondWeapon);
        // Same flow as Grenade, but uses the commander throw and plays a sound attached to this
        // object.
        MusicManager.Instance.PlayAudio("78_2", false, 10, this.gameObject, 1f);
        HideGrenade();
    }
    //霰弹兵
    public void Shotgun()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.ShotgunFire();
        DecBullet(1);
    }
    //火箭兵
    public void Rocket()
    {
        this.transform.localPosition = Vector3.zero;
        // Spends no ammunition; only handlers that call DecBullet reduce the round count.
        getFunction.AI_Attack.Rocket(null);
    }
    //RPK防空炮
    public void RocketRPK()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.RocketRPK();
    }
    //炸弹熊
    public void DistanceAttack()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.EarthCrack();
        DecBullet(1);
    }
    //火枪兵扫射攻击
    public void SaoFuAttack()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.SaoFuAttack();
    }
    /// <summary>
    /// 隐藏枪显示火箭筒
    /// </summary>
    public void HideWeaponShowRocket()
    {
        // Swaps only when both weapons are assigned. If either is missing, nothing changes.
        if (FirstWeapon && SecondWeapon)
        {
            FirstWeapon.SetActive(false);
            SecondWeapon.SetActive(true);
        }
    }
    /// <summary>
    /// 显示 第一把枪
    /// </summary>
    public void ShowFristWeapon()
    {
        if (FirstWeapon && SecondWeapon)
        {
            FirstWeapon.SetActive(true);
            SecondWeapon.SetActive(false);
        }
    }
    /// <summary>
    /// 传送
    /// </summary>
    public void TeleZBI()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.TeleZBI();
    }
    /// <summary>
    /// 召唤手雷
    /// </summary>
    public void CallGrenade()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.CallGrenade();
    }
    /// <summary>
    /// 丧尸自爆
    /// </summary>
    public void CorpseBlowUp()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.CorpseBlowUp();
    }
    /// <summary>
    /// CorpseAttack
    /// </summary>
    public void CorpseAttack()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.Attack();
    }
    public void Burner()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.Burn();
        // After the burn attack, the first weapon is shown again and SecondWeapon is hidden, but
        // only if both are assigned.
        ShowFristWeapon();
    }
    /// <summary>
    /// 人质
    /// </summary>
    public void HostageDie()
    {

    }
    /// <summary>
    /// CrazyGrenade
    /// </summary>
    public void CrazyGrenade()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.CrazyGrenade();
    }
    /// <summary>
    /// CrazyDie
    /// </summary>
    public void DieBlowUp()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.DieBlowUp();
    }
    /// <summary>
    /// HutherAttack
    /// </summary>
    public void FireKnife()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.FireKnife();
        DecBullet(1);
    }
    public void FireDu()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.FireDu();
        DecBullet(1);
    }
    public void FireLaser()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.FireLaser(null);
        DecBullet(1);
    }

    /// <summary>
    /// Each assigned hand fires one laser, but only one round is spent for the pair.
    /// </summary>
    public void DoubleFireLaser()
    {
        this.transform.localPosition = Vector3.zero;
        if (LeftHand)
        {
            getFunction.AI_Attack.FireLaser(LeftHand);
        }
        if (RightHand)
        {
            getFunction.AI_Attack.FireLaser(RightHand);
        }
        DecBullet(1);
    }
    public void FirePoison()
    {
        this.transform.localPosition = Vector3.zero;
        getFunction.AI_Attack.FirePoison();
        DecBullet(1);
    }
    public void DoubleFire()
    {
        this.transform.localPosition = Vector3.zero;
        if (LeftHand)
        {
            getFunction.AI_Attack.CustomFire(LeftHand);
        }
        if (RightHand)
        {
            getFunction.AI_Attack.CustomFire(RightHand);
        }
        DecBullet(1);
    }
    public void ShowHidePartic()
    {
        if (Partic)
        {
            // Toggles instead of setting a value, so show and hide events must stay paired or the
            // particles end up inverted.
            Partic.SetActive(!Partic.activeSelf);
        }
    }

    public void ChangeCatchWeaponHand()
    {
        this.transform.localPosition = Vector3.zero;
        // Moves the gun under the left hand and zeroes its local position and rotation so it sits
        // at the hand's origin. ReSetCatchWeaponHand does the same with the right hand.
        FirstWeapon.transform.parent = LeftHand.transform;
        FirstWeapon.transform.localPosition = Vector3.zero;
        FirstWeapon.transform.localEulerAngles = Vector3.zero;
    }
    public void ReSetCatchWeaponHand()
    {
        this.transform.localPosition = Vector3.zero;
        FirstWeapon.transform.parent = RightHand.transform;
        FirstWeapon.transform.localPosition = Vector3.zero;
        FirstWeapon.transform.localEulerAngles = Vector3.zero;
    }
    public void ShowGrenade()
    {
        SecondWeapon.SetActive(true);
    }
    public void HideGrenade()
    {
        SecondWeapon.SetActive(false);
    }

    public void DoctorLawAttack()
    {
        // Unlike most other attacks, this one does not reset the local position first.
        getFunction.AI_Attack.DoctorLawAttack();
        DecBullet(1);
    }

    /// <summary>
    /// Fires one rocket from each assigned weapon object, with no position reset and no ammunition
    /// spent.
    /// </summary>
    public void DoubleRocket()
    {
        if (FirstWeapon)
        {
            getFunction.AI_Attack.Rocket(FirstWeapon);
        }
        if (SecondWeapon)
        {
            getFunction.AI_Attack.Rocket(SecondWeapon);
        }
    }

    /// <summary>
    /// 狂暴蛇眼组件
    /// </summary>
    public void FrenzyTransform()
    {
        // Spawns the follow-up enemy by wave IC plus one; for example, IC 10 creates the enemy for
        // IC 11.
        AIGetFunction tempAI = AIFactory.Instance.CreateAIByIC(getFunction.AI_Data.waveData.IC + 1);
        // Copies this enemy's current world position into the new enemy, so its TransBlink event
        // can place it there.
        tempAI.AI_AnimationEven.TransPos = transform.position;
        // The original enemy is removed only after its replacement exists and holds the position.
        getFunction.AI_Data.SuicideRemove();
    }
    public void TransBlink()
    {
        
        getFunction.transform.position = TransPos;
        // Runs on the replacement: it jumps to the inherited position and turns toward the current
        // target. TransPos must already have been set by FrenzyTransform, or the enemy jumps to
        // the zero vector.
        getFunction.transform.LookAt(getFunction.AI_Data.GetTarget(false).transform);
    }
    public void TransIdle()
    {
        // Sets the animator component's current animation name to IdleStand.
        getFunction.AI_Animator.animationStrNow = "IdleStand";
    }
    #endregion

}
