/*
 * Declares global-namespace types used across AI, combat, camera, social and chat code: small
 * structs for AI action reasons, results and properties, many one-action behaviour interfaces,
 * per-system update interfaces, enums and two delegates. Most behaviour interfaces pair their
 * action method with a start method, named StateStart in most and SetStart in the grenade, idle,
 * move, rocket, run and suicide ones. The System import is for the Serializable attribute on
 * AIProperty.
 */
using System;

/// <summary>
/// Same three fields as AIActionResult but a separate type, so a value of one cannot be assigned to
/// the other without copying fields; Value is null in a default instance.
/// </summary>
public struct AIActionReason
{
    public int Type;
    public int ID;
    public string Value;
}

public struct AIActionResult
{
    public int Type;
    public int ID;
    public string Value;
}

public enum AIActionType
{
    NONE = 0,
    MOVE = 1,
    SHOOT = 2,
    IDLE_CROUCH = 3,
    IDLE_STAND = 4,
    RELOAD = 5,
    PROP_GRENADE = 6,
    PROP_ROCKET = 7,
    PROP_MEDIKIT = 8,
    PROP_AIMAT = 9,
    SUICUDE = 10,
    BLOWUP = 11,
    Summon = 12,
    SelfBlow = 13,
    Burn = 14,
    Cloaking = 15,
    Shield = 16,
    DownShoot = 17,
    Hijack = 18,
    CoverIdelLeft = 19,
    CoverIdelRight = 20,
    IdelLeftRead = 21,
    IdelRightRead = 22,
    LeftReadShoot = 23,
    RightReadShoot = 24,
    NotReadShoot = 25,
    SweepAttack = 26,
    FlyAttack = 27,
    Run = 28,
}

public enum AIBornType
{
    NONE = 0,
    CHOOSEAIDIE = 1,
    TOTALDEAD = 2,
    UNCONDITIONAL = 3,
    CALLED = 4,
}

public enum AIMonsterType
{
    COMMON = 1,
    SPECIAL = 2,
    BOSS = 3,
}

[Serializable]
public struct AIProperty
{
    public int Type;
    public string Name;
    public int Level;
    public int Health;
    public int Attack;
    public int Defend;
    public int Critical;
    public float HitRate;
    public float Deadliness;
    public int ClipNumber;
    public float ReloadTimer;
    public float BunkerDamageRate;
    public float MoveSpeed;
    /// <summary>
    /// A default AIProperty holds MonsterType 0, which no AIMonsterType member names, and a null
    /// Name.
    /// </summary>
    public AIMonsterType MonsterType;
}

/// <summary>
/// InitState takes an AIGetFunction, an AI and an int type; the interface itself fixes no order
/// among the three calls.
/// </summary>
public interface AIState
{
    void InitState(AIGetFunction function, AI ai, int aiType);
    void UpdateState();
    void StateStart();
}

public delegate void AIStatusHandlerDelegate();

public enum AccountType
{
    /// <summary>
    /// ANONYMOUS is 0; values 6 to 10 are skipped and TYPE1 to TYPE10 run from 11 to 20.
    /// </summary>
    ANONYMOUS = 0,
    REGISTERED = 1,
    SINA_WEIBO = 2,
    QQ = 3,
    QQ_WEIBO = 4,
    ND91 = 5,
    TYPE1 = 11,
    TYPE2 = 12,
    TYPE3 = 13,
    TYPE4 = 14,
    TYPE5 = 15,
    TYPE6 = 16,
    TYPE7 = 17,
    TYPE8 = 18,
    TYPE9 = 19,
    TYPE10 = 20,
}

public enum AimObjectType
{
    NONE = 0,
    FUZZY = 1,
    BODY = 2,
    HEAD = 3,
}

public interface AttackSystem
{
    void UpdateAttackSystem();
}

public interface BlowUpBehaivor
{
    void BlowUp();
    void StateStart();
}

public interface BuffState
{
    void UpdateListening();
}

public interface BurnBehaivor
{
    void Burn();
    void StateStart();
}

public enum CameraType
{
    /// <summary>
    /// HIEEDN is 0 and so the default camera type.
    /// </summary>
    HIEEDN = 0,
    MOVING = 1,
    COMMONSHOOT = 2,
    ZOOMSHOOT = 3,
    FIRSTPLAYER = 4,
    FOCUS_AI = 5,
    END_PLAYER = 6,
    END_AI = 7,
    END_PLAYER_DEFEAT = 8,
    MECHA_ZERO = 9,
    MECHA_ONE = 10,
}

public interface CloakingBehaivor
{
    void Cloaking();
    void StateStart();
}

public enum CloudMessageType
{
    Invalid = 0,
    SYSTEM = 1,
    PUSH = 2,
    P2P = 3,
    GROUP = 4,
    Max = 5,
}

public enum CommonTipType
{
    OneButton = 0,
    DoubleButton = 1,
}

public interface ControlSystem
{
    void UpdateControlSystem();
    void UpdateTransformation();
}

public interface CoverIdelLeftBehaivor
{
    void CoverIdelLeft();
    void StateStart();
}

public interface CoverIdelRightBehaivor
{
    void CoverIdelRight();
    void StateStart();
}

public enum DamageType
{
    /// <summary>
    /// NONE is 0, the value of an unset DamageType.
    /// </summary>
    NONE = 0,
    COMMON = 1,
    PROP_DAMAGE = 2,
    CRITICAL_DAMAGE = 3,
    HEAD_DAMAGE = 4,
    HEAD_DEADLINESS = 5,
    PROP_GRENADE_DAMAGE = 6,
    PROP_ROCKET_DAMAGE = 7,
    SUICIDE = 8,
    DOT = 9,
}

public enum DefeatReason
{
    NONE = 0,
    TIMER_OFF = 1,
    BLOOD_OVER = 2,
    HOSTAGE_DEAD = 3,
}

public interface DownShootBehaivor
{
    void DownShoot();
    void StateStart();
}

/// <summary>
/// Unlike the other behaviour interfaces, this one has no start method.
/// </summary>
public interface FirePointBehavior
{
    void FirePoint();
}

public interface FlyAttack
{
    void FlyAttack();
    void StateStart();
}

public enum Gender
{
    UNKNOW = 0,
    MALE = 1,
    FEMALE = 2,
}

/// <summary>
/// Uses SetStart instead of StateStart, so an implementing class needs that exact name.
/// </summary>
public interface GrenadeBehavior
{
    void Grenade();
    void SetStart();
}

public interface HijackBehaivor
{
    void Hijack();
    void StateStart();
}

public interface IdelLeftReadBehaivor
{
    void IdelLeftRead();
    void StateStart();
}

public interface IdelRightReadBehaivor
{
    void IdelRightRead();
    void StateStart();
}

public interface IdleDownBehavior
{
    void IdleDown();
    void SetStart();
}

public interface IdleStandBehavior
{
    void IdleStand();
    void SetStart();
}

public enum InfoType
{
    Normal = 0,
    Upgrade = 1,
}

public interface LeftReadShootBehaivor
{
    void LeftReadShoot();
    void StateStart();
}

public enum MarkType
{
    None = 0,
    Hot = 1,
    TimeLimit = 2,
    New = 3,
}

public enum MechaAdvanceSuccessType
{
    Mecha = 0,
    Cannon = 1,
}

public interface MedicBehavior
{
    void Medic();
    void StateStart();
}

public enum MemberEnumType
{
    Captain = 1,
    Member = 2,
}

public interface MercenarySkill
{
    /// <summary>
    /// skilltype returns a Skill value, so a mercenary skill is one of Frenzy, PlusBlood, Stimulate
    /// or Defend.
    /// </summary>
    Skill skilltype { get; }
    bool GetNeedTrriger { get; }
    void ActiveSkill();
    void LoseSkill();
}

public interface MercenaryState
{
    void InitState(MercenaryControl mercenaryControl);
    void UpdateState();
    void StateStart();
}

public interface ModeState
{
    void UpdateState();
}

public interface MoveBehavior
{
    void Move();
    void SetStart();
}

public enum MoveStatus
{
    NONE = 0,
    ROLL_LEFT = 1,
    ROLL_RIGHT = 2,
    OVER = 3,
}

public interface MoveSystem
{
    void UpdateMoveSystem();
}

public interface NotReadShootBehaivor
{
    void NotReadShoot();
    void StateStart();
}

public interface PowerSystem
{
    void UpdatePowerSystem();
    void UpdateWaitPowerSystem();
}

/// <summary>
/// Numbering differs from PropBasicType in MelvaLio.InGame.Data: Grenade is 3 here and 0 there, so
/// (PropType)PropBasicType.Grenade gives NONE; None below is an alias of NONE.
/// </summary>
public enum PropType
{
    NONE = 0,
    Medikit = 1,
    Rocket = 2,
    Grenade = 3,
    PointFire = 4,
    Invincible = 5,
    None = NONE,
}

public interface ReloadBehavior
{
    void Reload();
    void StateStart();
}

/// <summary>
/// Shares its name with MelvaLio.Model.ResourcesType but not its members: SCENE is 2 there, while
/// Texture is 2 here.
/// </summary>
public enum ResourcesType
{
    Unity3d = 0,
    GameDB = 1,
    Texture = 2,
    SQL = 3,
}

public interface RightReadShootBehaivor
{
    void RightReadShoot();
    void StateStart();
}

public interface RocketBehavior
{
    void Rocket();
    void SetStart();
}

public enum RoomEnumType
{
    Room1v1_NoFriend = 1,
    Room2v2_NoFriend = 2,
    Room2v2_HasFriend = 3,
    Room1v1_HasFriend = 4,
    Room4v4_HasFriend = 5,
    /// <summary>
    /// RoomGVE is 101, apart from the small room values 1 to 5.
    /// </summary>
    RoomGVE = 101,
}

public interface RunBehavior
{
    void Run();
    void SetStart();
}

public enum ScollViewFirendsType
{
    ChoiceFriendBeforPlay = 0,
    FriendPage = 1,
    RankImageForPK = 2,
    RankImageForChallenge = 3,
}

public interface SelfBlowBehaivor
{
    void SelfBlow();
    void StateStart();
}

public enum ShakeMode
{
    ROTAION_MODE = 0,
    POSITION_MODE = 1,
}

public interface ShieldBehaivor
{
    void Shield();
    void StateStart();
}

public interface ShootBehavior
{
    void Shoot();
    void StateStart();
}

public enum Skill
{
    Frenzy = 0,
    PlusBlood = 1,
    Stimulate = 2,
    Defend = 3,
}

public interface SpecialState
{
    void UpdateListening();
}

public interface SuicideBehavior
{
    void Suicide();
    void SetStart();
}

public interface SummonBehaivor
{
    void Summon();
    void StateStart();
}

public interface SweepAttack
{
    void SweepAttack();
    void StateStart();
}

public enum TipType
{
    DeleteFriend = 0,
    NeedMoney = 1,
    NeedDiamond = 2,
    NeddEXPCard = 3,
    UpGradeForUseMateria = 4,
    SendLife = 5,
    MarkMessage = 6,
    GetLife = 7,
    ChangeMoney = 8,
    MustUpgradeVIPLevel = 9,
}

/// <summary>
/// Order differs from WeaponTypeEnum in MelvaLio.Model, which starts at Rifle = 1 and puts ShotGun
/// before MachineGun, so (WeaponBasicType)WeaponTypeEnum.SniperRifle gives WEAPOM_MACHINE, not
/// WEAPON_SINPER.
/// </summary>
public enum WeaponBasicType
{
    WEAPON_RIFLE = 0,
    WEAPON_SINPER = 1,
    WEAPOM_MACHINE = 2,
    WEAPON_SHOTGUN = 3,
}

public enum WeaponGradeTypeEnum
{
    /// <summary>
    /// GradeA is 0, the default value.
    /// </summary>
    GradeA = 0,
    GradeB = 1,
    GradeC = 2,
}

public enum WwwLoaderTypeEnum
{
    /// <summary>
    /// TEXT starts at 1, so 0 names no loader type.
    /// </summary>
    TEXT = 1,
    TEXTURE = 2,
    AUDIO = 3,
    MOVIE = 4,
    ASSET_BUNDLE = 5,
    UNITY_3D = 6,
}

public enum NorlaroActivityTabType
{
    Activity = 0,
    Notice = 1,
}

public enum NorlaroActivityTipsType
{
    NoDisplay = 0,
    TimeLimit = 1,
    Hot = 2,
    New = 3,
}

public enum NorlaroChatBackCallInfo
{
    /// <summary>
    /// Free and Free2 take 0 and 1; success and error outcomes then come in pairs, success even and
    /// error odd, from Init at 2 and 3 to RealTimeVoiceSend at 12 and 13.
    /// </summary>
    Free = 0,
    Free2 = 1,
    Init_Succ = 2,
    Init_Error = 3,
    Login_Succ = 4,
    Login_Error = 5,
    Quit_Succ = 6,
    Quit_Error = 7,
    TextSend_Succ = 8,
    TextSend_Error = 9,
    VoiceSend_Succ = 10,
    VoiceSend_Error = 11,
    RealTimeVoiceSend_Succ = 12,
    RealTimeVoiceSend_Error = 13,
    RecvText = 14,
    RecvVoice = 15,
    DeviceUnavailable = 16,
}

public enum NorlaroYaYaYuYinLoginType
{
    Free = 0,
    LoginIng = 1,
    inRoom = 2,
    QuitIng = 3,
}

/// <summary>
/// Same void, no-argument shape as AIStatusHandlerDelegate, but the two are distinct delegate types
/// and one cannot be assigned to the other directly.
/// </summary>
public delegate void callback();

public enum e_chat_msgtype
{
    /// <summary>
    /// Image is 0, so a default e_chat_msgtype means image.
    /// </summary>
    chat_msgtype_image = 0,
    chat_msgtype_audio = 1,
    chat_msgtype_text = 2,
}
