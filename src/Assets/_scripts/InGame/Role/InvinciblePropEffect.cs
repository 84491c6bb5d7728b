/*
 * Makes the role invincible for a timed span while one of two effect objects is shown. SetPropUse
 * turns on the chosen effect and RoleHealthControl.IsInvincible. Update then counts keepTimer down
 * while IsActive is set and calls SetPropOver at zero, which turns both off and resets the timer
 * to CKEEPTIME. ChangePropEffectPar picks the effect before use: 0 for EffectPar, 1 for
 * LiveEffectPat.
 */
using UnityEngine;

/// <summary>
/// 无敌道具特效
/// </summary>
public class InvinciblePropEffect : RoleBasicPropEffect
{
    RoleHealthControl roleHealthControl;

    public GameObject EffectPar;
    public GameObject LiveEffectPat;

    /// <summary>
    /// Holds the effect currently chosen. It starts as EffectPar and stays on LiveEffectPat after
    /// ChangePropEffectPar(1) until ChangePropEffectPar(0) is called.
    /// </summary>
    GameObject Temppar;

    float keepTimer = 3;
    const int CKEEPTIME = 3; 

    public override void InitializeData(SimplePlayerData roledata)
    {
        Temppar = EffectPar;

        roleHealthControl = transform.root.GetComponent<RoleHealthControl>();

        base.InitializeData(roledata);
    }
    public override void ChangePropEffectPar(int temp = 0)
    {
        // Any other value of temp, or 1 with no LiveEffectPat assigned, keeps the current choice.
        if(temp == 0)
        {
            Temppar = EffectPar;
        }
        else if(temp == 1)
        {
            if(LiveEffectPat)
            {
                Temppar = LiveEffectPat;
            }
        }
        base.ChangePropEffectPar(temp);
    }
    public override void SetPropReadyToUse()
    {
        base.SetPropReadyToUse();
    }
    public override void SetPropUse()
    {
        if(Temppar != null)
        {
            Temppar.SetActive(true);
        }
        roleHealthControl.IsInvincible = true;
        base.SetPropUse();
    }
    public override void SetPropOver()
    {
        if(Temppar!=null)
        {
            Temppar.SetActive(false);
        }
        // Resetting here means the next plain SetPropUse lasts CKEEPTIME seconds unless
        // SetPropUse(float) sets another length first.
        keepTimer = CKEEPTIME;
        roleHealthControl.IsInvincible = false;
        base.SetPropOver();
    }

    /// <summary>
    /// 使用时间自定义
    /// </summary>
    /// <param name="Time">玩家复活目前3S</param>
    public void SetPropUse(float Time)
    {
        // The timer is set before activation, so this use lasts Time seconds; for example, 3 gives
        // three seconds of invincibility.
        keepTimer = Time;
        SetPropUse();
    }
    #region 辅助类

    void Update()
    {
        if(!IsActive)
        {
            return;
        }
        UpdateEffect();
    }
    void UpdateEffect()
    {
        keepTimer -= Time.deltaTime;
        if(keepTimer <= 0)
        {
            SetPropOver();
        }
    }

    /// <summary>
    /// 专门开关测试的
    /// </summary>
    /// <param name="active"></param>
    public override void SetTestUse(bool active)
    {
        if(Temppar!= null)
        {
            Temppar.SetActive(active);
        }
        // This does not set IsActive, so no timer runs and the state holds until this is called
        // again with false.
        roleHealthControl.IsInvincible = active;
    }

    #endregion


}
