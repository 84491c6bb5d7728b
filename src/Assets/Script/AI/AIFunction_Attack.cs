/*
 * Drives every attack an AI enemy can make: plain gunfire, shotgun volleys, lasers, grenades,
 * rockets, area skills, summons, self-destruction and a hijack sequence. InitData must run first,
 * because it caches what nearly every other method uses: the sibling AIGetFunction, the wave data,
 * the transform and the bullet prefab. The shooting methods cast a ray of up to 200 units from
 * GunPos against ShootLay and fill one shared BulletBaseData according to the layer of the struck
 * object's root. They then spawn a bullet prefab whose BulletControl carries that data. Skill
 * methods instead load a prefab from Resources and configure a BurnFireTool or PropBombControl on
 * it. Timed actions use Invoke and expose flags such as CanContinueAttack, IsHijackOver and
 * isBlowOver for the caller to poll.
 */
using UnityEngine;
using System.Collections.Generic;
using MelvaLio.Commom;
using MelvaLio.Game.Rule;
using MelvaLio.Bll;
using MelvaLio.Model;
using System;

/// <summary>
/// Expects an AIGetFunction on the same GameObject. TeleZBI adds this component together with
/// AIControl, AIFunction_Data and the other AIFunction parts when it builds an AI in code.
/// </summary>
public class AIFunction_Attack : MonoBehaviour
{

    /// <summary>
    /// Hub for the sibling components (data, animator, control). It is assigned in InitData and
    /// dereferenced by almost every method, so calls made before InitData throw.
    /// </summary>
    AIGetFunction getFunction;

    private Ray ShootRay;
    /// <summary>
    /// Single reusable hit payload shared by Fire, FireLaser, Firedirection, FireKnife, Attack,
    /// BlowUp and CorpseBlowUp. Each branch overwrites only some fields, so a field a branch leaves
    /// alone keeps the value from the last call that set it, for example a CRITICAL_DAMAGE type.
    /// </summary>
    private BulletBaseData hitdata = new BulletBaseData();//射击数据
    private RaycastHit ShootHit;

    [SerializeField]
    public GameObject GunPos;//射击点
    [SerializeField]
    private GameObject ShootFlyBullet;
    string soundEffectName;

    /// <summary>
    /// Count of grenades CrazyGrenade may still throw. Each throw subtracts one, and
    /// GrenadeNumIsNull reports when it reaches zero or below.
    /// </summary>
    public int GrenadeNum = 0;

    /// <summary>
    /// Burst size read from the AI's data in InitData; IsShootOver refills bulletNowNum to this
    /// value.
    /// </summary>
    int bulletNum;
    /// <summary>
    /// Rounds left in the current burst. DecBullet lowers it and IsShootOver resets it once it
    /// reaches zero or below.
    /// </summary>
    public int bulletNowNum;
    GameObject Target;
    /// <summary>
    /// World position of the muzzle, or the origin when GunPos is unassigned, so readers get a
    /// value instead of an exception.
    /// </summary>
    public Vector3 GunPosPosition
    {
        get
        {
            if (GunPos)
                return GunPos.transform.position;
            else return Vector3.zero;
        }
    }

    /// <summary>
    /// Only colliders on these layers are considered by the raycasts. The hit is then classified by
    /// the layer of the struck object's root, not of the collider itself.
    /// </summary>
    public LayerMask ShootLay;//射击层
    Transform Tran;


    /// <summary>
    /// Counts ShootEffect calls; the reused muzzle flash shows its Quad2 child on every third call.
    /// </summary>
    int FireEffect = 0;//开枪第几下
    AIWaveData aiData;
    Transform targetTransform;
    /// <summary>
    /// Impact points for CallGrenade; one rocket falls onto each entry.
    /// </summary>
    public List<Vector3> GrenadeList;
    /// <summary>
    /// When set, Grenade and CommonderGrenade throw at this object instead of the current target.
    /// </summary>
    public GameObject TargetGrenade;
    /// <summary>
    /// Maps the AI type to the sound key played by ShootEffect. Several types share a key. Any type
    /// not listed keeps the text "null", which ShootEffect checks to skip the shot sound.
    /// </summary>
    public string GetSoundEffectName(AIControl.AIType type)
    {
        string st = "null";
        switch (type)
        {
            case AIControl.AIType.Grenader:
                st = "15_1";
                break;
            case AIControl.AIType.Sniper:
                st = "14_3";
                break;
            case AIControl.AIType.ShotgunSoldier:
                st = "17_3";
                break;
            case AIControl.AIType.Marine:
                st = "16_6";
                break;
            case AIControl.AIType.RocketSoldier:
                st = "15_1";
                break;
            case AIControl.AIType.Medic:
                st = "15_1";
                break;
            case AIControl.AIType.Kidnapper:
                st = "15_1";
                break;
            case AIControl.AIType.ShieldSoldier:
                st = "15_3";
                break;
            case AIControl.AIType.FireSoldier:
                st = "17_1";
                break;
            case AIControl.AIType.EvilFemale:
                st = "16_2";
                break;
            case AIControl.AIType.Ghost:
                st = "17_2";
                break;
            case AIControl.AIType.Surname:
                st = "16_6";
                break;
            case AIControl.AIType.DancerKing:
                st = "17_5";
                break;
            case AIControl.AIType.BlackGuner:
                st = "14_3";
                break;
            case AIControl.AIType.CrazySurname:
                st = "16_6";
                break;
            case AIControl.AIType.Ruinman:
                st = "16_2";
                break;
            case AIControl.AIType.AssaultTrooperMan:
                st = "15_6";
                break;
            case AIControl.AIType.Commander:
                st = "17_6";
                break;
            case AIControl.AIType.SnakeEye:
                st = "16_4";
                break;
            default:
                break;
        }
        return st;
    }
    /// <summary>
    /// 初始化数据
    /// </summary>
    public void InitData(AIWaveData data)
    {
        // Order matters: getFunction must be fetched before its AI_Data is read on the next line.
        getFunction = GetComponent<AIGetFunction>();
        bulletNum = getFunction.AI_Data.getData.BulletNum;
        // Starting full means IsShootOver keeps returning false until the whole burst has been
        // spent through DecBullet.
        bulletNowNum = bulletNum;
        Tran = transform;
        aiData = data;
        // The common AI bullet prefab used by Fire, Firedirection and ShotgunFire, loaded once
        // here rather than on each shot.
        ShootFlyBullet = Resources.Load("Prefabs/WeaponEffect/Effect_Bullet/Sample_BulletAI_Common") as GameObject;
        // The sound key is resolved once from the wave data's type so ShootEffect can reuse it on
        // every shot.
        soundEffectName = GetSoundEffectName((AIControl.AIType)data.Property.Type);
    }

    //Ai看
    void LookAtHorizontally(Transform t)
    {
        // Turns to face the target's full position, so the AI also pitches up or down when the
        // target is higher or lower.
        Vector3 hor = t.position;
        transform.LookAt(hor);
    }
    /// <summary>
    /// AI射击
    /// </summary>
    public void ShootAttack()
    {
        // Refreshes the cached targetTransform on every call. Fire and FireLaser only fetch a
        // target when this cache is still null, and ShotgunFire and IsShootOver read it as is.
        targetTransform = getFunction.AI_Data.GetTarget(false).transform;
        LookAtHorizontally(targetTransform);
        // A crouching previous state selects the "Shoot 0" clip, otherwise the standing "Shoot"
        // clip is played.
        if (getFunction.AI_Data.LastStateIsCrouch())
        {
            getFunction.AI_Animator.Play("Shoot 0");  
        }
        else
        {
            getFunction.AI_Animator.Play("Shoot");   
        }
    }

    /// <summary>
    /// Spawns the ground-crack prop at the muzzle and aims its BurnFireTool at the current target
    /// for a single hit. The run lasts 3 seconds with a hurt distance of 3, and the sound plays
    /// attached to the prop.
    /// </summary>
    public void EarthCrack()
    {
        string path = "Prefabs/Props/Prop_EarthCrack";
        GameObject myPropbombPrefabInit2;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;
        myPropbombPrefabInit2.transform.position = GunPos.transform.position;
        BurnFireTool burnTool = myPropbombPrefabInit2.GetComponent<BurnFireTool>();
        burnTool.InitTarget(getFunction.AI_Data, getFunction.AI_Data.GetTarget(false).transform, aiData, BurnFireTool.BurnHurtType.Once, true);
        burnTool.SetHurtFormAi(getFunction.AIControl.TypeAI);
        burnTool.SetRunTime(3f);
        burnTool.SetHurtDisTance(3);
        burnTool.IsAcc(true);
        burnTool.isRun(true);
        MusicManager.Instance.PlayAudio("77_1", false, 10, myPropbombPrefabInit2, 0.5f);
    }

    /// <summary>
    /// Reports whether the current burst is used up. When bulletNowNum is zero or less it is
    /// refilled to bulletNum and true is returned, so the next burst starts fresh. Otherwise the AI
    /// turns to the cached target again (if one exists and isLookAt is true) and false is returned.
    /// Example: with bulletNum 5, after five DecBullet(1) calls bulletNowNum is 0, so this returns
    /// true and resets it to 5.
    /// </summary>
    public bool IsShootOver(bool isLookAt = true)
    {
        if (bulletNowNum <= 0)
        {
            bulletNowNum = bulletNum;
            return true;
        }
        else
        {
            if (targetTransform != null && isLookAt)
            {
                LookAtHorizontally(targetTransform);
            }
            return false;
        }
    }

    /// <summary>
    /// Launches this prop from the muzzle at the current target. Unlike EarthCrack it passes false
    /// as the last InitTarget argument, sets SetTop(1) and runs for 1 second.
    /// </summary>
    public void FireDu()
    {
        string path = "Prefabs/Props/Prop_TouDu";
        GameObject myPropbombPrefabInit2;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;
        myPropbombPrefabInit2.transform.position = GunPos.transform.position;
        BurnFireTool burnTool = myPropbombPrefabInit2.GetComponent<BurnFireTool>();
        burnTool.InitTarget(getFunction.AI_Data, getFunction.AI_Data.GetTarget(false).transform, aiData, BurnFireTool.BurnHurtType.Once, false);
        burnTool.SetTop(1);
        burnTool.SetHurtFormAi(getFunction.AIControl.TypeAI);
        burnTool.SetRunTime(1f);
        burnTool.SetHurtDisTance(3);
        burnTool.IsAcc(true);
        burnTool.isRun(true);
    }

    /// <summary>
    /// Separate counters thin out the laser sound: one for lasers fired from GunPos, one for lasers
    /// fired from a supplied object.
    /// </summary>
    int LasetAudio = 0;
    int DoubleLasetAudio = 0;
    /// <summary>
    /// Fires a laser prop from o, or from GunPos when o is null. The hit is resolved at once by
    /// raycast and the shared hitdata is filled by layer. The spawned laser's BulletControl then
    /// receives it together with the accuracy roll.
    /// </summary>
    public void FireLaser(GameObject o = null)
    {
        bool isSimpleLaset = true;
        // Only fetched when nothing is cached; a target picked by an earlier ShootAttack is kept.
        if (targetTransform == null)
        {
            targetTransform = getFunction.AI_Data.GetTarget(false).transform;
            LookAtHorizontally(targetTransform);        
        }

        // isSimpleLaset stays true only when the caller supplied its own origin object; it selects
        // which sound counter is used below.
        if (o == null)
        {
            o = GunPos;
            isSimpleLaset = false;
        }

        // One roll decides both the aim and what SetHurt receives later, so the two always agree.
        bool isAcc = IsAcc();

        if (isAcc)
        {
            RoleHealthControl playerRole = targetTransform.GetComponent<RoleHealthControl>();
            if (playerRole)
            {
                // An accurate shot at a player aims straight at its PlayerCollider.
                ShootRay = new Ray(o.transform.position, playerRole.PlayerCollider.position - o.transform.position);
            }
            else
            {
                // A target without RoleHealthControl gets a spread aim even on an accurate roll:
                // 0.8 above the target plus a random unit vector scaled by (100 - HitRate) * 0.8 /
                // 100. With HitRate 60 the offset has length 0.32.
                ShootRay = new Ray(o.transform.position, targetTransform.position + new Vector3(0, 0.8f, 0) + UnityEngine.Random.onUnitSphere * (100 - aiData.Property.HitRate) * 0.8f / 100 - o.transform.position);
            }
        }
        else
        {
            // Inaccurate rolls use the same spread formula regardless of the target's components.
            ShootRay = new Ray(o.transform.position, targetTransform.position + new Vector3(0, 0.8f, 0) + UnityEngine.Random.onUnitSphere * (100 - aiData.Property.HitRate) * 0.8f / 100 - o.transform.position);
        }

        // Casts up to 200 units against ShootLay only. On a miss the else branch marks hitdata
        // empty.
        if (Physics.Raycast(ShootRay, out ShootHit, 200, (int)ShootLay))//射击层
        {
            // The root's layer is tested, so a hit on any child collider of a player counts as a
            // hit on the player.
            int layer = ShootHit.transform.root.gameObject.layer;//打到玩家
            if (layer == LayerMask.NameToLayer("Player"))
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = true;
                hitdata.FunctionName = "PlayerDecreaseHealth";
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.DamageFrom = aiData.IC;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.root.position;
                hitdata.FunctionValue.DamageFromPosition = Tran.position;

                SimplePlayerData Pdata = GamePlayerManager.Instance.MainPlayerData;
                // Damage against the player goes through GetTrueHurt with the main player's level
                // and defence, then is truncated to int.
                hitdata.FunctionValue.Damage = (int)GetTrueHurt(aiData.Property.Attack, Pdata.Level, Pdata.Defend);

                //暴击
                if (IsCrit())
                {
                    // A critical hit multiplies by 1.5 and truncates again; for example 66 becomes
                    // 99.
                    hitdata.FunctionValue.Damage = (int)(hitdata.FunctionValue.Damage * 1.5f);
                    hitdata.FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
                }

            }
            else if (layer == LayerMask.NameToLayer("Ground"))//打到我们
            {
                // Ground hits carry no function to call (IsUse false, empty FunctionName) but
                // still record the hit point and raw Attack for the bullet.
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = false;
                hitdata.FunctionName = string.Empty;
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.Damage = aiData.Property.Attack;
                hitdata.FunctionValue.Type = DamageType.COMMON;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.root.position;
            }
            else if (layer == LayerMask.NameToLayer("Mercenary"))
            {
                // Mercenaries take the raw Attack value with no defence formula and no crit roll.
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = true;
                hitdata.FunctionName = "MercenaryDecreaseHealth";
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.DamageFromPosition = Tran.position;
                hitdata.FunctionValue.Damage = aiData.Property.Attack;
            }

            else if (layer == LayerMask.NameToLayer("Bunker"))
            {
                // Bunkers take BunkerDamageRate instead of Attack and record the name of the exact
                // part struck. IsUse is first set false and then true at the end of the block, so
                // it ends up true.
                hitdata.IsEmpty = false;   
                hitdata.FunctionValue.IsUse = false;                                 
                hitdata.FunctionName = "BunkerDecreaseHealth";
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.RayHit = ShootHit;                
                hitdata.FunctionValue.Type = DamageType.NONE;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.position;
                hitdata.FunctionValue.DamageName = ShootHit.transform.name;
                hitdata.FunctionValue.DamageFrom = aiData.IC;
                hitdata.FunctionValue.Damage = (int)aiData.Property.BunkerDamageRate;
                hitdata.FunctionValue.IsUse = true;
            }
        }
        else
        {
            // A miss only flags the payload as empty; the other fields keep their previous values.
            hitdata.IsEmpty = true;
        }

        string path = "Prefabs/Props/Prop_Laser";
        GameObject myPropbombPrefabInit2;
        var LasetObj = Resources.Load(path, typeof(GameObject));
        // The laser is spawned at the ray origin facing the ray direction, whether or not anything
        // was hit.
        myPropbombPrefabInit2 = Instantiate(LasetObj, ShootRay.origin, Quaternion.LookRotation(ShootRay.direction)) as GameObject;

        // From GunPos the sound plays on odd counts (1st, 3rd, 5th laser). From a supplied origin
        // it plays on counts 1, 5, 9 and so on, one laser in four.
        if (!isSimpleLaset)
        {
            LasetAudio++;
            if (LasetAudio % 2 == 1)
            {
                MusicManager.Instance.PlayAudio("76_2", false, 10, myPropbombPrefabInit2, 0.5f);
            }
        }
        else
        {
            DoubleLasetAudio++;
            if (DoubleLasetAudio % 4 == 1)
            {
                MusicManager.Instance.PlayAudio("76_2", false, 10, myPropbombPrefabInit2, 0.5f);
            }
        }

        // SetHurt gets the same accuracy roll used to aim, and SetBulletActive hands over the
        // shared hitdata with 100 as the second argument. SetHitAudio(false) is applied only to
        // lasers.
        myPropbombPrefabInit2.GetComponent<BulletControl>().SetHurt(isAcc);
        myPropbombPrefabInit2.GetComponent<BulletControl>().SetBulletActive(hitdata, 100);
        myPropbombPrefabInit2.GetComponent<BulletControl>().SetHitAudio(false);

        // The ray is passed on so ShootEffect can place a one-off flash along it for the types
        // that take that path.
        ShootEffect(ShootRay, o);
    }

    //声波
    public Vector3 SaoFuAttackposition;
    /// <summary>
    /// Area size for SaoFuAttack: half of it becomes the hurt distance and a quarter the visual
    /// scale.
    /// </summary>
    public float SaoFuAttackscale;

    /// <summary>
    /// Spawns the sound-wave prop at the AI's x and z but at SaoFuAttackposition's height. Its
    /// BurnFireTool is aimed at SaoFuAttackposition rather than at a transform.
    /// </summary>
    public void SaoFuAttack()
    {
        string path = "Prefabs/Props/Prop_SaoFu";
        GameObject myPropbombPrefabInit2;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;
        AIAnimationEven animatorEvent = getFunction.GetComponent<AIAnimationEven>();
        // The 0.5 is added to the field itself, so the raise accumulates across calls unless the
        // caller sets the field again first.
        SaoFuAttackposition.y += 0.5f;
        myPropbombPrefabInit2.transform.position = new Vector3(transform.position.x, SaoFuAttackposition.y, transform.position.z);
        BurnFireTool burnTool = myPropbombPrefabInit2.GetComponent<BurnFireTool>();
        burnTool.InitTarget(getFunction.AI_Data, SaoFuAttackposition, aiData, BurnFireTool.BurnHurtType.Once, true);
        burnTool.SetHurtFormAi(getFunction.AIControl.TypeAI);
        // Example: SaoFuAttackscale 8 gives a hurt distance of 4 and a scale of 2.
        burnTool.SetHurtDisTance(SaoFuAttackscale / 2);

        burnTool.IsScale(SaoFuAttackscale / 4);
        burnTool.SetRunTime(1f);
        burnTool.IsAcc(true);
        burnTool.isRun(1f);
    }


    /// <summary>
    /// Throws a knife prop from the muzzle, pointing up. An accurate roll aims at the player's
    /// collider and fills hitdata only on a player hit. An inaccurate roll aims near the target and
    /// only sets FunctionName from the layer struck.
    /// </summary>
    public void FireKnife()
    {
        string path = "Prefabs/Props/Prop_dao";
        GameObject ObjInit;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        ObjInit = Instantiate(ObjPrefab) as GameObject;
        ObjInit.transform.position = GunPos.transform.position;
        ObjInit.transform.forward = Vector3.up;
        BurnFireTool burntool = ObjInit.GetComponent<BurnFireTool>();

        bool isAcc = IsAcc();

        if (isAcc)
        {
            RoleHealthControl playerRole = getFunction.AI_Data.GetTarget(false).GetComponent<RoleHealthControl>();
            // If the target has no RoleHealthControl, the accurate branch skips InitTarget
            // entirely.
            if (playerRole != null)
            {
                ShootRay = new Ray(GunPos.transform.position, playerRole.PlayerCollider.position - GunPos.transform.position);
                if (Physics.Raycast(ShootRay, out ShootHit, 200, (int)ShootLay))//射击层
                {
                    int layer = ShootHit.transform.root.gameObject.layer;
                    if (layer == LayerMask.NameToLayer("Player"))
                    {
                        hitdata.IsEmpty = false;
                        hitdata.FunctionValue.IsUse = true;
                        hitdata.FunctionName = "PlayerDecreaseHealth";
                        hitdata.RayHit = ShootHit;
                        hitdata.BulletOwn = aiData.IC.ToString();
                        hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                        hitdata.FunctionValue.DamageFrom = aiData.IC;
                        hitdata.FunctionValue.DamagePosition = ShootHit.transform.root.position;
                        hitdata.FunctionValue.DamageFromPosition = Tran.position;

                        SimplePlayerData Pdata = GamePlayerManager.Instance.MainPlayerData;
                        hitdata.FunctionValue.Damage = (int)GetTrueHurt(aiData.Property.Attack, Pdata.Level, Pdata.Defend);

                        //暴击
                        if (IsCrit())
                        {
                            hitdata.FunctionValue.Damage = (int)(hitdata.FunctionValue.Damage * 1.5f);
                            hitdata.FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
                        }
                    }
                    else
                    {
                        // Anything other than a player blocking the ray turns the throw into a
                        // miss for the IsAcc call at the end.
                        isAcc = false;
                    }
                }
     
                // The knife follows the player's collider transform and receives the
                // BulletBaseData directly, unlike the other BurnFireTool users here, which get
                // wave data.
                burntool.InitTarget(getFunction.AI_Data, playerRole.PlayerCollider, hitdata, BurnFireTool.BurnHurtType.Once, true);                 
            }
        }
        else
        {
            // The aim point is 0.9 above the target plus a random offset of length (100 - HitRate)
            // / 100 * 0.1; with HitRate 60 that is 0.04.
            Vector3 tempEndPos = getFunction.AI_Data.GetTarget(false).transform.position + Vector3.up * 0.9f + UnityEngine.Random.onUnitSphere * (100 - aiData.Property.HitRate) / 100 * 0.1f;
            ShootRay = new Ray(GunPos.transform.position, tempEndPos - GunPos.transform.position);
            if (Physics.Raycast(ShootRay, out ShootHit, 200, (int)ShootLay))//射击层
            {
                int layer = ShootHit.transform.root.gameObject.layer;
                if (layer == LayerMask.NameToLayer("Bunker"))
                {
                    hitdata.FunctionName = "BunkerDecreaseHealth";
                }
                else if (layer == LayerMask.NameToLayer("Player"))//打到玩家
                {
                    hitdata.FunctionName = "PlayerDecreaseHealth";
                }
                else if (layer == LayerMask.NameToLayer("Ground"))
                {
                    hitdata.FunctionName = "NULL";
                }
                else if (layer == LayerMask.NameToLayer("Mercenary"))
                {
                    hitdata.FunctionName = "MercenaryDecreaseHealth";
                }
                else
                {
                    hitdata.FunctionName = "NULL";
                }
            }

            // The inaccurate knife is aimed at the raycast's hit point instead of following a
            // transform.
            burntool.InitTarget(getFunction.AI_Data, ShootHit.point, hitdata, BurnFireTool.BurnHurtType.Once, true);
        }
       
        burntool.SetHurtFormAi(getFunction.AIControl.TypeAI);
        burntool.SetRunTime(0.5f);
        burntool.IsRotation(true);

        // Takes the final accuracy, which the accurate branch clears when its ray struck something
        // other than the player.
        burntool.IsAcc(isAcc);
        burntool.isRun(true);
    }

    /// <summary>
    /// 开枪
    /// </summary>
    public void Fire(GameObject go = null)
    {
        // Rolled before the target check, so the random draw happens even when the method then
        // returns early.
        bool isAcc = IsAcc();//计算是精确 还是不精确

        // GetShootTarget also stores the result in Target. With no target, nothing is fired and no
        // effect is played.
        if (GetShootTarget() == null)
        {
            return;
        }

        // A cached target is reused as is. One is only fetched here when there is neither a cache
        // nor an explicit go.
        if (targetTransform == null
            && go == null)
        {
            targetTransform = getFunction.AI_Data.GetTarget(false).transform;
            LookAtHorizontally(targetTransform);   
        }


        // With go null the cached target is aimed at. With go set, go replaces the target for
        // aiming only; the damage still follows whatever the ray hits.
        if (go == null)
        {
            if (isAcc)
            {
                RoleHealthControl playerRole = targetTransform.GetComponent<RoleHealthControl>();
                if (playerRole)
                {
                    ShootRay = new Ray(GunPos.transform.position, playerRole.PlayerCollider.position - GunPos.transform.position);
                }
                else
                {
                    ShootRay = new Ray(GunPos.transform.position, targetTransform.position + new Vector3(0, 0.8f, 0) + UnityEngine.Random.onUnitSphere * (100 - aiData.Property.HitRate) * 0.8f / 100 - GunPos.transform.position);
                }
            }
            else
            {
                ShootRay = new Ray(GunPos.transform.position, targetTransform.position + new Vector3(0, 0.8f, 0) + UnityEngine.Random.onUnitSphere * (100 - aiData.Property.HitRate) * 0.8f / 100 - GunPos.transform.position);
            }
        }
        else
        {
            if (isAcc)
            {
                RoleHealthControl playerRole = go.GetComponent<RoleHealthControl>();
                if (playerRole)
                {
                    ShootRay = new Ray(GunPos.transform.position, playerRole.PlayerCollider.position - GunPos.transform.position);
                }
                else
                {
                    // An accurate shot at an object without RoleHealthControl aims 1.4 above its
                    // origin with no spread, unlike the 0.8 plus spread used elsewhere.
                    ShootRay = new Ray(GunPos.transform.position,go.transform.position + new Vector3(0, 1.4f, 0) - GunPos.transform.position);
                }
            }
            else
            {
                ShootRay = new Ray(GunPos.transform.position, go.transform.position + new Vector3(0, 0.8f, 0) + UnityEngine.Random.onUnitSphere * (100 - aiData.Property.HitRate) * 0.8f / 100 - GunPos.transform.position);
            }
        }



        GameObject ObjInit;
        // Same layer classification as FireLaser: Player gets defence-adjusted damage with a crit
        // roll, Ground carries no function, Mercenary takes raw Attack, and Bunker takes
        // BunkerDamageRate. A layer outside these four leaves hitdata as earlier shots left it.
        if (Physics.Raycast(ShootRay, out ShootHit, 200, (int)ShootLay))//射击层
        {
            int layer = ShootHit.transform.root.gameObject.layer;
            if (layer == LayerMask.NameToLayer("Player"))//打到玩家
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = true;
                hitdata.FunctionName = "PlayerDecreaseHealth";
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.DamageFrom = aiData.IC;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.root.position;
                hitdata.FunctionValue.DamageFromPosition = Tran.position;

                SimplePlayerData Pdata = GamePlayerManager.Instance.MainPlayerData;
                hitdata.FunctionValue.Damage = (int)GetTrueHurt(aiData.Property.Attack, Pdata.Level, Pdata.Defend);

                //暴击
                if (IsCrit())
                {
                    hitdata.FunctionValue.Damage = (int)(hitdata.FunctionValue.Damage * 1.5f);
                    hitdata.FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
                }
               
            }
            else if (layer == LayerMask.NameToLayer("Ground"))//打到我们
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = false;
                hitdata.FunctionName = string.Empty;
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.Damage = aiData.Property.Attack;
                hitdata.FunctionValue.Type = DamageType.COMMON;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.root.position;
            }
            else if (layer == LayerMask.NameToLayer("Mercenary"))
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = true;
                hitdata.FunctionName = "MercenaryDecreaseHealth";
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.DamageFromPosition = Tran.position;
                hitdata.FunctionValue.Damage = aiData.Property.Attack;
            }

            else if (layer == LayerMask.NameToLayer("Bunker"))
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = false; 
                hitdata.FunctionName = "BunkerDecreaseHealth";  
                hitdata.FunctionObject = ShootHit.transform.root.gameObject; 
                hitdata.RayHit = ShootHit;
                hitdata.FunctionValue.Type = DamageType.NONE;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.position;
                hitdata.FunctionValue.DamageName = ShootHit.transform.name;
                hitdata.FunctionValue.DamageFrom = aiData.IC;
                hitdata.FunctionValue.Damage = (int)aiData.Property.BunkerDamageRate;
                hitdata.FunctionValue.IsUse = true;
            }
        }
        else
        {
            hitdata.IsEmpty = true;
        }

        // The visible bullet is spawned from the prefab loaded in InitData at the ray origin, even
        // on a miss. It carries the hit data rather than resolving its own hit.
        ObjInit = Instantiate(ShootFlyBullet, ShootRay.origin, Quaternion.LookRotation(ShootRay.direction)) as GameObject;

        ObjInit.GetComponent<BulletControl>().SetHurt(isAcc);
        ObjInit.GetComponent<BulletControl>().SetBulletActive(hitdata, 100);


        // No ray is passed, so ShootEffect uses the GunPos-based flash. Fire does not lower
        // bulletNowNum; Firedirection does.
        ShootEffect();
    }

    /// <summary>
    /// 把要处理的东西发给boss
    /// </summary>
    public void CustomFire(GameObject GunPos)
    {
        // The muzzle is replaced for good, not just for this shot. Later calls to Fire, FireKnife
        // and the other GunPos users also start from the new object.
        this.GunPos = GunPos;
        Fire();
    }

    /// <summary>
    /// Fires along a ray the caller has already built, skipping target lookup and spread. Hit
    /// handling matches Fire, but the bullet's SetHurt gets a fresh IsAcc roll independent of the
    /// hit, and one round is taken from bulletNowNum.
    /// </summary>
    public void Firedirection(Ray ray)
    {
        GameObject ObjInit;
        if (Physics.Raycast(ray, out ShootHit, 200, (int)ShootLay))//射击层
        {
            int layer = ShootHit.transform.root.gameObject.layer;
            if (layer == LayerMask.NameToLayer("Player"))//打到玩家
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = true;
                hitdata.FunctionName = "PlayerDecreaseHealth";
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.DamageFrom = aiData.IC;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.root.position;
                hitdata.FunctionValue.DamageFromPosition = Tran.position;

                SimplePlayerData Pdata = GamePlayerManager.Instance.MainPlayerData;
                hitdata.FunctionValue.Damage = (int)GetTrueHurt(aiData.Property.Attack, Pdata.Level, Pdata.Defend);

                //暴击
                if (IsCrit())
                {
                    hitdata.FunctionValue.Damage = (int)(hitdata.FunctionValue.Damage * 1.5f);
                    hitdata.FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
                }

            }
            else if (layer == LayerMask.NameToLayer("Ground"))//打到我们
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = false;
                hitdata.FunctionName = string.Empty;
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.Damage = aiData.Property.Attack;
                hitdata.FunctionValue.Type = DamageType.COMMON;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.root.position;
            }
            else if (layer == LayerMask.NameToLayer("Bunker"))
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = false;
                hitdata.FunctionName = "BunkerDecreaseHealth";
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.RayHit = ShootHit;
                hitdata.FunctionValue.Type = DamageType.NONE;
                hitdata.FunctionValue.DamagePosition = ShootHit.transform.position;
                hitdata.FunctionValue.DamageName = ShootHit.transform.name;
                hitdata.FunctionValue.DamageFrom = aiData.IC;
                hitdata.FunctionValue.Damage = (int)aiData.Property.BunkerDamageRate;
                hitdata.FunctionValue.IsUse = true;
            }


            else if (layer == LayerMask.NameToLayer("Mercenary"))
            {
                hitdata.IsEmpty = false;
                hitdata.FunctionValue.IsUse = true;
                hitdata.FunctionName = "MercenaryDecreaseHealth";
                hitdata.RayHit = ShootHit;
                hitdata.BulletOwn = aiData.IC.ToString();
                hitdata.FunctionObject = ShootHit.transform.root.gameObject;
                hitdata.FunctionValue.DamageFromPosition = Tran.position;
                hitdata.FunctionValue.Damage = aiData.Property.Attack;
            }

        }
        else
        {
            hitdata.IsEmpty = true;
        }

        // Set again after the branches so that RayHit is also written when the ray misses or
        // strikes an unlisted layer.
        hitdata.RayHit = ShootHit;
        ObjInit = Instantiate(ShootFlyBullet, ray.origin, Quaternion.LookRotation(ray.direction)) as GameObject;

        ObjInit.GetComponent<BulletControl>().SetHurt(IsAcc());
        ObjInit.GetComponent<BulletControl>().SetBulletActive(hitdata, 100);

        DecBullet(1);
        ShootEffect();
    }


    /// <summary>
    /// 减少子弹
    /// </summary>
    public void DecBullet(int num)
    {
        // There is no lower bound: bulletNowNum can drop below zero, which IsShootOver treats the
        // same as zero.
        bulletNowNum = bulletNowNum - num;
    }
    /// <summary>
    /// 丢手雷
    /// </summary>
    public void Grenade(GameObject obj)
    {
        // Throws the AI grenade prop from obj's position toward TargetGrenade or the current
        // target, turning the AI to face that point first.
        string path = "Prefabs/Props/Prop_Grenade_AI";
        GameObject myPropbombPrefabInit2;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;
        myPropbombPrefabInit2.transform.position = obj.transform.position;
        GamePropData propData = new GamePropData();
        propData.Type = PropType.Grenade;
        // Blast damage is 1.5 times the wave's Attack, with radius 2.5 and a 2 second fuse; Attack
        // 40 gives 60.
        propData.Damage = getFunction.AI_Data.waveData.Property.Attack * 1.5f;
        propData.Rang = 2.5f;
        propData.TriggerTime = 2f;
        propData.PlayerMultiple = 1;

        GameObject tempTarget = TargetGrenade != null ? TargetGrenade : getFunction.AI_Data.GetTarget(false);

        // getFunction sits on this GameObject, so the whole AI rotates toward the target point,
        // pitch included.
        getFunction.gameObject.transform.LookAt(tempTarget.transform.position);

        // The bomb gets its damage and owner IC first, then is thrown and given its landing marker
        // at the same target point.
        myPropbombPrefabInit2.GetComponent<PropBombControl>().InitData(propData, false, aiData.IC);
        myPropbombPrefabInit2.GetComponent<PropGrenadeControl>().Throw(tempTarget.transform.position);
        myPropbombPrefabInit2.GetComponent<PropBombControl>().CreateTarget(tempTarget.transform.position);
 
    }

    /// <summary>
    /// Same damage, radius, fuse and target choice as Grenade, but nothing is thrown through
    /// PropGrenadeControl. Instead, a BurnFireTool on the prop is aimed at the target's transform
    /// with a 1 second run.
    /// </summary>
    public void CommonderGrenade(GameObject obj)
    {
        string path = "Prefabs/Props/Prop_CommonderGrende";
        GameObject myPropbombPrefabInit2;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;
        myPropbombPrefabInit2.transform.position = obj.transform.position;
        GamePropData propData = new GamePropData();
        propData.Type = PropType.Grenade;
        propData.Damage = getFunction.AI_Data.waveData.Property.Attack * 1.5f;
        propData.Rang = 2.5f;
        propData.TriggerTime = 2f;
        propData.PlayerMultiple = 1;

        GameObject tempTarget = TargetGrenade!= null ? TargetGrenade : getFunction.AI_Data.GetTarget(false);

        getFunction.gameObject.transform.LookAt(tempTarget.transform.position);
      


        myPropbombPrefabInit2.GetComponent<PropBombControl>().InitData(propData, false, aiData.IC);
        myPropbombPrefabInit2.GetComponent<PropBombControl>().CreateTarget(tempTarget.transform.position);

        BurnFireTool burnTool = myPropbombPrefabInit2.GetComponent<BurnFireTool>();
        burnTool.InitTarget(getFunction.AI_Data, tempTarget.transform, getFunction.AI_Data.waveData, BurnFireTool.BurnHurtType.Once, true);                     
        burnTool.SetRunTime(1f);
        burnTool.SetHurtFormAi(getFunction.AIControl.TypeAI);
        burnTool.isRun(true);
    }

    /// <summary>
    /// 获得射击目标
    /// </summary>
    GameObject GetShootTarget()
    {
        // Stores the lookup in Target as well as returning it; Fire, Attack and ShotgunFire check
        // the result for null.
        Target = getFunction.AI_Data.GetTarget(false);
        return Target;
    }

    /// <summary>
    /// 射击特效
    /// </summary>
    GameObject par=null;
    /// <summary>
    /// Plays the type's shot sound at GunPos and shows a muzzle flash. Types 3 and 38 get a fresh
    /// flash per shot, placed along the given ray or at GunPos and destroyed after 0.4 seconds.
    /// Every other type reuses one flash object in par, parented to GunPos and hidden again 0.1
    /// seconds later by HideEffect.
    /// </summary>
    private void ShootEffect(Ray? forwad = null, GameObject o = null)
    {
        FireEffect++;
        if (soundEffectName != "null")
            MusicManager.Instance.PlayAudio(soundEffectName, false, 10, GunPos, 1f);

        if (Sample_ParSpark != null)
        {
            if (getFunction.AI_Data.getData.Type == 3
                || getFunction.AI_Data.getData.Type == 38)
            {
                if (forwad != null)
                {
                    par = Instantiate(Sample_ParSpark, forwad.Value.origin, Quaternion.LookRotation(forwad.Value.direction)) as GameObject;
                }
                else
                {
                    // Parenting, zeroing local position and scale, then unparenting places the
                    // flash exactly on the muzzle while leaving it free of the gun's later
                    // movement.
                    par = Instantiate(Sample_ParSpark) as GameObject;
                    par.transform.parent = GunPos.transform;
                    par.transform.localScale = new Vector3(1, 1, 1);
                    par.transform.localPosition = Vector3.zero;
                    par.transform.parent = null;
                }
                Destroy(par,0.4f);
            }
            else
            {
                // The reused flash is created only when par is empty; after that the same object
                // is shown and hidden.
                if (par == null && Sample_ParSpark != null)
                {
                    par = Instantiate(Sample_ParSpark) as GameObject;
                }

                // With FireEffect counting 1, 2, 3 and so on, the Quad2 child is visible on shots
                // 3, 6, 9 and hidden on the others.
                if (FireEffect % 3 == 0)
                {
                    if (par.transform.Find("Quad2"))
                    {
                        par.transform.Find("Quad2").gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (par.transform.Find("Quad2"))
                    {
                        par.transform.Find("Quad2").gameObject.SetActive(false);
                    }
                }

                par.SetActive(true);
                par.transform.parent = GunPos.transform;
                par.transform.localScale = new Vector3(1, 1, 1);
                // The flash is aimed along the muzzle's right axis, not its forward axis.
                par.transform.forward = GunPos.transform.right;
                par.transform.localPosition = Vector3.zero;
                // Each shot schedules its own hide; rapid shots queue several, and each one only
                // deactivates the flash.
                Invoke("HideEffect", 0.1f);
            }
        }

    }

    /// <summary>
    /// Flash prefab. When it is unassigned, ShootEffect plays only the sound.
    /// </summary>
    public GameObject Sample_ParSpark;
   

    /// <summary>
    /// Only deactivates the reused flash; it stays parented to GunPos for the next shot.
    /// </summary>
    void HideEffect()
    {
        if (par)
            par.SetActive(false);
    }


    /// <summary>
    /// Gets the true hurt.
    /// </summary>
    /// <returns>The true hurt.</returns>
    float GetTrueHurt(int atk , int lev , int def)
    {
        // Four tuning constants come from the fight formula table and are looked up on every call.
        double n1 = FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DEF_D1);
        double n2 = FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DEF_D2);
        double n3 = FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DEF_D3);
        double n4 = FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DEF_D4);

        float Damage;

        // Defence removes the share def*n1 / (def*n1 + (lev+n2)^2*n3 + n4) of the attack. Example
        // with atk 100, def 50, lev 10, n1 1, n2 0, n3 1, n4 0: 50 / (50 + 100) = 0.333, so the
        // damage is about 66.7.
        Damage = atk * (1f - (float)(def * n1) / (float)(def * n1 + (lev + n2) * (lev + n2) * n3 + n4));
        // Never below 1, so a hit that lands always deals at least 1 after the callers' int cast.
        Damage = Mathf.Max(Damage, 1.0f);

        return Damage;
    }

    /// <summary>
    /// Range(1, 101) returns 1 to 100, and the shot is accurate when the roll is below HitRate *
    /// 100. With HitRate 0.6 the threshold is 60, so rolls 1 to 59 succeed: 59 chances in 100.
    /// </summary>
    bool IsAcc()
    {
        int ISAcc = UnityEngine.Random.Range(1, 101);
        if (ISAcc < aiData.Property.HitRate * 100)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Same roll as IsAcc, tested against Critical * 100. A Critical of 1 gives threshold 100, so
    /// rolls 1 to 99 crit.
    /// </summary>
    bool IsCrit()
    {
        int ISAcc = UnityEngine.Random.Range(1, 101);
        if (ISAcc < aiData.Property.Critical * 100)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    


    #region 技能功能

    #region 强盗格斗龙
    //瞬闪砸地
    public void TeleZBI()
    {
        // Spawns summoned units between this AI and its target. The loop runs for i = -1 and 0, so
        // two units appear. Each is pushed a random 0 to 1.5 along the direction to the target and
        // i units along this AI's right axis.
        Vector3 tempDir = getFunction.AI_Data.GetTarget(false).transform.position - getFunction.transform.position;
        Vector3 tempRightheng = getFunction.transform.right;
        tempDir = tempDir.normalized;
        for (int i = -1; i < 1; i++)
        {
            // Each summon gets its own wave record; IC 10000 also becomes the spawned object's
            // name.
            AIWaveData mydata = new AIWaveData();
            mydata.IC = 10000;
            mydata.ID = 26;
            mydata.BornType = AIBornType.UNCONDITIONAL;
            mydata.BornValue = 0;
            float dis = UnityEngine.Random.Range(0, 1.5f);
            mydata.PathPositionList = new List<Vector3>() {
            //生成的位置
            gameObject.transform.position + tempDir * dis + tempRightheng *i
        };
            // One path entry keyed 0 holding a single path action, built with the arguments as
            // given.
            mydata.PathActionList = new List<Dictionary<int, List<AIPathAction>>>() {
            new Dictionary<int, List<AIPathAction>>(){
                {0,new List<AIPathAction>()
                    {                  
                        new AIPathAction(1, 1, 1f)
                    }
                }
            }
        };
            mydata.Property.Name = "ZB-I";
            mydata.Property.Level = 1;
            // Health is 1% of the caster's, truncated; a caster with 5000 health spawns units with
            // 50.
            mydata.Property.Health = (int)(getFunction.AI_Data.waveData.Property.Health * 0.01f);
            mydata.Property.Attack = getFunction.AI_Data.waveData.Property.Attack;
            mydata.Property.Critical = 1;
            mydata.Property.Deadliness = 0.2f;
            mydata.Property.Type = 18;

            mydata.Property.MoveSpeed = 1.5f;

            // The prefab is looked up by name through GameResourcesSystem. When it is missing, an
            // error is logged and that unit is skipped.
            string path = string.Format("ID{0}", mydata.Property.Type);
            var o = GameResourcesSystem.Instance.CreateResourcesByName(path);
            if (o == null)
            {
                Debug.LogError(string.Format("ID{0}的包不存在", mydata.Property.Type));
            }
            else
            {
                int temp = mydata.Property.Type;
                GameObject obj = Instantiate(o) as GameObject;
                obj.transform.position = mydata.PathPositionList[0];
                // The bare prefab is turned into a working AI by adding the full component set by
                // hand, including another AIFunction_Attack.
                AIControl aicontrol = obj.AddComponent<AIControl>();
                AIFunction_Data data = obj.AddComponent<AIFunction_Data>();
                AIFunction_Aninator AniMator = obj.AddComponent<AIFunction_Aninator>();
                AIFunction_Attack function_attack = obj.AddComponent<AIFunction_Attack>();
                AIFunction_Buff buff = obj.AddComponent<AIFunction_Buff>();
                AIFunction_Message message = obj.AddComponent<AIFunction_Message>();
                AIFunction_Move move = obj.AddComponent<AIFunction_Move>();
                AIFunction_SpecialMessage specialmessage = obj.AddComponent<AIFunction_SpecialMessage>();
                AIGetFunction getfunction = obj.AddComponent<AIGetFunction>();


                // The animation event component goes onto the child that holds the Animator.
                // AIFactory then configures it, the attack component and the data component for
                // the type.
                Animator ai_A = obj.GetComponentInChildren<Animator>();
                AIAnimationEven aiEve = ai_A.gameObject.AddComponent<AIAnimationEven>();
                AIFactory.InitAIAnimatorEvent(mydata.Property.Type, aiEve);
                AIFactory.InitAI_Attack(mydata.Property.Type, function_attack);
                AIFactory.InitAI_Data(mydata.Property.Type, data);

                obj.transform.position = mydata.PathPositionList[0];
                obj.name = mydata.IC.ToString();
                // Init runs only after the components are configured and the position and name are
                // set.
                aicontrol.Init(mydata);

                // Adds the summon's data component to the factory's TempAllLiveAIList.
                AIFactory.Instance.TempAllLiveAIList.Add(data);
            }
        
           
        }
    }
    //强制刷尸
    public void CrazyGrenade()
    {
        // Does nothing once GrenadeNum is zero or less. Otherwise it throws from the SecondWeapon
        // of the AIAnimationEven in this AI's children at the current target and uses up one
        // grenade.
        if (GrenadeNum > 0)
        {
            //丢手雷的特效和AI配置
            string path = "Prefabs/Props/Prop_Grenade_AI";
            GameObject myPropbombPrefabInit2;
            var ObjPrefab = Resources.Load(path, typeof(GameObject));
            myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;
            myPropbombPrefabInit2.transform.position = getFunction.GetComponentInChildren<AIAnimationEven>().SecondWeapon.transform.position;
            myPropbombPrefabInit2.GetComponent<PropGrenadeControl>().Throw(GetShootTarget().transform.position);

            GrenadeNum--;
        }
    }

    /// <summary>
    /// True when no grenades remain, negative counts included.
    /// </summary>
    public bool GrenadeNumIsNull()
    {
        if (GrenadeNum <= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    //召唤尸体
    public void CallCorpse()
    {
        //挖坑特效

        string path = "Prefabs/Props/Particle_PoTu";
        GameObject myPropbombPrefabInit2;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        // Plays a dig effect at the muzzle, then turns toward the target and raises five corpses
        // copied from a template wave entry.
        myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;
        myPropbombPrefabInit2.transform.position = GunPos.transform.position;
        // The dig effect removes itself after 5 seconds.
        Destroy(myPropbombPrefabInit2, 5);

        getFunction.transform.LookAt(getFunction.AI_Data.GetTarget(false).transform);

        Vector3 tempDir = getFunction.AI_Data.GetTarget(false).transform.position - getFunction.transform.position;
        Vector3 tempRightheng = getFunction.transform.right;
        tempDir = tempDir.normalized;
        // i runs from -2 to 2, giving five corpses spread across this AI's right axis. Each is
        // also pushed a random 0 to 1.8 toward the target.
        for (int i = -2; i < 3; i++)
        {
            AIWaveData mydata = new AIWaveData();
            // The template must exist in AIWaveDataList, since its fields are read right away
            // without a null check.
            AIWaveData tepData = AIFactory.Instance.AIWaveDataList.Find(d => d.IC == 601010430);
            // The summons use the negated template IC, which also becomes each spawned object's
            // name.
            mydata.IC = -601010430;
            mydata.ID = tepData.ID;
            mydata.BornType = AIBornType.UNCONDITIONAL;
            mydata.BornValue = 0;
            float dis = UnityEngine.Random.Range(0, 1.8f);
            mydata.PathPositionList = new List<Vector3>() {
            //生成的位置
            gameObject.transform.position + tempDir * dis + tempRightheng *i
        };
            mydata.PathActionList = new List<Dictionary<int, List<AIPathAction>>>() {
            new Dictionary<int, List<AIPathAction>>(){
                {0,new List<AIPathAction>()
                    {                  
                        new AIPathAction(2, 1, 1f)
                    }
                }
            }
        };
            mydata.Property.Name = "Corpse";
            mydata.Property.Level = tepData.Property.Level;
            mydata.Property.Health = tepData.Property.Health;
            mydata.Property.Attack = tepData.Property.Attack;
            mydata.Property.Critical = tepData.Property.Critical;
            mydata.Property.Deadliness = tepData.Property.Deadliness;
            mydata.Property.Type = tepData.Property.Type;

            mydata.Property.MoveSpeed = tepData.Property.MoveSpeed;

            // Unlike TeleZBI, these prefabs come from Resources already carrying their AI
            // components, so the components are fetched with GetComponent rather than added.
            string path2 = string.Format("Prefabs/Enemy/ID{0}", mydata.Property.Type);
            GameObject myProjectilePrefabInit;
            var ObjPrefab2 = Resources.Load(path2);
            myProjectilePrefabInit = Instantiate(ObjPrefab2) as GameObject;
            myProjectilePrefabInit.transform.position = mydata.PathPositionList[0];
            myProjectilePrefabInit.name = mydata.IC.ToString();
            AIControl aicontrol = myProjectilePrefabInit.GetComponent<AIControl>();
            aicontrol.Init(mydata);

            AIFunction_Data data = myProjectilePrefabInit.GetComponent<AIFunction_Data>();

            AIFactory.Instance.TempAllLiveAIList.Add(data);
           
        }
    }

    #endregion

    #region 格斗侠空投

    /// <summary>
    /// Drops one rocket per point in GrenadeList, each spawned 10 units above its point. A null
    /// list does nothing and an empty one spawns nothing.
    /// </summary>
    public void CallGrenade()
    {

        if (GrenadeList == null)
        {
            return;
        }
        for (int j = 0; j < GrenadeList.Count; j++)
        {
            string path = "Prefabs/Props/Prop_Rocket_AI";
            GameObject ojbInit = null;
            var ObjPrefab = Resources.Load(path, typeof(GameObject));
            ojbInit = Instantiate(ObjPrefab) as GameObject;
            ojbInit.transform.position = GrenadeList[j] + Vector3.up * 10;

            GamePropData propData = new GamePropData();
            propData.Type = PropType.Rocket;
            propData.Damage = getFunction.AI_Data.waveData.Property.Attack * 1.5f;
            propData.Rang = 2.5f;
            // Trigger time 0, unlike the 2 seconds used for thrown grenades.
            propData.TriggerTime = 0f;
            propData.PlayerMultiple = 1;

            ojbInit.GetComponent<PropBombControl>().InitData(propData, false, getFunction.AI_Data.waveData.IC);


            BurnFireTool burnTool = ojbInit.GetComponent<BurnFireTool>();
            // The BurnFireTool is aimed at the ground point itself, with a 0.5 second run.
            burnTool.InitTarget(getFunction.AI_Data, GrenadeList[j], getFunction.AI_Data.waveData, BurnFireTool.BurnHurtType.Once, true);                          
            burnTool.SetRunTime(0.5f);
            burnTool.SetHurtFormAi(getFunction.AIControl.TypeAI);
            burnTool.isRun(true);

        }
    }
    #endregion

    #region 蛇眼

    /// <summary>
    /// False from the start of a snake-eye attack until ContinueAttack runs 3 seconds after Attack.
    /// </summary>
    bool canContinueAttack;

    /// <summary>
    /// AI第二段攻击
    /// </summary>
    public void AttackFun()
    {
        // Only locks the flag and starts the Attack animation; the damage is applied by Attack.
        canContinueAttack = false;
        getFunction.AI_Animator.Play("Attack");
    }

    /// <summary>
    /// 开枪
    /// </summary>
    public void Attack()
    {
        // Deals damage directly, with no raycast and no accuracy roll: the target always receives
        // PlayerDecreaseHealth through SendMessage.
        if (GetShootTarget() == null)
        {
            return;
        }
        canContinueAttack = false;
        ShootRay = new Ray(GunPos.transform.position, getFunction.AI_Data.GetTarget(true).transform.position - GunPos.transform.position);
        hitdata.IsEmpty = false;
        hitdata.FunctionValue.IsUse = true;
        hitdata.FunctionName = "PlayerDecreaseHealth";
        hitdata.RayHit = ShootHit;
        hitdata.BulletOwn = aiData.IC.ToString();
        // The object returned by GetTarget(true) is the one that receives the message below.
        hitdata.FunctionObject = getFunction.AI_Data.GetTarget(true);
        hitdata.FunctionValue.DamageFrom = aiData.IC;
        hitdata.FunctionValue.DamagePosition = getFunction.AI_Data.GetTarget(true).transform.position;
        hitdata.FunctionValue.DamageFromPosition = Tran.position;

        SimplePlayerData Pdata = GamePlayerManager.Instance.MainPlayerData;
        hitdata.FunctionValue.Damage = (int)GetTrueHurt(aiData.Property.Attack, Pdata.Level, Pdata.Defend);

        //暴击
        if (IsCrit())
        {
            hitdata.FunctionValue.Damage = (int)(hitdata.FunctionValue.Damage * 1.5f);
            hitdata.FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
        }

        // With DontRequireReceiver, a target without a PlayerDecreaseHealth method is skipped
        // without an error.
        hitdata.FunctionObject.SendMessage(hitdata.FunctionName, hitdata.FunctionValue, SendMessageOptions.DontRequireReceiver);

        // The flag returns to true after 3 seconds, so a caller polling CanContinueAttack waits
        // that long between attacks.
        Invoke("ContinueAttack", 3f);
    }

    /// <summary>
    /// 恢复攻击
    /// </summary>
    void ContinueAttack()
    {
        // Invoked by name from Attack; it only reopens the attack window.
        canContinueAttack = true;
    }

    /// <summary>
    /// 是否可以攻击
    /// </summary>
    public bool CanContinueAttack
    {
        get { return canContinueAttack; }
    }
    /// <summary>
    /// 自爆
    /// </summary>
    public void CorpseBlowUp()
    {
        // Blast radius 3, used both for AIs and for team members.
        float dis = 3.0f;
        GameObject o = (GameObject)Resources.Load("Prefabs/EnvironmentPar/Par_AI_Bomb");
        Instantiate(o, transform.position, Quaternion.identity);

        if (CameraFollowControl.Instance)
            CameraFollowControl.Instance.SetCameraShakeByPosition(0.7f, 1.25f, transform.position);

        // Candidates are gathered first and damaged afterwards, so AllAliveAIDic is not being
        // enumerated while AIDecreaseHealth runs.
        List<AIFunction_Data> hurtList = new List<AIFunction_Data>();
        foreach (KeyValuePair<int, AIFunction_Data> item in AIFactory.Instance.AllAliveAIDic)
        {
            if (item.Value.gameObject != gameObject)
            {
                // Distances use local positions, and this AI itself is skipped by comparing
                // GameObjects.
                Vector3 aiLocalpos = item.Value.transform.localPosition;
                float dis1 = Vector3.Distance(aiLocalpos, transform.localPosition);
                Vector3 damVec = aiLocalpos - transform.localPosition;
                if (dis1 <= dis)
                {
                    // damDis records the push-away direction on the victim before its damage is
                    // applied.
                    item.Value.damDis = damVec.normalized;
                    hurtList.Add(item.Value);
                }
            }
        }
        // Damage is 1.5 times the wave's Attack, truncated: Attack 25 gives 37. It is dealt in
        // full regardless of distance.
        int num = (int)(this.getFunction.AI_Data.waveData.Property.Attack * 1.5f);
        for (int j = 0; j < hurtList.Count; j++)
        {
            DamageData damageData = new DamageData();
            // DamageFrom is -1 rather than this AI's IC, and the type is PROP_DAMAGE.
            damageData.DamageFrom = -1;
            damageData.Damage = num;
            damageData.Type = DamageType.PROP_DAMAGE;
            // The damage number is placed on screen 0.8 above the victim.
            damageData.DamageScreenPosition = Camera.main.WorldToScreenPoint(hurtList[j].transform.position + Vector3.up * 0.8f);
            hurtList[j].AIDecreaseHealth(damageData);
            // Victims with a rigidbody get an impulse of 0.2 from the blast centre, with radius 3
            // and upward modifier 3.
            if (hurtList[j].rigidbody)
                hurtList[j].rigidbody.AddExplosionForce(0.2f, transform.position, dis, 3, ForceMode.Impulse);

        }

        // Team members within 3 get the same damage through PlayerDecreaseHealth, with no defence
        // formula or crit.
        List<Transform> trans = GamePlayerManager.Instance.getOwnTeamMember();

        for (int i = 0; i < trans.Count; i++)
        {
            if (Vector3.Distance(trans[i].position, transform.localPosition) <= dis)
            {
                hitdata.FunctionValue.IsUse = true;
                hitdata.FunctionName = "PlayerDecreaseHealth";
                hitdata.BulletOwn = this.aiData.IC.ToString();
                hitdata.FunctionObject = trans[i].gameObject;
                hitdata.FunctionValue.DamageFrom = this.aiData.IC;
                hitdata.FunctionValue.DamagePosition = trans[i].position;
                hitdata.FunctionValue.DamageFromPosition = transform.position;
                hitdata.FunctionValue.Damage = num;
                hitdata.FunctionObject.SendMessage(hitdata.FunctionName, hitdata.FunctionValue, SendMessageOptions.DontRequireReceiver);
            }
        }
        // The AI's GameObject is destroyed at the end, so this must be the last thing called on
        // it.
        Destroy(gameObject);
    }
    #endregion

    #region 散弹兵
    BulletBaseData shotbull1;
    BulletBaseData shotbull2;

    /// <summary>
    /// Fires eight pellets in one volley. Pellets that hit a player only add to one accumulated
    /// payload, hit1, which the last player-hitting bullet delivers once. Pellets that hit ground
    /// or bunkers each get their own activated bullet with hit2.
    /// </summary>
    public void ShotgunFire()
    {
        if (GetShootTarget() == null)
        {
            return;
        }

        int num = 8;
        Ray[] RayShot = new Ray[num];
        for (int i = 0; i < num; i++)
        {
            // Each pellet aims 0.5 above the cached targetTransform plus a random offset of length
            // (100 - HitRate) / 100; with HitRate 60 that is 0.4. targetTransform must already be
            // set, for example by ShootAttack.
            RayShot[i] = new Ray(GunPos.transform.position, targetTransform.position + new Vector3(0, 0.5f, 0) + UnityEngine.Random.onUnitSphere * (100 - aiData.Property.HitRate) / 100 - GunPos.transform.position);
        }

        BulletControl LastBullet = null;
        BulletBaseData hit1 = new BulletBaseData();
        BulletBaseData hit2 = new BulletBaseData();
        for (int i = 0; i < num; i++)
        {

            if (Physics.Raycast(RayShot[i], out ShootHit, 200, (int)ShootLay))//射击层
            {
                int layer = ShootHit.transform.root.gameObject.layer;
                if (layer == LayerMask.NameToLayer("Player"))//打到玩家
                {
                    hit1.IsEmpty = false;
                    hit1.FunctionValue.IsUse = true;
                    hit1.FunctionName = "PlayerDecreaseHealth";
                    hit1.RayHit = ShootHit;
                    hit1.BulletOwn = aiData.IC.ToString();
                    hit1.FunctionObject = ShootHit.transform.root.gameObject;
                    hit1.FunctionValue.DamageFrom = aiData.IC;
                    hit1.FunctionValue.DamagePosition = ShootHit.transform.root.position;
                    hit1.FunctionValue.DamageFromPosition = Tran.position;


                    if (IsAcc())
                    {
                        SimplePlayerData Pdata = GamePlayerManager.Instance.MainPlayerData;
                        // Each accurate player pellet adds a 1/8 share of the true damage, using
                        // int division after the cast: 83 gives 10 per pellet. A crit adds another
                        // 1/16, so 83 gives 5 more. Pellets failing IsAcc add nothing but still
                        // spawn a bullet.
                        hit1.FunctionValue.Damage += (int)GetTrueHurt(aiData.Property.Attack, Pdata.Level, Pdata.Defend) / num;
                        //暴击
                        if (IsCrit())
                        {
                            hit1.FunctionValue.Damage += (int)GetTrueHurt(aiData.Property.Attack, Pdata.Level, Pdata.Defend) / num / 2;
                            hit1.FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
                        }
                    }

                    // These bullets are destroyed after 2 seconds and get no payload, except the
                    // last one, which is kept in LastBullet.
                    GameObject obj = Instantiate(ShootFlyBullet, RayShot[i].origin, Quaternion.LookRotation(RayShot[i].direction)) as GameObject;
                    Destroy(obj, 2);
                    LastBullet = obj.GetComponent<BulletControl>();
                }

                else if (layer == LayerMask.NameToLayer("Ground"))//打到我们
                {
                    hit2.IsEmpty = false;
                    hit2.FunctionValue.IsUse = false;
                    hit2.FunctionName = string.Empty;
                    hit2.RayHit = ShootHit;
                    hit2.BulletOwn = aiData.IC.ToString();
                    hit2.FunctionObject = ShootHit.transform.root.gameObject;
                    // Ground pellets carry an eighth of raw Attack; bunker pellets carry an eighth
                    // of BunkerDamageRate.
                    hit2.FunctionValue.Damage = aiData.Property.Attack / num;
                    hit2.FunctionValue.Type = DamageType.COMMON;
                    hit2.FunctionValue.DamageFrom = aiData.IC;
                    hit2.FunctionValue.DamageName = ShootHit.transform.name;
                    hit2.FunctionValue.DamagePosition = ShootHit.transform.root.position;

                    GameObject obj = Instantiate(ShootFlyBullet, RayShot[i].origin, Quaternion.LookRotation(RayShot[i].direction)) as GameObject;
                    obj.GetComponent<BulletControl>().SetHurt(IsAcc());
                    // hit2 is refilled by each ground or bunker pellet before that pellet's bullet
                    // is activated.
                    obj.GetComponent<BulletControl>().SetBulletActive(hit2, 100);
                }

                else if (layer == LayerMask.NameToLayer("Bunker"))
                {
                    hit2.IsEmpty = false;
                    hit2.FunctionValue.IsUse = true;
                    hit2.FunctionName = "BunkerDecreaseHealth";
                    hit2.RayHit = ShootHit;
                    hit2.BulletOwn = aiData.IC.ToString();
                    hit2.FunctionObject = ShootHit.transform.root.gameObject;
                    hit2.FunctionValue.Damage = (int)aiData.Property.BunkerDamageRate / num;
                    hit2.FunctionValue.Type = DamageType.COMMON;
                    hit2.FunctionValue.DamageFrom = aiData.IC;
                    hit2.FunctionValue.DamagePosition = ShootHit.transform.root.position;
                    hit2.FunctionValue.DamageName = ShootHit.transform.name;
                    GameObject obj = Instantiate(ShootFlyBullet, RayShot[i].origin, Quaternion.LookRotation(RayShot[i].direction)) as GameObject;
                    obj.GetComponent<BulletControl>().SetHurt(IsAcc());
                    obj.GetComponent<BulletControl>().SetBulletActive(hit2, 100);
                }
            }
            else
            {
                // A pellet that hits nothing still gets a bullet, handed hit1 as it stands at that
                // moment.
                GameObject obj = Instantiate(ShootFlyBullet, RayShot[i].origin, Quaternion.LookRotation(RayShot[i].direction)) as GameObject;
                obj.GetComponent<BulletControl>().SetBulletActive(hit1, 100);
            }
        }

        // After the loop, the last player-hitting bullet gets SetHurt(true) and hit1 with every
        // pellet's share added, so the player receives the volley as one hit.
        if (LastBullet != null)
        {
            LastBullet.GetComponent<BulletControl>().SetHurt(true);
            LastBullet.SetBulletActive(hit1, 100);
        }

        ShootEffect();
    }
    #endregion

    #region 火箭炮兵
    int doubleRockettemp;
  
    /// <summary>
    /// Fires a rocket from pos, or from SecondWeapon when pos is null. It deals 1.5 times Attack
    /// with radius 2.5 and no fuse.
    /// </summary>
    public void Rocket(GameObject pos = null)
    {
        string path = "Prefabs/Props/Prop_Rocket_AI";
        GameObject myPropbombPrefabInit2;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;

        if (pos == null)
        {
            myPropbombPrefabInit2.transform.position = this.GetComponentInChildren<AIAnimationEven>().SecondWeapon.transform.position;
        }
        else
        {
            myPropbombPrefabInit2.transform.position = pos.transform.position;
        }


        GamePropData propData = new GamePropData();
        propData.Type = PropType.Rocket;
       
        propData.Damage = getFunction.AI_Data.waveData.Property.Attack * 1.5f;
        propData.Rang = 2.5f;
        propData.TriggerTime = 0f;
        propData.PlayerMultiple = 1;
        // For type 43, every second rocket (counts 2, 4, 6) gets PlayerMultiple 0. Other types get
        // a red effect attached to SecondWeapon instead.
        if (getFunction.AI_Data.waveData.Property.Type == 43)
        {
            doubleRockettemp++;
            if (doubleRockettemp % 2 == 0)
            {
                propData.PlayerMultiple = 0;
            }
        }
        else
        {
            // The red effect is parented with zero local offset and rotation, so it follows the
            // weapon.
            GameObject redEffect = (GameObject)Instantiate(Resources.Load("Par_Effect_Red"));
            redEffect.transform.parent = this.GetComponentInChildren<AIAnimationEven>().SecondWeapon.transform;
            redEffect.transform.localScale = new Vector3(1, 1, 1);
            redEffect.transform.localEulerAngles = Vector3.zero;
            redEffect.transform.localPosition = Vector3.zero;
        }

        myPropbombPrefabInit2.GetComponent<PropBombControl>().InitData(propData, false, aiData.IC);

        // Schedules destruction of the shared muzzle flash par after 0.4 seconds. ShootEffect
        // creates a new one the next time it finds par empty.
        Destroy(par, 0.4f);

        // A non-zero rocketPosition overrides the target; Vector3.zero means the current target's
        // position is used.
        if (rocketPosition != Vector3.zero)
        {
            myPropbombPrefabInit2.GetComponent<PropBombControl>().AIUseProp_Rocket(rocketPosition);   
            myPropbombPrefabInit2.GetComponent<PropBombControl>().CreateTarget(rocketPosition);      
        }
        else
        {
            myPropbombPrefabInit2.GetComponent<PropBombControl>().AIUseProp_Rocket(getFunction.AI_Data.GetTarget(false).transform.position);
            myPropbombPrefabInit2.GetComponent<PropBombControl>().CreateTarget(getFunction.AI_Data.GetTarget(false).transform.position);      
        }
    }

    /// <summary>
    /// Kept out of Unity serialization, so it holds only what code sets; zero means no override.
    /// </summary>
    [NonSerialized]
    public Vector3 rocketPosition = Vector3.zero;

    #endregion

    #region 死神
    /// <summary>
    /// Works like Rocket but with its own prefab. It always fires from SecondWeapon, has no type
    /// special case and sets no CreateTarget marker; it also plays a launch sound on the rocket.
    /// </summary>
    public void RocketRPK()
    {
        string path = "Prefabs/Props/Prop_Rocket_RPK_AI";
        GameObject myPropbombPrefabInit2;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        myPropbombPrefabInit2 = Instantiate(ObjPrefab) as GameObject;
        myPropbombPrefabInit2.transform.position = this.GetComponentInChildren<AIAnimationEven>().SecondWeapon.transform.position;

        GamePropData propData = new GamePropData();
        propData.Type = PropType.Rocket;
        propData.Damage = getFunction.AI_Data.waveData.Property.Attack * 1.5f;
        propData.Rang = 2.5f;
        propData.TriggerTime=0f;
        propData.PlayerMultiple = 1;

        myPropbombPrefabInit2.GetComponent<PropBombControl>().InitData(propData, false, aiData.IC);
       
        // The rocket is sent to where the target stands at launch time.
        myPropbombPrefabInit2.GetComponent<PropBombControl>().AIUseProp_Rocket(getFunction.AI_Data.GetTarget(false).transform.position);
        MusicManager.Instance.PlayAudio("76_1", false, 10, myPropbombPrefabInit2, 0.5f);
    }
    #endregion

    #region 小隐
    /// <summary>
    /// Sprays a looping fire prop from SecondWeapon at GetTarget(true), running for 2 seconds with
    /// rotation enabled, and sets IsBurnOver right away.
    /// </summary>
    public void Burn()
    {
        string path = "Prefabs/Props/Prop_Burn_AI";
        GameObject ObjInit;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        ObjInit = Instantiate(ObjPrefab) as GameObject;
        ObjInit.transform.LookAt(getFunction.AI_Data.GetTarget(true).transform);
        ObjInit.transform.position = this.GetComponentInChildren<AIAnimationEven>().SecondWeapon.transform.position;

        BurnFireTool burnTool = ObjInit.GetComponent<BurnFireTool>();
        // Uses BurnHurtType.Loop, unlike the Once used by the other BurnFireTool attacks here.
        burnTool.InitTarget(getFunction.AI_Data, getFunction.AI_Data.GetTarget(true).transform, aiData, BurnFireTool.BurnHurtType.Loop, false);                      
        burnTool.SetHurtFormAi(getFunction.AIControl.TypeAI);
        burnTool.SetRunTime(2f);
        burnTool.IsRotation(true);
        burnTool.isRun(true);
        // Set as soon as the fire is launched, not when it ends.
        IsBurnOver = true;
    }
    [NonSerialized]
    public bool IsBurnOver = false;

    //Boss
    public void BlowUping(float blowTime)
    {
        // Starts the boss countdown: plays StandToDown, clears isBlowOver and runs BlowUp after
        // blowTime seconds.
        getFunction.AI_Animator.Play("StandToDown");
        isBlowOver = false;
        Invoke("BlowUp", blowTime);
    }
    [NonSerialized]
    public bool isBlowOver = false;
    void BlowUp()
    {
        // Cancels the blast if the boss died or was deactivated during the countdown; isBlowOver
        // then stays false.
        if (getFunction.AIControl.IsDead || !getFunction.gameObject.activeSelf)
            return;

        GameObject o = (GameObject)Resources.Load("Prefabs/EnvironmentPar/Par_Grenade_Explosion");
        Instantiate(o, transform.position, Quaternion.identity);

        if (CameraFollowControl.Instance)
            CameraFollowControl.Instance.SetCameraShakeByPosition(0.7f, 1.25f, transform.position);

        // Sets the factory's IsBomb flag before the kill damage goes out.
        AIFactory.Instance.IsBomb = true;
        hitdata.IsEmpty = false;
        hitdata.FunctionValue.IsUse = true;
        hitdata.FunctionName = "PlayerDecreaseHealth";
        hitdata.BulletOwn = aiData.IC.ToString();
        hitdata.FunctionObject = getFunction.AI_Data.GetTarget(false);
        hitdata.FunctionValue.DamageFrom = aiData.IC;
        hitdata.FunctionValue.DamagePosition = getFunction.AI_Data.GetTarget(false).transform.position;
        hitdata.FunctionValue.DamageFromPosition = transform.position;
        isBlowOver = true;
        // int.MaxValue damage is sent to the target through PlayerDecreaseHealth, with no defence
        // formula.
        hitdata.FunctionValue.Damage = int.MaxValue;
        hitdata.FunctionObject.SendMessage(hitdata.FunctionName, hitdata.FunctionValue, SendMessageOptions.DontRequireReceiver);

        // Alive AIs are copied into a list first, so killing them does not disturb enumeration of
        // AllAliveAIDic.
        List<AIFunction_Data> aiDatalist = new List<AIFunction_Data>();

        foreach (AIFunction_Data data in AIFactory.Instance.AllAliveAIDic.Values)
        {
            aiDatalist.Add(data);
        }

        DamageData tempdata = new DamageData();
        tempdata.Damage = int.MaxValue;
        //造成秒杀(就BOSS，自己会处理自己)
        foreach (AIFunction_Data item in aiDatalist)
        {
            item.AIDecreaseHealth(tempdata);
        }
        
    }
    #endregion

    #region NPC4技能
    /// <summary>
    /// Cleared when a hijack starts and set when HijackTime ends it.
    /// </summary>
    [NonSerialized]
    public bool IsHijackOver;
    /// <summary>
    /// Gamerenzhi is the AI held by this one; GameBanfei is the AI holding this one. Each side of a
    /// hijack sets only its own field.
    /// </summary>
    AIGetFunction Gamerenzhi;
    AIGetFunction GameBanfei;

    /// <summary>
    /// 第一AI劫持第二AI
    /// </summary>
    public void Hijack(AIGetFunction go, float time)
    {
        // A null go does nothing. Otherwise this AI plays Hijack, faces the main player and tells
        // go it is held, and after time seconds HijackTime kills go.
        if (go)
        {
            Gamerenzhi = go;
            getFunction.AI_Animator.Play("Hijack");
            getFunction.gameObject.transform.LookAt(GamePlayerManager.Instance.MainPlayer.transform.position);
            // Calls the victim's own AIFunction_Attack so the victim records this AI as its
            // captor.
            Gamerenzhi.AI_Attack.ByHijack(getFunction);
            IsHijackOver = false;
            Invoke("HijackTime", time);
        }
    }
    /// <summary>
    /// 被劫持 第二AI被劫持...
    /// </summary>
    public void ByHijack(AIGetFunction go)
    {
        // Victim side: plays Hijack, faces the same way as the captor, sets IsStopStaus false, and
        // starts checking the captor every second, beginning now.
        GameBanfei = go;
        getFunction.AI_Animator.Play("Hijack");
        transform.forward = go.gameObject.transform.forward;
        getFunction.AIControl.IsStopStaus = false;
        byhijackTime = 0;
        InvokeRepeating("ByHijackTime", 0, 1);
    }
    /// <summary>
    /// byhijackTime counts checks made while the captor is dead. byHijackTime is the limit it is
    /// compared with and stays 0 here, so the first such check ends the hold.
    /// </summary>
    int byhijackTime = 0;
    float hijackTime = 0;
    float byHijackTime = 0;

    void HijackTime()
    {
        // The kill is skipped if this AI has no AIControl or is already dead, and IsHijackOver
        // stays false. In that case the victim frees itself through ByHijackTime once it sees this
        // AI dead.
        AIControl a = getFunction.AIControl;
        if (a != null)
        {
            if (a.IsDead)
            {
                return;
            }
        }
        else
        {
            return;
        }

        IsHijackOver = true;
        // The victim is stopped and its behavior marked finished before it takes 99999 SUICIDE
        // damage credited to this AI's IC.
        Gamerenzhi.AIControl.IsStopStaus = true;
        Gamerenzhi.AI_Data.IsBehaviorOver = true;
        DamageData data = new DamageData();
        data.Damage = 99999;
        data.DamageFrom = this.aiData.IC;
        data.Type = DamageType.SUICIDE;
        Gamerenzhi.AI_Data.AIDecreaseHealth(data);
    }

    /// <summary>
    /// 被劫持的0
    /// </summary>
    void ByHijackTime()
    {
        // While the captor exists and is alive, nothing happens. Once the captor is dead, the
        // count rises and the hold ends in the same check. The victim is then stopped, set back to
        // UPDATEMOVE and its behavior marked finished.
        if (GameBanfei)
        {
            if (GameBanfei.AIControl.IsDead)
            {
                byhijackTime++;
            }
            if (byhijackTime > byHijackTime || GameBanfei.AIControl.IsDead)
            {
                CancelInvoke("ByHijackTime");
                getFunction.AIControl.IsStopStaus = true;
                getFunction.AI_Data.state = AIFunction_Data.UpdateBehaviorState.UPDATEMOVE;
                getFunction.AI_Data.IsBehaviorOver = true;
            }
        }
        else
        {
            // A destroyed captor, which Unity treats as null, releases the victim the same way.
            getFunction.AIControl.IsStopStaus = true;
            CancelInvoke("ByHijackTime");
            getFunction.AI_Data.state = AIFunction_Data.UpdateBehaviorState.UPDATEMOVE;
            getFunction.AI_Data.IsBehaviorOver = true;
        }
    }

    /// <summary>
    /// Plays the bomb effect and shakes the camera with a strength of 20 divided by the distance to
    /// GetAIPropTarget: 10 units away gives 2, 40 units gives 0.5. It deals no damage.
    /// </summary>
    public void DieBlowUp()
    {
        GameObject o = (GameObject)Resources.Load("Prefabs/EnvironmentPar/Par_AI_Bomb");
        Instantiate(o, transform.position, Quaternion.identity);

        float dis = Vector3.Distance(transform.position, GamePlayerManager.Instance.GetAIPropTarget.transform.position);
        dis = 20f / dis;
        if (CameraFollowControl.Instance)
            CameraFollowControl.Instance.SetCameraShakeByPosition(0.7f, dis, transform.position);
    }

    #endregion

    #region 白衣医生

    /// <summary>
    /// 医生法术攻击
    /// </summary>
    public void DoctorLawAttack()
    {
        // Sends the distance-attack prop from the muzzle at the current target, for a single hit
        // within distance 2 over 1 second.
        string path = "Prefabs/Props/Prop_DistanceAttack";
        GameObject ObjInit;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        ObjInit = Instantiate(ObjPrefab) as GameObject;
        ObjInit.transform.position = GunPos.transform.position;

        BurnFireTool burnTool = ObjInit.GetComponent<BurnFireTool>();
        burnTool.InitTarget(getFunction.AI_Data, getFunction.AI_Data.GetTarget(false).transform, aiData, BurnFireTool.BurnHurtType.Once, true);                      
        burnTool.SetHurtFormAi(getFunction.AIControl.TypeAI);
        burnTool.SetRunTime(1f);
        burnTool.SetHurtDisTance(2);
        burnTool.IsAcc(true);
        burnTool.isRun(true);
    }
    #endregion

    #region 毒蛛
    /// <summary>
    /// 喷射剧毒
    /// </summary>
    public void FirePoison()
    {
        // Same prefab and BurnFireTool settings as DoctorLawAttack.
        string path = "Prefabs/Props/Prop_DistanceAttack";
        GameObject ObjInit;
        var ObjPrefab = Resources.Load(path, typeof(GameObject));
        ObjInit = Instantiate(ObjPrefab) as GameObject;
        ObjInit.transform.position = GunPos.transform.position;
        BurnFireTool burnTool = ObjInit.GetComponent<BurnFireTool>();
        burnTool.InitTarget(getFunction.AI_Data, getFunction.AI_Data.GetTarget(false).transform, aiData, BurnFireTool.BurnHurtType.Once, true);               
        burnTool.SetHurtFormAi(getFunction.AIControl.TypeAI);
        burnTool.SetRunTime(1f);
        burnTool.SetHurtDisTance(2);
        burnTool.IsAcc(true);
        burnTool.isRun(true);
    }
    #endregion



    #endregion

}
