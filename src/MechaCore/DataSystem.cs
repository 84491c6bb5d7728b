/*
 * Holds the mecha's settings and live values for one battle. The constructor reads the battle type
 * from MechaPageModel and fills the fields from that model through InitDataZero or InitDataOne;
 * any other type keeps the field defaults. Battle type, mecha and cannon IDs, cannon stage, attack
 * cooldown and level ID are static, so they can be read without an instance and outlive each
 * DataSystem. The other values are per-instance and are read and written by the systems through
 * Mecha.Instance.GetDataSystem.
 */
using UnityEngine;
using MelvaLio.Commom;

public class DataSystem 
{
    /// <summary>
    /// Only InitDataZero builds this. Under type 1 it keeps any value from an earlier type 0 setup,
    /// or stays null.
    /// </summary>
    private static string levelID;    //关卡ID
    public static int cannonstar;

    /// <summary>
    /// The mecha, first-person model and cannon objects are assigned by the control system's model
    /// setup, not in this class.
    /// </summary>
    public GameObject mecha;
    public GameObject mechaFPS;
    public GameObject mechaFPSCannon;
    public static float attackCD = 1f;
    private Transform bulletCreateTarget;
    private Transform cannonCreateTarget;
    private Transform skillCreateTarget;

    /// <summary>
    /// The default of 1 is replaced in the constructor before Mecha.InitState reads BattleType.
    /// </summary>
    private static int battleType = 1;      //战斗类型

    private static int id = 1;              //机甲ID
    private static int cannonid = 1;        //当前的子弹ID

    /// <summary>
    /// The field defaults matter only where an init method does not overwrite them, such as
    /// addPower, killPower and attenuationPower under type 0.
    /// </summary>
    private float maxPower = 100f;              //能量的最大值
    private float nowPower;                     //当前能量
    private float addPower = 0.5f;              //每秒的能量累加速度
    private float killPower = 12f;              //杀敌所增加的能量
    private float attenuationPower = 0.5f;      //能量的衰减速度
    private float damagePower = 0.1f;           //每被攻击所减少的能量

    /// <summary>
    /// This is never assigned in this class, so it starts at WaitAttack, the enum's first value.
    /// </summary>
    public MechaState state;                    //机甲当前状态

    /// <summary>
    /// Starts true. Once it is set to false, ModeOne's UpdateCD sets it back to true after AttackCD
    /// seconds.
    /// </summary>
    private bool isCD = true;
    private bool isAttack;                      //可否攻击
    private float damage = 10f;                //当前攻击力
    private float damageAdd = 100f;             //攻击力的倍数加成

    private float playerMaxHP;                  //主角的最大生命值
    private float playerNowHP;                  //主角当前的生命值

    private PathData currentPathData;
    private Vector3 defaultPosition;
    private Vector3 defaultAngle;

    public DataSystem()
    {
        Debug.Log("初始化数据系统");
        battleType = MechaPageModel.Instance.BattleType;
        if (battleType == 0)
        {
            InitDataZero();
        }
        else if (battleType == 1)
        {
            InitDataOne();
        }

        Debug.Log("数据系统初始化完成");
    }

    public static string GetLevelID 
    {
        get
        {
            return levelID;
        }
    }

    /// <summary>
    /// 获取攻击CD时间
    /// </summary>
    public static float AttackCD
    {
        get
        {
            return attackCD;
        }
    }

    /// <summary>
    /// 获取战斗模式
    /// </summary>
    public static int BattleType
    {
        get
        {
            return battleType;
        }
    }

    /// <summary>
    /// 获取机甲ID
    /// </summary>
    public static int ID
    {
        get
        {
            return id;
        }
    } 

    public static int Cannonid 
    {
        get
        {
            return cannonid;
        }
    }

    public static int Cannonstar 
    {
        get
        {
            return cannonstar;
        }
    }

    public Transform BulletCreateTarget
    {
        get
        {
            return bulletCreateTarget;
        }
        set
        {
            bulletCreateTarget = value;
        }
    }

    public Transform CannonCreateTarget
    {
        get
        {
            return cannonCreateTarget;
        }
        set
        {
            cannonCreateTarget = value;
        }
    }

    public Transform SkillCreateTarget
    {
        get
        {
            return skillCreateTarget;
        }
        set
        {
            skillCreateTarget = value;
        }
    }
    
    /// <summary>
    /// 获取能量的最大值
    /// </summary> 
    public float MaxPower
    {
        get
        {
            return maxPower;
        }
    }

    /// <summary>
    /// 获取每秒的能量累加速度
    /// </summary>
    public float AddPower
    {
        get
        {
            return addPower;
        }
    }

    /// <summary>
    /// 获取能量被杀敌增加的数值
    /// </summary>
    public float KillPower
    {
        get
        {
            return killPower;
        }
    }

    /// <summary>
    /// 获取每秒的能量衰减速度
    /// </summary>
    public float AttenuationPower
    {
        get
        {
            return attenuationPower;
        }
    }

    /// <summary>
    /// 获取被攻击所减少的能量
    /// </summary>
    public float DamagePower 
    {
        get
        {
            return damagePower;
        }
    }

    /// <summary>
    /// 获取当前的能量值
    /// </summary> 
    public float NowPower
    {
        get
        {
            return nowPower;
        }
        set
        {
            nowPower = value;
        }
    }

    /// <summary>
    /// 获取能量系数
    /// </summary>
    public float GetPowerCoefficient
    {
        get
        {
            // For example, 50 of 100 power gives 0.5. A maxPower of 0 gives infinity or NaN under
            // float division rather than an exception.
            return nowPower / maxPower;
        }
    }

    public bool IsCD
    {
        get
        {
            return isCD;
        }
        set
        {
            isCD = value;
        }
    }

    /// <summary>
    /// 获取主角是否可攻击
    /// </summary>
    public bool IsAttack
    {
        get
        {
            return isAttack;
        }
        set
        {
             isAttack = value;
        }
    }

    /// <summary>
    /// 获取主角最大生命值
    /// </summary>
    public float GetPlayermaxHP
    {
        get
        {
            return playerMaxHP;
        }
    }

    /// <summary>
    /// 获取主角当前生命值
    /// </summary>
    public float PlayerNowHP
    {
        get
        {
            return playerNowHP;
        }
        set
        {
            playerNowHP = value;
        }
    }

    public PathData GetCurrentPathData
    {
        get
        {
            return currentPathData;
        }
        set
        {
            currentPathData = value;
        }
    }

    /// <summary>
    /// This is read-only and is set only by InitDataZero; under type 1 it stays at Vector3.zero.
    /// </summary>
    public Vector3 DefaultPosition
    {
        get
        {
            return defaultPosition;
        }
    }

    public Vector3 DefaultAngle
    {
        get
        {
            return defaultAngle;
        }
        set
        {
            defaultAngle = value;
        }
    }

    /// <summary>
    /// 获取当前攻击力
    /// </summary>
    public float Damage
    {
        get
        {
            return damage;
        }
        set
        {
            damage = value;
        }
    }

    /// <summary>
    /// 获取攻击力的倍数加成
    /// </summary>
    public float DamageAdd
    {
        get
        {
            return damageAdd;
        }
    }

    /// <summary>
    /// 初始化最简玩家机甲模式数据
    /// </summary>
    private void InitDataZero() 
    {
        id = MechaPageModel.Instance.MechaID;
        cannonid = MechaPageModel.Instance.CannonID;
        cannonstar = MechaPageModel.Instance.CannonStageLevel;
        maxPower = MechaPageModel.Instance.MaxPower;
        damagePower = MechaPageModel.Instance.DamagePower;
        // Type 0 starts with full power, while InitDataOne starts at 0, so power must be built up
        // in WaitAttack.
        nowPower = maxPower;
        damage = MechaPageModel.Instance.Damage;
        damageAdd = MechaPageModel.Instance.DamageAdd;
        // HP is fixed at 100 and starts full here; InitDataOne leaves both values at 0.
        playerMaxHP = 100f;
        playerNowHP = playerMaxHP;
        //路线数据结构
        currentPathData = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetPathDataByStance(1);
        PointData newData = InGameDataSingleton.Instance.GameDataMan.ThisGameRoleData.GetPointDataByStance(1);
        defaultPosition = newData.PointPosition;
        defaultAngle = newData.PointAngle;

        // The hard level is written as is, and the chapter and section are padded to two digits:
        // hard level 1, chapter 3 and section 12 give "10312".
        levelID =
            string.Format("{0}{1:00}{2:00}",
            InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData.HardLevel,
            InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData.Chapter,
            InGameDataSingleton.Instance.GameDataMan.CurrentPVELevelData.Section);
    }

    /// <summary>
    /// 初始化正常机甲模式数据
    /// </summary>
    private void InitDataOne()
    {
        id = MechaPageModel.Instance.MechaID;
        cannonid = MechaPageModel.Instance.CannonID;
        cannonstar = MechaPageModel.Instance.CannonStageLevel;
        // Only type 1 resets the static cooldown to 1 second; type 0 keeps its current value.
        attackCD = 1f;
        maxPower = MechaPageModel.Instance.MaxPower;
        addPower = MechaPageModel.Instance.AddPower;
        killPower = MechaPageModel.Instance.KillPower;
        attenuationPower = MechaPageModel.Instance.AttenuationPower;
        damagePower = MechaPageModel.Instance.DamagePower;
        nowPower = 0;
        damage = MechaPageModel.Instance.Damage;
        damageAdd = MechaPageModel.Instance.DamageAdd;
    }

    /// <summary>
    /// WaitAttack is declared first, so it is the default value of an unassigned state field.
    /// </summary>
    public enum MechaState
    {
        WaitAttack,
        Transformation,
        Attack
    }
}
