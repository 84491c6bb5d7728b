/*
 * Heals the role when used. The amount is fixed at initialization from prop data 1 according to
 * game mode: in PVP a flat value from the role's blood and skill, and in PVC, PVE and GVE a rate
 * that is also passed to mercenaries through MercenaryFunction. SetPropUse applies the heal and
 * starts a 2-second timer. Update counts it down while IsActive, and then SetPropOver hides
 * EffectPar.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
///玩家血量（回复道具）
using UnityEngine;

/// <summary>
/// 医疗道具
/// </summary>
public class MedikitPropEffect : RoleBasicPropEffect
{
    RoleHealthControl roleHealthControl;

    int   addBlood;
    float addBloodRate;
    bool addAllTeam;

    public GameObject EffectPar;

    float keepTimer;

    GamePropData propData;

    public override void InitializeData(SimplePlayerData roledata)
    {
        roleHealthControl = transform.root.GetComponent<RoleHealthControl>();

        base.InitializeData(roledata);
        // This runs after base.InitializeData because the PVP case below reads RoleData.
        propData = Singleton<GamePropBll>.Instance.GetPropData(1);
        //血量回复量
        switch (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode)
        {
            // Any mode not listed here leaves the three fields unchanged, which means zero and
            // false on a first call.
            case MainGameMode.PVP:
                // Example: Blood 100, PVPMultiple 0.3 and Skill 5 give (int)(30 + 5) = 35. The int
                // cast drops any fraction.
                addBlood = (int)(RoleData.Blood * propData.PVPMultiple + RoleData.Skill);
                addBloodRate = 0;
                addAllTeam = false;
                break;
            case MainGameMode.PVC:
            case MainGameMode.PVE:
                addBlood = 0;
                addBloodRate = propData.Damage;
                addAllTeam = true;
                break;
            case MainGameMode.GVE:
                addBlood = 0;
                addBloodRate = propData.Damage;
                addAllTeam = true;
                break;
        }
    }
    public override void SetPropReadyToUse()
    {

        base.SetPropReadyToUse();
    }

    public override void SetPropUse()
    {
        if(roleHealthControl)
        {
            // A zero value skips its heal call, so only the kind chosen for the mode is applied.
            if (addBlood != 0)
            {
                roleHealthControl.AddPlayerBloodByValue(addBlood);
            }
            if (addBloodRate != 0)
            {
                roleHealthControl.AddPlayerBloodByRate(addBloodRate);
            }
            // Mercenaries are healed only in the team modes, and only when a handler is registered
            // on the static action.
            if (addAllTeam && MercenaryFunction.MercnearyAddHealthAction != null)
            {
                if (addBloodRate != 0)
                {
                    MercenaryFunction.MercnearyAddHealthAction(addBloodRate, true);

                }
                else if (addBlood != 0)
                {
                    MercenaryFunction.MercnearyAddHealthAction(addBloodRate, false);
                }
            }
        }
        // Every use restarts the 2-second window before SetPropOver hides EffectPar.
        keepTimer = 2f;
        base.SetPropUse();
    }
    public override void SetPropOver()
    {
        if(EffectPar!= null)
        {
            EffectPar.SetActive(false);
        }
        base.SetPropOver();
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


    #endregion
}
