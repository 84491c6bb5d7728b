/*
 * Equips a mercenary with its weapon model and fires single hitscan shots at the shared target.
 * Init picks the equipped weapon, or the default one, and places it under GunPos. It also sets the
 * pellet count and attaches a muzzle particle. Fire raycasts from the gun, handles the result by
 * the layer of the hit object's root, and then spawns a visual bullet that carries the bullet
 * data. For AI targets the damage is applied here directly and a kill resets the behavior to Idle.
 * For bunkers the damage travels in the bullet data instead.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Model;
using System;
using MelvaLio.InGame.Data;

public class MercenaryFire : MonoBehaviour
{
    Ray ShootRay;
    RaycastHit ShootHit;
    [SerializeField]
    GameObject Target;
    [SerializeField]
    GameObject GunPos;
    float damage;
    float criticle;
    float precision;
    public LayerMask ShootLay;
    [SerializeField]
    GameObject ShootFlyBullet;
    MercenaryControl control;
    EmployeeWeaponFightingDataModel weaponproperty;
    public Action<int> OnMercenaryKillAction;
    /// <summary>
    /// Set to 8 for shotguns and 1 otherwise. Here it only divides bunker damage.
    /// </summary>
    public int bullNumber;
    /// <summary>
    /// Used as the damage source ID and for kill reporting.
    /// </summary>
    private int mercenaryID = 0; 
    public GameObject WeaponParticle;
    public EmployeeWeaponFightingDataModel GetWeaponInfo
    {
        get { return weaponproperty; }
    }
    void Awake()
    {
        control = GetComponent<MercenaryControl>();
    }
    public void Init(PlayerEmployeeModel item)
    {
        mercenaryID = (int)item.playerEmployeeId;
        weaponproperty = PlayerWeaponBll.GetEmployeeWeaponFightingData(item.playerEmployeeId);
        bullNumber  = weaponproperty.PlayerWeaponInfo.WeaonBaseInfo.WeaponType == WeaponTypeEnum.ShotGun ? 8 : 1;
        PlayerWeaponModel model = PlayerWeaponBll.GetEmployeeUseWeapon(item.playerEmployeeId);
        // Uses the equipped weapon's ID, or the employee's default weapon when nothing is
        // equipped.
        int weaopnId;
        if (model == null)
        {
            weaopnId = item.EmployeeBaseProp.DefaultWeapon;
        }
        else
        {
            weaopnId = model.WeaonBaseInfo.Id;
        }
        string weaponPath = string.Format(MainGameData.Path_MercenaryWeapon, weaopnId);
        GameObject weapon = Resources.Load(weaponPath) as GameObject;
        GameObject gun = Instantiate(weapon) as GameObject;
        gun.transform.parent = GunPos.transform;
        gun.transform.localPosition = Vector3.zero;
        gun.transform.localEulerAngles = Vector3.zero;
        if (WeaponParticle)
        {
            Transform sparkTarget = gun.transform.FindChild("Target/SparkTarget");
            // The field starts as the prefab and is replaced by the spawned copy under the gun's
            // SparkTarget. Later SetActive calls act on that copy.
            WeaponParticle = Instantiate(WeaponParticle) as GameObject;
            WeaponParticle.transform.SetParent(sparkTarget);
            WeaponParticle.transform.localPosition = Vector3.zero;
            WeaponParticle.transform.localEulerAngles = Vector3.zero;
            WeaponParticle.SetActive(false);
        }
    }
    /// <summary>
    /// This instance is reused for every shot. For a hit on a layer other than AI, Ground or
    /// Bunker, only RayHit is refreshed and every other field keeps what the previous shot left.
    /// </summary>
    BulletBaseData bulletBaseData = new BulletBaseData();
    public void Fire()
    {
        MusicManager.Instance.PlayAudio("15_1", false, 10, gameObject, 1f);
        // Cancelling the pending hide means rapid shots keep the particle visible until 0.1 s
        // after the last one.
        CancelInvoke("HideParticle");

        // The sound above plays even when the call returns here for lack of a target.
        Target = control.GetMercenaryFunction.GetShootTarget();
        if (Target == null)
        {
            return;
        }
        transform.LookAt(Target.transform);
        // Assumes the gun spawned by Init is GunPos's first child, so Init must run before Fire.
        // If the gun has no BulletTarget, GunPos is used instead.
        Transform bulletTarget = GunPos.transform.GetChild(0).FindChild("Target/BulletTarget");
        if (bulletTarget == null)
        {
            bulletTarget = GunPos.transform;
        }
        // The ray starts at the bullet point but is aimed from GunPos. It gets the same upward and
        // non-negative random offset used elsewhere, within a range of 200.
        ShootRay = new Ray(bulletTarget.position, (Target.transform.position - GunPos.transform.position) + new Vector3(0, 0.5f, 0) + new Vector3(UnityEngine.Random.RandomRange(0, 1.0f), UnityEngine.Random.RandomRange(0, 1.0f), UnityEngine.Random.RandomRange(0, 1.0f)));
        if (Physics.Raycast(ShootRay, out ShootHit, 200, ShootLay))
        {
            bulletBaseData.RayHit = ShootHit;
            // The layer is read from the root object, so hitting any child part of an AI counts as
            // hitting the AI.
            int damageLayer = ShootHit.transform.root.gameObject.layer;
            if (damageLayer == LayerMask.NameToLayer("AI"))
            {
                bulletBaseData.IsEmpty = false;
                bulletBaseData.FunctionValue.IsUse = false;
                bulletBaseData.FunctionName = string.Empty;
                bulletBaseData.FunctionObject = ShootHit.transform.root.gameObject;
                // When CheckHit fails, the bullet still flies but nothing is damaged. The bullet
                // data gets no function name for AI hits either way.
                if (weaponproperty.CheckHit())
                {
                    DamageData damageData = new DamageData();
                    damageData.DamageFrom = mercenaryID;
                    damageData.Damage = (int)weaponproperty.CalcBulletDamage(ShootHit.transform.root.GetComponent<AIFunction_Data>().getData.Defend, ShootHit.distance);
                    damageData.Type = DamageType.COMMON;
                    damageData.DamagePosition = ShootHit.point;
                    AIControl aiControl = ShootHit.transform.root.GetComponent<AIControl>();
                    // Without an AIControl the method ends here, so no bullet is spawned and no
                    // particle is shown.
                    if (aiControl == null)
                        return;
                    // AI of type HostageFemale never takes damage from mercenaries.
                    if (aiControl.TypeAI != AIControl.AIType.HostageFemale) {
                        // A true return is treated as a kill. The mercenary switches to Idle at
                        // once, the UI is told, and a sound plays.
                        if (ShootHit.transform.root.GetComponent<AIFunction_Data>().AIDecreaseHealth(damageData))
                        {
                            control.GetMercenaryBehavior.ChioseOneBehavior(MercenaryBehavior.MercenaryCurrenBehavior.Idle);
                            UIMercenaryInfo.MercenaryKillAI((long)mercenaryID);
                            MusicManager.Instance.PlayOnceAudio("JS_ywd", true);
                        }
                    }
                }
            }
            else if (damageLayer == LayerMask.NameToLayer("Ground"))
            {
                // Ground hits only record impact data. IsUse stays false.
                bulletBaseData.IsEmpty = false;
                bulletBaseData.FunctionValue.IsUse = false;
                bulletBaseData.FunctionName = string.Empty;
                bulletBaseData.RayHit = ShootHit;
                bulletBaseData.FunctionObject =ShootHit.transform.root.gameObject;

                bulletBaseData.FunctionValue.Type = DamageType.COMMON;
                bulletBaseData.FunctionValue.DamagePosition = ShootHit.transform.root.position;


            }
            else if (damageLayer == LayerMask.NameToLayer("Bunker"))
            {
                bulletBaseData.IsEmpty = false;
                bulletBaseData.FunctionValue.IsUse = true;
                bulletBaseData.FunctionName = "BunkerDecreaseHealth";
                bulletBaseData.RayHit = ShootHit;
                bulletBaseData.FunctionObject = ShootHit.transform.root.gameObject;
                bulletBaseData.FunctionValue.Type = DamageType.NONE;
                bulletBaseData.FunctionValue.DamageName = ShootHit.transform.name;
                bulletBaseData.FunctionValue.DamagePosition = ShootHit.transform.root.position;
                if(weaponproperty != null)
                {
                    // Bunkers use zero defense, and the damage is split across pellets. The cast
                    // binds to the call and the division is an integer division, so 85 over 8
                    // pellets gives 10. Without weapon data, the damage field keeps its last
                    // value.
                    damage = (int)weaponproperty.CalcBulletDamage(0, ShootHit.distance)/bullNumber;
                }
                bulletBaseData.FunctionValue.Damage = (int)damage;
            }
        }
        else
        {
            // On a miss the bullet still spawns, marked empty.
            bulletBaseData.IsEmpty = true;
        }

        if (WeaponParticle)
        {
            WeaponParticle.SetActive(true);
        }
        GameObject bullet = Instantiate(ShootFlyBullet, ShootRay.origin, Quaternion.LookRotation(ShootRay.direction)) as GameObject;
        bullet.GetComponent<BulletControl>().SetBulletActive(bulletBaseData, 100f);
        // The particle is hidden again 0.1 s after the shot.
        Invoke("HideParticle", 0.1f);
    }
    void HideParticle()
    {
        if (WeaponParticle)
        {
            WeaponParticle.SetActive(false);
        }
    }
}
