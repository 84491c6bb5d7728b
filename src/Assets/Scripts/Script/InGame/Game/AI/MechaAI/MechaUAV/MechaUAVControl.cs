/*
 * Runs a short-lived drone that grows into view, fires at the shared mercenary target on every
 * frame its cooldown allows, and destroys itself after ten seconds. Awake loads the bullet prefab,
 * starts the scale-up coroutine and schedules removal. Each shot raycasts toward the target with a
 * random offset, refills one reused BulletBaseData from the hit, and passes it to a newly spawned
 * bullet. Fire, UpdateFireCD and Appear work together through the isAttackCD flag.
 */
using UnityEngine;
using System.Collections;
using MelvaLio.InGame.Data;
using System;
using MelvaLio.Bll;

public class MechaUAVControl : MonoBehaviour
{
	MainGameMode gameMode;
	Ray ShootRay;
    RaycastHit ShootHit;
	
    [SerializeField]
	GameObject Target;
	bool fire;
	public LayerMask ShootLay;
    
    GameObject BulletCommon;

    float damage =100; //默认子弹伤害值
    float criticle = 50;//默认子弹暴击值
    float precision = 50;//默认子弹精密值

    /// <summary>
    /// Fire sets this after each shot and UpdateFireCD clears it 0.1 s later. It starts out false,
    /// so the drone can already shoot while Appear is still scaling it up.
    /// </summary>
    private bool isAttackCD { get; set;}
    Transform targetTransform;

    /// <summary>
    /// Every shot refills this one instance and hands it to the new bullet. Fields that a shot does
    /// not rewrite keep the values from the previous shot.
    /// </summary>
    BulletBaseData bulletBaseData = new BulletBaseData();

    /// <summary>
    /// The target is read from AIFactory on every call, so a new target set there is used on the
    /// next shot.
    /// </summary>
    GameObject GetShootTarget()
    {
        return AIFactory.Instance.MercenaryTarget;
    }

	void Init()
	{
        Target = GetShootTarget();
		BulletCommon = Resources.Load("Prefabs/WeaponEffect/Effect_Bullet/Sample_BulletMechaCommon")  as GameObject;
        ShootLay = 6912;
	}
	void Fire()
	{
        if (isAttackCD)
        {
            return;
        }

        MusicManager.Instance.PlayAudio("15_1", false, 10, gameObject, 1f);
        Target = GetShootTarget();
        if (Target == null)
        {
            return;
        }
        transform.LookAt(Target.transform);

        // The offset adds 0.5 upward plus a random 0 to 1 on each axis, and never a negative
        // amount. For example, a target 10 units ahead along z with rolls of 0.2, 0.4 and 0.9
        // gives a direction of (0.2, 0.9, 10.9).
        ShootRay = new Ray(transform.position, (Target.transform.position-transform.position)+new Vector3(0,0.5f,0)+new Vector3(UnityEngine.Random.RandomRange(0,1.0f), UnityEngine.Random.RandomRange(0, 1.0f), UnityEngine.Random.RandomRange(0, 1.0f)));
        // The bool result is not used. UpdateBulletDataInLocal tells a miss apart by checking
        // whether the hit has a transform.
        Physics.Raycast(ShootRay, out ShootHit, 200, ShootLay); //发射射线
        UpdateBulletDataInLocal(ShootHit,ShootRay.direction);

        var bullet = Instantiate(BulletCommon, transform.position, Quaternion.LookRotation(ShootRay.direction)) as GameObject;
        bullet.GetComponent<BulletControl>().SetBulletActive(bulletBaseData, 100f);

        isAttackCD = true;
        Invoke("UpdateFireCD",0.1f);
	}

    /// <summary>
    /// Converts the raycast result into bullet data. Any hit gets the flat damage of 100 whatever
    /// its layer, but only layer 9 receives a function name and damage details. The optional
    /// direction is stored as DamageDistance.
    /// </summary>
    void UpdateBulletDataInLocal(RaycastHit shootRaycastHit,Vector3? v=null)//update了一个BulletData
    {
        if (shootRaycastHit.transform != null)
        {
            bulletBaseData.IsEmpty = false;
            bulletBaseData.RayHit = shootRaycastHit;
            bulletBaseData.BulletOwn = transform.root.name;
            bulletBaseData.FunctionObject = shootRaycastHit.transform.root.gameObject;

            int damageLayer = shootRaycastHit.transform.gameObject.layer;

            switch (damageLayer)
            {
                // The layer is read from the hit transform itself, not from its root.
                case 9:
                    {
                        bulletBaseData.IsEmpty = false;
                        bulletBaseData.FunctionName = "AIDecreaseHealth";
                        if (bulletBaseData.RayHit.transform.CompareTag("Ground_Metal"))
                        {
                            bulletBaseData.FunctionObject = bulletBaseData.RayHit.transform.gameObject;
                        }
                        bulletBaseData.FunctionObject = bulletBaseData.RayHit.transform.root.gameObject;
                        bulletBaseData.FunctionValue.IsUse = true;
                        bulletBaseData.FunctionValue.Type = DamageType.COMMON;
                        bulletBaseData.FunctionValue.DamagePosition = bulletBaseData.RayHit.transform.position;
                        // The screen position is taken 1.7 units above the hit root, so the damage
                        // popup appears over the target rather than at the hit point.
                        bulletBaseData.FunctionValue.DamageScreenPosition = Camera.main.WorldToScreenPoint(bulletBaseData.RayHit.transform.root.position + Vector3.up * 1.7f);
                        bulletBaseData.FunctionValue.DamageTransform = shootRaycastHit.transform;
                        if (v != null)
                        {
                            bulletBaseData.FunctionValue.DamageDistance = v.Value;
                        }
                        int Defend = bulletBaseData.FunctionObject.GetComponent<AIFunction_Data>().getData.Defend;
                        break;
                    }
            }
            bulletBaseData.FunctionValue.Damage = (int)damage;
        }
        else
        {
            // On a miss only IsEmpty is set. The other fields still hold the values from the last
            // hit.
            bulletBaseData.IsEmpty = true;
        }
    }

    void UpdateFireCD()
    {
        isAttackCD = false;
    }

    /// <summary>
    /// Keeps the drone at a fixed offset of +5 on every axis from the target while facing it.
    /// </summary>
    void Move()
    {   
       
        if(Target==null)
        {
            Target = GetShootTarget();
            targetTransform =Target.transform;
            
        }
        else
        {
            // When the target has changed, this call only records the new target. The drone moves
            // to it on the next call.
            if (Target!=GetShootTarget() )
            {
                Target = GetShootTarget();
                targetTransform = Target.transform;
            }
          
            else
            {
                transform.LookAt(Target.transform);
                gameObject.transform.position = new Vector3(Target.transform.position.x + 5, Target.transform.position.y + 5, Target.transform.position.z + 5);
            }
        }
        
    }

    /// <summary>
    /// Waits one frame, then grows the scale in steps of 0.1 every 0.1 s, which takes about a
    /// second. It then sets the scale to exactly one so the float steps leave no drift, and clears
    /// the cooldown.
    /// </summary>
    IEnumerator Appear()
    {
        yield return null;
        float x = 0, y = 0, z = 0;
        transform.localScale = Vector3.zero;
        while (x < 1)
        {
            x += 0.1f;
            y += 0.1f;
            z += 0.1f;
            transform.localScale =new Vector3(x,y,z);
            yield return new WaitForSeconds(0.1f);
        }
        transform.localScale = Vector3.one;
        isAttackCD = false;
    }

    void Awake()
	{
		Init();
        StartCoroutine(Appear());
        // The drone lives for ten seconds, counted from Awake.
        Invoke("Destroy",10);
	}
	void Update()
	{
        Fire();
	}
    void Destroy()
    {
        GameObject.Destroy(gameObject);
    }
}
