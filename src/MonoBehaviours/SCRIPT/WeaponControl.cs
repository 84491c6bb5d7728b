/*
 * Drives one weapon on a character. It copies stats from one of three mode-specific models into
 * weaponData, tracks ammo and a fire cooldown, and on each shot builds one ray per pellet and
 * spawns a bullet carrying that pellet's hit data. One of the InitWeaponDataIn* methods must run
 * first. Each of them ends in InitWeaponData, which allocates the eight reusable bullet slots and
 * finds the camera, role manager and effect component. A shot runs from SetFireOnce or
 * SetFireOnceInNetwork to ShootingOnce, then to a mode-specific Calculate* method that raycasts
 * and writes the slots, then to CreateBullet once per pellet.
 */
using MelvaLio.Base.Utils;
using MelvaLio.Bll;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;
using MelvaLio.Model;
using MelvaLio.Model.MF;
using UnityEngine;

public class WeaponControl : MonoBehaviour
{
    private RaycastHit shootRaycastHit = new RaycastHit();

    /// <summary>
    /// Eight reusable slots, one per pellet of a single shot. Each Calculate* method overwrites
    /// slot i and CreateBullet(i) hands it to the bullet, so OneShootNumber must not exceed eight.
    /// The slots are allocated in InitWeaponData, so firing before initialisation finds them null.
    /// </summary>
    private BulletBaseData[] bulletBaseDatas = new BulletBaseData[8];

    public LayerMask ShootLayer;

    public WeaponBaseData weaponData;

    private WeaponEffect weaponEffect;

    private const float FIREOFFSETRATE = 2.2f;

    private WeaponFightingDataModel weaponDataModel;

    private PvpFightingDataModel pvpWeaponDataModel;

    /// <summary>
    /// ShootingEffect raises the shake by shootShakeAdd on each shot and clamps it to
    /// shootShakeMax, and SetFireOver drops it back to shootShakeMin. Starting from 0.05 it reaches
    /// 0.19 after seven shots and stops at 0.2 on the eighth.
    /// </summary>
    private float shootShakeValue = 0.05f;

    private float shootShakeMin = 0.05f;

    private float shootShakeMax = 0.2f;

    private float shootShakeAdd = 0.02f;

    /// <summary>
    /// SetFireOnce sets this flag and UpdateFireCD clears it once CDTimer seconds have passed, so
    /// it gates the fire rate.
    /// </summary>
    private bool isInCD;

    private Camera FireCamera;

    [SerializeField]
    private Transform BulletCreateTarget;

    public GameObject BulletCommon;

    public GameObject BulletSpecial;

    public GameObject BulletPro;

    /// <summary>
    /// Screen-space centre computed in InitWeaponData; on a 1920x1080 screen it is (960, 540, 0).
    /// Aim rays and local shot rays both start from this point.
    /// </summary>
    private Vector3 AimOrigin;

    /// <summary>
    /// Refreshed on each UpdateAimRay call and public, so other code can read the latest aim ray.
    /// </summary>
    public Ray AimRay;

    private RaycastHit AimRaycastHit;

    private Vector3 ShootOrigin;

    /// <summary>
    /// Holds the ray of the most recent pellet. CreateBullet orients every bullet along it and
    /// UpdateShootRayInNetwork returns it.
    /// </summary>
    private Ray ShootRay;

    /// <summary>
    /// Taken from the root object in InitWeaponData and may be absent; isLocal then falls back to
    /// the ID check, and CalculateBulletInGve stops early.
    /// </summary>
    private RoleStatusManager roleStatusManager;

    private int playerID;

    private MainGameMode currentmode;

    /// <summary>
    /// Audio key chosen by GetWeaponAduio and played on every shot by ShootingEffect.
    /// </summary>
    private string WeaponAduioString;

    public int NowBulletNumber
    {
        get
        {
            return weaponData.CurrentBulletNumber;
        }
    }

    /// <summary>
    /// When a RoleStatusManager is present, its role data decides locality. Without one, the weapon
    /// counts as local when its playerID matches the local player's ID.
    /// </summary>
    private bool isLocal
    {
        get
        {
            if ((bool)roleStatusManager)
            {
                return roleStatusManager.RoleData.IsLocal;
            }
            return MelvaLio.Base.Utils.Singleton<PlayerData>.Instance.BaseData.PlayerId == playerID ? true : false;
        }
    }

    /// <summary>
    /// Copies the non-PvP model's stats into weaponData and keeps the model. While it is kept,
    /// shots use its fire offset, critical check and damage formula. These stats must be set before
    /// InitWeaponData runs, because it reads Type and BulletNumber.
    /// </summary>
    public void InitWeaponDataInCommon(int playerid, WeaponFightingDataModel property)
    {
        playerID = playerid;
        weaponDataModel = property;
        weaponData.Name = property.PlayerWeaponInfo.WeaonBaseInfo.Image;
        weaponData.Type = property.PlayerWeaponInfo.WeaonBaseInfo.WeaponType;
        weaponData.BulletNumber = (int)property.ClipSize;
        weaponData.CDTimer = (float)property.ShotRate;
        weaponData.LoadingTimer = (float)property.ReloadTime;
        weaponData.Recoil = (float)property.GetFireRecoil();
        weaponData.Recoil_correction = (float)property.RecoilCorrection;
        weaponData.Sight_maxvalue = (float)property.SightMaxValue;
        weaponData.Sight_correction = (float)property.SightCorrection;
        weaponData.Sight_back_speed = (float)property.SihgtBackSpeed;
        InitWeaponData();
        WeaponAduioString = GetWeaponAduio(property.PlayerWeaponInfo.WeaonBaseInfo.Name);
    }

    /// <summary>
    /// PvP counterpart of InitWeaponDataInCommon. It clears the common model, so the non-PvP
    /// branches fall back to weaponData's own values, and keeps the PvP model for offsets,
    /// criticals and damage against players.
    /// </summary>
    public void InitWeaponDataInPVP(int playerid, PvpFightingDataModel pvpproperty)
    {
        playerID = playerid;
        weaponDataModel = null;
        weaponData.Name = pvpproperty.WeaponBaseInfo.Image;
        weaponData.Type = pvpproperty.WeaponBaseInfo.WeaponType;
        pvpWeaponDataModel = pvpproperty;
        weaponData.BulletNumber = (int)pvpproperty.ClipSize;
        weaponData.CDTimer = (float)pvpproperty.ShotRate;
        weaponData.LoadingTimer = (float)pvpproperty.ReloadTime;
        weaponData.Recoil = (float)pvpproperty.GetFireRecoil();
        weaponData.Recoil_correction = (float)pvpproperty.RecoilCorrection;
        weaponData.Sight_maxvalue = (float)pvpproperty.SightMaxValue;
        weaponData.Sight_correction = (float)pvpproperty.SightCorrection;
        weaponData.Sight_back_speed = (float)pvpproperty.SihgtBackSpeed;
        InitWeaponData();
        WeaponAduioString = GetWeaponAduio(pvpproperty.WeaponBaseInfo.Name);
    }

    /// <summary>
    /// Sets only the name and type. Clip size, timers and recoil keep whatever weaponData already
    /// holds, and because no model is kept, shots use weaponData's own spread and damage.
    /// </summary>
    public void InitWeaponDataInGVE(int playerid, WeaponBaseInfoModel property)
    {
        playerID = playerid;
        weaponDataModel = null;
        weaponData.Name = property.Image;
        weaponData.Type = property.WeaponType;
        InitWeaponData();
        WeaponAduioString = GetWeaponAduio(property.Name);
    }

    /// <summary>
    /// Maps a weapon name to an audio key by exact string match. Names not listed fall through to
    /// the same key as the first case.
    /// </summary>
    private string GetWeaponAduio(string name)
    {
        switch (name)
        {
            case "AWP":
                return "14_1";
            case "\u6218\u795e":
                return "14_2";
            case "CTM200":
                return "14_3";
            case "\u5df4\u96f7\u7279":
                return "14_4";
            case "\u6b7b\u795e\u4e4b\u9550":
                return "14_5";
            case "WA2000":
                return "14_6";
            case "AK47":
                return "15_1";
            case "SCAR":
                return "15_2";
            case "M4A1":
                return "15_3";
            case "FAMAS":
                return "15_4";
            case "TAR":
                return "15_5";
            case "AUGA":
                return "15_6";
            case "M60":
                return "16_1";
            case "RPK":
                return "16_2";
            case "\u9ed1\u7130":
                return "16_3";
            case "\u51b0\u7130":
                return "16_4";
            case "\u75c5\u6bd2":
                return "16_5";
            case "\u52a0\u7279\u6797":
                return "16_6";
            case "\u9632\u536b\u8005":
                return "17_1";
            case "\u6253\u51fb\u8005":
                return "17_2";
            case "KSG":
                return "17_3";
            case "\u6c14\u9524":
                return "17_4";
            case "\u98d3\u98ce":
                return "17_5";
            case "\u9a91\u58eb":
                return "17_6";
            default:
                return "14_1";
        }
    }

    /// <summary>
    /// Shared tail of all three initialisers. It reads the current game mode, marks snipers as
    /// zoom-aim, gives shotguns eight pellets and fills the clip. It then resolves its scene
    /// references: the main camera, the bullet spawn point (looked up by child path when not set in
    /// the inspector) and the RoleStatusManager on the root object.
    /// </summary>
    public void InitWeaponData()
    {
        currentmode = MonoSingleton<InGameDataSingleton>.Instance.GameDataMan.CurrentGameMode;
        if (weaponData.Type == WeaponTypeEnum.SniperRifle)
        {
            weaponData.IsZoomAim = true;
        }
        if (weaponData.Type == WeaponTypeEnum.ShotGun)
        {
            weaponData.OneShootNumber = 8;
        }
        weaponData.CurrentBulletNumber = weaponData.BulletNumber;
        AimOrigin = new Vector3((float)Screen.width / 2f, (float)Screen.height / 2f, 0f);
        FireCamera = Camera.main;
        if (!BulletCreateTarget && (bool)base.transform.FindChild("Target/BulletTarget"))
        {
            BulletCreateTarget = base.transform.FindChild("Target/BulletTarget").transform;
        }
        roleStatusManager = base.transform.root.GetComponent<RoleStatusManager>();
        for (int i = 0; i < 8; i++)
        {
            bulletBaseDatas[i] = new BulletBaseData();
        }
        // When the player status check passes, the mask set in the inspector is replaced by a
        // fixed mask.
        if (GamePlayerManager.Instance.CheckPlayerStatus(playerID))
        {
            ShootLayer = 7680;
        }
        // Machine guns and rifles get a looping effect. The WeaponEffect component must sit on the
        // same object as this script for the InitData call below.
        bool isLoopEffect = false;
        if (weaponData.Type == WeaponTypeEnum.MachineGun || weaponData.Type == WeaponTypeEnum.Rifle)
        {
            isLoopEffect = true;
        }
        weaponEffect = base.transform.GetComponent<WeaponEffect>();
        weaponEffect.InitData(weaponData.CDTimer, isLoopEffect, (int)weaponData.Type);
    }

    public void SetIsActive(bool active)
    {
        base.gameObject.SetActive(active);
    }

    /// <summary>
    /// Casts from the screen centre up to weaponData.Range against ShootLayer and classifies the
    /// hit. aimtran is set only for BODY or HEAD hits and stays null otherwise, including when no
    /// camera was found.
    /// </summary>
    public AimObjectType UpdateAimRay(out Transform aimtran)
    {
        aimtran = null;
        if (!FireCamera)
        {
            return AimObjectType.NONE;
        }
        AimRay = FireCamera.ScreenPointToRay(AimOrigin);
        Physics.Raycast(AimRay, out AimRaycastHit, weaponData.Range, (int)ShootLayer);
        AimObjectType shootTypeByRaycastHit = GetShootTypeByRaycastHit(AimRaycastHit);
        if (shootTypeByRaycastHit == AimObjectType.BODY || shootTypeByRaycastHit == AimObjectType.HEAD)
        {
            aimtran = AimRaycastHit.transform;
        }
        return shootTypeByRaycastHit;
    }

    /// <summary>
    /// Refuses to fire with an empty clip or during cooldown. Otherwise it fires and spends one
    /// round, even for an eight-pellet shotgun shot. It schedules UpdateFireCD by name after
    /// CDTimer seconds, so renaming that method silently stops the cooldown from ever ending.
    /// </summary>
    public bool SetFireOnce()
    {
        if (weaponData.CurrentBulletNumber <= 0 || isInCD)
        {
            return false;
        }
        ShootingOnce();
        weaponData.CurrentBulletNumber--;
        isInCD = true;
        Invoke("UpdateFireCD", weaponData.CDTimer);
        return true;
    }

    /// <summary>
    /// Fires without touching ammo or cooldown.
    /// </summary>
    public void SetFireOnceInNetwork()
    {
        ShootingOnce();
    }

    /// <summary>
    /// Ends a burst by resetting the shake and telling the active model to stop firing. Outside PvP
    /// that is the common model; otherwise it is the PvP model, and only for the local player.
    /// </summary>
    public void SetFireOver()
    {
        shootShakeValue = shootShakeMin;
        if (currentmode != MainGameMode.PVP && weaponDataModel != null)
        {
            weaponDataModel.StopFire();
        }
        else if (isLocal && pvpWeaponDataModel != null)
        {
            pvpWeaponDataModel.StopFire();
        }
    }

    public void LoadingOver()
    {
        weaponData.CurrentBulletNumber = weaponData.BulletNumber;
    }

    /// <summary>
    /// Adds rounds but never past clip size; for example, 25 held plus 10 added with a clip of 30
    /// gives 30.
    /// </summary>
    public void AddBulletnumber(int number)
    {
        weaponData.CurrentBulletNumber += number;
        weaponData.CurrentBulletNumber = Mathf.Min(weaponData.CurrentBulletNumber, weaponData.BulletNumber);
    }

    public Ray UpdateShootRayInNetwork()
    {
        return ShootRay;
    }

    /// <summary>
    /// Only hits on the layers named Enemy or AI count. Among those, a collider tagged Head gives
    /// HEAD and anything else gives BODY. No hit, or a hit on any other layer, gives NONE.
    /// </summary>
    private AimObjectType GetShootTypeByRaycastHit(RaycastHit hit)
    {
        if (!hit.transform)
        {
            return AimObjectType.NONE;
        }
        int layer = hit.transform.gameObject.layer;
        string tag = hit.transform.tag;
        if (layer == LayerMask.NameToLayer("Enemy") || layer == LayerMask.NameToLayer("AI"))
        {
            if (tag == "Head")
            {
                return AimObjectType.HEAD;
            }
            return AimObjectType.BODY;
        }
        return AimObjectType.NONE;
    }

    private void UpdateFireCD()
    {
        isInCD = false;
    }

    /// <summary>
    /// Without a camera nothing is played or spawned. Otherwise the effect and sound run first, and
    /// then the mode picks how the rays are built. PvP has its own path; in GVE the local player
    /// uses the common path and others replay their role's ray; every other mode uses the common
    /// path. Each pellet then becomes one bullet.
    /// </summary>
    private void ShootingOnce()
    {
        if (!FireCamera)
        {
            return;
        }
        ShootingEffect();
        switch (currentmode)
        {
            case MainGameMode.PVP:
                CalculateBulletInPvp();
                break;
            case MainGameMode.GVE:
                if (isLocal)
                {
                    CalculateBulletInCommon();
                }
                else
                {
                    CalculateBulletInGve();
                }
                break;
            default:
                CalculateBulletInCommon();
                break;
        }
        for (int i = 0; i < weaponData.OneShootNumber; i++)
        {
            CreateBullet(i);
        }
    }

    private void ShootingEffect()
    {
        weaponEffect.WeaponEffectActive();
        MusicManager.Instance.PlayAudio(WeaponAduioString, false, 10, base.gameObject, 1f);
        shootShakeValue += shootShakeAdd;
        shootShakeValue = Mathf.Min(shootShakeValue, shootShakeMax);
    }

    /// <summary>
    /// Serves the local, camera-driven shooter. With a model, each pellet starts at the centre plus
    /// the model's fire offset scaled by 2.2; an offset of (3, -1) on 1920x1080 gives (966.6,
    /// 537.8). Without a model, a random point inside a circle of radius (1 - Precise) *
    /// PreciseRange pixels is used; Precise 0.8 and PreciseRange 50 give up to 10 pixels.
    /// </summary>
    private void CalculateBulletInCommon()
    {
        for (int i = 0; i < weaponData.OneShootNumber; i++)
        {
            if (!FireCamera)
            {
                break;
            }
            if (weaponDataModel != null)
            {
                ShootOrigin = AimOrigin + new Vector3(weaponDataModel.GetFireOffset().x * 2.2f, weaponDataModel.GetFireOffset().y * 2.2f, 0f);
            }
            else
            {
                Vector2 spread = Random.insideUnitCircle * (1f - weaponData.Precise) * weaponData.PreciseRange;
                ShootOrigin = AimOrigin + new Vector3(spread.x, spread.y, 0f);
            }
            ShootRay = FireCamera.ScreenPointToRay(ShootOrigin);
            Physics.Raycast(ShootRay, out shootRaycastHit, weaponData.Range, (int)ShootLayer);
            UpdateBulletDataInLocal(i, shootRaycastHit, ShootRay.direction);
        }
    }

    /// <summary>
    /// Each pellet's ray comes from one of three sources. The local human player aims from the
    /// screen like the common path, using the PvP model's offset. An AI role fires straight along
    /// its role's PVPShootRay and gets the full local damage calculation. Any other remote player
    /// also uses that ray, with shotgun pellets scattered, and gets a zero-damage slot.
    /// </summary>
    private void CalculateBulletInPvp()
    {
        for (int i = 0; i < weaponData.OneShootNumber; i++)
        {
            if (isLocal && !roleStatusManager.RoleData.IsAI)
            {
                if (!FireCamera)
                {
                    break;
                }
                if (pvpWeaponDataModel != null)
                {
                    ShootOrigin = AimOrigin + new Vector3(pvpWeaponDataModel.GetFireOffset().x * 2.2f, pvpWeaponDataModel.GetFireOffset().y * 2.2f, 0f);
                }
                else
                {
                    Vector2 spread = Random.insideUnitCircle * (1f - weaponData.Precise) * weaponData.PreciseRange;
                    ShootOrigin = AimOrigin + new Vector3(spread.x, spread.y, 0f);
                }
                ShootRay = FireCamera.ScreenPointToRay(ShootOrigin);
                Physics.Raycast(ShootRay, out shootRaycastHit, weaponData.Range, (int)ShootLayer);
                UpdateBulletDataInLocal(i, shootRaycastHit, ShootRay.direction);
            }
            else if (roleStatusManager.RoleData.IsAI)
            {
                ShootOrigin = roleStatusManager.PVPShootRay.direction;
                ShootRay = roleStatusManager.PVPShootRay;
                Physics.Raycast(ShootRay, out shootRaycastHit, weaponData.Range, (int)ShootLayer);
                UpdateBulletDataInLocal(i, shootRaycastHit, ShootRay.direction);
            }
            else
            {
                if (!roleStatusManager)
                {
                    break;
                }
                ShootRay = roleStatusManager.PVPShootRay;
                // Shotgun pellets aim at a random point within PreciseRange / 100 world units of
                // the spot 15 units down the ray; PreciseRange 30 scatters them inside a 0.3-unit
                // sphere there.
                if (weaponData.Type == WeaponTypeEnum.ShotGun)
                {
                    Vector3 spread = Random.insideUnitSphere * weaponData.PreciseRange / 100f;
                    ShootRay = new Ray(ShootRay.origin, ShootRay.GetPoint(15f) + spread - ShootRay.origin);
                }
                Physics.Raycast(ShootRay, out shootRaycastHit, weaponData.Range, (int)ShootLayer);
                UpdateBulletDataInDislocal(i, shootRaycastHit, ShootRay.direction);
            }
        }
    }

    /// <summary>
    /// GVE replay for non-local shooters. It uses the same ray and shotgun scatter as the remote
    /// PvP branch, stops when the role manager is missing, and every slot carries zero damage.
    /// </summary>
    private void CalculateBulletInGve()
    {
        for (int i = 0; i < weaponData.OneShootNumber; i++)
        {
            if (!roleStatusManager)
            {
                break;
            }
            ShootRay = roleStatusManager.PVPShootRay;
            if (weaponData.Type == WeaponTypeEnum.ShotGun)
            {
                Vector3 spread = Random.insideUnitSphere * weaponData.PreciseRange / 100f;
                ShootRay = new Ray(ShootRay.origin, ShootRay.GetPoint(15f) + spread - ShootRay.origin);
            }
            Physics.Raycast(ShootRay, out shootRaycastHit, weaponData.Range, (int)ShootLayer);
            UpdateBulletDataInDislocal(i, shootRaycastHit, ShootRay.direction);
        }
    }

    /// <summary>
    /// Fills a slot from a local hit and computes its damage by the hit object's layer. It also
    /// publishes the hit layer to the crosshair, or 0 on a miss, and a miss marks the slot empty.
    /// The DamageFrom and Damage lines after the switch run for every hit, so a layer outside the
    /// switch gets damage 0.
    /// </summary>
    private void UpdateBulletDataInLocal(int bulletnum, RaycastHit shootRaycastHit, Vector3? v = null)
    {
        if ((bool)shootRaycastHit.transform)
        {
            bulletBaseDatas[bulletnum].IsEmpty = false;
            bulletBaseDatas[bulletnum].RayHit = shootRaycastHit;
            bulletBaseDatas[bulletnum].BulletOwn = base.transform.root.name;
            bulletBaseDatas[bulletnum].FunctionObject = shootRaycastHit.transform.root.gameObject;
            int layer = shootRaycastHit.transform.gameObject.layer;
            UICrossHairInfo.ShootHitLayer = layer;
            int damage = 0;
            switch (layer)
            {
                // Per-pellet damage is either the model's defence- and distance-based damage or
                // weaponData.Damage, divided by the pellet count with integer division; 80 over 8
                // pellets is 10. A head shot and a critical each multiply it, so with
                // CriticalMultipier 2 both together give 40.
                case 9:
                    {
                        bulletBaseDatas[bulletnum].IsEmpty = false;
                        bulletBaseDatas[bulletnum].FunctionName = "AIDecreaseHealth";
                        if (bulletBaseDatas[bulletnum].RayHit.transform.CompareTag("Ground_Metal"))
                        {
                            bulletBaseDatas[bulletnum].FunctionObject = bulletBaseDatas[bulletnum].RayHit.transform.gameObject;
                        }
                        bulletBaseDatas[bulletnum].FunctionObject = bulletBaseDatas[bulletnum].RayHit.transform.root.gameObject;
                        bulletBaseDatas[bulletnum].FunctionValue.IsUse = true;
                        bulletBaseDatas[bulletnum].FunctionValue.Type = DamageType.COMMON;
                        bulletBaseDatas[bulletnum].FunctionValue.DamagePosition = bulletBaseDatas[bulletnum].RayHit.transform.position;
                        // Projects a point 1.7 units above the hit object's root through the main
                        // camera.
                        bulletBaseDatas[bulletnum].FunctionValue.DamageScreenPosition = Camera.main.WorldToScreenPoint(bulletBaseDatas[bulletnum].RayHit.transform.root.position + Vector3.up * 1.7f);
                        bulletBaseDatas[bulletnum].FunctionValue.DamageTransform = shootRaycastHit.transform;
                        // DamageDistance receives the shot direction passed in as v, when one is
                        // given.
                        if (v.HasValue)
                        {
                            bulletBaseDatas[bulletnum].FunctionValue.DamageDistance = v.Value;
                        }
                        bool isCritical = false;
                        // Without a model, the critical roll draws 1 to 99 and succeeds at or
                        // below CriticalProbability * 100; a probability of 0.25 passes on 25 of
                        // the 99 values.
                        isCritical = ((weaponDataModel == null) ? (Random.Range(1, 100) <= weaponData.CriticalProbability * 100f) : weaponDataModel.CheckCritical());
                        bool isHeadShot = bulletBaseDatas[bulletnum].RayHit.transform.CompareTag("Head");
                        if (weaponDataModel != null)
                        {
                            // The hit root must carry an AIFunction_Data component to supply its
                            // defence.
                            int defend = bulletBaseDatas[bulletnum].FunctionObject.GetComponent<AIFunction_Data>().getData.Defend;
                            damage = (int)weaponDataModel.CalcBulletDamage(defend, shootRaycastHit.distance) / weaponData.OneShootNumber;
                        }
                        else
                        {
                            damage = weaponData.Damage / weaponData.OneShootNumber;
                        }
                        if (isHeadShot)
                        {
                            bulletBaseDatas[bulletnum].FunctionValue.Type = DamageType.HEAD_DAMAGE;
                            damage = (int)((float)damage * weaponData.CriticalMultipier);
                        }
                        if (isCritical)
                        {
                            bulletBaseDatas[bulletnum].FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
                            damage = (int)((float)damage * weaponData.CriticalMultipier);
                        }
                        break;
                    }
                case 8:
                case 10:
                    // Only the local shooter builds player damage; other shooters get an empty
                    // slot. Unlike the branch above, a head shot takes precedence and the critical
                    // applies only when it is not a head shot, so the multiplier is applied at
                    // most once.
                    if (isLocal)
                    {
                        bulletBaseDatas[bulletnum].IsEmpty = false;
                        bulletBaseDatas[bulletnum].FunctionName = "PlayerDecreaseHealth";
                        bulletBaseDatas[bulletnum].FunctionValue.Type = DamageType.COMMON;
                        if (pvpWeaponDataModel != null)
                        {
                            // The hit root must carry a RoleStatusManager to supply its defence.
                            int defend2 = bulletBaseDatas[bulletnum].FunctionObject.GetComponent<RoleStatusManager>().RoleData.Defend;
                            damage = (int)pvpWeaponDataModel.CalcBulletDamage(defend2, shootRaycastHit.distance) / weaponData.OneShootNumber;
                        }
                        else
                        {
                            damage = weaponData.Damage / weaponData.OneShootNumber;
                        }
                        bool isPvpHeadShot = bulletBaseDatas[bulletnum].RayHit.transform.CompareTag("Head");
                        bool isPvpCritical = false;
                        if (pvpWeaponDataModel != null)
                        {
                            isPvpCritical = pvpWeaponDataModel.CheckCritical();
                        }
                        if (isPvpHeadShot)
                        {
                            bulletBaseDatas[bulletnum].FunctionValue.Type = DamageType.HEAD_DAMAGE;
                            damage = (int)((float)damage * weaponData.CriticalMultipier);
                        }
                        else if (isPvpCritical)
                        {
                            bulletBaseDatas[bulletnum].FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
                            damage = (int)((float)damage * weaponData.CriticalMultipier);
                        }
                        bulletBaseDatas[bulletnum].FunctionValue.DamageFrom = playerID;
                        bulletBaseDatas[bulletnum].FunctionValue.IsUse = true;
                    }
                    else
                    {
                        bulletBaseDatas[bulletnum].IsEmpty = true;
                    }
                    break;
                // These hits record the name of the struck transform, and any model damage is
                // computed against zero defence.
                case 12:
                    bulletBaseDatas[bulletnum].IsEmpty = false;
                    bulletBaseDatas[bulletnum].FunctionName = "BunkerDecreaseHealth";
                    bulletBaseDatas[bulletnum].FunctionObject = bulletBaseDatas[bulletnum].RayHit.transform.root.gameObject;
                    bulletBaseDatas[bulletnum].FunctionValue.Type = DamageType.NONE;
                    bulletBaseDatas[bulletnum].FunctionValue.DamagePosition = bulletBaseDatas[bulletnum].RayHit.transform.position;
                    bulletBaseDatas[bulletnum].FunctionValue.DamageName = bulletBaseDatas[bulletnum].RayHit.transform.name;
                    bulletBaseDatas[bulletnum].FunctionValue.IsUse = true;
                    if (weaponDataModel != null)
                    {
                        damage = (int)weaponDataModel.CalcBulletDamage(0.0, shootRaycastHit.distance) / weaponData.OneShootNumber;
                    }
                    else
                    {
                        damage = weaponData.Damage / weaponData.OneShootNumber;
                    }
                    break;
            }
            bulletBaseDatas[bulletnum].FunctionValue.DamageFrom = playerID;
            bulletBaseDatas[bulletnum].FunctionValue.Damage = damage;
        }
        else
        {
            UICrossHairInfo.ShootHitLayer = 0;
            bulletBaseDatas[bulletnum].IsEmpty = true;
        }
    }

    /// <summary>
    /// Records the hit, owner and target for a replayed shot but always sets damage to 0. A miss
    /// marks the slot empty.
    /// </summary>
    private void UpdateBulletDataInDislocal(int bulletnum, RaycastHit shootRaycastHit, Vector3? v = null)
    {
        if ((bool)shootRaycastHit.transform)
        {
            bulletBaseDatas[bulletnum].IsEmpty = false;
            bulletBaseDatas[bulletnum].RayHit = shootRaycastHit;
            bulletBaseDatas[bulletnum].BulletOwn = base.transform.root.name;
            bulletBaseDatas[bulletnum].FunctionObject = shootRaycastHit.transform.root.gameObject;
            bulletBaseDatas[bulletnum].FunctionValue.DamageFrom = playerID;
            bulletBaseDatas[bulletnum].FunctionValue.Damage = 0;
        }
        else
        {
            bulletBaseDatas[bulletnum].IsEmpty = true;
        }
    }

    /// <summary>
    /// Picks the prefab. Random.Range(1, 100) yields 1 to 99, so 40 of the 99 values choose
    /// BulletSpecial; in PvP and GVE, non-local shooters always get it. The bullet spawns at
    /// BulletCreateTarget facing ShootRay, which holds the last pellet's ray, and receives slot
    /// bulletindex along with the weapon's bullet speed.
    /// </summary>
    private void CreateBullet(int bulletindex)
    {
        bool isSpecialBullet = Random.Range(1, 100) <= 40;
        if (currentmode == MainGameMode.PVP || currentmode == MainGameMode.GVE)
        {
            if (!isLocal)
            {
                isSpecialBullet = true;
            }
        }
        if (!isSpecialBullet)
        {
            (Object.Instantiate(BulletCommon, BulletCreateTarget.position, Quaternion.LookRotation(ShootRay.direction)) as GameObject).GetComponent<BulletControl>().SetBulletActive(bulletBaseDatas[bulletindex], weaponData.BulletSpeed);
        }
        else
        {
            (Object.Instantiate(BulletSpecial, BulletCreateTarget.position, Quaternion.LookRotation(ShootRay.direction)) as GameObject).GetComponent<BulletControl>().SetBulletActive(bulletBaseDatas[bulletindex], weaponData.BulletSpeed);
        }
    }
}
