/*
 * Holds the mecha combat values that battle logic reads through read-only properties. Each read of
 * Instance constructs a new MechaData, and its constructor runs Init against MechaSystemManager,
 * so the values match the manager's state at that moment. When the mecha system is inactive, Init
 * returns early and every field keeps its declared default, such as damage 10 and attackCD 100.
 * Otherwise the values come from the equipped player mecha: its base info plus the unit entries
 * keyed by MechaUnitType.
 */
using UnityEngine;
using MelvaLio.Bll;
using MelvaLio.Base.Utils;
using MelvaLio.Model;


/// <summary>供战斗逻辑层调用的访问机甲基础属性</summary>
public class MechaData 
{
    private static MechaData instance;

    /// <summary> 是否装备了机甲</summary>
    private bool openMecha = false;
    /// <summary>初始的能量值</summary>
    private float initPower = 0;
    /// <summary>子弹数量</summary>
    private int bulletNumber = 0;
    /// <summary>最大^能量值</summary>
    private float maxPower = 100;
    /// <summary>攻击冷却时间</summary>
    private float cdTimer;
    /// <summary>攻击的CD</summary>
    private float attackCD = 100;
    /// <summary>玩家使用的模式</summary>
    private int battleType = 1;
    /// <summary>当前使用的机甲ID</summary>
    private int mechaid = 1;
    /// <summary>当前使用的炮台ID</summary>
    private int cannonid = 1;
    /// <summary>蓄力时间</summary>
    private float loadingTimer;
    /// <summary>总攻击力</summary>
    private double damage = 10;
    /// <summary>能量的增量</summary>
    private float addPower = 0.5f;
    /// <summary>击杀敌人后能量增加值</summary>
    private float killPower = 12;
    /// <summary>异化土移动能量衰减</summary>
    private float attenuationPower = 0.5f;
    /// <summary>受到异化土的伤害时的衰减比例</summary>
    private float damagePower = 0.1f;
    /// <summary>伤害的转化比例</summary>
    private float damageAdd = 100;
    /// <summary>炮台本身的阶级</summary>
    private int cannonStage = 0;

    /// <summary>获取机甲单例，方便战斗逻辑层调用</summary>
    public static MechaData Instance
    {
        // A fresh object is assigned and returned on every access, so the static field only holds
        // the most recent one.
        get { return instance = new MechaData(); }
    }

    //能否使用机甲数据
    public bool OpenMecha
    {
        get
        {
            return openMecha;
        }
    }

    /// <summary>炮弹CD时间</summary>
    public float AttackCD
    {
        // attackCD is never assigned outside its initializer, so this always returns 100. The same
        // holds for battleType, mechaid, maxPower, addPower, killPower, attenuationPower,
        // damagePower and damageAdd.
        get
        {
            return attackCD;
        }
    }

    /// <summary> 获取当前的攻击类型</summary>
    public int BattleType
    {
        get
        {
            return battleType;
        }
    }

    /// <summary> 获取当前使用的机甲ID</summary>
    public int MechaID
    {
        get
        {
            return mechaid;
        }
    }

    /// <summary>获取当前使用的炮台ID</summary>
    public int CannonID
    {
        get
        {
            return cannonid;
        }
    }

    /// <summary>初始的能量值</summary>
    public float InitPower
    {
        get
        {
            return initPower;
        }
    }

    /// <summary>最大^能量值</summary>
    public float MaxPower
    {
        get
        {
            return maxPower;
        }
    }

    /// <summary>能量的增量</summary>
    public float AddPower
    {
        get
        {
            return addPower;
        }
    }

/// <summary>击杀敌人后能量增加值</summary>
    public float KillPower
    {
        get
        {
            return killPower;
        }
    }

    /// <summary>移动能量衰减</summary>
    public float AttenuationPower
    {
        get
        {
            return attenuationPower;
        }
    }

    /// <summary>受到异化土的伤害</summary>
    public float DamagePower
    {
        get
        {
            return damagePower;
        }
    }

    /// <summary>总攻击力</summary>
    public double Damage
    {
        get
        {
            return damage;
        }
    }

    /// <summary>伤害的转化比例</summary>
    public float DamageAdd
    {
        get
        {
            return damageAdd;
        }
    }

    /// <summary>子弹数量</summary>
    public int BulletNumber
    {
        get
        {
            return bulletNumber;
        }
    }

    /// <summary>CD时间</summary>
    public float CDTimer
    {
        get
        {
            return cdTimer;
        }
    }

    /// <summary>蓄力时间</summary>
    public float LoadingTimer
    {
        get
        {
            return loadingTimer;
        }
    }

    /// <summary>炮台本身的阶级(11级一阶级)</summary>
    public int CannonStage
    {
        get
        {
            return cannonStage;
        }
    }

    public MechaData()
    {
        // All values are loaded at construction, and calling Init again re-reads them from the
        // manager.
        Init();
    }

    /// <summary>初始化相关数据</summary>
    public void Init()
    {
        // This model is read before the activity check, and the same equipped model is fetched
        // again below to supply cannonid.
        PlayerMechaModel mechaModel = MechaSystemManager.Instance.GetPlayerMechaModel(MechaSystemManager.Instance.equipPlayerMechaID);
        openMecha = MechaSystemManager.Instance.MechaSystemIsActive;
        // When the system is inactive, only openMecha changes and the other fields stay at their
        // initializers.
        if (!openMecha)
        {
            return;
        }
        PlayerMechaModel playerMechaModel = MechaSystemManager.Instance.GetPlayerMechaModel(MechaSystemManager.Instance.equipPlayerMechaID);
        cannonid = playerMechaModel.cannonId;
        initPower = mechaModel.PlayerMechaUnitDic[MechaEnum.MechaUnitType.EnergyCrystal].initEnergy; //初始能量值
                                                                                                     //机甲的 + 攻击力组件的       伤害值
        damage = mechaModel.MechaInfo.ATK + mechaModel.PlayerMechaUnitDic[MechaEnum.MechaUnitType.AttackComponent].ATK;
        // clip is cast to int, which drops any fraction.
        bulletNumber = (int)mechaModel.MechaInfo.clip; //子弹数量（就是子弹储存量达到后暴击一炮
        // The mecha's fireRate plus the PowerCore unit's fireRate is truncated toward zero before
        // being stored as a float, so 1.5 + 0.8 = 2.3 gives 2.
        cdTimer = (int)(mechaModel.MechaInfo.fireRate + mechaModel.PlayerMechaUnitDic[MechaEnum.MechaUnitType.PowerCore].fireRate);
        // The base reload plus the CannonClip unit's reload is truncated the same way, so 3.6 +
        // 0.5 = 4.1 gives 4.
        loadingTimer = (int)(mechaModel.MechaInfo.reload + mechaModel.PlayerMechaUnitDic[MechaEnum.MechaUnitType.CannonClip].reload); //加载冷却时间
        // Integer division groups cannon levels in blocks of 11: levels 1 to 11 give stage 0,
        // levels 12 to 22 give stage 1, and level 23 gives stage 2.
        cannonStage = (MechaSystemManager.Instance.PlayerMechaCannon.cannonLevel - 1) / 11;
    }

}
