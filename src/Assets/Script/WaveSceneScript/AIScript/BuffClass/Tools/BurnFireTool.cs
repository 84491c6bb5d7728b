/*
 * Flies an object from its position to a target along an arc lasting a set time, then runs an end
 * effect picked by the owning AI type, which may send damage to the hit object through
 * SendMessage. An InitTarget overload fixes start, end, arc and hit data, either computed from AI
 * wave data through InitDamage and GetTrueHurt or passed in ready-made. Setters then adjust peak,
 * flight time, hit radius, owner type, spin and particle scale, and isRun starts the flight.
 * LateUpdate moves the object and at the end dispatches to SteepAttack, KnifeHurt,
 * ShowFireSpecially or a PropBombControl; Loop objects also deal fire damage every half second.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using MelvaLio.Bll;
using MelvaLio.Game.Rule;
using MelvaLio.Commom;
using MelvaLio.InGame.Data;

public class BurnFireTool : MonoBehaviour
{
    /// <summary>
    /// Once makes LateUpdate return right after the flight step; Loop lets it go on to the periodic
    /// fire damage.
    /// </summary>
    public enum BurnHurtType
    {
        Once,
        Loop
    }
    public enum HurtFormAI
    {
        AI35,
        AI36,
        AI37,
        AI38,
        AI39,
    }
    /// <summary>
    /// Owner type set through SetHurtFormAi; LateUpdate switches on it when the flight ends. Until
    /// set it holds the enum's zero value.
    /// </summary>
    private AIControl.AIType aitype;
    //佛怒火莲
    public GameObject specially;
    private float speed = 0.1f;
    /// <summary>
    /// Arc parameters filled by InitTarget: the height added above the straight line is a*s*s + b*s
    /// for travelled distance s, peaking at TopPoint when s reaches CenterPoint.
    /// </summary>
    private float distance, TopPoint, CenterPoint, a, b;
    /// <summary>
    /// Absolute x and z gaps between start and end, spread over the flight in proportion to the
    /// distance travelled.
    /// </summary>
    private float disx, disz;
    /// <summary>
    /// RunDistance is the distance travelled so far; nowx, nowy and nowz hold the start position
    /// that each frame's offset is added to.
    /// </summary>
    private float RunDistance, nowx, nowy, nowz;
    /// <summary>
    /// LateUpdate moves the object only while this is true; InitTarget clears it and isRun or dRun
    /// sets it.
    /// </summary>
    private bool run;
    /// <summary>
    /// Flight time in seconds; both the distance and the height change are spread over it, so a
    /// flight lasts this long whatever its length.
    /// </summary>
    private float EnterTime = 3;
    /// <summary>
    /// offY is the end height minus the start height; RunOffy is the part already applied, reaching
    /// offY when the flight time is up.
    /// </summary>
    private float offY, RunOffy;
    private Vector3 GoPosition, TargetPosition;
    private AIWaveData m_data;
    private BulletBaseData hitdata;
    /// <summary>
    /// Previous frame's position, used to face the object along its motion.
    /// </summary>
    private Vector3 lastPosition;
    private BurnHurtType m_type;

    private Transform target;

    /// <summary>
    /// Direction signs for x and z; InitTarget only ever turns one to -1 when the target lies on
    /// the negative side of that axis, and nothing here sets them back to 1.
    /// </summary>
    private float minusX = 1;
    private float minusZ = 1;
    /// <summary>
    /// With isRota the object spins on its own z axis instead of facing its direction of travel.
    /// </summary>
    private bool isRota;
    private bool isAcc;
    //粒子变大倍数
    private float scale;
    //粒子属性修改脚本
    private F3DParticleScale ParticleScaleScript;
    //攻击范围,有特效表现,无实际飞行路线
    private float hurtDistance;

    private AIFunction_Data aiFunction_Data;
    //佛怒火莲
    private bool isFire;
    /// <summary>
    /// Fire centre recorded at spawn, its damage radius, and the timer between fire damage ticks.
    /// </summary>
    private Vector3 firePosition;
    private float fireR;
    private float hurtTime;
    private GameObject fireobject;

    /// <summary>
    /// Aims at a Transform with damage computed from AI wave data; target must be set before
    /// InitDamage so the hit data gets the target object and position.
    /// </summary>
    public void InitTarget(AIFunction_Data Fromai, Transform v, AIWaveData data, BurnHurtType type, bool isHor = false, Vector3? off = null)
    {
        aiFunction_Data = Fromai;
        m_type = type;
        target = v;
        InitDamage(data);
        run = false;
        GoPosition = transform.position;
        TargetPosition = v.position;
        if (off != null)
        {
            TargetPosition += off.Value;
        }
        offY = TargetPosition.y - GoPosition.y;

        distance = Vector3.Distance(GoPosition, TargetPosition);//两点距离

        // Default peak is a third of the straight-line distance; isHor sets it to 0, which makes a
        // and b zero and the path a straight line.
        TopPoint = distance / 3;
        //高度设为0,强行直线
        if (isHor)
            TopPoint = 0;
        CenterPoint = distance / 2;

        // Example: distance 6 gives TopPoint 2 and CenterPoint 3, so a = -2/9 and b = 4/3; at s =
        // 3 the arc adds -2 + 4 = 2, at s = 6 it adds -8 + 8 = 0. With distance 0 both divisions
        // are 0/0 and give NaN.
        a = -TopPoint / (CenterPoint * CenterPoint);
        b = 4 * TopPoint / (2 * CenterPoint);

        disx = Mathf.Abs(GoPosition.x - TargetPosition.x);
        disz = Mathf.Abs(GoPosition.z - TargetPosition.z);

        nowx = transform.position.x;
        nowy = transform.position.y;
        nowz = transform.position.z;

        if (GoPosition.x - TargetPosition.x > 0)
            minusX = -1;
        if (GoPosition.z - TargetPosition.z > 0)
            minusZ = -1;

    }

    /// <summary>
    /// Changes the arc peak and re-derives a and b from the CenterPoint of the last InitTarget, so
    /// it must be called after InitTarget.
    /// </summary>
    public void SetTop(float f)
    {
		TopPoint = f;
        a = -TopPoint / (CenterPoint * CenterPoint);
        b = 4 * TopPoint / (2 * CenterPoint);

    }

    /// <summary>
    /// Same as the Transform overload but aims at a fixed point; target is not set here, so
    /// InitDamage fills FunctionObject and DamagePosition only if an earlier call left a target.
    /// </summary>
    public void InitTarget(AIFunction_Data Fromai, Vector3 v, AIWaveData data, BurnHurtType type, bool isHor = false, Vector3? off = null)
    {
        aiFunction_Data = Fromai;
        m_type = type;
      
        InitDamage(data);
        run = false;
        GoPosition = transform.position;
        TargetPosition = v;
        if (off != null)
        {
            TargetPosition += off.Value;
        }
        offY = TargetPosition.y - GoPosition.y;
        distance = Vector3.Distance(GoPosition, TargetPosition);//两点距离
        TopPoint = distance / 3;
        //高度设为0,强行直线
        if (isHor)
            TopPoint = 0;
        CenterPoint = distance / 2;

        a = -TopPoint / (CenterPoint * CenterPoint);
        b = 4 * TopPoint / (2 * CenterPoint);

        disx = Mathf.Abs(GoPosition.x - TargetPosition.x);
        disz = Mathf.Abs(GoPosition.z - TargetPosition.z);

        nowx = transform.position.x;
        nowy = transform.position.y;
        nowz = transform.position.z;

        if (GoPosition.x - TargetPosition.x > 0)
            minusX = -1;
        if (GoPosition.z - TargetPosition.z > 0)
            minusZ = -1;

    }

    /// <summary>
    /// Aims at a fixed point with caller-made hit data; no damage is computed and target is not
    /// set.
    /// </summary>
    public void InitTarget(AIFunction_Data Fromai, Vector3 v, BulletBaseData data, BurnHurtType type, bool isHor = false, Vector3? off = null)
    {
        aiFunction_Data = Fromai;
        m_type = type;
        hitdata = data;
        run = false;
        GoPosition = transform.position;
        TargetPosition = v;
        if (off != null)
        {
            TargetPosition += off.Value;
        }
        offY = TargetPosition.y - GoPosition.y;
        distance = Vector3.Distance(GoPosition, TargetPosition);//两点距离
        TopPoint = distance / 3;
        //高度设为0,强行直线
        if (isHor)
            TopPoint = 0;
        CenterPoint = distance / 2;

        a = -TopPoint / (CenterPoint * CenterPoint);
        b = 4 * TopPoint / (2 * CenterPoint);

        disx = Mathf.Abs(GoPosition.x - TargetPosition.x);
        disz = Mathf.Abs(GoPosition.z - TargetPosition.z);

        nowx = transform.position.x;
        nowy = transform.position.y;
        nowz = transform.position.z;

        if (GoPosition.x - TargetPosition.x > 0)
            minusX = -1;
        if (GoPosition.z - TargetPosition.z > 0)
            minusZ = -1;

    }

    /// <summary>
    /// Aims at a Transform with caller-made hit data, keeping the Transform for SteepAttack's range
    /// check.
    /// </summary>
    public void InitTarget(AIFunction_Data Fromai, Transform v, BulletBaseData data, BurnHurtType type, bool isHor = false, Vector3? off = null)
    {
        aiFunction_Data = Fromai;
        m_type = type;
        target = v;
        hitdata = data;
        run = false;
        GoPosition = transform.position;
        TargetPosition = v.position;
        if (off != null)
        {
            TargetPosition += off.Value;
        }
        offY = TargetPosition.y - GoPosition.y;
        distance = Vector3.Distance(GoPosition, TargetPosition);//两点距离
        TopPoint = distance / 3;
        //高度设为0,强行直线
        if (isHor)
            TopPoint = 0;
        CenterPoint = distance / 2;

        a = -TopPoint / (CenterPoint * CenterPoint);
        b = 4 * TopPoint / (2 * CenterPoint);

        disx = Mathf.Abs(GoPosition.x - TargetPosition.x);
        disz = Mathf.Abs(GoPosition.z - TargetPosition.z);

        nowx = transform.position.x;
        nowy = transform.position.y;
        nowz = transform.position.z;

        if (GoPosition.x - TargetPosition.x > 0)
            minusX = -1;
        if (GoPosition.z - TargetPosition.z > 0)
            minusZ = -1;

    }
    //设置伤害属于哪个AI
    public void SetHurtFormAi(AIControl.AIType aitype)
    {
        // In LateUpdate's end switch, CorpseMale, ForeignBoss, DoctorLaw and BiochemicalHulk lead
        // to SteepAttack, FireSoldier to the fire effect, Ruinman and Commander to
        // PropBombControl, ThrowMan to KnifeHurt; every other type does nothing there.
        this.aitype = aitype;
    }
    //设置特定飞行时间
    public void SetRunTime(float time)
    {
        // Read every frame, so a change during flight alters the speed of the rest of the flight.
        EnterTime = time;
    }
    //设置攻击范围
    public void SetHurtDisTance(float distance)
    {
        // SteepAttack hits only when the distance is strictly below this; it starts at 0, so
        // without this call no distance passes.
        hurtDistance = distance;
    }


    /// <summary>
    /// Builds hit data aimed at the main player: damage from the AI's attack against the player's
    /// defend and level, the source taken from the AI's IC, and the target object and position only
    /// when target is already set.
    /// </summary>
    private void InitDamage(AIWaveData data)
    {
        m_data = data;
        var playerData = GamePlayerManager.Instance.MainPlayerData;
        //计算伤害
        int realDmg = (int)GetTrueHurt(data.Property.Attack, playerData.Defend, playerData.Level);
        //记录伤害
        hitdata = new BulletBaseData();
        hitdata.IsEmpty = false;
        hitdata.FunctionValue.IsUse = true;
        hitdata.FunctionValue.DamageFrom = m_data.IC;
        
        hitdata.FunctionName = "PlayerDecreaseHealth";
        hitdata.BulletOwn = m_data.IC.ToString();
        if(target!=null)
        {
            hitdata.FunctionObject = target.gameObject;
            hitdata.FunctionValue.DamagePosition = target.position;
        }

        hitdata.FunctionValue.DamageFromPosition = transform.position;
        hitdata.FunctionValue.Damage = realDmg;

        // Random.Range(1, 101) yields 1 to 100; with Critical 0.2 the test is roll < 20, so rolls
        // 1 to 19 crit, 19 in 100, and a 100-damage hit becomes 150.
        int random = UnityEngine.Random.Range(1, 101);
        if (random < m_data.Property.Critical * 100)
        {
            hitdata.FunctionValue.Damage = (int)(hitdata.FunctionValue.Damage * 1.5f);
            hitdata.FunctionValue.Type = DamageType.CRITICAL_DAMAGE;
        }

    }

    public void IsRotation(bool isRota)
    {
        this.isRota = isRota;
    }

    public void isRun(bool b)
    {
        run = b;
    }
    /// <summary>
    /// Starts the flight after dtime seconds; Invoke finds dRun by its name string, so renaming
    /// dRun breaks this without a compile error.
    /// </summary>
    public void isRun(float dtime)
    {
        Invoke("dRun", dtime);
    }

    void dRun()
    {
        run = true;
    }

    public void IsAcc(bool isAcc)
    {
        this.isAcc = isAcc;
    }

    /// <summary>
    /// Needs an F3DParticleScale on this object; the value is applied one frame later by the
    /// coroutine, and a missing component makes that assignment throw.
    /// </summary>
    public void IsScale(float scale)
    {
        this.scale = scale;
        ParticleScaleScript = GetComponent<F3DParticleScale>();
        StartCoroutine(delayTime(scale));
    }
    IEnumerator delayTime(float scale)
    {
        // Yielding a plain value waits one frame, as yielding null does.
        yield return 1;
        ParticleScaleScript.ParticleScale = scale;
    }

    /// <summary>
    /// While running, advances travelled distance and height offset by their share of EnterTime,
    /// places the object on the arc and, once the full distance is covered, runs the owner type's
    /// end effect; Loop objects then tick fire damage.
    /// </summary>
    void LateUpdate()
    {
        if (run)
        {//子弹飞行
            // For example, offY 2 with EnterTime 3 adds about 0.67 per second.
            RunOffy += offY / EnterTime * Time.deltaTime;

            RunDistance += distance / EnterTime * Time.deltaTime;

            // Each horizontal gap is scaled by the fraction of distance travelled, so x and z
            // reach disx and disz exactly when RunDistance reaches distance.
            float x = minusX * RunDistance * disx / distance;
            // Arc height plus the linear share of the start-to-end height change.
            float y = a * RunDistance * RunDistance + b * RunDistance + RunOffy;
            float z = minusZ * RunDistance * disz / distance;

            // 1440 degrees per second is four full turns a second.
            if (isRota)
            {
                //自转
                transform.localEulerAngles += Vector3.forward * Time.deltaTime * 1440;
            }
            else
            {
                // Faces from last frame's position toward the new one.
                transform.forward = new Vector3(x + nowx, y + nowy, z + nowz) - lastPosition;

            }
            lastPosition = new Vector3(x + nowx, y + nowy, z + nowz);
            transform.position = lastPosition;


            // This test stays true on later frames for types whose case leaves run set, so their
            // object keeps moving past the end and the case repeats; OneHurtbool limits
            // SteepAttack to one pass.
            if (RunDistance >= distance)
            {//飞到终点

                switch (aitype)
                {
                    case AIControl.AIType.AssaultTrooper://扔手雷AI1
                        break;
                    case AIControl.AIType.Grenader:
                        break;
                    case AIControl.AIType.Sniper:
                        break;
                    case AIControl.AIType.ShotgunSoldier:
                        break;
                    case AIControl.AIType.Marine:
                        break;
                    case AIControl.AIType.RocketSoldier:
                        break;
                    case AIControl.AIType.Medic:
                        break;
                    case AIControl.AIType.Demoman:
                        break;
                    case AIControl.AIType.HostageFemale:
                        break;
                    case AIControl.AIType.Kidnapper:
                        break;
                    case AIControl.AIType.CorpseFemale:
                        break;
                    case AIControl.AIType.CorpseMale:
                        if (OneHurtbool)
                        {//跟随从天而降的攻击
                            SteepAttack();
                        }
                        break;
                    case AIControl.AIType.CorpseDog:
                        break;
                    case AIControl.AIType.CorpseFat:
                        break;
                    case AIControl.AIType.ShieldSoldier:
                        break;
                    case AIControl.AIType.EngineeringSoldier:
                        break;
                    case AIControl.AIType.ZBI:
                        break;
                    case AIControl.AIType.FireSoldier://佛怒火莲
                        // Fire damage ticks use 30% of the hit damage, so 150 becomes 45.
                        hitdata.FunctionValue.Damage = (int)(hitdata.FunctionValue.Damage * 0.3);
                        ShowFireSpecially();
                        break;
                    case AIControl.AIType.EvilFemale:
                        break;
                    case AIControl.AIType.Ghost:
                        break;
                    case AIControl.AIType.Car:
                        break;
                    case AIControl.AIType.Helicopter:
                        break;
                    case AIControl.AIType.ArmouredCar:
                        break;
                    case AIControl.AIType.Surname:
                        break;
                    case AIControl.AIType.DancerKing:
                        break;
                    case AIControl.AIType.BlackGuner:
                        break;
                    case AIControl.AIType.CrazySurname:
                        break;
                    case AIControl.AIType.HunterI:
                        break;
                    case AIControl.AIType.Ruinman:
                        // A PropBombControl on this object, if present, is sent to its end
                        // position; run is cleared either way so this case runs once.
                        var bomb = GetComponent<PropBombControl>();
                        if (bomb != null)
                        {//触发飞行被毁灭者打掉道具
                            bomb.GrenadeToEndPosition();
                        }
                        run = false;
                        break;
                    case AIControl.AIType.AssaultTrooperMan:
                        break;
                    case AIControl.AIType.Target1:
                        break;
                    case AIControl.AIType.Target2:
                        break;
                    case AIControl.AIType.ThrowMan://投掷瓶子
                        KnifeHurt();
                        break;
                    case AIControl.AIType.BigShield:
                        break;
                    case AIControl.AIType.FrontierGuard:
                        break;
                    case AIControl.AIType.ForeignBoss:
                        if (OneHurtbool)
                        {//跟随从天而降的攻击
                            SteepAttack();
                        }
                        break;
                    case AIControl.AIType.Commander:
                        bomb = GetComponent<PropBombControl>();
                        if (bomb != null)
                        {//触发飞行被猎魂者打掉道具
                            bomb.GrenadeToEndPosition();
                        }
                        run = false;
                        break;
                    case AIControl.AIType.DoctorLaw:
                        if (OneHurtbool)
                        {//跟随从天而降的攻击
                            SteepAttack();
                        }
                        break;
                    case AIControl.AIType.BiochemicalHulk:
                        if (OneHurtbool)
                        {//跟随从天而降的攻击
                            SteepAttack();
                        }
                        break;
                    default:
                        break;

                }
            }
        }

        // Everything below runs only for Loop objects, including frames where run is false.
        if (m_type == BurnHurtType.Once)
        {//单次伤害
            return;
        }

        if (isFire)
        {//佛怒火莲
            if (fireobject != null)
            {
                // One damage check per 0.5 s of accumulated time; over ShowFireSpecially's
                // 5-second lifetime that is about ten checks.
                hurtTime += Time.deltaTime;
                if (hurtTime >= 0.5f)
                {
                    hurtTime = 0;
                    //判断弹道和火莲的距离
                    if (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MainGameMode.GVE)
                    {
                        // Both game-mode branches apply the same test, the AI prop target within
                        // fireR of the fire centre, while the message goes to
                        // hitdata.FunctionObject, not the checked object.
                        if (Vector3.Distance(firePosition, GamePlayerManager.Instance.GetAIPropTarget.transform.position) < fireR * 1.0f)
                        {//这个飞行物会触发其他AI的东西
                            hitdata.FunctionObject.SendMessage(hitdata.FunctionName, hitdata.FunctionValue, SendMessageOptions.DontRequireReceiver); 
                        }
                    }
                    else
                    {
                        if (Vector3.Distance(firePosition, GamePlayerManager.Instance.GetAIPropTarget.transform.position) < fireR * 1.0f)
                        {//这个飞行物会触发其他AI的东西
                            hitdata.FunctionObject.SendMessage(hitdata.FunctionName, hitdata.FunctionValue, SendMessageOptions.DontRequireReceiver);
                        }
                    }


                }

            }
        }




    }

    //佛怒火莲
    private void ShowFireSpecially()
    {
        // Does nothing without a specially prefab, leaving isFire false and run true.
        if (specially)
        {
            fireobject = Instantiate(specially) as GameObject;
            fireobject.transform.position = gameObject.transform.position;
            // Parented to this object, so it is destroyed with it after the 5-second delay below.
            fireobject.transform.SetParent(gameObject.transform);
            firePosition = fireobject.transform.position;
            // A local scale x of 3 gives a damage radius of 2.
            fireR = fireobject.transform.localScale.x / 1.5f;
            Destroy(gameObject, 5);
            isFire = true;
            run = false;
        }
    }

    //丢酒瓶
    private void KnifeHurt()
    {
        // With isAcc damage is sent at once and the object destroyed; the other branch sends no
        // damage here.
        if (isAcc)
        {//飞行中有持续性伤害,尽量别用
            hitdata.FunctionObject.SendMessage(hitdata.FunctionName, hitdata.FunctionValue, SendMessageOptions.DontRequireReceiver);
            Destroy(gameObject);
            run = false;

        }
        else
        {//轨迹运行完结束后在目标点击地HurtObject=真正伤害目标对象
            // Without hit data the object lingers 1 second; otherwise it is destroyed at the end
            // of this frame.
            if (hitdata == null)
            {
                Destroy(gameObject, 1);
                return;
            }
            Destroy(gameObject, 0);
            
        }
    }
    //跟随从天而降的攻击
    private void SteepAttack()
    {
        // In GVE mode the range check is against the main player and the object is destroyed after
        // 1 second; in other modes it is against target, falling back to the main player's
        // transform, and destroyed after 3 seconds.
        if (InGameDataSingleton.Instance.GameDataMan.CurrentGameMode == MainGameMode.GVE)
        {//范围判定
            var player = GamePlayerManager.Instance.MainPlayer;
            Debug.Log("攻击范围:" + hurtDistance + "======攻击特效与角色距离判定：" + Vector3.Distance(transform.position, player.transform.position));
            if (Vector3.Distance(transform.position, player.transform.position) < hurtDistance)
            {
                // Damage goes to the main player, positioned at target when set, else at the aimed
                // point.
                hitdata.FunctionObject = player;
                if (target != null)
                {
                    hitdata.FunctionValue.DamagePosition = target.position;
                }
                else
                {
                    hitdata.FunctionValue.DamagePosition = TargetPosition;
                }
                hitdata.FunctionObject.SendMessage(hitdata.FunctionName, hitdata.FunctionValue, SendMessageOptions.DontRequireReceiver);
                OneHurtbool = false;
            }
            Destroy(gameObject, 1);
        }
        else
        {
            if (target == null)
            {//竞技场和死斗模式，目标在AI先创建所以拿不到目标操作，这里直接取主角的
                target = GamePlayerManager.Instance.MainPlayer.transform;
            }

            if (Vector3.Distance(transform.position, target.position) < hurtDistance)
            {
                hitdata.FunctionObject = target.gameObject;
                hitdata.FunctionValue.DamagePosition = target.position;
          
                hitdata.FunctionObject.SendMessage(hitdata.FunctionName, hitdata.FunctionValue, SendMessageOptions.DontRequireReceiver);
                OneHurtbool = false;
            }
            Destroy(gameObject, 3);
        }
        // Cleared whether or not anything was hit, so each object makes only one range check.
        OneHurtbool = false;

    }

    
    /// <summary>
    /// Starts true; SteepAttack clears it so the repeating end-of-flight case hits at most once.
    /// </summary>
    private bool OneHurtbool = true;

    //伤害计算
    private float GetTrueHurt(int atk, int def, int lev)
    {
        // The four coefficients come from the fight formula rule table by key.
        double D1 = FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DEF_D1);
        double D2 = FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DEF_D2);
        double D3 = FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DEF_D3);
        double D4 = FightCalculateFormulaBaseBll.Instance.GetValueByKey(RuleConst.DEF_D4);

        // hurt = atk * (1 - def*D1 / (def*D1 + (lev+D2)^2*D3 + D4)); with D1 = 1, D2 = 0, D3 = 1,
        // D4 = 0, def 100 and lev 10 the fraction is 100/200, so 200 attack gives 100, and def 0
        // gives the full attack.
        float hurt = atk * (1f - (float)(def * D1) / (float)(def * D1 + (lev + D2) * (lev + D2) * D3 + D4));
        return hurt;
    }

}
