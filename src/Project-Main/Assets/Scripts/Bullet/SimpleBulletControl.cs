/*
 * Moves an object along one or more waypoints by interpolating its local position, taking distance
 * divided by FlySpeed seconds per leg. A SetActive overload or Throw sets the first leg. Update
 * then advances each leg and, on reaching a point, either starts the next leg from Positions or
 * handles the end. Arriving at any point can spawn EndPar and send GrenadeToEndPosition, depending
 * on the flags. At the final point the object either sends GrenadeToEndPosition or is destroyed
 * after 0.2 seconds. SetActive(float) delays the start and flies to the EndPosition already set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SimpleBulletControl : MonoBehaviour
{
    public float FlySpeed;
    public Vector3 EndPosition;
    private Vector3 BeginPosition;
    private Vector3 TempPosition;
    private float FlyTimer;
    private float FlyPastTimer;
    private bool IsActive;
    /// <summary>
    /// 投掷物 抛出物体的位置进行特效绘制
    /// </summary>
    public bool IsMulEndToCreatePar;

    public bool UseEndPar;

    public GameObject EndPar;

    /// <summary>
    /// Index of the waypoint being flown to. If Positions is empty, the first arrival already
    /// counts as the end, because the index becomes 1.
    /// </summary>
    private int PositionNumber;

    public bool IsDestoryOnEnd = true;

    /// <summary>
    /// 投掷物 使用投掷物
    /// </summary>
    private List<Vector3> Positions = new List<Vector3>();

    private List<RaycastHit> RaycastHits = new List<RaycastHit>();

    private List<int> AIBloodDamage = new List<int>();

    /// <summary>
    /// 手雷 初爆
    /// </summary>
    public Animation CameraAni;

    public List<AnimationClip> CameraAniClips;

    /// <summary>
    /// 手雷 是否引爆
    /// </summary>
    public bool IsEndToBomb;

    /// <summary>
    /// 手雷 初爆开关
    /// </summary>
    [SerializeField]
    private bool isPro;

    [SerializeField]
    private GameObject Bullet;

    public void Throw( Vector3 endpos )
    {
        BeginPosition = transform.localPosition;
        EndPosition = endpos;

        FlyTimer = Vector3.Distance (BeginPosition, EndPosition) / FlySpeed;
        // Throw also turns the object to face the target, which the SetActive overloads do not.
        transform.LookAt (endpos);
        IsActive = true;
    }

    public void SetActive(Vector3 end)
    {
        BeginPosition = transform.localPosition;
        EndPosition = end;

        FlyTimer = Vector3.Distance( BeginPosition, EndPosition ) / FlySpeed;
        IsActive = true;
    }

    public void SetActive(Vector3 end , float flyspeed)
    {
        BeginPosition = transform.localPosition;
        EndPosition = end;
        // A speed of 0 keeps the current FlySpeed, so SetActive(end, 0) flies at whatever speed is
        // already set.
        if(flyspeed!=0)
        {
            FlySpeed = flyspeed;
        }
        FlyTimer = Vector3.Distance( BeginPosition, EndPosition ) / FlySpeed;
        IsActive = true;
    }

    public void SetActive(Vector3[] end, float flyspeed)
    {
        Debug.Log("1111");
        Positions.Clear();
        for(int i = 0; i < end.Length; i ++)
        {
            Positions.Add(end[i]);
        }
        
        PositionNumber = 0;
        // Only the first waypoint starts here; Update moves on to each later one on arrival.
        SetActive(Positions[PositionNumber], flyspeed);
    }

    public void SetActive(List<Vector3> ends, List<RaycastHit> hits , List<int> damages ,  float flyspeed)
    {
        Debug.Log("1111");
        Positions.Clear();
        for (int i = 0; i < ends.Count; i++)
        {
            Positions.Add(ends[i]);
        }
        RaycastHits.Clear();
        AIBloodDamage.Clear();
        for(int i =0;i<damages.Count;i++)
        {
            AIBloodDamage.Add(damages[i]);
        }
        

        PositionNumber = 0;
        SetActive(Positions[PositionNumber], flyspeed);

        // This whole-path time is the straight line from the current world position to the last
        // point, and only appears in the log.
        float flyTimeAll = Vector3.Distance(transform.position, ends[ends.Count-1]) / FlySpeed;
        Debug.LogError("FlySpeed=" + FlySpeed + "  ends[ends.Count - 1]=" + ends[ends.Count - 1] + "   FlyAllTimer=" + flyTimeAll);
    }





    public void SetActive(float waittime)
    {
        // EndPosition must already be set, since SetRealActive reads it; the wait is in scaled
        // time.
        Invoke ("SetRealActive", waittime );
    }

    void SetRealActive()
    {
        BeginPosition = transform.localPosition;

        FlyTimer = Vector3.Distance( BeginPosition, EndPosition ) / FlySpeed;
        IsActive = true;

    }

    void InitCameraAni(float playtime)
    {
        if (!CameraAni)
        {
            CameraAni = transform.GetComponentInChildren<Camera>().transform.GetComponent<Animation>();
        }

        if (CameraAni && CameraAni.clip)
        {
            int index = UnityEngine.Random.Range( 0, CameraAniClips.Count );
            CameraAni.clip = CameraAniClips[index];
            // Speed is set so the clip finishes in playtime seconds: a 2 second clip with playtime
            // 0.5 plays at speed 4.
            CameraAni[CameraAni.clip.name].speed = CameraAni[CameraAni.clip.name].length / playtime;
            CameraAni.Play();
        }
        
    }




    void Update()
    {
        if (!IsActive)
         return;
        
         // The timer is added after the check, so the last frame's fraction can pass 1;
         // Vector3.Lerp clamps it, leaving the object on EndPosition.
         if( FlyTimer > FlyPastTimer ) 
         {
             FlyPastTimer += Time.deltaTime;

            TempPosition = Vector3.Lerp( BeginPosition, EndPosition, FlyPastTimer / FlyTimer );

             transform.localPosition = TempPosition;
         }
         else
         {
              // Clears IsActive and the timer; the next leg is started again through SetActive.
              ResumeData();

              PositionNumber++;

              //到终点
              if (PositionNumber >= Positions.Count)
              {
                  if (UseEndPar)
                  {
                      if (EndPar)
                      {
                          Instantiate(EndPar, transform.position, EndPar.transform.rotation);
                      }
                  }


                  if (!IsEndToBomb)
                  {
                      if (isPro)
                      {
                          // With isPro set, the Bullet child is hidden right away while the object
                          // itself lives 0.2 seconds longer.
                          HoldSelf();
                      }
                      Invoke("DestorySelf", 0.2f);
                  }
                  else
                  {
                      // SendMessage reaches components on this same object.
                      SendMessage("GrenadeToEndPosition");
                  }
                 

              }
              else//没到终点
              {
                  //特效用相对路线点做法
                  if (IsMulEndToCreatePar)
                  {
                      if (UseEndPar)
                      {
                          if (EndPar)
                          {
                              Instantiate(EndPar, transform.position, EndPar.transform.rotation);
                          }
                      }
                  }
                  if (IsEndToBomb)
                  {
                      SendMessage("GrenadeToEndPosition");
                  }

                  // Snaps to the exact waypoint because SetActive reads localPosition as the next
                  // BeginPosition.
                  transform.localPosition = EndPosition;
                  SetActive(Positions[PositionNumber], FlySpeed);
              }
         }
    }

     void ResumeData()
     {
         IsActive = false;
         FlyPastTimer = 0;        
     }

     void HoldSelf()
     {
         Bullet.SetActive(false);
     }

     void DestorySelf()
     {
         if (IsDestoryOnEnd)
         {
             // The time scale is reset to 1 only when the object is actually destroyed here.
             Time.timeScale = 1;
             Destroy(gameObject);
         }
     }
}
