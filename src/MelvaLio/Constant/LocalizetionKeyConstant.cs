/*
 * Defines integer codes as compile-time constants, grouped by feature into blocks that each start
 * at a multiple of 1000, from 10001 for weapons up to 62005 for funds. Because they are const,
 * each value is copied into the compiled code of every assembly that uses it, so changing a number
 * means rebuilding those assemblies. Nothing in the class maps a code to text or checks that
 * values are unique, so a new entry needs an unused number chosen by hand inside its block.
 */
namespace MelvaLio.Constant
{
	public class LocalizetionKeyConstant
	{
		/***************************
		* *
		*Weapon Key Define
		* *
		***************************/
		public const int WeaponFragmentBaseInfoDontFind = 10001;
		public const int WeaponBaseInfoDontFind = 10002;
		public const int CantFindWeaponComponentBaseInfo = 10003;
		public const int CantFindWeaponStarLevelMapQualityBaseInfo = 10004;
		public const int CantFindWeaponStarLevelMapLevelBaseInfo = 10005;
		public const int PlayerWeaponListDontInit = 10006;
		public const int CantFindWeaponStarLevelBaseInfo = 10007;
		public const int CantFindWeaponComponentUgradeLevelMatInfo = 10008;
		public const int CantFindWeaponComponentUgradeLevelResourceInfo = 10009;

		/// <summary>
		/// Although this block sits under the weapon header, the entries from 10010 cover leader
		/// and employee defend upgrades, employee star maps and level calculation; the block has no
		/// gaps from 10001, so the next free value is 10018.
		/// </summary>
		public const int CantFindLeaderDefendUgradeLevelMatInfo = 10010;
		public const int CantFindLeaderDefendUgradeLevelResourceInfo = 10011;

		public const int CantFindEmployeeDefendUgradeLevelMatInfo = 10012;
		public const int CantFindEmployeeDefendUgradeLevelResourceInfo = 10013;

		public const int CantFindEmployeeStarMapMaxLevelInfo = 10014;
		public const int CalcEmployeeUpgradeLevelFail = 10015;

		public const int CantFindEmployeeStarLevelBaseInfo = 10016;
		public const int CantFindEmployeeUpgradeLevelBaseInfo = 10017;

		/***************************
		* *
		*Employee Key Define
		* *
		***************************/

		public const int EmployeeSkillDontFind = 11001;
		public const int EmployeeSkillCantUse = 11002;
		public const int PlayerEmployeeDontFind = 11003;
		public const int PlayerEmployeeDontUseThisTypeWeapon = 11004;
		public const int PlayerEmployeeDontFight = 11005;
		public const int LeaderPrimaryDontHaveWeapon = 11006;
		public const int LeaderSecondaryDontHaveWeapon = 11007;
		public const int PlayerEmployeeInFightDontSale = 11008;
		public const int PlayerEmployeeLevelIsMax = 11009;
		public const int PlayerEmployeeLevelDontMaxPlayerLevel = 11010;
		public const int PlayerEmployeeLevelIsStarMaxLevel = 11011;
		public const int UpgradePlayerEmployeeLevelUseCardIsNull = 11012;
		public const int UpgradePlayerEmployeeStarLevelUseEmpIsNotEnough = 11013;
		public const int UpgradePlayerEmployeeStarLevelUseEmpStarIsNotEnough = 11014;
		public const int UpgradeStarLevelEmployeeDontUse = 11015;
		public const int EmployeeStarLevelIsMaxCantUpgrade = 11016;
		public const int EmployeeLevelCantUpgradeStarLevel = 11017;
		public const int EmployeeInFightCellDontInFightCellAgain = 11018;
		public const int EmployeeFightCellDontUnlock = 11019;
		public const int EmployeeFightCellHaveEmployee = 11020;
		public const int SameEmployeeCantInFightCell = 11021;
		/// <summary>
		/// Battery limits and the diamond-to-soft-money exchange cap are numbered 11022 to 11024
		/// inside the employee range; the block runs without gaps from 11001 to 11025, leaving
		/// 11026 as the next free value.
		/// </summary>
		public const int BatteryMaxBatteryLimit = 11022;
		public const int BatteryBuyNumIsOver = 11023;
		public const int DiamondExchangeSoftMoneyNumIsOver = 11024;
		public const int EmployeeUpgradeStarLevelUseEmpNotSameType = 11025;


		/***************************
		* *
		*PlayerData Key Define
		* *
		***************************/
		public const int ResourceNotEnough = 12001;
		/// <summary>
		/// Codes 12001 to 12006 each report a shortfall of one resource or currency, and 12007 to
		/// 12010 each report a failed change to one of four currencies; the next free value is
		/// 12011.
		/// </summary>
		public const int PlayerDiamondNotEnough = 12002;
		public const int PlayerSoftMoneyNotEnough = 12003;
		public const int PlayerPKMoneyNotEnough = 12004;
		public const int PlayerChallengeMoneyNotEnough = 12005;
		public const int PlayerMopupTicketNotEnouth = 12006;
		public const int ModifyPlayerDiamondFail = 12007;
		public const int ModifyPlayerSoftMoneyFail = 12008;
		public const int ModifyPlayerPKMoneyFail = 12009;
		public const int ModifyPlayerChallengeMoneyFail = 12010;

		/***************************
		* *
		* Store Key Define
		* *
		***************************/

		public const int CantFindEmployeeInStore = 13001;
		/// <summary>
		/// Store codes pair a not-found code with a purchase-limit code for employees (13001,
		/// 13002), weapons (13004, 13005) and gifts (13006, 13007); consumables at 13003 have only
		/// the not-found code, gifts add 13008, and 13009 and 13010 cover the luck draw.
		/// </summary>
		public const int StoreEmployeeBuyNumIsLimit = 13002;
		public const int CantFindConsumeInStore = 13003;
		public const int CantFindWeaponInStore = 13004;
		public const int StoreWeaponBuyNumIsLimit = 13005;
		public const int CantFindGiftInStore = 13006;
		public const int StoreGiftBuyNumIsLimit = 13007;
		public const int StoreGiftCantContainsAnyMat = 13008;
		public const int LuckDrawTypeIsWrong = 13009;
		public const int DontFindLuckDrawInfo = 13010;

		/***************************
		* *
		*Sign Key Define
		* *
		***************************/
		public const int PlayerTodayIsSign = 14001;
		/// <summary>
		/// Sign-in codes 14001 to 14009 cover the daily sign, repair signs for missed days and
		/// accumulated-sign rewards; no block here starts at 15000.
		/// </summary>
		public const int DontFindEveryDaySignData = 14002;
		public const int ToDayUnSignDontRepairSign = 14003;
		public const int SignNumCanMoreThanCurDays = 14004;
		public const int DontFindAccumulateSignData = 14005;
		public const int AccumulateSignMaterialIsTake = 14006;
		public const int EveryDaysSignNumIsNotEnough = 14007;
		public const int EveryDaysSignRepairNumIsOver = 14008;
		public const int EveryDaysSignIsOver = 14009;

		/***************************
		* *
		*PveSection Key Define
		* *
		***************************/
		public const int CantMopUpPveSectionBecausNotRecord = 16001;
		/// <summary>
		/// PvE section codes run 16001 to 16014: sweep checks take 16001 to 16004, unlock checks
		/// take 16007 to 16009, and 16010 to 16014 concern buying more challenge attempts and their
		/// cost.
		/// </summary>
		public const int CantMopUpPveSectionBecausStarNumNotMatch = 16002;
		public const int CantMopUpTenPveSectionBecauseVipLevelNotMatch = 16003;
		public const int CantMopUpTenPveSectionBecausStarNumNotMatch = 16004;
		public const int PveSectionChallengeNumNotMatch = 16005;
		public const int BatteryNotMatch = 16006;
		public const int PveSectionNotUnlockBecusStarNumNotMatch = 16007;
		public const int PveSectionNotUnLockBecausLevelNotMatch = 16008;
		public const int PveSectionNotUnlockBecausTotalStarNumNotMatch = 16009;
		public const int PveSectionChallengeNumberIsZeroNotBuy = 16010;
		public const int GetPveSectionCostInfoIsNull = 16011;
		public const int PveSectionChallengeNumNotUseOver = 16012;
		public const int PveSectionCantBuyChallengeNum = 16013;
		public const int PveSectionCantBuyChallengeUseOut = 16014;

		/***************************
		* *
		*PvcSection Key Define
		* *
		***************************/
		public const int PvcLastSectionDontPass = 17001;
		/***************************
		* *
		*Friend Key Define
		* *
		***************************/
		public const int IsNotFriend = 20001;
		/// <summary>
		/// Friend codes are contiguous from 20001 to 20011; 20012 and 20013 are unassigned, but
		/// 20014 and 20015 belong to the one-key mail entries further down, so a new friend code
		/// must skip those two.
		/// </summary>
		public const int GameFriendMoreThenLimit = 20002;
		public const int AlreadyFriendNotApplyAgain = 20003;
		public const int CantFindFriendApplyMsg = 20004;
		public const int TodayPresentFriendBatteryNumberIsOver = 20005;
		public const int PresentFriendBatteryCoolTimeIsNotOver = 20006;
		public const int DontFindPlayerFriendInfo = 20007;
		public const int SendMakeFriendMsgSystemError = 20008;
		public const int ApplyToFriendPlayerIdDontExists = 20009;
		public const int DontAddSelfToFriend = 20010;
		public const int TakeFriendPresentBatteryNumArriveLimit = 20011;
		/***************************
		* *
		*Mail Key Define
		* *
		***************************/
		public const int MailNotFind = 21001;
		/// <summary>
		/// Mail codes in their own range stop at 21003.
		/// </summary>
		public const int MailContainerLimitUseEmployee = 21002;
		public const int MailContainerUnknowTypeMaterials = 21003;
		/// <summary>
		/// These two mail results are numbered 20014 and 20015, inside the friend range, so a
		/// search by range will not find them next to 21001.
		/// </summary>
		public const int OneKeyTakeMailServerError = 20014;
		public const int OneKeyTakeMailFail = 20015;
		/***************************
		* *
		*WeaponUpgradeLevel Key Define
		* *
		***************************/
		public const int DontHaveAnyUpgradeWeaponLevelMaterials = 22001;
		/// <summary>
		/// One 22000 series is shared by three headed groups: weapon level upgrade uses 22001 to
		/// 22005, star upgrade uses 22006 to 22026, and component and colour upgrade uses 22027 to
		/// 22031.
		/// </summary>
		public const int DontFindUpgradeLevelWeapon = 22002;
		public const int UpgradeWeaponLevelMaterialsConvertExpIsZeon = 22003;
		public const int CalculateWeaponCanUpgradeLevelFail = 22004;
		public const int GetWeaponUpgradeLevelCostSoftMoneyFail = 22005;
		/***************************
		* *
		*WeaponUpgradeStarLevel Key Define
		* *
		***************************/
		public const int PleaseToUpgradeStarLevelFirst = 22006;
		public const int DontFindWeapon = 22007;
		/// <summary>
		/// Codes 22008 to 22011 and 22018 bar levelling, starring or selling according to the
		/// weapon's take type, named here as Hire or LimitUser.
		/// </summary>
		public const int WeaponTakeTypeHireDontUpgradeLevel = 22008;
		public const int WeaponTakeTypeHireDontUpgradeStarLevel = 22009;
		public const int WeaponTakeTypeLimitUserDontUpgradeLevel = 22010;
		public const int WeaponTakeTypeLimitUserDontUpgradeStarLevel = 22011;
		public const int WeaponLevelIsMax = 22012;
		public const int WeaponStarLevelIsMax = 22013;
		public const int GetWeaponStarLevelMapMaxLevelFail = 22014;
		public const int WeaponLevelCantUpgradeStarLevel = 22015;
		public const int WeaponIsUse = 22016;
		public const int ReplaceWeaponEqualsUsedWeapon = 22017;
		public const int WeaponTakeTypeLimitUserDontSale = 22018;
		public const int UpgradeWeaponLevelUseWeaponDontFind = 22019;
		public const int UpgradeWeaponLevelUseWeaponDontHaveUseOverTime = 22020;
		public const int UpgradeWeaponLevelUseWeaponDontHaveUsingWeapon = 22021;
		public const int UpgradeWeaponStarLevelContainsNotSameNameWeapon = 22022;
		public const int UpgradeWeaponStarLevelContainsUsingWeapon = 22023;
		public const int UpgradeWeaponStarLevelContainsHaveUseOverTimeWeapon = 22024;
		public const int UpgradeWeaponStarLevelContainsStarLevelNotMatchWeapon = 22025;
		public const int UpgradeWeaponStarLevelMatNumNotMatch = 22026;
		/***************************
		* *
		*WeaponUpgradeComponent Key Define
		* *
		***************************/
		public const int DontFindWeaponComponent = 22027;
		public const int DontFindWeaponComponentLevelMaxWeaponLevel = 22028;
		public const int UpgradeWeaonColorLevelNeedExtendsMat = 22029;
		public const int UpgradeWeaonColorLevelUsedExtendsMatNotMatch = 22030;
		public const int UpgradeWeaonColorLevelUsedExtendsMatNumNotMatch = 22031;
		/***************************
		* *
		*WeaponUpgradeComponent Key Define
		* *
		***************************/
		public const int PlayerDontHaveWeaponFragment = 23001;
		/// <summary>
		/// Inventory codes 23001 to 23010 alternate between having none and having too few, for
		/// fragments, weapon components, defend components, consumables and buffers in that order;
		/// 23011 and 23012 report a missing weapon or employee exp card.
		/// </summary>
		public const int PlayerWeaponFragmentNumIsNotEnough = 23002;
		public const int PlayerDontHaveWeaponComponentMat = 23003;
		public const int PlayerWeaponComponentMatNumIsNotEnough = 23004;
		public const int PlayerDontHaveDefendComponentMat = 23005;
		public const int PlayerDefendComponentMatNumIsNotEnough = 23006;
		public const int PlayerDontHaveConsumeMat = 23007;
		public const int PlayerConsumeNumIsNotEnough = 23008;
		public const int PlayerDontHaveBuffer = 23009;
		public const int PlayerBufferNumIsNotEnough = 23010;
		public const int CantFindWeaponExpCard = 23011;
		public const int CantFindEmployeeExpCard = 23012;
		/***************************
		* *
		*SaleGained Key Define
		* *
		***************************/
		public const int CantFindWeaponSalePrice = 24001;
		/// <summary>
		/// One missing-sale-price code for each sellable kind, numbered 24001 to 24006.
		/// </summary>
		public const int CantFindConsumeSalePrice = 24002;
		public const int CantFindDefendComponentSalePrice = 24003;
		public const int CantFindWeaponComponentSalePrice = 24004;
		public const int CantFindWeaponFragmentSalePrice = 24005;
		public const int CantFindEmployeeSalePrice = 24006;
		/***************************
		* *
		* LeaderDefendLevel Key Define
		* *
		***************************/
		public const int CantFindLeaderDefendInfo = 25001;
		/// <summary>
		/// Codes 25001 to 25004 pair a missing defend record with a level cap, first for the leader
		/// and then for employees.
		/// </summary>
		public const int DefendLevelCantMaxLeaderLevel = 25002;
		public const int CantFindEmployeeDefendInfo = 25003;
		public const int DefendLevelCantMaxEmployeeLevel = 25004;
		/***************************
		* *
		* Notice Key Define
		* *
		***************************/
		public const int CantFindNoticeInfo = 26001;
		/***************************
		* *
		* ModifyPlayerInfo Key Define
		* *
		***************************/
		public const int ModifyNickNameSystemError = 27001;
		/// <summary>
		/// Codes 27001 to 27005 cover nickname changes, and 27006 and 27007 cover skin changes;
		/// 27007 is the code for choosing the skin already in use.
		/// </summary>
		public const int ModifyNickNameParamsError = 27002;
		public const int NickNameHaveInvalidWrod = 27003;
		public const int UserInputNickNameRepeat = 27004;
		public const int NewNickNameIsEmpty = 27005;
		public const int SkinIdNotRight = 27006;
		public const int ModifySkinEqualsCurSkin = 27007;
		/***************************
		* *
		* RedeemCode Key Define
		* *
		***************************/
		public const int RedeemcodeInvalid = 28001;
		public const int RedeemcodeTimeOut = 28002;
		public const int RedeemcodeAlreadyExchange = 28003;
		public const int RedeemcodeNotMaxtimes = 28004;
		public const int PlayerIdParamsError = 28005;
		public const int ServerIdParamsError = 28006;
		public const int RedeemcodeParamsError = 28007;
		/// <summary>
		/// SystemError at 28008 sits in the redeem-code block; the general one is CommonSystemError
		/// at 29001, so the shorter name is not the general code.
		/// </summary>
		public const int SystemError = 28008;
		public const int RedeemcodeIsNull = 28009;
		public const int RedeemcodeLengthNotEnough = 28010;
		/***************************
		* *
		* CommonError Key Define
		* *
		***************************/
		public const int CommonSystemError = 29001;
		/***************************
		* *
		* NetZusaiError Key Define
		* *
		***************************/
		public const int NetZusaiError = 30001;
		/***************************
		* *
		* ChapterStarNum Key Define
		* *
		***************************/
		public const int DontFindPveChapterStarNumAwardData = 31001;
		/// <summary>
		/// Chapter star reward codes run 31001 to 31003.
		/// </summary>
		public const int PveChapterStarNumAwarIsTake = 31002;
		public const int PlayerStarNumNotMatchConfig = 31003;
		/***************************
		* *
		* VipGift Key Define
		* *
		***************************/
		public const int VIPLevelNotEnough = 32001;
		/// <summary>
		/// VIP gift codes stop at 32002.
		/// </summary>
		public const int ThisGiftBagIsTaked = 32002;
		/***************************
		* *
		* Debug Key Define
		* *
		***************************/
		public const int ThisBagIsNull = 33001;
		/// <summary>
		/// The debug block holds only 33001 and 33002.
		/// </summary>
		public const int ThisWeaponIsHave = 33002;
		/***************************
		* *
		* 邀请亲友 Key Define
		* *
		***************************/
		public const int INVITE_FRIENDS_NOT_ONLINE = 51001;
		/// <summary>
		/// From here on, names switch to upper case with underscores; 51002 and 51003 read like
		/// ApplyToFriendPlayerIdDontExists (20009) and SendMakeFriendMsgSystemError (20008) but
		/// carry other values, so pick the constant by its block rather than by its wording.
		/// </summary>
		public const int APPLY_TO_FRIEND_PLAYERID_DONT_EXISTS = 51002;
		public const int SEND_MAKE_FRIEND_MSG_SYSTEMERROR = 51003;
		/// <summary>
		/// The invite block jumps from 51003 to 51006, so 51004 and 51005 are unassigned.
		/// </summary>
		public const int YOU_CANT_KICK_ANYONE = 51006;
		/***************************
		* *
		* 邀请亲友响应 Key Define
		* *
		***************************/
		public const int FRIENDS_INVITE_RESPONSE_ERROR = 52001;
		/// <summary>
		/// Room and invite validity codes follow the response error, running 52001 to 52005 without
		/// gaps.
		/// </summary>
		public const int ROOM_ALEADY_FULL = 52002;
		public const int ROOM_ALEADY_IN_POOL = 52003;
		public const int ROOM_IS_NULL = 52004;
		public const int INVITE_IS_INVALID = 52005;
		/***************************
		* *
		* 邀请亲友请求被拒绝 Key Define
		* *
		***************************/
		public const int SEND_REQUEST_ERROR = 53001;
		/// <summary>
		/// Refused-invite codes run 53001 to 53002.
		/// </summary>
		public const int NOT_READY_OF_PLAYER = 53002;
		/***************************
		* *
		* 军团相关 Key Define
		* *
		***************************/
		public const int ARMYGROUP_NAME_ALIKE = 54001;
		public const int ARMYGROUP_NOT_ENOUGH_DIAMOND = 54002;
		public const int ARMYGROUP_NOT_FIND_THIS_ARMYGROUP = 54003;
		public const int ARMYGROUP_PLAYER_HAD_GROUP = 54004;
		public const int ARMYGROUP_HAD_INVALID_WORD = 54005;
		public const int ARMYGROUP_TODAY_ALREDY_SIGN_IN = 54006;
		public const int ARMYGROUP_TODAY_ALREDY_SALUTED = 54007;
		public const int ARMYGROUP_TODAY_SALUTEF_COUNT_FULL = 54008;
		public const int ARMYGROUP_THIS_PRIVATE_ARMY = 54009;
		public const int ARMYGROUP_APPLY_ALREADY_EXSIT = 54010;
		public const int ARMYGROUP_MEMBER_EXIT_TIME_NOT_ENOUGH = 54011;
		/// <summary>
		/// Army group codes run 54001 to 54011, then this one jumps to 54101, so 54012 to 54100 are
		/// unassigned within the block.
		/// </summary>
		public const int ARMYGROUP_ACC_SALUTED_REWARD_IS_NULL = 54101;
		/***************************
		* *
		* 礼箱抽奖 Key Define
		* *
		***************************/
		public const int GIFT_BOX_IS_NOT_ENOUGH = 55001;
		/// <summary>
		/// Gift box codes run 55001 to 55002.
		/// </summary>
		public const int OPEN_GIFT_BOX_KEY_IS_NOT_ENOUGH = 55002;


		/// <summary>
		/// 资额不足
		/// </summary>
		public const int NOT_ENOUGH_RESOURCE = 56001;
		/// <summary>
		/// 材料不足
		/// </summary>
		public const int NOT_ENOUGH_MATERIAL = 56002;
		/// <summary>
		/// 达到等级上限
		/// </summary>
		public const int REACHED_THE_LEVEL_LIMIT = 56003;
		/// <summary>
		/// 主角等级限制，您需要增强主角等级到下一星级的等级才能进行增星
		/// </summary>
		public const int REACHED_THE_LEVEL_LIMIT_BY_STAR = 56004;
		/// <summary>
		/// 达到星级上限
		/// </summary>
		public const int REACHED_THE_STAR_LEVEL_LIMIT = 56005;
		/// <summary>
		/// 所有上场机甲到达最大等级
		/// </summary>
		public const int ALL_UNIT_REACHED_THE_LEVEL_LIMIT = 56006;
		/// <summary>
		/// 机甲主角没有达到等级上限，无法升星
		/// </summary>
		public const int NOT_ENUGH_LEVLE_TO_UP_STAR = 56007;
		/// <summary>
		/// 皮肤未解锁
		/// </summary>
		public const int MECHA_SKIN_LOCKED = 56008;
		/// <summary>
		/// 更换机甲出错
		/// </summary>
		public const int CHANGE_MECHA_ERROR = 56009;
		/// <summary>
		/// 皮肤未解锁
		/// </summary>
		public const int CANNON_SKIN_LOCKED = 56010;
		/// <summary>
		/// Codes 56009 and 56011 report the same change failure for mecha and for cannon, each
		/// right after its skin-locked code at 56008 or 56010.
		/// </summary>
		public const int CHANGE_CANNON_ERROR = 56011;
		/// <summary>
		/// This is a separate value from VIPLevelNotEnough at 32001, though the two names differ
		/// only in case and underscores.
		/// </summary>
		public const int VIP_LEVEL_NOT_ENOUGH = 56012;
		/// <summary>
		/// 获取机甲信息失败
		/// </summary>
		public const int MECHA_DATA_GET_FAILD = 56013;
		/***************************
		* *
		* 兑换码 Key Define
		* *
		***************************/
		public const int EXCHANGE_IS_OVER = 60001;


		/***************************
		* *
		* 黑名单 Key Define
		* *
		***************************/
		public const int PLAYER_IS_SETTING = 61001;
		/// <summary>
		/// Blacklist codes run 61001 to 61007 without gaps; 61007 is the code for trying to
		/// blacklist oneself.
		/// </summary>
		public const int GET_BLACK_DATA_ERROR = 61002;
		public const int SEND_BLACK_PLAERY_ERROR = 61003;
		public const int TODAY_SET_BLACK_COUNT_USE_UP = 61004;
		public const int BLACK_LIST_IS_FULL = 61005;
		public const int PLAYER_ISNT_BLACK = 61006;
		public const int DONT_SET_BLACK_YOUSELF = 61007;
		/***************************
		* *
		* 基金 Key Define
		* *
		***************************/
		public const int PLAYER_BUY_FUND_NEED_VIP_TWO = 62001;
		/// <summary>
		/// Fund codes run 62001 to 62005 and are the highest values in the class.
		/// </summary>
		public const int PLAYER_IS_BUY_FUND = 62002;
		public const int PLAYER_NOT_BUY_FUND = 62003;
		public const int PLAYER_IS_TACKED_FUND_REAWARD = 62004;
		public const int PLAYER_NOT_TACKE_FUND_REAWARD = 62005;
	}
}
