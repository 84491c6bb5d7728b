/*
 * Marks an enemy for mercenaries for five seconds. SetPropUse attaches EffectPar to EndTarget and
 * publishes the target as AIFactory.Instance.MercenaryTarget. Update counts the timer down while
 * IsActive, and SetPropOver detaches the effect and clears the target.
 */
using UnityEngine;

public class PointFirePropEffect : RoleBasicPropEffect
{
    public GameObject EffectPar;

    float keepTimer;

    public override void InitializeData(SimplePlayerData roledata)
    {
        if(EffectPar)
        {
            EffectPar.SetActive(false);
        }
        base.InitializeData(roledata);
    }

    public override void SetPropReadyToUse()
    {

        base.SetPropReadyToUse();
    }

    public override void SetPropUse()
    {
        if (EffectPar != null)
        {
            // With no EndTarget, base.SetPropUse is never reached, so IsActive stays false and no
            // timer runs.
            if (EndTarget != null)
            {
                EffectPar.SetActive(true);
                EffectPar.transform.SetParent(EndTarget.transform);
                EffectPar.transform.localPosition = Vector3.zero;
                keepTimer = 5;
                AIFactory.Instance.MercenaryTarget = EndTarget;
                base.SetPropUse();
            }
        }
    }
    public override void SetPropOver()
    {
        if (EffectPar != null)
        {
            EffectPar.SetActive(false);
            // Unparenting stops the hidden effect from following the target object afterwards.
            EffectPar.transform.SetParent(null);
        }
        AIFactory.Instance.MercenaryTarget = null;
        base.SetPropOver();
    }
    #region 辅助类

    void Update()
    {
        if (!IsActive)
        {
            return;
        }
        UpdateEffect();
    }
    void UpdateEffect()
    {
        keepTimer -= Time.deltaTime;
        if (keepTimer <= 0)
        {
            SetPropOver();
        }
    }


    #endregion
}
