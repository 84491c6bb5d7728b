/*
 * Declares the enums the model layer uses for AI states, activities, chat channels, consumables,
 * login errors, mail, materials, missions, prices, quality, stars, store, VIP modules and weapons,
 * plus one chat callback delegate. Many of them start at 1, so a default-initialised field of
 * those types holds 0, which no member names. Several members are aliases that share a value with
 * an earlier member, so they compare equal and cannot both be switch cases.
 */
namespace MelvaLio.Model
{
    public enum AIStatusEnum
    {
        None = 0,
        Attack = 1,
        WaitEvade = 2,
        ReloadingEvade = 3,
        UseGrende = 4,
        /// <summary>
        /// UseRocket repeats the value 4 of UseGrende, so the two compare equal, a switch cannot
        /// have a case for each, and converting 4 to a string gives only one of the two names.
        /// </summary>
        UseRocket = 4,
        ExEvade = 5,
        UseMedic = 6,
    }

    public enum ActivityContentType
    {
        OnlyText = 0,
        OnlyImage = 1,
        ImageText = 2,
    }

    public enum ActivityNoticeTypeEnum
    {
        GameNotice = 1,
        SplendidActivity = 2,
        PKRewardRule = 3,
        ChallengeRewardRule = 4,
    }

    public enum ChannelIndex
    {
        World = 0,
        ToSomeOne = 1,
        FromSomeOne = 2,
        Legion = 3,
        Team = 4,
    }

    /// <summary>
    /// Takes a player's id, name, VIP level and level as four separate arguments; every handler
    /// must match this exact signature.
    /// </summary>
    public delegate void ChatCallBack(int playerid, string playerName, int playerVip, int playerLv);

    public enum ConsumePropTypeEnum
    {
        ExpVal = 1,
    }

    public enum ConsumeTypeEnum
    {
        Prop = 1,
        Mopup_Card = 2,
        Employee_Upgrade = 3,
        Weapon_Upgrade = 4,
        Load_Tool_Upgrade = 5,
        Material = 6,
        InstanceProp = 7,
        /// <summary>
        /// Value 8 and values 12 to 14 have no member; casting such an int still yields a
        /// ConsumeTypeEnum value, but Enum.IsDefined returns false for it.
        /// </summary>
        EmployeeExpCardLow = 9,
        EmployeeExpCardMdeium = 10,
        EmployeeExpCardHigh = 11,
        GiftBox = 15,
    }

    public enum DefendTypeEnum
    {
        DefendHelmet = 1,
        DefendBulletproofClothes = 2,
        DefendFightClothes = 3,
        DefendGlove = 4,
        DefendArmyBoots = 5,
    }

    public enum EmployeeSkillEffectRangeEnum
    {
        MianPlayer = 1,
        MySelf = 2,
        AllFriend = 3,
    }

    /// <summary>
    /// The numbers differ from MainGameMode in MelvaLio.InGame.Data: GameModel.PVP is 1, which cast
    /// to MainGameMode gives PVE, and GameModel.PVC is 3, which gives CARRIER, so an int cast
    /// between the two changes the mode.
    /// </summary>
    public enum GameModel
    {
        PVP = 1,
        GVE = 2,
        PVC = 3,
    }

    public enum LoginErrorTypeEnum
    {
        /// <summary>
        /// NotError is 0, so an unset result reads as success; the platform login codes form a
        /// separate block starting at 28001.
        /// </summary>
        NotError = 0,
        ParamLoginGuidError = 1,
        ParamLoginTypeError = 2,
        LoginNameEmptyError = 3,
        LoginPasswordEmptyError = 4,
        LoginUserNotExists = 5,
        RegisterNameEmptyError = 6,
        RegisterPasswordEmptyError = 7,
        RegisterUserIsexists = 8,
        SystemError = 9,
        AddNewPlayerIdError = 10,
        PlayerGuidRepeate = 11,
        UpdateOnlineException = 12,
        PlayerUserIdRepeate = 13,
        LoginPasswordError = 14,
        LoginSocialTypeError = 15,
        LoginSocialAccountIdEmpty = 16,
        LoginTimeout = 17,
        RegisterTimeout = 18,
        AccountAlreadyLongin = 19,
        VerifyPlatformAccountLoginError = 28001,
        Platform_Login_Way_Is_Empty = 28002,
        Platform_Login_Way_Is_Wrong = 28003,
        Platform_Login_Id_Is_Empty = 28004,
        PlatForm_Verify_Session_Fail = 28005,
    }

    public enum LuckDrawTypeEnum
    {
        UnKnow = 0,
        SoftMoney_One = 1,
        SoftMoney_Ten = 2,
        Diamond_One = 3,
        Diamond_Ten = 4,
    }

    public enum MailMaterialsTakeTypeEnum
    {
        DirectoryUse = 1,
        LimimtTimeUse = 2,
    }

    public enum MailTypeEnum
    {
        Friend_Present_Battery = 1,
        Friend_Help_Fight_Reward = 2,
        System_Resent_Limit_Time_Weapon = 3,
        System_Lunch_Battery = 4,
        System_Dinner_Battery = 5,
        Player_Level_Upgrade_Pesent_Battery = 6,
        System_Vindicate_Compensate = 7,
        Update_Game_Reward = 8,
        New_Player_Reward = 9,
        Challenge_Reward = 10,
        Login_Gift_Package = 11,
        Exchange_Code_Gift_package = 12,
        Weapon_Use_Time_Out = 13,
    }

    public enum MaterialsTypeEnum
    {
        Weapon = 1,
        WeaponComponent = 2,
        WeaponFragment = 3,
        DefendComponen = 4,
        Consumption = 5,
        Employee = 6,
        Currency = 7,
        Battery = 8,
        Buffer = 9,
        Experience = 10,
        MechaMat = 11,
        ChallengeMedalGoodsType = 12,
        /// <summary>
        /// None is 0 though listed after the others; WEAPON, EquipFregment and PlayerExp below are
        /// aliases of Weapon, WeaponFragment and Experience, so for example PlayerExp == Experience
        /// is true (both 10).
        /// </summary>
        None = 0,
        WEAPON = Weapon,
        EquipFregment = WeaponFragment,
        PlayerExp = Experience,
    }

    public enum MechaModeEnum
    {
        NONE = 0,
        MIXMODE = 1,
        PUREMODE = 2,
        /// <summary>
        /// NOUSE shares 0 with NONE, so it is also the default value of the type.
        /// </summary>
        NOUSE = NONE,
    }

    public enum MissionCompleteEnum
    {
        /// <summary>
        /// Values start at 1 and skip 3 and 12, so the members do not form a dense range that could
        /// index an array directly.
        /// </summary>
        PassSection = 1,
        PlayerLevel = 2,
        EmployeeCount = 4,
        WeaponHighestLevel = 5,
        WeaponCount = 6,
        MoonCard = 7,
        VIPLevel = 8,
        TargetPracticeCount = 9,
        BuyGoldCount = 10,
        Time = 11,
        FriendBattery = 13,
        PassSectionDifficulty = 14,
        PlayPVCGame = 15,
        PlayPVPGame = 16,
        PlayGVEGame = 17,
        UseItemInPVPGame = 18,
        UseItemInPVCGame = 19,
        KillingInPVP = 20,
        PassHardGVEGame = 21,
        KillBossInGVE = 22,
        KillingSpreeInPVC = 23,
        UpEmployeeLevel = 24,
        UpWeaponLevel = 25,
        UpDefendPartLevel = 26,
        WeekCard = 27,
    }

    public enum MissionTypeEnum
    {
        MainLine = 1,
        EveryDay = 2,
    }

    public enum ObjectPoolType
    {
        SoundEffect = 0,
    }

    public enum PlayerFriendTypeEnum
    {
        GameFriend = 1,
        WeiXinFriend = 2,
        QQFriend = 3,
    }

    public enum PlayerLoginTypeEnum
    {
        UnKnow = 0,
        FastLogin = 1,
        RegisterLogin = 2,
        Register = 3,
        SocialAccountLogin = 4,
    }

    public enum PriceTypeEnum
    {
        Buy = 1,
        Sale = 2,
        Hire = 3,
    }

    public enum ProcessFriendApplyResultEnum
    {
        Agree = 1,
        Ignore = 2,
    }

    public enum PveSectionHardLevelEnum
    {
        Common = 1,
        Difficulty = 2,
        Nightmare = 3,
        /// <summary>
        /// The K-prefixed names are aliases: KPveSectionHardLevelNormal is 1 like Common, Difficult
        /// is 2 like Difficulty, and Epic is 3 like Nightmare.
        /// </summary>
        KPveSectionHardLevelNormal = Common,
        KPveSectionHardLevelDifficult = Difficulty,
        KPveSectionHardLevelEpic = Nightmare,
    }

    public enum PveTaskDamageWayEnum
    {
        KillAll = 1,
        KillOrDestroyOrburst = 2,
        ContinueKill = 3,
        BurstHead = 4,
        LimitUseWeapon = 5,
        SurplusBlood = 6,
        UseProp = 7,
        DontUseProp = 8,
        LimitTimePass = 9,
    }

    public enum QualityEnum
    {
        Unknow = 0,
        White = 1,
        Green = 2,
        BULE = 3,
        PURPLE = 4,
        ORANGE = 5,
        /// <summary>
        /// RED jumps to 10, leaving 6 to 9 unnamed, yet numeric comparison still orders it above
        /// ORANGE (5).
        /// </summary>
        RED = 10,
    }

    public enum RecruitMissionType
    {
        None = 0,
        Mission = 1,
        Level = 2,
        Challenge = 3,
        PK = 4,
        Cooperation = 5,
        LoginDay = 6,
    }

    public enum ResourceTypeEnum
    {
        HardMoney = 1,
        SoftMoney = 2,
        PK_Money = 3,
        ChallengeMoney = 4,
    }

    public enum ResourcesNeedType
    {
        NONE = 0,
        LEVEL_LIMIT = 1,
    }

    /// <summary>
    /// This ResourcesType lives in MelvaLio.Model; a second ResourcesType with different members is
    /// declared in the global namespace, and code inside MelvaLio.Model resolves the bare name to
    /// this one.
    /// </summary>
    public enum ResourcesType
    {
        NONE = 0,
        PLAYER = 1,
        SCENE = 2,
        SCENEObj = 3,
        PARTICAL = 4,
    }

    public enum RoleTypeEnum
    {
        UnKnow = 0,
        Leader = 1,
        Employee = 2,
    }

    public enum ServerStatusEnum
    {
        NewServer = 1,
        Stoppage = 2,
        Fiery = 3,
        Maintain = 4,
    }

    public enum ServerTagEnum
    {
        RecommendServer = 0,
        NewServer = 1,
    }

    public enum StarLevelEnum
    {
        UnKnow = 0,
        One_Star = 1,
        Two_Star = 2,
        Three_Star = 3,
        Four_Star = 4,
        Five_Star = 5,
        /// <summary>
        /// Moon ranks continue the star count, so One_Moon (6) compares above Five_Star (5); None
        /// below is an alias of UnKnow.
        /// </summary>
        One_Moon = 6,
        TWo_Moon = 7,
        Three_Moon = 8,
        None = UnKnow,
    }

    public enum StoreWeaponBuyType
    {
        LimitHire = 1,
        LimitSale = 2,
        Hire = 3,
        Sale = 4,
    }

    public enum SystemPresentBatteryTypeEnum
    {
        Lunch = 1,
        Dinner = 2,
    }

    public enum TextTypeEnum
    {
        Int = 1,
        Float = 2,
        Percent = 3,
    }

    public enum VIPModuleEnum
    {
        BuyBuyBuy = 1,
        Battary = 2,
        FreeTicket = 3,
        SoftMoney = 4,
        FriendSupport = 5,
        SupperMopUp = 6,
        Employee = 7,
        PVP = 8,
        Rank = 9,
        ResetHard = 10,
        ResetNightmare = 11,
        Carrier = 12,
        ChallengeRevive = 13,
        ChallengeScore = 14,
        CooperationModel = 15,
        Bag = 16,
        MechaCannonOneKey = 17,
        MechaUnitOneKey = 18,
    }

    public enum WeaponComponentTypeEnum
    {
        GUNSTOCK = 1,
        GUNBODY = 2,
        GUNSCOPE = 3,
        MUZZLE = 4,
        CLIPSIZE = 5,
        BULLET = 6,
        /// <summary>
        /// NULL is 7, placed after the real component kinds, not 0.
        /// </summary>
        NULL = 7,
    }

    public enum WeaponOnHandTypeEnum
    {
        UnUse = 0,
        Primary = 1,
        Secondary = 2,
        /// <summary>
        /// None and UnUse are both 0, the default.
        /// </summary>
        None = UnUse,
    }

    public enum WeaponTakeTypeEnum
    {
        Hire = 1,
        Buy = 2,
        System_Present_Limit_Time_Use = 3,
        System_Present = 4,
        Luck_Draw = 5,
        Fragment_Compound = 6,
        Signin_Reward = 7,
        Redeem = 8,
        /// <summary>
        /// Other is 100, leaving a gap after Redeem (8).
        /// </summary>
        Other = 100,
    }

    public enum WeaponTypeEnum
    {
        None = 0,
        Rifle = 1,
        SniperRifle = 2,
        ShotGun = 3,
        MachineGun = 4,
        /// <summary>
        /// Max is one above MachineGun, so the real gun kinds are the values from Rifle (1) up to
        /// Max minus one.
        /// </summary>
        Max = 5,
    }
}
