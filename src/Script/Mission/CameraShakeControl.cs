/*
 * Shakes this object vertically by setting its local Y to an AnimationCurve value times ShakeRate
 * over a set duration, then restores the position saved at the start. SetCameraShake starts a
 * shake and Update plays it.
 */
using UnityEngine;

public class CameraShakeControl : MonoBehaviour
{
    //是否启动震动
    bool IsActive;
    //过去的时间
    float PastTimer;
    //计时器
    float AllTimer;
    //震动频率
    float ShakeRate;

    /// <summary>
    /// The default curve is flat at 0, so unless it is edited, the shake holds Y at 0 for its whole
    /// duration.
    /// </summary>
    public AnimationCurve Camerashake = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
    //当前的摄像机
    Transform CurrentCamera;


    Vector3 OldPosition;

    bool IsLoop = false;
    void Start()
    {
        CurrentCamera = this.transform;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyUp(KeyCode.I))
        {
            SetCameraShake(1, 50);
        }
        if (!IsActive)
        {
            return;
        }
        UpdateShake();
    }
    //更新震动
    void UpdateShake()
    {
        PastTimer = PastTimer + Time.deltaTime;
        if (PastTimer < AllTimer)
        {
            // The curve is read on normalized time: at 0.25 s of a 1 s shake it is evaluated at
            // 0.25 and scaled by the rate.
            float posi = Camerashake.Evaluate(PastTimer / AllTimer) * ShakeRate;
            CurrentCamera.localPosition = new Vector3(CurrentCamera.localPosition.x , posi, CurrentCamera.localPosition.z);
        }
        else
        {
            if (!IsLoop)
            {
                IsActive = false;
                CurrentCamera.localPosition = OldPosition;
            }
            else
            {
                PastTimer = 0;
            }
        }
    }


    /// <summary>
    /// 启动震动
    /// </summary>
    /// <param name="timer">持续的时间</param>
    /// <param name="rate">震动频率</param>
    public void SetCameraShake(float timer, float rate)
    {
        // A call during a running shake is ignored, including its duration and rate.
        if (IsActive ==true)
        {
            return;
        }
        AllTimer = timer;
        PastTimer = 0;
        ShakeRate = rate;
        OldPosition = CurrentCamera.localPosition;
        IsActive = true;
    }
    /// <summary>
    /// 启动震动（循环震动）
    /// </summary>
    /// <param name="timer">持续的时间</param>
    /// <param name="rate">震动频率</param>
    /// <param name="loop">是否循环</param>
    public void SetCameraShake(float timer, float rate ,bool loop)
    {
    }

 
    /// <summary>
    /// Stops at once without restoring OldPosition, so the Y offset of the last frame stays.
    /// </summary>
    public void SetCameraShakeOver()
    {
       IsActive = false;
       IsLoop = false;
    }
}
