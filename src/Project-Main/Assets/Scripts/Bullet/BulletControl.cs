/*
 * Moves a bullet in a straight line from its position to a target point, taking distance divided
 * by speed seconds, then plays hit effects and calls a method on the target. SetBulletActive must
 * run first, because it caches the transform and main camera and sets the start, end and flight
 * time. After that, Update advances the bullet each frame through UpdateBulletFlying. On arrival
 * the bullet may play a sound and a particle chosen by the hit tag, with odds that drop with
 * camera distance. It then sends FunctionName to FunctionObject and is destroyed, or for a special
 * bullet enters slow motion and is destroyed later by LaterToDie.
 */
using UnityEngine;

public class BulletControl : MonoBehaviour
{

    /// <summary>
    /// 自定义部分，设置自身 子弹数据可能导致报错 （调试用）
    /// </summary>
    public BulletBaseData bulletData = new BulletBaseData();//直接当前赋值

    /// <summary>
    /// Camera distance at which CalBulletEffect returns 1; at 6 units away the factor is 0.5, at 30
    /// units it is 0.1.
    /// </summary>
    public float ReductionDistance = 3f;

    public bool IsHurt = true;

    public bool IsAudio = true;
    /// <summary>
    /// 父类 获取自身Transform
    /// </summary>
    Transform thisBullet;

    /// <summary>
    /// 父类 获取相机
    /// </summary>
	GameObject mainCamera;
    /// <summary>
    /// 父类 是子弹否可以飞
    /// </summary>
    bool isActive;

    /// <summary>
    /// 父类 子弹飞行速度
    /// </summary>
    float flySpeed;

    /// <summary>
    /// 父类 子弹路径计时器
    /// </summary>
    float flyPastTimer;

    /// <summary>
    /// 父类 子弹计时器
    /// </summary>
    float flyTimer;

    /// <summary>
    /// 父类 子弹起始点
    /// </summary>
    Vector3 flyBeginPosition;

    /// <summary>
    /// 子弹结束点
    /// </summary>
    Vector3 flyEndPosition;

    /// <summary>
    /// 父类 获取计时器计算百分比
    /// </summary>
    public float FlyRate { get { return flyPastTimer / flyTimer; } }

    /// <summary>
    /// When set, arrival hides the Bullet_AutoRotation child and slows time instead of destroying
    /// the bullet at once.
    /// </summary>
    public bool IsSpecialBullet;

    /// <summary>
    /// Holds Time.fixedDeltaTime from before slow motion so LaterToDie can put it back.
    /// </summary>
    float savedFixedDeltaTime;


    /// <summary>
    /// 父类 填充初始化参数
    /// </summary>
    void InitializeData()
    {
        thisBullet = this.transform;
        mainCamera = Camera.main.gameObject;
        ResumeData();
    }

    /// <summary>
    /// 父类 数据回归
    /// </summary>
    void ResumeData()
    {
        isActive = false;
        flyPastTimer = 0f;
    }

    /// <summary>
    /// 父类 更新子弹飞行情况 在update
    /// </summary>
    public bool UpdateBulletFlying()
    {
        if (!isActive)
        {
            return false;
        }

        flyPastTimer += Time.deltaTime;
        if (flyPastTimer >= flyTimer)
        {
            // ResumeData runs first so isActive is false and every later call returns early; true
            // is returned only on the arrival frame.
            ResumeData();
            TargetEffect();
            TargetFunction();
            SetBulletDie();
            return true;
        }

        // Interpolates by the elapsed fraction, the same value FlyRate reports.
        thisBullet.localPosition = Vector3.Lerp(flyBeginPosition, flyEndPosition, flyPastTimer / flyTimer);

        return false;
    }

    /// <summary>
    /// 目标 表现
    /// </summary>
    void TargetEffect()
    {
        // Effects need a hit transform, and a bullet with no FunctionObject shows none either.
        if (bulletData == null || bulletData.FunctionObject == null || bulletData.RayHit.transform == null)
        {
            return;
        }

        // Example: a hit 30 units from the camera with ReductionDistance 3 gives factor 0.1, so
        // probAudio 0.5 and probEffect 1.
        float factor = CalBulletEffect(bulletData.RayHit.transform);

        float probAudio = 5f * factor;
        float probEffect = 10f * factor;
        
        if(RandomEffect(probAudio)&&IsAudio)
        {
            switch(bulletData.RayHit.transform.tag)
            {
                case "Ground_Metal":
                    MusicManager.Instance.PlayAudio("19_1", false, 10, bulletData.RayHit.transform.gameObject, 1f);
                    break;
                case "Ground_Stone":
                    MusicManager.Instance.PlayAudio("20_1", false, 10, bulletData.RayHit.transform.gameObject, 1f);
                    break;
                case "Body":
                    MusicManager.Instance.PlayAudio("18_1", false, 10, bulletData.RayHit.transform.gameObject, 1f);
                    break;
                case "Head":
                    MusicManager.Instance.PlayAudio("18_1", false, 10, bulletData.RayHit.transform.gameObject, 1f);
                    break;
                default:
                    MusicManager.Instance.PlayAudio("22_1", false, 10, bulletData.RayHit.transform.gameObject, 1f);
                    break;
            }
        }

        if(RandomEffect(probEffect))
        {
            string tag = bulletData.RayHit.transform.tag;

            // The prefab name follows the hit tag, e.g. a Ground_Stone hit loads
            // Par_Effect_Ground_Stone; a bullet owned by Mecha always uses Par_Effect_AI, and a
            // prefab that fails to load simply skips the particle.
            string path = string.Format("Prefabs/WeaponEffect/Effect_Partical/Par_Effect_{0}", tag);
            if (bulletData.BulletOwn != null && bulletData.BulletOwn != string.Empty && bulletData.BulletOwn == "Mecha")
            {
                path = string.Format("Prefabs/WeaponEffect/Effect_Partical/Par_Effect_AI");
            } 

            GameObject ParObject = Resources.Load(path) as GameObject ;
        
            if(ParObject)
            {
				// The particle's up axis is turned to the surface normal, and parenting it to the
				// hit transform makes it move with that object.
				GameObject info = Object.Instantiate (ParObject, bulletData.RayHit.point, Quaternion.FromToRotation (Vector3.up, bulletData.RayHit.normal)) as GameObject ;
                info.transform.parent = bulletData.RayHit.transform;
            }
        }
        



    }

    /// <summary>
    /// 目标 功能
    /// </summary>
    void TargetFunction()
    {
        if (bulletData == null || bulletData.FunctionObject == null || bulletData.FunctionName == string.Empty)
        {
            return;
        }

        // Without IsUse the method is called with no argument; with it the DamageData is passed.
        // DontRequireReceiver lets a target without that method be skipped without an error.
        if (!bulletData.FunctionValue.IsUse)
        {
            bulletData.FunctionObject.SendMessage(bulletData.FunctionName, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            if (bulletData.FunctionName.Equals("PlayerDecreaseHealth"))
            {
                // Only PlayerDecreaseHealth is gated by IsHurt, so SetHurt(false) stops damage to
                // the player while other target methods still receive the data.
                if (IsHurt)
                {
                    bulletData.FunctionObject.SendMessage(bulletData.FunctionName, bulletData.FunctionValue, SendMessageOptions.DontRequireReceiver);
                }
            }
            else
            {
                bulletData.FunctionObject.SendMessage(bulletData.FunctionName, bulletData.FunctionValue, SendMessageOptions.DontRequireReceiver);
            }
            
        }

        
    }

    /// <summary>
    /// 从发射位置计算到射击目标位置计时器 赋值给移动模块
    /// </summary>
    void CheckToNextPosition()
    {
        flyBeginPosition = thisBullet.localPosition;
        flyEndPosition = bulletData.RayHit.point;

        // Example: a hit 50 units away at speed 100 gives a flight time of 0.5 seconds.
        flyTimer = Vector3.Distance(flyBeginPosition, flyEndPosition) / flySpeed;
        isActive = true;
    }

    /// <summary>
    /// 最终到达射击目标位置表现
    /// </summary>
    void SetBulletDie()
    {
        if(!IsSpecialBullet)
        {
            Destroy(gameObject);
        }
        else
        {
            transform.FindChild("Bullet_AutoRotation").gameObject.SetActive(false);
            // Because Invoke uses scaled time, the 0.5 second delay below lasts about 2.5 real
            // seconds at time scale 0.2.
            Time.timeScale = 0.2f;
            savedFixedDeltaTime = Time.fixedDeltaTime;
            Time.fixedDeltaTime = 0.2f;

            Invoke("LaterToDie", 0.5f);
        }
    }

    void LaterToDie()
    {
        if(!IsSpecialBullet)
        {
            return;
        }
        // Time is restored only when the cached camera exists and is inactive, as after
        // BulletProControl switched it off.
        if(mainCamera != null&&!mainCamera.activeInHierarchy)
        {
            mainCamera.SetActive(true);
            Time.timeScale = 1f;
            Time.fixedDeltaTime = savedFixedDeltaTime;
        }

        Destroy(gameObject);
    }


    /// <summary>
    /// 计算最终效果 受距离影响
    /// </summary>
    /// <returns></returns>
    float CalBulletEffect(Transform transform)
    {
        float distance = Vector3.Distance(transform.position , mainCamera.transform.position);
        return ReductionDistance/distance;
    }

    /// <summary>
    /// 概率计算
    /// </summary>
    /// <param name="prob"></param>
    /// <returns></returns>
    bool RandomEffect(float prob)
    {
       // The int overload of Random.Range draws 0 to 9, so the float must beat that integer.
       // Example: prob 1 passes only when the integer is 0, about 10%; prob 5 passes about 30% of
       // the time.
       if (Random.Range(0f, prob) > Random.Range(0, 10)) 
       {
           return true;
       }
       return false;
    }

    void Update()
    {
       
        UpdateBulletFlying();
     
    }

    /// <summary>
    /// 父类 设置 子弹生成
    /// </summary>
    /// <param name="bulletdata"></param>
    /// <param name="speed"></param>
    public virtual void SetBulletActive(BulletBaseData bulletdata , float speed)
    {
        InitializeData();

        flySpeed = speed;
        // Null or IsEmpty data flies 30 units along the bullet's forward axis and keeps the
        // bulletData already held, which then drives the arrival effects.
        if (bulletdata == null || bulletdata.IsEmpty)
        {
            flyBeginPosition = thisBullet.localPosition;
            flyEndPosition = thisBullet.localPosition + thisBullet.forward * 30f;
            flyTimer = Vector3.Distance(flyBeginPosition, flyEndPosition) / flySpeed;
            isActive = true;

        }
        else
        {
            // Stored here because TargetEffect and TargetFunction read it only when the bullet
            // arrives.
            bulletData = bulletdata;
            CheckToNextPosition();
        }
        
    }

    /// <summary>
    /// 是否声音
    /// </summary>
    /// <param name="isAudio"></param>
    public void SetHitAudio(bool isAudio)
    {
        IsAudio = isAudio;
    }

    /// <summary>
    /// 是否伤害
    /// </summary>
    /// <param name="isHurt"></param>
    public void SetHurt(bool isHurt)
    {
        IsHurt = isHurt;
    }
}
