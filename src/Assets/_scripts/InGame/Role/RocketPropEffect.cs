/*
 * Drives a role's rocket prop. SetPropReadyToUse hides the current weapon, plays the "Rocket"
 * animation and mounts the launcher model in the current hand with its RocketShow mesh visible.
 * SetPropUseShow plays the follow-up animation. SetPropUse hides the loaded-rocket mesh and spawns
 * the projectile at CreateTarget, aimed at EndPos. SetPropOver hides the launcher, and the weapon
 * is shown again by the caller rather than here.
 */
using UnityEngine;

public class RocketPropEffect : RoleBasicPropEffect
{
    RoleAttackControl roleAttackControl;
    RoleAnimatorControl roleAnimatorControl;

    public GameObject EffectObj;
    public GameObject CreateObj;
    public Transform CreateTarget;

    /// <summary>
    /// Local Euler rotation given to the mounted model inside the hand.
    /// </summary>
    public Vector3 CreateObjAngle;


    public override void InitializeData(SimplePlayerData roledata)
    {
        if(EffectObj)
        {
            EffectObj.SetActive(false);
        }

        roleAttackControl = transform.root.GetComponent<RoleAttackControl>();
        roleAnimatorControl = transform.root.GetComponentInChildren<RoleAnimatorControl>();

        base.InitializeData(roledata);
    }
    public override void SetPropReadyToUse()
    {
        if(roleAttackControl)
        {
            roleAttackControl.SetCurrentWeaponShow(false);
        }
        if(roleAnimatorControl)
        {
            roleAnimatorControl.PlayAnimation("Rocket");
        }
        if(EffectObj)
        {
            // The model goes on the hand that holds the weapon, directly under its transform.
            Transform currenthand = roleAttackControl.GetCurrentHand;
            EffectObj.transform.SetParent(currenthand);
            EffectObj.transform.localPosition = Vector3.zero;
            EffectObj.transform.localEulerAngles = CreateObjAngle;

            EffectObj.SetActive(true);
            EffectObj.transform.FindChild("RocketShow").GetComponent<MeshRenderer>().enabled = true;
        }
        base.SetPropReadyToUse();
    }
    public override void SetPropUseShow()
    {
        if(roleAnimatorControl)
        {
            roleAnimatorControl.PlayAnimation("Rocket2");
        }
        base.SetPropUseShow();
    }

    public override void SetPropUse()
    {
        if(EffectObj != null)
        {
            // Only the RocketShow child's renderer is turned off, so the launcher stays in hand
            // until SetPropOver while the fired rocket no longer shows in it.
            EffectObj.transform.FindChild("RocketShow").GetComponent<MeshRenderer>().enabled = false;
        }
        if(CreateObj)
        {
            // The projectile starts at CreateTarget's world pose, so that transform has to be
            // assigned whenever CreateObj is. The sound is played on the new object.
            GameObject rocket =Instantiate(CreateObj, CreateTarget.position, CreateTarget.rotation) as GameObject;
            rocket.GetComponent<PropBombControl>().InitData(PropType.Rocket, RoleData.IsLocal, RoleData.PlayerID, (int)RoleData.Skill);
            MusicManager.Instance.PlayAudio("25", false, 9, rocket, 1);
            // As with the grenade, Throw expects a receiver on the spawned object, while
            // CreateTarget may have none.
            rocket.SendMessage("Throw", EndPos);

            rocket.SendMessage("CreateTarget", EndPos, SendMessageOptions.DontRequireReceiver);

        }

        base.SetPropUse();
    }
    public override void SetPropOver()
    {
        if(EffectObj)
        {
            EffectObj.SetActive(false);
        }

        base.SetPropOver();
    }



}
