/*
 * Drives a role's grenade prop in stages called from outside. SetPropReadyToUse switches hands,
 * plays the first throw animation and attaches the held grenade model to the empty hand.
 * SetPropUse hides that model and spawns the thrown grenade at the empty hand, aimed at EndPos.
 * SetPropOver hides the model and calls ChangeWeaponHand again, pairing it with the call made when
 * the throw was readied.
 */
using UnityEngine;

public class GrenadePropEffect : RoleBasicPropEffect
{
    RoleAttackControl roleAttackControl;
    RoleAnimatorControl roleAnimatorControl;


    public GameObject EffectObj;
    public GameObject CreateObj;
    public Transform CreateTarget;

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


        roleAttackControl.ChangeWeaponHand();
        roleAnimatorControl.PlayAnimation("Grenade");
 
        if(EffectObj)
        {
            // The held model is placed under the empty hand's "Prop_Grenade_Target" child with
            // zero local offset and rotation, so that child's pose decides where the grenade
            // shows.
            Transform currenthand = roleAttackControl.GetEmptyHand.FindChild("Prop_Grenade_Target");
            EffectObj.transform.SetParent(currenthand);
            EffectObj.transform.localPosition = Vector3.zero;
            EffectObj.transform.localEulerAngles = Vector3.zero;

            EffectObj.SetActive(true);
        }
        base.SetPropReadyToUse();
    }
    public override void SetPropUseShow()
    {
        if(roleAnimatorControl)
        {
            roleAnimatorControl.PlayAnimation("Grenade2");
        }
        base.SetPropUseShow();
    }
    public override void SetPropUse()
    {
        if(EffectObj!= null)
        {
            EffectObj.SetActive(false);
        }

        if(CreateObj)
        {
            Transform currenthand = roleAttackControl.GetEmptyHand;

            // The projectile starts at the empty hand's world position and rotation.
            GameObject grenade = Instantiate(CreateObj,currenthand.position,currenthand.rotation) as GameObject;
            //获取当前玩家属性
            grenade.GetComponent<PropBombControl>().InitData(PropType.Grenade,RoleData.IsLocal,RoleData.PlayerID,(int)RoleData.Skill);

            // Throw is sent with the default options, so the spawned object is expected to have a
            // Throw handler. CreateTarget is optional.
            grenade.SendMessage("Throw", EndPos);

            grenade.SendMessage("CreateTarget",EndPos, SendMessageOptions.DontRequireReceiver);
        }
        base.SetPropUse();
    }
    public override void SetPropOver()
    {
        if(EffectObj)
        {
            EffectObj.SetActive(false);
        }
        if(roleAttackControl)
        {
            roleAttackControl.ChangeWeaponHand();
        }
        base.SetPropOver();
    }

}
