/*
 * Fires the mecha's gun, cannon and overload skill, and runs their cooldowns. InitAttackForMecha
 * must run first: it copies weapon and cannon data from MechaPageModel, builds the layer mask, and
 * parents two muzzle effect objects under each spawn point. OnEnable hooks the fire, cannon, skill
 * and reload handlers to AttackSystemZero or AttackSystemOne, depending on battle type. Gun and
 * cannon shots aim with a ray through the screen centre: the gun fills a shared hit record and
 * spawns a bullet, while the cannon spawns a projectile with a randomly rolled skill type. Update
 * drives the reload and skill timers and, while the mecha is in Attack state, the aim readout.
 */
using System.Collections.Generic;
using UnityEngine;
using MelvaLio.Base.Utils;
using MelvaLio.InGame.Data;

public class AttackForMecha : MonoBehaviour
{
	private Camera FireCamera;
	private Vector3 ShootOrigin;
	private Ray ShootRay;
	private RaycastHit shootRaycastHit = new RaycastHit();
	public LayerMask ShootLayer;
	//子弹类型1
	private GameObject BulletCommon;
	[SerializeField]
	private GameObject Par_Bullet1;
	[SerializeField]
	private GameObject Par_Bullet2;
	[SerializeField]
	private Transform BulletCreateTarget;          //普通子弹生成位置
    //武器数据
    private WeaponBaseData weaponData = new WeaponBaseData();
    private Vector3 AimOrigin;
	private float damage;
    //是否处于开火CD中
	private bool loadCD{ get; set; }
    //是否处于未装弹状态
	private bool isAttackCD{ get; set; }
	private BulletBaseData bulletBaseDatas = new BulletBaseData();
    //开火CD时间
	private float loadingCDtime;

	//子弹类型2：导弹
	//安装位置
	private GameObject BulletCannon;
	[SerializeField]
	private GameObject Par_Cannon1;
	[SerializeField]
	private GameObject Par_Cannon2;
	public Transform CannonCreateTarget;
	//导弹数据
	private WeaponBaseData cannonData=new WeaponBaseData();
	//发射CD时间
	private float cannonCDtime;
	//是否装完导弹
	private bool cannonCD{get;set;}

	private int currentBulletNumber;
	private int currentCannonNumber;

	//普通攻击与超载攻击
	private AimObjectType currentAimObjectType;
	private Transform currentAimTag;
	List<Vector3> aipos = new List<Vector3>();
	//技能CD数据
	private MainGameMode currentGameMode;
	private bool SkillCD=false;
	private float skillCDtime;



	//弹药随机类型
	private int cannonskilltype;
	private int stage;
	private int seed;

    //初次数据初始化
    public void InitAttackForMecha() { 
		FireCamera = Camera.main;
		weaponData = MechaPageModel.Instance.weaponData;
		currentBulletNumber = weaponData.BulletNumber;

        cannonData = MechaPageModel.Instance.cannonData;
        currentCannonNumber = cannonData.BulletNumber;

        BulletCreateTarget = Mecha.Instance.GetDataSystem.BulletCreateTarget;
        // Screen centre in pixels, used as the crosshair for every gun shot.
        ShootOrigin = new Vector3 (Screen.width / 2f, Screen.height / 2f,0);
		// Each power of two sets one layer bit, so the mask covers layers 8, 9, 11 and 12: 256 +
		// 512 + 2048 + 4096 = 6912.
		ShootLayer = (int)Mathf.Pow (2, 8) + (int)Mathf.Pow (2, 9) + (int)Mathf.Pow (2, 11) + (int)Mathf.Pow (2, 12);
		BulletCommon = Resources.Load ("Prefabs/WeaponEffect/Effect_Bullet/Sample_BulletMechaCommon")as GameObject;
		// Muzzle effects are instantiated once and reused by toggling them active, not spawned per
		// shot; each is zeroed to its spawn point's local origin.
		Par_Bullet1 = Instantiate (Resources.Load ("Prefabs/MechaAttackPar/20038"), Vector3.zero, Quaternion.identity) as GameObject;
		Par_Bullet1.transform.parent = BulletCreateTarget;
		Par_Bullet1.transform.localPosition = Vector3.zero;
		Par_Bullet1.transform.localRotation = Quaternion.identity;
		Par_Bullet1.SetActive (false);
		Par_Bullet2 = Instantiate (Resources.Load ("Prefabs/MechaAttackPar/20039"), Vector3.zero, Quaternion.identity) as GameObject;
		Par_Bullet2.transform.parent = BulletCreateTarget;
		Par_Bullet2.transform.localPosition = Vector3.zero;
		Par_Bullet2.transform.localRotation = Quaternion.identity;
		Par_Bullet2.SetActive (false);
        //导弹创建位置
        CannonCreateTarget = Mecha.Instance.GetDataSystem.CannonCreateTarget;
        BulletCannon = Resources.Load ("Prefabs/WeaponEffect/Effect_Bullet/Sample_BulletMechaCannon") as GameObject;
		// The cannon gets its own instances of the same two effect prefabs, parented to the cannon
		// spawn point.
		Par_Cannon1 = Instantiate (Resources.Load ("Prefabs/MechaAttackPar/20038"), Vector3.zero, Quaternion.identity) as GameObject;
        Par_Cannon1.transform.parent = CannonCreateTarget;
		Par_Cannon1.transform.localPosition = Vector3.zero;
		Par_Cannon1.transform.localRotation = Quaternion.identity;
		Par_Cannon1.SetActive (false);
		Par_Cannon2 = Instantiate (Resources.Load ("Prefabs/MechaAttackPar/20039"), Vector3.zero, Quaternion.identity) as GameObject;
        Par_Cannon2.transform.parent = CannonCreateTarget;
		Par_Cannon2.transform.localPosition = Vector3.zero;
		Par_Cannon2.transform.localRotation = Quaternion.identity;
		Par_Cannon2.SetActive (false);
	}

    //设置事件
    void OnEnable() {
		// Only battle types 0 and 1 are wired; OnDisable removes the same four handlers under the
		// same check.
		if (DataSystem.BattleType == 0) {
			AttackSystemZero.DoFire += MechaDoFire;
			AttackSystemZero.DoCannon += MechaDoCannon;
			AttackSystemZero.DoSkill += MechaDoSkill;
			AttackSystemZero.DoReload += RefreshBulletNumber;
		} else if (DataSystem.BattleType == 1) {
			AttackSystemOne.DoFire += MechaDoFire;
			AttackSystemOne.DoCannon += MechaDoCannon;
			AttackSystemOne.DoSkill += MechaDoSkill;
			AttackSystemOne.DoReload += RefreshBulletNumber;
		}
    }

    void OnDisable() {
		if (DataSystem.BattleType == 0) {
			AttackSystemZero.DoFire -= MechaDoFire;
			AttackSystemZero.DoCannon -= MechaDoCannon;
			AttackSystemZero.DoSkill -= MechaDoSkill;
			AttackSystemZero.DoReload -= RefreshBulletNumber;
		} else if (DataSystem.BattleType == 1) {
			AttackSystemOne.DoFire -= MechaDoFire;
			AttackSystemOne.DoCannon -= MechaDoCannon;
			AttackSystemOne.DoSkill -= MechaDoSkill;
			AttackSystemOne.DoReload -= RefreshBulletNumber;
		}
    }

    private void MechaDoFire(float dam)
    {
        // No shot is fired while the magazine is empty, while the between-shot cooldown
        // (isAttackCD) runs, or while a reload (loadCD) is in progress.
        if (currentBulletNumber == 0 || isAttackCD || loadCD)
        {
            return;
        }
		if (FireCamera == null) {
			return;
		}
        ShootingEffect (Par_Bullet1, Par_Bullet2);
		ToolsForMecha.Instance.PlayAnimation ("MachineGunShoot", 0);
		ToolsForMecha.Instance.PlayAnimation ("Shoot", 2);
        ShootRay = FireCamera.ScreenPointToRay(ShootOrigin);
        // The hit is limited to weaponData.Range and the layer mask; when nothing is hit, the
        // record is marked empty below.
        Physics.Raycast(ShootRay, out shootRaycastHit, weaponData.Range,ShootLayer);
        // damage must be stored before UpdateBulletDataInLocal runs, because that method copies it
        // into the hit record.
        damage = dam;
        UpdateBulletDataInLocal(shootRaycastHit, ShootRay.direction);
        // The bullet starts at the gun's spawn point but is rotated along the camera ray, so it
        // points parallel to the crosshair line rather than at the hit point.
        GameObject BulletSingle = Instantiate(BulletCommon, BulletCreateTarget.position, Quaternion.LookRotation(ShootRay.direction)) as GameObject;
        BulletSingle.GetComponent<BulletControl>().SetBulletActive(bulletBaseDatas, weaponData.BulletSpeed); //bulletdata传入自定义数据  
		BulletSingle.GetComponent<BulletControl> ().bulletData.BulletOwn = "Mecha";
        // Ammo is consumed after the bullet exists; this call also starts the cooldown and, at
        // zero, the reload.
        UpdataCurrentBulletNumber(weaponData);
    }

    //特效展示,要真正实现开火感觉必须抓取AnimationEvent
    private void ShootingEffect(GameObject par1,GameObject par2)
    {
        if (!par1.activeInHierarchy)
        {
            par1.SetActive(true);
        }
        if (!par2.activeInHierarchy)
        {
            par2.SetActive(true);
        }
        // Each call schedules one close 0.1 seconds later, and that close turns off all four
        // effect objects, gun and cannon alike.
        Invoke("AutoCloseShootingPar" ,0.1f);
    }

    //自动关闭特效实体，节约开销
    private void AutoCloseShootingPar()
    {
        if (Par_Bullet1.activeInHierarchy)
        {
            Par_Bullet1.SetActive(false);
        }
        if(Par_Bullet2.activeInHierarchy)
        {
            Par_Bullet2.SetActive(false);
        }

        if (Par_Cannon1.activeInHierarchy)
        {
            Par_Cannon1.SetActive(false);
        }
        if (Par_Cannon2.activeInHierarchy)
        {
            Par_Cannon2.SetActive(false);
        }
    }

    /// <summary>
    /// 受击数据包
    /// </summary>
    /// 存储受击对象的数据内容及数据产生的地方
    /// 目标的相关信息将在数据适配后做出
    /// 本地创建，命中后立即投放并更改值
    private void UpdateBulletDataInLocal(RaycastHit shootRaycastHit, Vector3? v = null) {
			// Fills bulletBaseDatas, the single record reused for every gun shot; with no hit
			// transform, the record is only flagged empty. Layer 9 targets "AIDecreaseHealth" on
			// the hit object's root with common damage. Layer 12 targets "BunkerDecreaseHealth"
			// and records the hit object's name. Other layers only update the owner, hit, root
			// object and damage.
			if (shootRaycastHit.transform != null) {
					bulletBaseDatas.IsEmpty = false;
					bulletBaseDatas.RayHit = shootRaycastHit;
					bulletBaseDatas.BulletOwn = transform.root.name;
					//一个坦克只有一个AI2脚本
					bulletBaseDatas.FunctionObject = shootRaycastHit.transform.root.gameObject;

                    int layerIndex = shootRaycastHit.transform.gameObject.layer;
                    switch (layerIndex)
                    {
                        case 9:
                            bulletBaseDatas.IsEmpty = false;
                            bulletBaseDatas.FunctionName = "AIDecreaseHealth";
                            if (bulletBaseDatas.RayHit.transform.CompareTag("Ground_Metal"))
                            {
                                bulletBaseDatas.FunctionObject = bulletBaseDatas.RayHit.transform.gameObject;
                            }
                            bulletBaseDatas.FunctionObject = bulletBaseDatas.RayHit.transform.root.gameObject;
                            bulletBaseDatas.FunctionValue.IsUse = true;
                            bulletBaseDatas.FunctionValue.Type = DamageType.COMMON;
                            bulletBaseDatas.FunctionValue.DamagePosition = bulletBaseDatas.RayHit.transform.position;
                            // The screen position is taken 1.7 units above the target's root, not
                            // at the hit point.
                            bulletBaseDatas.FunctionValue.DamageScreenPosition = Camera.main.WorldToScreenPoint(bulletBaseDatas.RayHit.transform.root.position + Vector3.up * 1.7f);//??可能会有误差值
                            bulletBaseDatas.FunctionValue.DamageTransform = shootRaycastHit.transform;
                            // v carries the ray direction into DamageDistance; a null v leaves the
                            // previous value in place.
                            if (v != null)
                            {
                                bulletBaseDatas.FunctionValue.DamageDistance = (Vector3)v;
                            }
                            int currentHP = bulletBaseDatas.FunctionObject.GetComponent<AIFunction_Data>().getData.Defend;
                            break;
                        case 12:
                            bulletBaseDatas.IsEmpty = false;
                            bulletBaseDatas.FunctionName = "BunkerDecreaseHealth";
                            bulletBaseDatas.FunctionObject = bulletBaseDatas.RayHit.transform.root.gameObject;
                            bulletBaseDatas.FunctionValue.Type = DamageType.NONE;
                            bulletBaseDatas.FunctionValue.DamagePosition = bulletBaseDatas.RayHit.transform.position;
                            bulletBaseDatas.FunctionValue.DamageName = bulletBaseDatas.RayHit.transform.name;
                            bulletBaseDatas.FunctionValue.IsUse = true;
                            if (v != null)
                            {
                                bulletBaseDatas.FunctionValue.DamageDistance = (Vector3)v;
                            }
                            break;
                        default:
                            break;
                    }
					// The cast to int truncates, so 12.8 damage becomes 12.
					bulletBaseDatas.FunctionValue.Damage=(int)damage;
			} else {
				bulletBaseDatas.IsEmpty = true;
			}
	}

    //更新自动填充弹药时间并检测是否需要装弹

    public void UpdataCurrentBulletNumber(WeaponBaseData weaponData)
    {
        // isAttackCD blocks firing until UpdateFireCD runs, weaponData.CDTimer seconds later.
        isAttackCD=true;
        currentBulletNumber--;
        UIForMecha.Instance.UpdataBulletNumber(currentBulletNumber);
        Invoke("UpdateFireCD", weaponData.CDTimer);
        // At zero, the first reload tick runs here. It sets loadCD, and Update keeps calling
        // RefreshBulletNumber until LoadingTimer is reached.
        if (currentBulletNumber == 0)
        {
            RefreshBulletNumber();
            return;
        }
    }

    private void UpdateFireCD()
    {
        isAttackCD = false;
    }

    /// <summary>
    /// Each call adds one frame's deltaTime, so it must run once per frame: with LoadingTimer 2 at
    /// 60 frames per second, that is about 120 calls. A full magazine returns early, so a reload
    /// request then does nothing, while a request on a partial magazine starts the same timer.
    /// </summary>
    public void RefreshBulletNumber()
    {
        if (currentBulletNumber == weaponData.BulletNumber)
        {
            return;
        }
        loadCD = true;
        loadingCDtime += Time.deltaTime;
        UIForMecha.Instance.ReloadBullet(loadingCDtime);
        if (loadingCDtime >= weaponData.LoadingTimer)
        {
            loadCD = false;
            loadingCDtime = 0f;
            // The magazine refills all at once, and only when the timer completes.
            currentBulletNumber = weaponData.BulletNumber;
        }
    }

    /// <summary>
    /// 机甲炮火开火函数
    /// </summary>
    private void MechaDoCannon(float dam)
    {
        //没导弹了就不发射了
        if (currentCannonNumber == 0)
        {
            // During a cannon reload, currentCannonNumber stays 0 until RefreshCannonNumber
            // refills it, so this check alone blocks firing.
            return;
        }

        //计算射线hit
        Vector3 hitpoint=Vector3.zero;
        ToolsForMecha.Instance.PlayAnimation("CannonShoot", 1);
        ShootingEffect(Par_Cannon1, Par_Cannon2);

        RaycastHit hit = new RaycastHit();
        Vector3 origin = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Ray ray = Camera.main.ScreenPointToRay(origin);
        // Cannon aim uses a fixed 200-unit range instead of weaponData.Range; on a miss, the
        // target is the point 50 units along the ray.
        Physics.Raycast(ray, out hit, 200, ShootLayer);
        if(hit.transform!=null)
        {
            hitpoint = hit.point;
        }
        else
        {
            hitpoint = Camera.main.ScreenPointToRay(origin).GetPoint(50);
        }
        //计算hit点并发射目标
        GameObject BulletCannonSingle = Instantiate(BulletCannon, CannonCreateTarget.position, CannonCreateTarget.rotation) as GameObject;
        // The projectile is set up as a rocket owned by the player's id, then given the cannon's
        // damage.
        BulletCannonSingle.GetComponent<PropBombControl>().InitData(PropType.Rocket, true, MelvaLio.Base.Utils.Singleton<MelvaLio.Bll.PlayerData>.Instance.BaseData.PlayerId, 1);
        BulletCannonSingle.GetComponent<PropBombControl>().PropData.Damage = cannonData.Damage;
        MusicManager.Instance.PlayAudio("25", false, 9, BulletCannonSingle, 1);
        // The roll must happen before the messages below, because SetCannonSkill and
        // SetCannonModel both use cannonskilltype.
        MechaCannonSkillRandom();
        BulletCannonSingle.SendMessage("SetCannonSkill",cannonskilltype);
        BulletCannonSingle.SendMessage("Throw", hitpoint);
        // DontRequireReceiver lets the projectile lack a CreateTarget handler without an error.
        BulletCannonSingle.SendMessage("CreateTarget", hitpoint,SendMessageOptions.DontRequireReceiver);

        if (cannonskilltype != 0)
        {
            // Skill types 1 to 4 map to cannonBall indices 0 to 3; type 0 keeps the prefab's own
            // model.
            BulletCannonSingle.SendMessage("SetCannonModel", MechaPageModel.Instance.cannonBall[cannonskilltype-1]);
        }
        UpdataCurrentCannonNumber(cannonData);
    }

    public void UpdataCurrentCannonNumber(WeaponBaseData cannonData)
    {
        currentCannonNumber--;
        UIForMecha.Instance.UpdataCannonNumber(currentCannonNumber);
        // At zero, the cannon reload starts; unlike the gun, there is no event that reloads a
        // partial load.
        if (currentCannonNumber == 0)
        {
            RefreshCannonNumber();
            return;
        }
    }

    /// <summary>
    /// Works like the gun reload timer: it is called once on empty, then each frame from Update
    /// while cannonCD holds, and the count refills to BulletNumber once LoadingTimer is reached.
    /// </summary>
    public void RefreshCannonNumber()
    {
        cannonCD = true;
        cannonCDtime += Time.deltaTime;
        UIForMecha.Instance.ReloadCannon(cannonCDtime);
        if (cannonCDtime >= cannonData.LoadingTimer)
        {
            cannonCD = false;
            cannonCDtime=0f;
            currentCannonNumber = cannonData.BulletNumber;
        }
    }

    /// <summary>
    /// 机甲炮火技能固定几率随机
    /// </summary>
    private void MechaCannonSkillRandom()
    {

        stage = DataSystem.Cannonstar;
        // Integer Random.Range excludes its upper bound, so seed runs from 1 to 100 and each value
        // is one percent.
        seed = Random.Range(1, 101);
        // Each stage splits 1 to 100 into consecutive bands for types 1, 2, 3 and 4 in turn, with
        // the rest giving 0. A stage outside 0 to 6 leaves cannonskilltype at the previous roll's
        // value.
        if (stage == 0)
        {
            if (seed <= 5)
            {
                cannonskilltype = 1;
            }
            else
            {
                cannonskilltype = 0;
            }
        }
        else if (stage == 1)
        {
            if (seed <= 6)
            {
                cannonskilltype = 1;
            }
            else
            {
                cannonskilltype = 0;
            }
        }
        else if (stage == 2)
        {
            // From stage 2 a type 2 band appears: stage 2 gives 7% type 1 (1 to 7), 20% type 2 (8
            // to 27) and 73% none.
            if (seed <= 7)
            {
                cannonskilltype = 1;
            }
            else if (7 < seed && seed <= 27)
            {
                cannonskilltype = 2;
            }
            else
            {
                cannonskilltype = 0;
            }
        }
        else if (stage == 3)
        {
            if (seed <= 8)
            {
                cannonskilltype = 1;
            }
            else if (8 < seed && seed <= 33)
            {
                cannonskilltype = 2;
            }
            else
            {
                cannonskilltype = 0;
            }
        }
        else if (stage == 4)
        {
            // Stage 4 adds type 3: 1 to 9 gives type 1 (9%), 10 to 39 type 2 (30%), 40 to 49 type
            // 3 (10%), and 50 to 100 none (51%).
            if (seed <= 9)
            {
                cannonskilltype = 1;
            }
            else if (9 < seed && seed <= 39)
            {
                cannonskilltype = 2;
            }
            else if (39 < seed && seed <= 49)
            {
                cannonskilltype = 3;
            }
            else
            {
                cannonskilltype = 0;
            }
        }
        else if (stage == 5)
        {
            if (seed <= 10)
            {
                cannonskilltype = 1;
            }
            else if (10 < seed && seed <= 45)
            {
                cannonskilltype = 2;
            }
            else if (45 < seed && seed <= 60)
            {
                cannonskilltype = 3;
            }
            else
            {
                cannonskilltype = 0;
            }
        }
        else if (stage == 6)
        {
            // Stage 6 is the only one that reaches type 4: 12% type 1, 40% type 2, 20% type 3, 10%
            // type 4 and 18% none.
            if (seed <= 12)
            {
                cannonskilltype = 1;
            }
            else if (12 < seed && seed <= 52)
            {
                cannonskilltype = 2;
            }
            else if (52 < seed && seed <= 72)
            {
                cannonskilltype = 3;
            }
            else if (72 < seed && seed <= 82)
            {
                cannonskilltype = 4;
            }
            else
            {
                cannonskilltype = 0;
            }
        }
    }

    /// <summary>
    /// 超载技能释放
    /// </summary>
    private void MechaDoSkill()
    {
        // SkillCD is set on use and cleared by RefreshSkill after 10 seconds of Update ticks, so
        // calls in between are ignored.
        if (SkillCD)
        {
            return;
        }
        SkillCD = true;
        aipos.Clear();
        // The positions of every alive AI are captured at cast time and handed to the skill,
        // together with the skill spawn point and DataSystem.ID.
        foreach (var AIInfo in AIFactory.Instance.AllAliveAIDic)//爆炸范围
        {
            aipos.Add(AIInfo.Value.transform.position);
        }
        MechaSkills.Instance.DoMechaSkill(Mecha.Instance.GetDataSystem.SkillCreateTarget, aipos, DataSystem.ID);


    }

    private void RefreshSkill()
    {
        skillCDtime += Time.deltaTime;
        UIForMecha.Instance.ReloadSkill(skillCDtime);
        // The check is strictly greater than 10 seconds of accumulated deltaTime, after which the
        // timer restarts from 0.
        if (skillCDtime > 10f)
        {
            SkillCD = false;
            skillCDtime = 0;
        }
    }

    /// <summary>
    /// 射击时持续计算屏幕中点射线位置，并计算出击中体块
    /// </summary>
    public void UpdateShootingRay()
    {
        // Runs every frame in Attack state: it classifies what the crosshair covers within 200
        // units and passes the result to the UI.
        Vector3 hitpoint = Vector3.zero;
        RaycastHit hit = new RaycastHit();
        Vector3 origin = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Ray ray = Camera.main.ScreenPointToRay(origin);
        Physics.Raycast(ray, out hit, 200, ShootLayer);
        if (hit.transform != null)
        {
            hitpoint = hit.point;
        }
       
        AimObjectType type = GetShootTypeByRaycastHit(hit);
        if (type == AimObjectType.BODY || type == AimObjectType.HEAD)
        {
            // currentAimTag keeps the last enemy aimed at; a miss does not clear it.
            currentAimTag = hit.transform;
        }
        UIForMecha.Instance.OnCurrentAimObjectTypeChange(type);
    }

    /// <summary>
    /// 获取攻击目标类型
    /// </summary>
    private AimObjectType GetShootTypeByRaycastHit(RaycastHit hit)
    {
        if (hit.transform == null)
        {
            return AimObjectType.NONE;
        }
        int currentLayer = hit.transform.gameObject.layer;
        string tagname = hit.transform.tag;

        // Layer numbers are looked up by name on each call. Only objects on "Enemy" or "AI" count,
        // and the tag "Head" marks a head hit.
        if (currentLayer == LayerMask.NameToLayer("Enemy") || currentLayer == LayerMask.NameToLayer("AI"))
        {

            if (tagname == "Head")
            {
                return AimObjectType.HEAD;
            }
            return AimObjectType.BODY;

        }

        return AimObjectType.NONE;
    }

    public void Update()
    {

        // Reload, aim and skill timers advance only here, one deltaTime per frame, so they pause
        // while this component is disabled.
        if (loadCD)
        {
            RefreshBulletNumber();
        }
        if (cannonCD)
        {
            RefreshCannonNumber();
        }
        if (Mecha.Instance.GetDataSystem.state == DataSystem.MechaState.Attack)
        {
            UpdateShootingRay();
       }

        if (SkillCD)
        {
            RefreshSkill();
        }
    }
}
