/*
 * Builds one shared snapshot of the player's equipped mecha for the mecha pages and for battle
 * setup, pulling table rows and player records from MechaSystemManager. Init checks whether the
 * mecha system is active and whether an equipped mecha record exists, then runs the data steps in
 * a fixed order. The lookups come first, then display values, current stats and stat deltas,
 * player bonuses, cost lists, cannon data and unit data, and last the weapon and cannon settings.
 * Most of these steps read fields set by InitModel or by earlier steps. Calling
 * UpdataMechaPageData repeats the whole pass.
 */
using System.Collections.Generic;
using MelvaLio.Base.Utils;

public class MechaPageModel
{
    /// <summary>
    /// Number of cannon skill slots filled in InitModel; each slot's table lookup uses skill id i +
    /// 1, so the ids are 1 to 4.
    /// </summary>
    private const int CANNON_SKILL_NUM = 4;
    /// <summary>
    /// Number of mecha units read in InitMechaUnit; the unit type enum is indexed by i + 1, so
    /// values 1 to 7 must all be keys in the player's unit dictionary.
    /// </summary>
    private const int MECHA_UNIT_NUM = 7;
    /// <summary>
    /// Set by the constructor before Init runs, so any later construction replaces the instance
    /// that Instance returns.
    /// </summary>
    private static MechaPageModel instance;
    private bool openMecha;
    /// <summary>
    /// Keeps its default of 1 until InitMechaData copies the equipped mecha's id into it.
    /// </summary>
    private int mechaID = 1;
    private int cannonID = 1;

    public MelvaLio.Model.MechaUnitUpGradeModel mechaUnitUpGradeModel;   //机体芯片升级表
    public MelvaLio.Model.MechaBaseDataModel mechaBaseDataModel;         //机器人基础表
    public MelvaLio.Model.MechaLevelUpGradeModel mechaLevelUpGradeModel; //机器人升级表
    public MelvaLio.Model.MechaStarUpGradeModel mechaStarUpGradeModel;      //机体升星表
    public MelvaLio.Model.MechaStarEffectModel mechaStarEffectModel;        //机器人升星数值加成表（当前-1）
    public MelvaLio.Model.MechaStarEffectModel mechaStarEffectModelNext;    //机器人升星数值加成表（下一级）
    public MelvaLio.Model.MechaSkillBaseDataModel mechaSkillBaseDataModel;  //机体被动技能基础表
    public MelvaLio.Model.MechaCannonBaseDataModel mechaCannonBaseDataModel;//炮台基础表
    public MelvaLio.Model.MechaCannonUpGradeModel mechaCannonUpGradeModel;  //炮台升级表
    /// <summary>
    /// The equipped mecha record. When it is null, Init stops after InitModel, and every display,
    /// stat and cost value keeps its earlier contents.
    /// </summary>
    public MelvaLio.Model.PlayerMechaModel oldPlayerMechaModel;
    /// <summary>
    /// Projected record for the next level, from GetNextLevelMechaProp. InitFightData subtracts the
    /// current record from it to get the Next* gains.
    /// </summary>
    public MelvaLio.Model.PlayerMechaModel newPlayerMechaModel;
    public MelvaLio.Model.PlayerMechaCannonModel PlayerMechaCannon;
    public List<MelvaLio.Model.MechaSkillUpGradeModel> cannonSkillLevelList = new List<MelvaLio.Model.MechaSkillUpGradeModel>();//炮台皮肤技能等级表
    public List<MelvaLio.Model.MechaSkillBaseDataModel> cannonSkillBaseList = new List<MelvaLio.Model.MechaSkillBaseDataModel>();//炮台皮肤技能表
    /// <summary>
    /// Rebuilt from cannonSkillLevelList on each InitCannonData call, with one entry per skill
    /// slot.
    /// </summary>
    public List<CannonBall> cannonBall = new List<CannonBall>();

    private List<UnitBase> unitBaseList = new List<UnitBase>();
    private List<double> unitPropertyList = new List<double>();
    private int battleType = 1;

    /// <summary>
    /// Registers itself as the shared instance before Init, so code reached from Init that reads
    /// Instance gets this object and does not build a second one.
    /// </summary>
    public MechaPageModel()
    {
        instance = this;
        Init();
    }

    /// <summary>
    /// Creates the model lazily on first access, and that first access runs the full Init pass.
    /// </summary>
    public static MechaPageModel Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new MechaPageModel();
            }
            return instance;
        }
    }

    /// <summary>
    /// Copied from MechaSystemManager in InitMechaData; it stays 0 if Init returns early.
    /// </summary>
    public long equipPlayerMechaID { get; set; }

    #region MechaModel

    public int MechaID
    {
        get { return mechaID; }
        set { mechaID = value; }
    }

    public string MechaName { get; set; }

    public int MechaLevel { get; set; }

    public int MechaMaxLevel { get; set; }

    public int MechaStarLevel { get; set; }

    #endregion

    #region CannonModel

    public int CannonID
    {
        get { return cannonID; }
        set { cannonID = value; }
    }

    public string CannonName { get; set; }

    public int CannonLevel { get; set; }

    public int CannonStageLevel { get; set; }  //炮台阶级（转数）

    public int CannonStarLevel { get; set; }   //炮台阶级的星

    public string CannonImage { get; set; }

    public string MechaSkillName { get; set; }

    public int MechaSkillLevel { get; set; }

    public string MechaSkillImage { get; set; }

    public string MechaSkillDescription { get; set; }

    #endregion

    #region NextModel

    public int NextMechaID { get; set; }

    public string NextMechaName { get; set; }

    public int NextMechaLevel { get; set; }

    public int NextMechaMaxLevel { get; set; }

    public int NextMechaStarLevel { get; set; }

    public int NextCannonID { get; set; }

    public string NextCannonName { get; set; }

    public int NextCannonLevel { get; set; }

    public int NextCannonStageLevel { get; set; }

    public int NextCannonStarLevel { get; set; }

    public string NextCannonImage { get; set; }   //炮台图片

    public string NextMechaSkillName { get; set; }

    public int NextMechaSkillLevel { get; set; }

    public string NextMechaSkillImage { get; set; }

    #endregion

    /// <summary>
    /// 初始化开关
    /// </summary>
    public bool MechaIsActive { get; set; }

    #region FightAttributeData
    /// <summary>
    /// 机甲战力
    /// </summary>
    public double MechaFightPower { get; set; }

    /// <summary>
    /// 机甲火力
    /// </summary>
    public double MechaFirePower { get; set; }

    /// <summary>
    /// 机甲攻击力
    /// </summary>
    public double MechaATK { get; set; }

    /// <summary>
    /// 机甲暴击
    /// </summary>
    public double MechaCRT { get; set; }

    /// <summary>
    /// 机甲射速
    /// </summary>
    public double MechaFireRate { get; set; }

    /// <summary>
    /// 机甲穿透
    /// </summary>
    public double MechaPierce { get; set; }

    /// <summary>
    /// 机甲弹夹
    /// </summary>
    public double MechaClip { get; set; }

    /// <summary>
    /// 机甲精度
    /// </summary>
    public double MechaAcc { get; set; }

    /// <summary>
    /// 机甲装弹
    /// </summary>
    public double MechaReload { get; set; }
    #endregion

    #region NextFightAttributeData
    /// <summary>
    /// 下一阶级机甲增加战力
    /// </summary>
    public double NextMechaFightPower { get; set; }

    /// <summary>
    /// 下一阶级机甲增加火力
    /// </summary>
    public double NextMechaFirePower { get; set; }

    /// <summary>
    /// 下一阶级机甲增加攻击力
    /// </summary>
    public double NextMechaATK { get; set; }

    /// <summary>
    /// 下一阶级机甲增加暴击
    /// </summary>
    public double NextMechaCRT { get; set; }

    /// <summary>
    /// 下一阶级机甲增加射速
    /// </summary>
    public double NextMechaFireRate { get; set; }

    /// <summary>
    /// 下一阶级机甲增加穿透
    /// </summary>
    public double NextMechaPierce { get; set; }

    /// <summary>
    /// 下一阶级机甲增加弹夹
    /// </summary>
    public double NextMechaClip { get; set; }

    /// <summary>
    /// 下一阶级机甲增加精度
    /// </summary>
    public double NextMechaAcc { get; set; }

    /// <summary>
    /// 下一阶级机甲增加装弹
    /// </summary>
    public double NextMechaReload { get; set; }
    #endregion

    #region PlayerAttributeData
    public int pFightPower { get; set; }

    public int pHP { get; set; }

    public int pDEF { get; set; }

    public double pCRT { get; set; }

    public double pReload { get; set; }

    public double pItemCD { get; set; }

    public double pMove { get; set; }

    public double pDR { get; set; }

    #endregion

    #region CannonData
    public int ConsumeCoin { get; set; }
    public double CannonFriePower { get; set; }
    public double CannonMaxEx { get; set; }
    public double CannonEx { get; set; }

    public double CannonATK { get; set; }
    public double CannonReload { get; set; }
    public double CannonArea { get; set; }     //领域
    public double CannonClip { get; set; }

    public double NextCannonATK { get; set; }
    public double NextCannonReload { get; set; }
    public double NextCannonArea { get; set; }
    public double NextCannonClip { get; set; }
    #endregion

    #region UnitData
    public int UnitEnergy { get; set; }
    public double UnitCRT { get; set; }
    public double UnitATK { get; set; }
    public double UnitReload { get; set; }
    public double UnitFireRate { get; set; }
    public double UnitAcc { get; set; }
    public double UnitPierce { get; set; }
    public Dictionary<MechaEnum.MechaUnitType, MelvaLio.Model.PlayerMechaUnitModel> playerMechaUnitDic { get; set; }
    public int MachineryUnit { get; set; }

    /// <summary>
    /// InitMechaUnit calls Clear on the old list before it assigns a new one, so a reference taken
    /// before a refresh ends up empty rather than holding the new entries.
    /// </summary>
    public List<UnitBase> UnitBaseList
    {
        get
        {
            if (unitBaseList != null)
            {
                return unitBaseList;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Holds the seven unit stats in a fixed order: energy, CRT, ATK, reload, fire rate, Acc,
    /// pierce. Readers index by that order, and like UnitBaseList it is emptied and replaced on
    /// refresh.
    /// </summary>
    public List<double> UnitPropertyList
    {
        get { return unitPropertyList; }
    }
    #endregion

    #region CostItem
    /// <summary>
    /// These six lists point at the same lists held by the upgrade table rows, which
    /// InitCostItemList assigns; they are not copies.
    /// </summary>
    public List<MelvaLio.Model.CommonItemModel> MechaCostReList { get; private set; }
    public List<MelvaLio.Model.CommonItemModel> MechaCostItemList { get; private set; }

    public List<MelvaLio.Model.CommonItemModel> UpStarCostReList { get; private set; }
    public List<MelvaLio.Model.CommonItemModel> UpStarCostItemList { get; private set; }

    public List<MelvaLio.Model.CommonItemModel> CannonCostReList { get; private set; }
    public List<MelvaLio.Model.CommonItemModel> CannonCostItemList { get; private set; }
    #endregion

    private void Init()
    {
        // The first call makes sure weaponData and cannonData exist even if the steps below return
        // early. It branches on the MechaIsActive value from before this refresh, which is false
        // on a new instance.
        InitMechaFightUseData();
        MechaIsActive = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.MechaSystemIsActive;
        if (!MechaIsActive)
        {
            return;
        }

        // The lookup must come first, because every later step reads the table rows and player
        // records that InitModel stores.
        InitModel();
        if (oldPlayerMechaModel == null)
        {
            return;
        }
        InitMechaData();
        InitFightData();
        IniaPlayerAddData();
        InitCostItemList();
        InitCannonData();
        InitMechaUnit();
        // Runs again so the weapon and cannon settings use the clip, fire rate, reload and ATK
        // values just computed.
        InitMechaFightUseData();
    }

    private void InitModel()
    {
        // The equipped id is passed straight from the manager. The cannon record is read before
        // the null check, so it is set even when no mecha is equipped.
        oldPlayerMechaModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetPlayerMechaModel(Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.equipPlayerMechaID);
        PlayerMechaCannon = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.PlayerMechaCannon;
        if (oldPlayerMechaModel == null)
        {
            return;
        }
        mechaBaseDataModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaBaseDataModel(oldPlayerMechaModel.mechaId);
        mechaLevelUpGradeModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaLevelUpGradeModel(oldPlayerMechaModel.mechaLv);
        mechaStarUpGradeModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaStarUpGradeModel(oldPlayerMechaModel.mechaStarLv);
        mechaSkillBaseDataModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaSkillBaseData(oldPlayerMechaModel.mechaId);
        mechaCannonBaseDataModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaCannonBaseData(oldPlayerMechaModel.cannonId);
        // The cannon upgrade row is keyed by cannon level alone, not by cannon id.
        mechaCannonUpGradeModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaCannonUpGradeModel(PlayerMechaCannon.cannonLevel);

        newPlayerMechaModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetNextLevelMechaProp(oldPlayerMechaModel);
        mechaStarEffectModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaStarEffectModel(oldPlayerMechaModel.mechaStarLv);
        // Looks up the star effect row one star above the current one; the next-level display
        // values come from it.
        mechaStarEffectModelNext = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaStarEffectModel(oldPlayerMechaModel.mechaStarLv + 1);
        // When no row exists for star + 1, the current star's row is used instead, so the
        // next-star display shows the current limits.
        if (mechaStarEffectModelNext == null)
        {
            mechaStarEffectModelNext = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaStarEffectModel(oldPlayerMechaModel.mechaStarLv);
        }
        cannonSkillLevelList.Clear();
        for (int i = 0; i < CANNON_SKILL_NUM; i++)
        {
            // The second argument is the cannon stage. For example, cannon level 23 gives (23 - 1)
            // / 11 = 2, so all four skills use their stage-2 rows.
            cannonSkillLevelList.Add(Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetCannonSkillUpGradeModel(i + 1, (PlayerMechaCannon.cannonLevel - 1) / 11));
        }

        cannonSkillBaseList.Clear();
        for (int i = 0; i < CANNON_SKILL_NUM; i++)
        {
            cannonSkillBaseList.Add(Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetCannonSkillBaseData(i + 1));
        }
    }

    private void InitMechaData()
    {
        equipPlayerMechaID = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.equipPlayerMechaID;
        MelvaLio.Model.PlayerMechaModel equipPlayerMechaModel = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetPlayerMechaModel(equipPlayerMechaID);
        // The next mecha id is the current star level plus 1. For example, star 2 gives id 3,
        // while star 3 gives 4, which is above 3, so the equipped mecha's own id is used.
        int nextMechaID = oldPlayerMechaModel.mechaStarLv + 1;
        if (nextMechaID > 3)
        {
            nextMechaID = equipPlayerMechaModel.mechaId;
        }
        this.mechaID = equipPlayerMechaModel.mechaId;
        this.MechaName = oldPlayerMechaModel.mechaBaseProp.mechaName;
        this.MechaLevel = oldPlayerMechaModel.mechaLv;
        // The level cap comes from the star effect row for the current star, not from the mecha's
        // base data.
        this.MechaMaxLevel = mechaStarEffectModel.levelLimit;
        this.MechaStarLevel = oldPlayerMechaModel.mechaStarLv;
        this.cannonID = equipPlayerMechaModel.cannonId;
        this.CannonName = mechaCannonBaseDataModel.cannonName;
        this.CannonLevel = PlayerMechaCannon.cannonLevel;
        // Each stage spans 11 cannon levels. For example, level 1 gives stage 0, star 0; level 11
        // gives stage 0, star 10; level 12 gives stage 1, star 0.
        this.CannonStageLevel = (CannonLevel - 1) / 11;
        this.CannonStarLevel = (CannonLevel - 1) % 11;
        this.CannonImage = mechaCannonBaseDataModel.cannonIcon;
        this.MechaSkillName = mechaSkillBaseDataModel.skillName;
        this.MechaSkillLevel = oldPlayerMechaModel.skillLv;
        this.MechaSkillImage = mechaSkillBaseDataModel.skillIcon;
        this.MechaSkillDescription = mechaSkillBaseDataModel.skillDescription;

        this.NextMechaID = nextMechaID;
        // The next mecha's name and skill are looked up by the computed nextMechaID, while the
        // next level and cannon fields below copy the current values.
        this.NextMechaName = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaBaseDataModel(nextMechaID).mechaName;
        this.NextMechaLevel = oldPlayerMechaModel.mechaLv;
        this.NextMechaMaxLevel = mechaStarEffectModelNext.levelLimit;
        this.NextMechaStarLevel = mechaStarEffectModelNext.starLevel;
        this.NextCannonName = mechaCannonBaseDataModel.cannonName;
        this.NextCannonLevel = PlayerMechaCannon.cannonLevel;
        this.NextCannonStageLevel = (CannonLevel - 1) / 11;
        this.NextCannonStarLevel = (CannonLevel - 1) % 11;
        this.NextCannonImage = mechaCannonBaseDataModel.cannonIcon;
        this.NextMechaSkillName = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaSkillBaseData(nextMechaID).skillName;
        this.NextMechaSkillLevel = this.newPlayerMechaModel.skillLv;
        this.NextMechaSkillImage = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaSkillBaseData(nextMechaID).skillIcon;
    }

    private void InitFightData()
    {
        this.MechaFightPower = oldPlayerMechaModel.fightPower;
        // The displayed fire power is the mecha's and the cannon's fire power summed and divided
        // by 3. For example, 120 + 30 gives 50.
        this.MechaFirePower = (oldPlayerMechaModel.firePower + this.PlayerMechaCannon.FirePower) / 3d;
        this.MechaATK = oldPlayerMechaModel.MechaInfo.ATK;
        this.MechaCRT = oldPlayerMechaModel.MechaInfo.CRT;
        this.MechaFireRate = oldPlayerMechaModel.MechaInfo.fireRate;
        this.MechaPierce = oldPlayerMechaModel.MechaInfo.pierce;
        this.MechaClip = oldPlayerMechaModel.MechaInfo.clip;
        this.MechaAcc = oldPlayerMechaModel.MechaInfo.Acc;
        this.MechaReload = oldPlayerMechaModel.MechaInfo.reload;
        // Unlike the other Next* stats, this is the next level's total fight power, not a
        // difference.
        this.NextMechaFightPower = newPlayerMechaModel.fightPower;
        // The gain uses only the mecha's fire power difference divided by 3. The cannon term
        // cancels out and is left out, so 150 next against 120 now gives 10.
        this.NextMechaFirePower = (newPlayerMechaModel.firePower - oldPlayerMechaModel.firePower) / 3d;
        // Each gain below is the next-level value minus the current value, so a stat that does not
        // change shows 0.
        this.NextMechaATK = newPlayerMechaModel.MechaInfo.ATK - oldPlayerMechaModel.MechaInfo.ATK;
        this.NextMechaCRT = newPlayerMechaModel.MechaInfo.CRT - oldPlayerMechaModel.MechaInfo.CRT;
        this.NextMechaFireRate = newPlayerMechaModel.MechaInfo.fireRate - oldPlayerMechaModel.MechaInfo.fireRate;
        this.NextMechaPierce = newPlayerMechaModel.MechaInfo.pierce - oldPlayerMechaModel.MechaInfo.pierce;
        this.NextMechaClip = newPlayerMechaModel.MechaInfo.clip - oldPlayerMechaModel.MechaInfo.clip;
        this.NextMechaAcc = newPlayerMechaModel.MechaInfo.Acc - oldPlayerMechaModel.MechaInfo.Acc;
        this.NextMechaReload = newPlayerMechaModel.MechaInfo.reload - oldPlayerMechaModel.MechaInfo.reload;
    }

    private void IniaPlayerAddData()
    {
        // The explicit int casts here store these values in the integer player fields.
        this.pFightPower = (int)oldPlayerMechaModel.fightPower;
        this.pHP = (int)oldPlayerMechaModel.PlayerInfo.pHP;
        this.pDEF = (int)oldPlayerMechaModel.PlayerInfo.pDEF;
        this.pCRT = oldPlayerMechaModel.PlayerInfo.GetPCRT();
        this.pReload = oldPlayerMechaModel.PlayerInfo.GetPReload();
        this.pItemCD = oldPlayerMechaModel.PlayerInfo.GetPItemCD();
        this.pMove = oldPlayerMechaModel.PlayerInfo.GetPMove();
        this.pDR = oldPlayerMechaModel.PlayerInfo.GetPDR();
    }

    private void InitCannonData()
    {
      
        // The coin cost is the first entry's ItemNumber. When the list is empty, ConsumeCoin keeps
        // whatever it held before, which is 0 on a new instance.
        if (mechaCannonUpGradeModel.costReList.Count != 0)
        {
            this.ConsumeCoin = mechaCannonUpGradeModel.costReList[0].ItemNumber;
        }
        this.CannonFriePower = PlayerMechaCannon.FirePower;
        this.CannonMaxEx = mechaCannonUpGradeModel.Exp;
        this.CannonEx = PlayerMechaCannon.cannonExp;
        this.CannonATK = PlayerMechaCannon.CannonFinalData.ATK;
        this.CannonReload = PlayerMechaCannon.CannonFinalData.reload;
        this.CannonArea = PlayerMechaCannon.CannonFinalData.Area;
        this.CannonClip = PlayerMechaCannon.CannonFinalData.clip;
        // Builds a temporary cannon one level higher. UpdateMechaCannonUpGradeInfo fills its
        // CannonFinalData so the differences below show the gain from one more level.
        MelvaLio.Model.PlayerMechaCannonModel nextPlayerMechaCannon = new MelvaLio.Model.PlayerMechaCannonModel(1);
        nextPlayerMechaCannon.cannonLevel = PlayerMechaCannon.cannonLevel + 1;
        nextPlayerMechaCannon.UpdateMechaCannonUpGradeInfo();
        this.NextCannonATK = nextPlayerMechaCannon.CannonFinalData.ATK - PlayerMechaCannon.CannonFinalData.ATK;
        this.NextCannonReload = nextPlayerMechaCannon.CannonFinalData.reload - PlayerMechaCannon.CannonFinalData.reload;
        this.NextCannonArea = nextPlayerMechaCannon.CannonFinalData.Area - PlayerMechaCannon.CannonFinalData.Area;
        this.NextCannonClip = nextPlayerMechaCannon.CannonFinalData.clip - PlayerMechaCannon.CannonFinalData.clip;
        
        cannonBall.Clear();
        cannonBall = new List<CannonBall>();
        for (int i = 0; i < cannonSkillLevelList.Count; i++)
        {
            CannonBall _cannonBall = new CannonBall();
            _cannonBall.Level = cannonSkillLevelList[i].skillLevel;
            // The table stores trigger chance as a percentage, so 25 becomes 0.25; the effect
            // value is copied unscaled.
            _cannonBall.TriggerChance = (cannonSkillLevelList[i].skillTriggerChance / 100d);
            _cannonBall.EffectChance = (cannonSkillLevelList[i].skillEffect);
            cannonBall.Add(_cannonBall);
        }
    }

    private void InitMechaUnit()
    {
        // MachineryUnit is the player's count of the item the system config names as the unit
        // upgrade cost, or 0 when the player has no record of that item.
        MelvaLio.Model.PlayerMechaMatModel _mechaMatValue = MelvaLio.Bll.PlayerMechaMatBll.GetPlayerMechaMatById(Singleton<MelvaLio.Bll.SystemConfigBll>.Instance.MechaUnitUpGradeConsumeItemID);
        if (null == _mechaMatValue)
        {
            this.MachineryUnit = 0;
        }
        else
        {
            this.MachineryUnit = _mechaMatValue.Number;
        }
        this.unitBaseList.Clear();
        this.unitBaseList = new List<UnitBase>();
        for (int i = 0; i < MECHA_UNIT_NUM; i++)
        {
            UnitBase _unitBase = new UnitBase();
            // The loop index i maps to unit type i + 1. Dictionary indexing throws if any of the
            // seven types is missing from the player's unit dictionary.
            _unitBase.Level = this.oldPlayerMechaModel.PlayerMechaUnitDic[(MechaEnum.MechaUnitType)(i + 1)].unitLevel;
            _unitBase.Experience = this.oldPlayerMechaModel.PlayerMechaUnitDic[(MechaEnum.MechaUnitType)(i + 1)].unitExp;
            // The experience cap is the EXP of the upgrade row for this unit type at its current
            // level.
            _unitBase.MaxExperience = Singleton<MelvaLio.Bll.MechaSystemManager>.Instance.GetMechaUnitUpGradeModel(i + 1,
                                                                                                                    this.oldPlayerMechaModel.PlayerMechaUnitDic[(MechaEnum.MechaUnitType)(i + 1)].unitLevel).EXP;
            this.unitBaseList.Add(_unitBase);
        }

        this.unitPropertyList.Clear();
        this.unitPropertyList = new List<double>();
        // Each stat is stored both in its own property and, in the same order, in
        // unitPropertyList.
        this.UnitEnergy = this.oldPlayerMechaModel.UnitInfo.InitEnergy;
        this.unitPropertyList.Add(UnitEnergy);
        this.UnitCRT = this.oldPlayerMechaModel.UnitInfo.CRT;
        this.unitPropertyList.Add(UnitCRT);
        this.UnitATK = this.oldPlayerMechaModel.UnitInfo.ATK;
        this.unitPropertyList.Add(UnitATK);
        this.UnitReload = this.oldPlayerMechaModel.UnitInfo.Reload;
        this.unitPropertyList.Add(UnitReload);
        this.UnitFireRate = this.oldPlayerMechaModel.UnitInfo.FireRate;
        this.unitPropertyList.Add(UnitFireRate);
        this.UnitAcc = this.oldPlayerMechaModel.UnitInfo.Acc;
        this.unitPropertyList.Add(UnitAcc);
        this.UnitPierce = this.oldPlayerMechaModel.UnitInfo.Pierce;
        this.unitPropertyList.Add(UnitPierce);
    }

    private void InitCostItemList()
    {
        // UpStarCostItemList is filled here from the star upgrade row.
        MechaCostItemList = mechaLevelUpGradeModel.costItemList;
        MechaCostReList = mechaLevelUpGradeModel.costReList;
        UpStarCostItemList = mechaStarUpGradeModel.costItemList;
        CannonCostItemList = mechaCannonUpGradeModel.costItemList;
        CannonCostReList = mechaCannonUpGradeModel.costReList;
    }

    /// <summary>
    /// Both objects are created once and then changed in place on each refresh, so a held reference
    /// sees the newest settings.
    /// </summary>
    public WeaponBaseData weaponData { get; private set; }
    public WeaponBaseData cannonData { get; private set; }
    /// <summary>
    /// Mirrors MechaIsActive as it was at the last InitMechaFightUseData call.
    /// </summary>
    public bool OpenMecha
    {
        get
        {
            return openMecha;
        }
    }

    public int BattleType
    {
        get { return battleType; }
        set { battleType = value; }
    }

    public float InitPower { get; private set; }
    public float MaxPower { get; private set; }
    public float AddPower { get; private set; }
    public float KillPower { get; private set; }
    /// <summary>
    /// The energy values below are set to the same constants in both branches of
    /// InitMechaFightUseData; only InitPower comes from unit data.
    /// </summary>
    public float AttenuationPower { get; private set; }     //能量衰退
    public float DamagePower { get; private set; }          //增加伤害值

    public float DamageAdd { get; private set; }

    public int BulletNumber { get; private set; }
    public float CDTimer { get; private set; }
    public float LoadingTimer { get; private set; }
    public float Damage { get; private set; }

    /// <summary>
    /// Turns the computed stats into battle settings for the main gun and the cannon, or uses fixed
    /// defaults when the mecha system is inactive.
    /// </summary>
    private void InitMechaFightUseData()
    {
        if (null == this.weaponData)
        {
            this.weaponData = new WeaponBaseData();
        }
        if (null == this.cannonData)
        {
            this.cannonData = new WeaponBaseData();
        }
        // The inactive defaults give each weapon 1 bullet with 1-second cooldown and reload. The
        // main gun here has recoil 2 instead of 1.
        if (!MechaIsActive)
        {
            weaponData.Type = MelvaLio.Model.WeaponTypeEnum.MachineGun;
            weaponData.BulletNumber = 1;
            weaponData.CDTimer = 1f;
            weaponData.LoadingTimer = 1f;
            weaponData.Recoil = 2f;
            weaponData.Recoil_correction = 1f;
            weaponData.Sight_maxvalue = 1f;
            weaponData.Sight_correction = 1f;
            weaponData.Sight_back_speed = 1f;
            weaponData.Range = 100;
            weaponData.BulletSpeed = 30f;

            cannonData.Type = MelvaLio.Model.WeaponTypeEnum.SniperRifle;
            cannonData.BulletNumber = 1;
            cannonData.CDTimer = 1f;
            cannonData.LoadingTimer = 1f;
            cannonData.Recoil = 1f;
            cannonData.Recoil_correction = 1f;
            cannonData.Sight_maxvalue = 1f;
            cannonData.Sight_correction = 1f;
            cannonData.Sight_back_speed = 1f;
            cannonData.Range = 100;
            cannonData.BulletSpeed = 30f;

            openMecha = MechaIsActive;
            // UnitEnergy is set only by InitMechaUnit, so on a new instance or an early return it
            // still holds 0 or its earlier value.
            InitPower = UnitEnergy;
            MaxPower = 100f;
            AddPower = 0.5f;
            KillPower = 12f;
            AttenuationPower = 0.5f;
            DamagePower = 0.1f;
            Damage = 10;
            DamageAdd = 100f;
        }
        else
        {
            weaponData.Type = MelvaLio.Model.WeaponTypeEnum.MachineGun;
            // The clip count is truncated to int, and the cooldown is the inverse of fire rate.
            // For example, fire rate 4 gives 0.25 s; a fire rate of 0 gives an infinite cooldown.
            weaponData.BulletNumber = (int)this.MechaClip;
            weaponData.CDTimer = (float)(1 / this.MechaFireRate);
            weaponData.LoadingTimer = (float)this.MechaReload;
            weaponData.Recoil = 1f;
            weaponData.Recoil_correction = 1f;
            weaponData.Sight_maxvalue = 1f;
            weaponData.Sight_correction = 1f;
            weaponData.Sight_back_speed = 1f;
            weaponData.Range = 100;
            weaponData.BulletSpeed = 30f;

            cannonData.Type = MelvaLio.Model.WeaponTypeEnum.SniperRifle;
            // The cannon uses the clip and reload from its final data, a fixed 0.1 s cooldown, and
            // damage from CannonATK truncated to int.
            cannonData.BulletNumber = (int)this.CannonClip;
            cannonData.CDTimer = 0.1f;
            cannonData.LoadingTimer = (float)this.CannonReload;
            cannonData.Recoil = 1f;
            cannonData.Recoil_correction = 1f;
            cannonData.Sight_maxvalue = 1f;
            cannonData.Sight_correction = 1f;
            cannonData.Sight_back_speed = 1f;
            cannonData.Range = 100;
            cannonData.BulletSpeed = 30f;
            cannonData.Damage = (int)this.CannonATK;
            openMecha = MechaIsActive;
            InitPower = UnitEnergy;
            MaxPower = 100f;
            AddPower = 0.5f;
            KillPower = 12f;
            AttenuationPower = 0.5f;
            DamagePower = 0.1f;
            // The main gun's damage is the mecha ATK converted to float.
            Damage = (float)this.MechaATK;
            DamageAdd = 100f;
        }
    }

    private void CalculateCannonData(int level)
    {
        int cannonStage = level / 11;       
        int cannonLevel = level % 11;  

    }
    /// <summary>
    /// Per-unit progress for the unit page: the current level, the experience held, and the
    /// experience needed at that level.
    /// </summary>
    public class UnitBase
    {
        public int Level;
        public double Experience;
        public double MaxExperience;
    }

    /// <summary>
    /// Re-runs the full Init pass so every value reflects the manager's current state, for example
    /// after an upgrade.
    /// </summary>
    public void UpdataMechaPageData()
    {
        Init();
    }
}
